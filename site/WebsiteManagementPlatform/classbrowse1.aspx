<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.classbrowse1" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择新闻分类</title>
<script type="text/javascript">
function selectnewsclass(id, name) {
	var host = window.opener || (window.parent != window ? window.parent : null);
	if (host && host.selectnewsclass) host.selectnewsclass(id, name);
	window.returnValue = [id, name];
	if (window.opener || window.parent == window) window.close();
}
</script>
</head>
<body>
<form runat="server">
<asp:DataGrid id="dg_NewsClass" runat="server" AutoGenerateColumns="False" ShowHeader="False">
<Columns>
<asp:BoundColumn DataField="ID" Visible="False" />
<asp:BoundColumn DataField="LineType" Visible="False" />
<asp:BoundColumn DataField="SubNodesCount" Visible="False" />
<asp:BoundColumn DataField="Name" Visible="False" />
<asp:BoundColumn DataField="ParentNewsClassID" Visible="False" />
<asp:BoundColumn DataField="Name" />
<asp:HyperLinkColumn Text="选择" />
</Columns>
</asp:DataGrid>
<asp:Button id="btnRefresh" runat="server" Text="刷新" />
</form>
</body>
</html>
