<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.useradd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>创建账户</title>
</head>
<body>
<form runat="server">
<h3>创建账户</h3>
<table>
<tr><td>用户名：</td><td><asp:TextBox id="editUserName" runat="server" /></td></tr>
<tr><td>密码：</td><td><asp:TextBox id="editPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox id="editPasswordAgain" runat="server" TextMode="Password" />
<asp:CompareValidator id="CompareValidator1" runat="server" ControlToCompare="editPassword" ControlToValidate="editPasswordAgain" Display="Dynamic" ErrorMessage="“密码”和“确认密码”必须匹配。" /></td></tr>
<tr><td>停用账户：</td><td><input type="checkbox" id="cbIsDisable" runat="server" /></td></tr>
<tr><td>姓名：</td><td><asp:TextBox id="editName" runat="server" /></td></tr>
<tr><td>公司或学校：</td><td><asp:TextBox id="editCompany" runat="server" /></td></tr>
<tr><td>电子邮件：</td><td><asp:TextBox id="editEmail" runat="server" /></td></tr>
<tr><td>密码提示问题：</td><td><asp:TextBox id="editQuestion" runat="server" /></td></tr>
<tr><td>密码提示答案：</td><td><asp:TextBox id="editAnswer" runat="server" /></td></tr>
<tr><td></td><td><input type="submit" id="btnAccept" runat="server" value="创建" /> <a href="usermanage.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
