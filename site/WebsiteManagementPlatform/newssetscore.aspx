<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newssetscore" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>设置新闻评分</title>
</head>
<body>
<form runat="server">
<h3>设置新闻评分</h3>
<table>
<tr><td>标题：</td><td><asp:Literal id="Subject" runat="server" /></td></tr>
<tr><td>评分：</td><td><asp:TextBox id="editScore" runat="server" />
<asp:RegularExpressionValidator runat="server" ControlToValidate="editScore" ValidationExpression="-?\d{1,18}" ErrorMessage="评分必须是整数。" />
<asp:RequiredFieldValidator runat="server" ControlToValidate="editScore" ErrorMessage="必须输入评分。" /></td></tr>
</table>
<asp:Button id="btnAccept" runat="server" Text="确定" />
</form>
</body>
</html>
