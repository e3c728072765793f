<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Pages.Page" %>
<%@ Register TagPrefix="aw" Namespace="Alrolix.Website.WebControls" Assembly="Alrolix.Website.WebControls" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>登录</title>
</head>
<body>
<form runat="server">
<p><a href="default.aspx">首页</a></p>
<aw:Login ID="Login1" runat="server" UserNameTextBoxID="Login_UserName" PasswordTextBoxID="Login_Password" ProofCodeTextBoxID="Login_ProofCode" ProofCodeControlID="Login_ProofCodeControl" ErrorMessageLabelID="Login_ErrorMessage" SubmitButtonID="Login_Submit">
<table>
<tr><td colspan="2">登录</td></tr>
<tr><td>用户名：</td><td><asp:TextBox ID="Login_UserName" runat="server" MaxLength="50"></asp:TextBox></td></tr>
<tr><td>密码：</td><td><asp:TextBox ID="Login_Password" runat="server" MaxLength="50" TextMode="Password"></asp:TextBox></td></tr>
<tr><td>验证码：</td><td><asp:TextBox ID="Login_ProofCode" runat="server" MaxLength="6"></asp:TextBox> <aw:ProofCode ID="Login_ProofCodeControl" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Label ID="Login_ErrorMessage" runat="server" EnableViewState="False" ForeColor="Red"></asp:Label></td></tr>
<tr><td colspan="2"><aw:Button ID="Login_Submit" runat="server" CausesValidation="False" Text="登录" /></td></tr>
</table>
</aw:Login>
<p><a href="register.aspx">注册</a> <a href="passwordrecovery.aspx">忘记密码</a></p>
</form>
</body>
</html>
