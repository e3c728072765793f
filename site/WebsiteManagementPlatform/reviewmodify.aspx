<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.reviewmodify" ValidateRequest="false" %>
<%@ Register TagPrefix="ftb" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改评论</title>
</head>
<body>
<form runat="server">
<h3>修改评论</h3>
<table>
<tr><td>发表人：</td><td><asp:Label id="Creator" runat="server" /></td></tr>
<tr><td>IP 地址：</td><td><asp:Label id="CreatorIP" runat="server" /></td></tr>
<tr><td>发表时间：</td><td><asp:Label id="CreateTime" runat="server" /></td></tr>
<tr><td>评论内容：</td><td><ftb:FreeTextBox id="Freetextbox_Body" runat="server" /></td></tr>
</table>
<asp:Button id="btnSave" runat="server" Text="保存" />
</form>
</body>
</html>
