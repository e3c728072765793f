<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.menumanage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>菜单管理</title>
</head>
<body>
<form runat="server">
<h3>菜单管理</h3>
<p><a href="menuaddgroup.aspx">添加菜单组</a> <a href="menuadd.aspx">添加菜单项</a></p>
<asp:Repeater id="rptMenuGroup" runat="server">
<ItemTemplate>
<h4><%# ((Alrolix.WebControls.Menu2.MenuGroup)Container.DataItem).Text %>（ID：<%# ((Alrolix.WebControls.Menu2.MenuGroup)Container.DataItem).ID %>）</h4>
<table border="1">
<tr><th>ID</th><th>名称</th><th>地址</th><th>目标框架</th></tr>
<asp:Repeater runat="server" DataSource='<%# ((Alrolix.WebControls.Menu2.MenuGroup)Container.DataItem).Items %>'>
<ItemTemplate>
<tr><td><%# ((Alrolix.WebControls.Menu2.MenuItem)Container.DataItem).ID %></td><td><%# ((Alrolix.WebControls.Menu2.MenuItem)Container.DataItem).Text %></td><td><%# ((Alrolix.WebControls.Menu2.MenuItem)Container.DataItem).URL %></td><td><%# ((Alrolix.WebControls.Menu2.MenuItem)Container.DataItem).Target %></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
</ItemTemplate>
</asp:Repeater>
</form>
</body>
</html>
