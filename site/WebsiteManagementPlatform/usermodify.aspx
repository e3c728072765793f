<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.usermodify" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改账户</title>
</head>
<body>
<form runat="server">
<h3>修改账户</h3>
<input type="hidden" id="Hidden_IsEditSelf" runat="server" />
<table>
<tr><td>编号：</td><td><asp:Literal id="Literal_UserID" runat="server" /></td></tr>
<tr><td>用户名：</td><td><asp:TextBox id="editUserName" runat="server" /></td></tr>
<tr><td>停用账户：</td><td><input type="checkbox" id="cbIsDisable" runat="server" /></td></tr>
<tr><td>注册时间：</td><td><asp:Literal id="Literal_RegisterTime" runat="server" /></td></tr>
<tr><td>最后登录时间：</td><td><asp:Literal id="Literal_LastLoginTime" runat="server" /></td></tr>
<tr><td>姓名：</td><td><asp:TextBox id="editName" runat="server" /></td></tr>
<tr><td>公司或学校：</td><td><asp:TextBox id="editCompany" runat="server" /></td></tr>
<tr><td>电子邮件：</td><td><asp:TextBox id="editEmail" runat="server" /></td></tr>
<tr><td>密码提示问题：</td><td><asp:TextBox id="editQuestion" runat="server" /></td></tr>
<tr><td>密码提示答案：</td><td><asp:TextBox id="editAnswer" runat="server" /></td></tr>
<tr><td></td><td><input type="submit" id="btnAccept" runat="server" value="保存" /> <a href="usermanage.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
