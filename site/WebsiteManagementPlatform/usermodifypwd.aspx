<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.usermodifypwd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改密码</title>
</head>
<body>
<form runat="server">
<h3>修改密码</h3>
<table>
<tr><td>用户名：</td><td><asp:Literal id="Literal_UserName" runat="server" /></td></tr>
<tr><td>原密码：</td><td><asp:TextBox id="editOldPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>新密码：</td><td><asp:TextBox id="editPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认新密码：</td><td><asp:TextBox id="editPasswordAgain" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><input type="submit" id="btnAccept" runat="server" value="保存" /></td></tr>
</table>
</form>
</body>
</html>
