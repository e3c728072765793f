<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.usermanage" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<%@ Register TagPrefix="cc2" Namespace="Alrolix.WebControls.DateTimePicker" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>账户管理</title>
<script type="text/javascript">
function remove() { return confirm('确定要删除这个账户吗？'); }
</script>
<script runat="server">
// The start pickers begin far back, so the first view lists every account (Mono sets no DateTime from an attribute).
void StartFarBack(object sender, EventArgs e) { ((Alrolix.WebControls.DateTimePicker.DateTimePicker)sender).DateTime = new DateTime(1900, 1, 1); }
</script>
</head>
<body>
<form runat="server">
<h3>账户管理</h3>
<p><a href="useradd.aspx">创建账户</a> <a href="ShowUsersOnline.aspx">在线用户</a></p>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<table>
<tr><td>关键词：</td><td><asp:TextBox id="editSearchKeyword" runat="server" /></td></tr>
<tr><td>账户停用：</td><td><asp:DropDownList id="ddlIsDisable" runat="server">
	<asp:ListItem Value="YesOrNo">不限</asp:ListItem>
	<asp:ListItem Value="Yes">是</asp:ListItem>
	<asp:ListItem Value="No">否</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>是否在线：</td><td><asp:DropDownList id="ddlIsOnline" runat="server">
	<asp:ListItem Value="YesOrNo">不限</asp:ListItem>
	<asp:ListItem Value="Yes">是</asp:ListItem>
	<asp:ListItem Value="No">否</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>注册时间：</td><td><cc2:DateTimePicker id="dtpBeginRegisterTime" runat="server" OnInit="StartFarBack" /> 至 <cc2:DateTimePicker id="dtpEndRegisterTime" runat="server" /></td></tr>
<tr><td>最后登录时间：</td><td><cc2:DateTimePicker id="dtpBeginLastLoginTime" runat="server" OnInit="StartFarBack" /> 至 <cc2:DateTimePicker id="dtpEndLastLoginTime" runat="server" /></td></tr>
<tr><td>排序：</td><td><asp:DropDownList id="ddlSortFieldType" runat="server">
	<asp:ListItem Value="RegisterTime">注册时间</asp:ListItem>
	<asp:ListItem Value="LastLoginTime">最后登录时间</asp:ListItem>
	<asp:ListItem Value="UserName">用户名</asp:ListItem>
	<asp:ListItem Value="Name">姓名</asp:ListItem>
	<asp:ListItem Value="Company">公司</asp:ListItem>
	<asp:ListItem Value="Email">电子邮件</asp:ListItem>
	<asp:ListItem Value="IsDisable">停用</asp:ListItem>
</asp:DropDownList> <asp:DropDownList id="ddlOrder" runat="server">
	<asp:ListItem Value="False">降序</asp:ListItem>
	<asp:ListItem Value="True">升序</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td></td><td><input type="submit" id="btnSearch" runat="server" value="搜索" /></td></tr>
</table>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False" DataKeyField="ID">
	<Columns>
		<asp:BoundColumn DataField="ID" Visible="False" />
		<asp:TemplateColumn HeaderText="选择">
			<ItemTemplate>
				<input type="checkbox" id="cbSelect" runat="server" />
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="UserName" HeaderText="用户名" />
		<asp:BoundColumn DataField="IsDisable" HeaderText="停用" />
		<asp:BoundColumn DataField="Name" HeaderText="姓名" />
		<asp:BoundColumn DataField="RegisterTime" HeaderText="注册时间" />
		<asp:BoundColumn DataField="LastLoginTime" HeaderText="最后登录时间" />
		<asp:HyperLinkColumn Text="设置密码" DataNavigateUrlField="ID" DataNavigateUrlFormatString="usermodifypassword.aspx?userid={0}" />
		<asp:HyperLinkColumn Text="所属组" DataNavigateUrlField="ID" DataNavigateUrlFormatString="usergroup.aspx?userid={0}" />
		<asp:ButtonColumn Text="删除" CommandName="Delete" ButtonType="LinkButton" />
		<asp:HyperLinkColumn Text="修改" DataNavigateUrlField="ID" DataNavigateUrlFormatString="usermodify.aspx?userid={0}" />
	</Columns>
</asp:DataGrid>
<cc1:PageNavigate id="PageNavigate1" runat="server" />
<p><input type="submit" id="btnDeleteSelected" runat="server" value="删除所选" onclick="return remove();" />
<asp:Button id="btnRefresh" runat="server" Text="刷新" /></p>
</form>
</body>
</html>
