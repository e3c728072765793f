<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.usergroup" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>账户所属组</title>
<script type="text/javascript">
function remove() { return confirm('确定要把这个账户移出该组吗？'); }
</script>
</head>
<body>
<form runat="server">
<h3>账户“<asp:Literal id="liUserName" runat="server" />”所属的组</h3>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<p>组名称：<asp:TextBox id="editGroupName" runat="server" /> <input type="submit" id="btnAddGroup" runat="server" value="加入该组" /></p>
<asp:DataGrid id="DataGrid_Records" runat="server" AutoGenerateColumns="False">
	<Columns>
		<asp:BoundColumn DataField="ID" Visible="False" />
		<asp:BoundColumn DataField="GroupName" HeaderText="组名称" />
		<asp:ButtonColumn Text="移出" CommandName="Delete" ButtonType="LinkButton" />
	</Columns>
</asp:DataGrid>
<cc1:PageNavigate id="PageNavigate1" runat="server" />
<p><input type="submit" id="btnRefresh" runat="server" value="刷新" /> <a href="usermanage.aspx">返回</a></p>
</form>
</body>
</html>
