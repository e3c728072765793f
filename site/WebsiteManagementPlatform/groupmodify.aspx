<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.groupmodify" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改用户组</title>
</head>
<body>
<form runat="server">
<h3>修改用户组</h3>
<table>
<tr><td>组名称：</td><td><asp:TextBox id="editGroupName" runat="server" /></td></tr>
<tr><td>说明：</td><td><asp:TextBox id="editDeclaration" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>创建时间：</td><td><asp:Literal id="liCreateTime" runat="server" /></td></tr>
<tr><td></td><td><input type="submit" id="btnAccept" runat="server" value="保存" /> <a href="groupmanage.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
