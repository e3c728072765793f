<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.pickconfigmanage" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>采集管理</title>
<script type="text/javascript">
function remove() { return window.confirm('真的要删除这个新闻来源吗？'); }
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>采集管理</h3>
<p><a href="pickconfigadd.aspx">添加采集</a>
搜索：<asp:TextBox id="editSearchText" runat="server" />
<input type="submit" id="btnSearch" runat="server" value="搜索" />
<input type="submit" id="btnRefresh" runat="server" value="刷新" /></p>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="ID" HeaderText="ID" />
<asp:HyperLinkColumn Text="修改" HeaderText="修改" DataNavigateUrlField="ID" DataNavigateUrlFormatString="pickconfigmodify.aspx?id={0}" />
<asp:BoundColumn DataField="FromURL" HeaderText="新闻来源" />
<asp:BoundColumn DataField="NewsClassName" HeaderText="新闻分类" />
<asp:BoundColumn DataField="URLOnly" HeaderText="仅网址" />
<asp:BoundColumn DataField="IntervalTime" HeaderText="间隔" />
<asp:BoundColumn DataField="LastPickTime" HeaderText="最后采集时间" />
<asp:BoundColumn DataField="BrowseCount" HeaderText="采集条目数" />
<asp:ButtonColumn Text="立即采集" HeaderText="采集" CommandName="run" />
<asp:ButtonColumn Text="删除" HeaderText="删除" CommandName="Delete" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
</form>
</body>
</html>
