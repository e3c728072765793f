<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.login" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.ProofCode" Assembly="Alrolix.WebControls.ProofCode" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>网站管理平台 - 登录</title>
</head>
<body>
<h3>网站管理平台</h3>
<form method="post" action="login.aspx<%= Request.QueryString["ReturnUrl"] != null ? "?ReturnUrl=" + Server.UrlEncode(Request.QueryString["ReturnUrl"]) : "" %>">
<table>
<tr><td>用户名：</td><td><input type="text" name="UserName" /></td></tr>
<tr><td>密码：</td><td><input type="password" name="Password" /></td></tr>
<tr><td>验证码：</td><td><input type="text" name="ProofCode" /> <cc1:ProofCode id="ProofCode1" runat="server" /></td></tr>
<tr><td></td><td><input type="submit" value="登录" /> <a href="forgetpassword.aspx">忘记密码</a> <a href="register.aspx">注册</a></td></tr>
</table>
<asp:Label id="lblPrompt" runat="server" ForeColor="Red" />
</form>
</body>
</html>
