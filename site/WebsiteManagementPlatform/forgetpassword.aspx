<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.forgetpassword" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.ProofCode" Assembly="Alrolix.WebControls.ProofCode" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>取回密码</title>
</head>
<body>
<form runat="server">
<h3>取回密码</h3>
<asp:Panel id="Panel1" runat="server">
<p>用户名：<asp:TextBox id="editUserName" runat="server" /> <asp:Button id="Button1" runat="server" Text="下一步" /> <asp:Button id="Button3" runat="server" Text="重新填写" /></p>
</asp:Panel>
<asp:Panel id="Panel2" runat="server" Visible="False">
<table>
<tr><td>密码提示问题：</td><td><asp:Literal id="lQuestion" runat="server" /></td></tr>
<tr><td>密码提示答案：</td><td><asp:TextBox id="editAnswer" runat="server" /></td></tr>
<tr><td>验证码：</td><td><asp:TextBox id="editProofCode" runat="server" /> <cc1:ProofCode id="ProofCode1" runat="server" /></td></tr>
<tr><td></td><td><asp:Button id="Button2" runat="server" Text="上一步" /> <input type="submit" id="btnAccept" runat="server" value="取回密码" /></td></tr>
</table>
</asp:Panel>
<p><a href="login.aspx">返回登录</a></p>
</form>
</body>
</html>
