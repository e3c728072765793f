<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.reviewapprove" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>审核评论</title>
<script type="text/javascript">
function approve() { return window.confirm('确定要使这条评论通过审核吗？'); }
function remove() { return window.confirm('确定要删除这条评论吗？'); }
// 行内的 onclick="return remove();" 在链接元素自身的作用域中先找到 DOM 的 remove() 方法，这里让它就是删除确认。
HTMLAnchorElement.prototype.remove = remove;
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>审核评论</h3>
<p><a href="reviewmanage.aspx">评论管理</a></p>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<table>
<tr><td>搜索内容：</td><td><asp:TextBox id="editSearchText" runat="server" /></td>
<td>排序：</td><td><asp:DropDownList id="ddlSortFieldType" runat="server">
<asp:ListItem Value="CreateTime">发表时间</asp:ListItem><asp:ListItem Value="Approved">审核状态</asp:ListItem><asp:ListItem Value="Creator">发表人</asp:ListItem><asp:ListItem Value="CreatorIP">IP 地址</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList id="ddlOrder" runat="server"><asp:ListItem Value="False">降序</asp:ListItem><asp:ListItem Value="True">升序</asp:ListItem></asp:DropDownList></td>
<td><input type="submit" id="btnSearch" runat="server" value="搜索" /> <input type="submit" id="btnRefresh" runat="server" value="刷新" /></td></tr>
</table>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="ID" Visible="False" />
<asp:TemplateColumn HeaderText="选择"><ItemTemplate>
<input type="checkbox" id="chk" runat="server" />
</ItemTemplate></asp:TemplateColumn>
<asp:HyperLinkColumn Text="修改" DataNavigateUrlField="ID" DataNavigateUrlFormatString="reviewmodify.aspx?id={0}&amp;ReturnURL=reviewapprove.aspx" />
<asp:BoundColumn DataField="Body" HeaderText="评论内容" />
<asp:TemplateColumn HeaderText="发表人"><ItemTemplate><%# Server.HtmlEncode(Convert.ToString(DataBinder.Eval(Container.DataItem, "Creator"))) %></ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="CreatorIP" HeaderText="IP 地址" />
<asp:BoundColumn DataField="CreateTime" HeaderText="发表时间" />
<asp:ButtonColumn CommandName="approve" Text="通过审核" />
<asp:TemplateColumn HeaderText="状态"><ItemTemplate><%# (bool)DataBinder.Eval(Container.DataItem, "Approved") ? "已审核" : "未审核" %></ItemTemplate></asp:TemplateColumn>
<asp:ButtonColumn CommandName="Delete" Text="删除" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
<asp:Button id="btnApprove" runat="server" Text="审核选中" />
<asp:Button id="btnDeleteSelected" runat="server" Text="删除选中" />
</form>
</body>
</html>
