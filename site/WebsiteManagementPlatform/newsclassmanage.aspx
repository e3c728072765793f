<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsclassmanage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新闻分类管理</title>
<script type="text/javascript">
function RemoveNewsClass() { return window.confirm('确定要删除这个新闻分类吗？'); }
</script>
</head>
<body>
<form runat="server">
<h3>新闻分类管理</h3>
<p><a href="newsclassadd.aspx?classid=00000000-0000-0000-0000-000000000000">添加一级分类</a> <a href="newsclasssetsortindex.aspx">分类排序</a></p>
<asp:DataGrid id="dg_NewsClass" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="ID" Visible="False" />
<asp:BoundColumn DataField="ParentNewsClassID" Visible="False" />
<asp:BoundColumn DataField="SubNodesCount" Visible="False" />
<asp:BoundColumn DataField="Name" HeaderText="分类名称" />
<asp:ButtonColumn CommandName="sendtopre" Text="上移" />
<asp:ButtonColumn CommandName="sendtoback" Text="下移" />
<asp:HyperLinkColumn Text="添加子分类" DataNavigateUrlField="ID" DataNavigateUrlFormatString="newsclassadd.aspx?classid={0}" />
<asp:TemplateColumn HeaderText="操作"><ItemTemplate>
<a href="newsclassmodify.aspx?id=<%# DataBinder.Eval(Container.DataItem, "ID") %>">修改</a>
<a href="newsclasssecurity.aspx?id=<%# DataBinder.Eval(Container.DataItem, "ID") %>">权限</a>
<a href="newsmanage.aspx?id=<%# DataBinder.Eval(Container.DataItem, "ID") %>">新闻</a>
</ItemTemplate></asp:TemplateColumn>
<asp:ButtonColumn CommandName="Delete" Text="删除" />
<asp:BoundColumn DataField="LineType" Visible="False" />
</Columns>
</asp:DataGrid>
<asp:Button id="btnRefresh" runat="server" Text="刷新" />
</form>
</body>
</html>
