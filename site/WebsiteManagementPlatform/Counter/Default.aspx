<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Counter._Default" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>计数器管理</title>
<script type="text/javascript">
function remove() { return confirm('确定要删除这个计数器及其全部统计数据吗？'); }
</script>
</head>
<body>
<form runat="server">
<h3>计数器管理</h3>
<p>搜索：<asp:TextBox id="editSearchText" runat="server" /> <asp:Button id="btnSearch" runat="server" Text="搜索" />
<a href="Register.aspx">添加计数器</a></p>
<asp:DataGrid id="DataGridSiteList" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:TemplateColumn HeaderText="序号"><ItemTemplate><%# Container.ItemIndex + 1 %></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="CounterId" HeaderText="编号" />
<asp:HyperLinkColumn DataTextField="CounterName" DataNavigateUrlField="CounterId" DataNavigateUrlFormatString="Overall.aspx?CounterId={0}" HeaderText="计数器名称" />
<asp:BoundColumn DataField="SiteUrl" HeaderText="站点地址" />
<asp:HyperLinkColumn Text="修改" DataNavigateUrlField="CounterId" DataNavigateUrlFormatString="Info.aspx?CounterId={0}" HeaderText="修改" />
<asp:ButtonColumn Text="删除" CommandName="Delete" ButtonType="LinkButton" HeaderText="删除" />
</Columns>
</asp:DataGrid>
</form>
</body>
</html>
