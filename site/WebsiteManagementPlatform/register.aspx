<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.register" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.ProofCode" Assembly="Alrolix.WebControls.ProofCode" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>注册新账户</title>
</head>
<body>
<form runat="server">
<h3>注册新账户</h3>
<table>
<tr><td>用户名：</td><td><asp:TextBox id="editUserName" runat="server" /> <input type="submit" id="btnAccess" runat="server" value="检查用户名" /></td></tr>
<tr><td>密码：</td><td><asp:TextBox id="editPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox id="editPasswordAgain" runat="server" TextMode="Password" />
<asp:CompareValidator id="CompareValidator1" runat="server" ControlToCompare="editPassword" ControlToValidate="editPasswordAgain" Display="Dynamic" ErrorMessage="“密码”和“确认密码”必须匹配。" /></td></tr>
<tr><td>电子邮件：</td><td><asp:TextBox id="editEmail" runat="server" /></td></tr>
<tr><td>姓名：</td><td><asp:TextBox id="editName" runat="server" /></td></tr>
<tr><td>公司或学校：</td><td><asp:TextBox id="editCompany" runat="server" /></td></tr>
<tr><td>密码提示问题：</td><td><asp:TextBox id="editQuestion" runat="server" /></td></tr>
<tr><td>密码提示答案：</td><td><asp:TextBox id="editAnswer" runat="server" /></td></tr>
<tr><td>验证码：</td><td><asp:TextBox id="editProofCode" runat="server" /> <cc1:ProofCode id="ProofCode1" runat="server" /></td></tr>
<tr><td></td><td><input type="submit" id="btnAccept" runat="server" value="注册" /> <a href="login.aspx">返回登录</a></td></tr>
</table>
</form>
</body>
</html>
