<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.groupmanage" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>用户组管理</title>
<script type="text/javascript">
function remove() { return confirm('确定要删除这个用户组吗？'); }
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>用户组管理</h3>
<p><a href="groupadd.aspx">创建用户组</a></p>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False">
	<Columns>
		<asp:BoundColumn DataField="ID" Visible="False" />
		<asp:BoundColumn DataField="GroupName" HeaderText="组名称" />
		<asp:BoundColumn DataField="Declaration" HeaderText="说明" />
		<asp:BoundColumn DataField="CreateTime" HeaderText="创建时间" />
		<asp:HyperLinkColumn Text="修改" DataNavigateUrlField="ID" DataNavigateUrlFormatString="groupmodify.aspx?id={0}" />
		<asp:HyperLinkColumn Text="成员" DataNavigateUrlField="ID" DataNavigateUrlFormatString="groupuser.aspx?id={0}" />
		<asp:ButtonColumn Text="删除" CommandName="Delete" ButtonType="LinkButton" />
	</Columns>
</asp:DataGrid>
<cc1:PageNavigate id="PageNavigate1" runat="server" />
<p><input type="submit" id="btnRefresh" runat="server" value="刷新" /></p>
</form>
</body>
</html>
