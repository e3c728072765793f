<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.groupuser" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>组成员</title>
<script type="text/javascript">
function remove() { return confirm('确定要把这个账户移出本组吗？'); }
function btnAddUserOnclick() { return document.getElementById('editUserName').value != ''; }
</script>
</head>
<body>
<form runat="server">
<h3>组“<asp:Literal id="liGroupName" runat="server" />”的成员</h3>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<p>用户名：<asp:TextBox id="editUserName" runat="server" /> <asp:Button id="btnAddUser" runat="server" Text="加入本组" /></p>
<p>关键词：<asp:TextBox id="editSearchKeyword" runat="server" /> <input type="submit" id="btnSearch" runat="server" value="搜索" /></p>
<asp:DataGrid id="DataGrid_Records" runat="server" AutoGenerateColumns="False">
	<Columns>
		<asp:BoundColumn DataField="ID" Visible="False" />
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate>
				<input type="checkbox" id="cbSelect" runat="server" />
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="UserName" HeaderText="用户名" />
		<asp:ButtonColumn Text="移出" CommandName="Delete" ButtonType="LinkButton" />
	</Columns>
</asp:DataGrid>
<cc1:PageNavigate id="PageNavigate1" runat="server" />
<p><input type="submit" id="btnDeleteSelected" runat="server" value="移出所选" onclick="return remove();" />
<asp:Button id="btnRefresh" runat="server" Text="刷新" /> <a href="groupmanage.aspx">返回</a></p>
</form>
</body>
</html>
