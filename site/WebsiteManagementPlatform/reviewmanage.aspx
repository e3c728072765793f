<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.reviewmanage" %>
<%@ Register TagPrefix="dtp" Namespace="Alrolix.WebControls.DateTimePicker" Assembly="Alrolix" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>评论管理</title>
<script type="text/javascript">
function remove() { return window.confirm('真的要删除这条评论吗？'); }
// 行内的 onclick="return remove();" 在链接元素自身的作用域中先找到 DOM 的 remove() 方法，这里让它就是删除确认。
HTMLAnchorElement.prototype.remove = remove;
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>评论管理</h3>
<p><a href="reviewapprove.aspx">审核评论</a></p>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<table>
<tr><td>搜索内容：</td><td><asp:TextBox id="editSearchText" runat="server" /></td>
<td>排序：</td><td><asp:DropDownList id="ddlSortFieldType" runat="server">
<asp:ListItem Value="CreateTime">发表时间</asp:ListItem><asp:ListItem Value="Creator">发表人</asp:ListItem><asp:ListItem Value="CreatorIP">IP 地址</asp:ListItem>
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
<asp:HyperLinkColumn Text="修改" DataNavigateUrlField="ID" DataNavigateUrlFormatString="reviewmodify.aspx?id={0}" />
<asp:BoundColumn DataField="Body" HeaderText="评论内容" />
<asp:TemplateColumn HeaderText="发表人"><ItemTemplate><%# Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "Creator"))) %></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="CreatorIP" HeaderText="IP 地址" />
<asp:BoundColumn DataField="CreateTime" HeaderText="发表时间" />
<asp:HyperLinkColumn Text="所属新闻" DataNavigateUrlField="NewsID" DataNavigateUrlFormatString="newsmodify.aspx?id={0}" />
<asp:ButtonColumn CommandName="Delete" Text="删除" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
<asp:Button id="btnDeleteSelected" runat="server" Text="删除选中" />
</form>
</body>
</html>
