<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.ShowUsersOnline" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>在线用户</title>
</head>
<body>
<form runat="server">
<h3>在线用户</h3>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False">
	<Columns>
		<asp:BoundColumn DataField="UserName" HeaderText="用户名" />
		<asp:BoundColumn DataField="Name" HeaderText="姓名" />
		<asp:BoundColumn DataField="Company" HeaderText="公司或学校" />
		<asp:BoundColumn DataField="LastLoginTime" HeaderText="最后登录时间" />
	</Columns>
</asp:DataGrid>
<cc1:PageNavigate id="PageNavigate1" runat="server" />
<p><asp:Button id="btnRefresh" runat="server" Text="刷新" /></p>
</form>
</body>
</html>
