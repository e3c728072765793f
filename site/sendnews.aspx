<%@ Page Language="C#" AutoEventWireup="false" EnableEventValidation="false" Inherits="Alrolix.Website.Pages.Page" %>
<%@ Register TagPrefix="aw" Namespace="Alrolix.Website.WebControls" Assembly="Alrolix.Website.WebControls" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>投稿</title>
</head>
<body>
<form runat="server">
<p><a href="default.aspx">首页</a></p>
<aw:SendNewsLayoutPanel ID="SendNewsLayoutPanel1" runat="server" UseParameter="true" ReplaceControls="true" SubjectTextBoxID="News_Subject" AuthorTextBoxID="News_Author" BodyPanelID="SendNewsPanel_BodyPanel" ErrorMessageLabelID="SendNewsPanel_ErrorMessage" SubmitButtonID="News_Submit">
<table>
<tr><td>标题：</td><td><asp:TextBox ID="News_Subject" runat="server" MaxLength="255"></asp:TextBox></td></tr>
<tr><td>昵称：</td><td><asp:TextBox ID="News_Author" runat="server" MaxLength="20">游客</asp:TextBox></td></tr>
<tr><td>正文：</td><td><asp:Panel ID="SendNewsPanel_BodyPanel" runat="server">
电话：<asp:TextBox ID="News_Phone" runat="server"></asp:TextBox><br />
内容：<asp:TextBox ID="News_Body" runat="server" TextMode="MultiLine"></asp:TextBox><br />
附件：<input type="file" name="file" /></asp:Panel></td></tr>
<tr><td colspan="2"><asp:Label ID="SendNewsPanel_ErrorMessage" runat="server" EnableViewState="False" ForeColor="Red"></asp:Label></td></tr>
<tr><td colspan="2"><aw:Button ID="News_Submit" runat="server" CausesValidation="False" Text="发布" /></td></tr>
</table>
</aw:SendNewsLayoutPanel>
</form>
</body>
</html>
