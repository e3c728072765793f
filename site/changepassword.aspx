<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Pages.Page" %>
<%@ Register TagPrefix="aw" Namespace="Alrolix.Website.WebControls" Assembly="Alrolix.Website.WebControls" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>更改密码</title>
</head>
<body>
<form runat="server">
<p><a href="default.aspx">首页</a></p>
<aw:LoginCheck ID="LoginCheck1" runat="server" LoginURL="login.aspx?ReturnURL=changepassword.aspx" />
<aw:ChangePassword ID="ChangePassword1" runat="server" UserNameLiteralID="ChangePassword_UserName" CurrentPasswordTextBoxID="ChangePassword_CurrentPassword" NewPasswordTextBoxID="ChangePassword_NewPassword" ConfirmNewPasswordTextBoxID="ChangePassword_ConfirmNewPassword" ErrorMessageLabelID="ChangePassword_ErrorMessage" SubmitButtonID="ChangePassword_SubmitButton">
<table>
<tr><td colspan="2">更改密码</td></tr>
<tr><td>用户名</td><td><asp:Literal ID="ChangePassword_UserName" runat="server"></asp:Literal></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="ChangePassword_CurrentPassword" runat="server" MaxLength="50" TextMode="Password"></asp:TextBox></td></tr>
<tr><td>新密码</td><td><asp:TextBox ID="ChangePassword_NewPassword" runat="server" MaxLength="50" TextMode="Password"></asp:TextBox></td></tr>
<tr><td>确认新密码</td><td><asp:TextBox ID="ChangePassword_ConfirmNewPassword" runat="server" MaxLength="50" TextMode="Password"></asp:TextBox></td></tr>
<tr><td colspan="2"><asp:Label ID="ChangePassword_ErrorMessage" runat="server" EnableViewState="False" ForeColor="Red"></asp:Label></td></tr>
<tr><td colspan="2"><aw:Button ID="ChangePassword_SubmitButton" runat="server" Text="确定" /></td></tr>
</table>
</aw:ChangePassword>
</form>
</body>
</html>
