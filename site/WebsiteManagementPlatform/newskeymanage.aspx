<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newskeymanage" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>站内关键字管理</title>
<script type="text/javascript">
function remove() { return window.confirm('确定要删除这个关键字吗？'); }
// 行内的 onclick="return remove();" 在链接元素自身的作用域中先找到 DOM 的 remove() 方法，这里让它就是删除确认。
HTMLAnchorElement.prototype.remove = remove;
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>站内关键字管理</h3>
<p><a href="newskeyadd.aspx">添加关键字</a></p>
<p>搜索内容：<asp:TextBox id="editSearchText" runat="server" /> <input type="submit" id="btnSearch" runat="server" value="搜索" /> <input type="submit" id="btnRefresh" runat="server" value="刷新" /></p>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="ID" Visible="False" />
<asp:HyperLinkColumn Text="修改" DataNavigateUrlField="ID" DataNavigateUrlFormatString="newskeymodify.aspx?id={0}" />
<asp:BoundColumn DataField="KeyName" HeaderText="关键字" />
<asp:HyperLinkColumn HeaderText="链接地址" DataTextField="KeyUrl" DataNavigateUrlField="KeyUrl" Target="_blank" />
<asp:BoundColumn DataField="Declaration" HeaderText="说明" />
<asp:ButtonColumn CommandName="Delete" Text="删除" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
</form>
</body>
</html>
