<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.fileclassselect2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择文件夹</title>
<script type="text/javascript">
function selectfileclass(id, name) {
	window.parent.returnValue = id + '\n' + name;
	if (window.parent.selectfileclass && window.parent != window) window.parent.selectfileclass(id, name);
	else window.close();
}
</script>
</head>
<body>
<form runat="server">
<p>当前位置：<asp:TextBox id="editCurrentPath" runat="server" ReadOnly="true" Columns="40" />
<asp:HyperLink id="imgbtnUp" runat="server" Text="上一级" />
<asp:Button id="btnRefresh" runat="server" Text="刷新" /></p>
<asp:DataGrid id="dg_NewsClass" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="ID" HeaderText="ID" />
<asp:BoundColumn DataField="Name" HeaderText="文件夹" />
<asp:HyperLinkColumn Text="打开" DataNavigateUrlField="ID" DataNavigateUrlFormatString="fileclassselect2.aspx?showroot=true&amp;fileclassid={0}" />
<asp:HyperLinkColumn Text="选择" />
</Columns>
</asp:DataGrid>
</form>
</body>
</html>
