<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newskeyadd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>添加站内关键字</title>
</head>
<body>
<form runat="server">
<h3>添加站内关键字</h3>
<table>
<tr><td>关键字：</td><td><asp:TextBox id="editKeyName" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="editKeyName" ErrorMessage="必须输入关键字。" /></td></tr>
<tr><td>链接地址：</td><td><asp:TextBox id="editKeyUrl" runat="server" Columns="60" />
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="editKeyUrl" ErrorMessage="必须输入链接地址。" /></td></tr>
<tr><td>说明：</td><td><asp:TextBox id="editDeclaration" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
</table>
<asp:Button id="btnAccept" runat="server" Text="确定" /> <a href="newskeymanage.aspx">返回</a>
</form>
</body>
</html>
