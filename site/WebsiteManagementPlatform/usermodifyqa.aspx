<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.usermodifyqa" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改密码提示问题</title>
</head>
<body>
<form runat="server">
<h3>修改密码提示问题和答案</h3>
<table>
<tr><td>用户名：</td><td><asp:Literal id="Literal_UserName" runat="server" /></td></tr>
<tr><td>密码：</td><td><asp:TextBox id="editOldPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>密码提示问题：</td><td><asp:TextBox id="editQuestion" runat="server" /></td></tr>
<tr><td>密码提示答案：</td><td><asp:TextBox id="editAnswer" runat="server" /></td></tr>
<tr><td></td><td><input type="submit" id="btnAccept" runat="server" value="保存" /></td></tr>
</table>
</form>
</body>
</html>
