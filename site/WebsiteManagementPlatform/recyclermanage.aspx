<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.recyclermanage" %>
<%@ Register TagPrefix="dtp" Namespace="Alrolix.WebControls.DateTimePicker" Assembly="Alrolix" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>回收站</title>
<script type="text/javascript">
function restore() { return window.confirm('确定要还原这条新闻吗？'); }
function remove() { return window.confirm('确定要删除这条新闻吗？\n本次删除操作将无法恢复!'); }
// 行内的 onclick="return remove();" 在链接元素自身的作用域中先找到 DOM 的 remove() 方法，这里让它就是删除确认。
HTMLAnchorElement.prototype.remove = remove;
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>回收站</h3>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<table>
<tr><td>搜索内容：</td><td><asp:TextBox id="editSearchText" runat="server" /></td>
<td>排序：</td><td><asp:DropDownList id="ddlNewsSortFieldType" runat="server">
<asp:ListItem Value="CreateTime">创建时间</asp:ListItem><asp:ListItem Value="EventTime">发布时间</asp:ListItem><asp:ListItem Value="Subject">标题</asp:ListItem><asp:ListItem Value="Creator">创建者</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList id="ddlOrder" runat="server"><asp:ListItem Value="False">降序</asp:ListItem><asp:ListItem Value="True">升序</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>开始时间：</td><td><dtp:DateTimePicker id="editBeginTime" runat="server" /></td>
<td>结束时间：</td><td><dtp:DateTimePicker id="editEndTime" runat="server" /></td>
<td><input type="submit" id="btnSearch" runat="server" value="搜索" /> <input type="submit" id="btnRefresh" runat="server" value="刷新" /></td></tr>
</table>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="ID" Visible="False" />
<asp:TemplateColumn HeaderText="选择"><ItemTemplate>
<input type="checkbox" id="chk" runat="server" />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="Subject" HeaderText="标题" />
<asp:BoundColumn DataField="NewsClassName" HeaderText="分类" />
<asp:BoundColumn DataField="CreateTime" HeaderText="创建时间" />
<asp:BoundColumn DataField="BrowseCount" HeaderText="浏览" />
<asp:BoundColumn DataField="Creator" HeaderText="创建者" />
<asp:ButtonColumn CommandName="restore" Text="还原" />
<asp:ButtonColumn CommandName="Delete" Text="彻底删除" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
<asp:Button id="btnRestoreSelected" runat="server" Text="还原选中" />
<asp:Button id="btnDeleteSelected" runat="server" Text="删除选中" />
<asp:Button id="btnClearRecycler" runat="server" Text="清空回收站" />
</form>
</body>
</html>
