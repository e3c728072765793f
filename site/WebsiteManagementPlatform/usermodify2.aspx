<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.usermodify2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>我的资料</title>
</head>
<body>
<form runat="server">
<h3>我的资料</h3>
<p><a href="usermodifypwd.aspx">修改密码</a> <a href="usermodifyqa.aspx">修改密码提示问题</a></p>
<table>
<tr><td>编号：</td><td><asp:Literal id="Literal_UserID" runat="server" /></td></tr>
<tr><td>用户名：</td><td><asp:Literal id="Literal_UserName" runat="server" /></td></tr>
<tr><td>注册时间：</td><td><asp:Literal id="Literal_RegisterTime" runat="server" /></td></tr>
<tr><td>最后登录时间：</td><td><asp:Literal id="Literal_LastLoginTime" runat="server" /></td></tr>
<tr><td>姓名：</td><td><asp:TextBox id="editName" runat="server" /></td></tr>
<tr><td>公司或学校：</td><td><asp:TextBox id="editCompany" runat="server" /></td></tr>
<tr><td>电子邮件：</td><td><asp:TextBox id="editEmail" runat="server" /></td></tr>
<tr><td>密码提示问题：</td><td><asp:TextBox id="editQuestion" runat="server" /></td></tr>
<tr><td>密码提示答案：</td><td><asp:TextBox id="editAnswer" runat="server" /></td></tr>
<tr><td></td><td><input type="submit" id="btnAccept" runat="server" value="保存" /></td></tr>
</table>
</form>
</body>
</html>
