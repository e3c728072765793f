<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsmanage" %>
<%@ Register TagPrefix="dtp" Namespace="Alrolix.WebControls.DateTimePicker" Assembly="Alrolix" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新闻管理</title>
<script type="text/javascript">
function remove() { return window.confirm('确定要把这条新闻放入回收站吗？'); }
// 行内的 onclick="return remove();" 在链接元素自身的作用域中先找到 DOM 的 remove() 方法，这里让它就是删除确认。
HTMLAnchorElement.prototype.remove = remove;
function browseclass() { window.open('classbrowse1.aspx?showroot=true&rootname=' + encodeURIComponent('[全部新闻]'), 'classbrowse', 'width=420,height=520,scrollbars=yes'); }
function selectnewsclass(id, name) { document.getElementById('hidClassID').value = id; document.getElementById('ClassName').value = name; }
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>新闻管理</h3>
<p><a href="newsapprove.aspx">审核新闻</a> <a href="newsmove.aspx">移动新闻</a> <a href="recyclermanage.aspx">回收站</a></p>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<input type="hidden" id="hidClassID" runat="server" />
<table>
<tr><td>新闻分类：</td><td><asp:TextBox id="ClassName" runat="server" /> <input type="button" value="选择…" onclick="browseclass();" /></td>
<td>搜索内容：</td><td><asp:TextBox id="editSearchText" runat="server" /></td></tr>
<tr><td>开始时间：</td><td><dtp:DateTimePicker id="editBeginTime" runat="server" /></td>
<td>结束时间：</td><td><dtp:DateTimePicker id="editEndTime" runat="server" /></td></tr>
<tr><td>排序：</td><td><asp:DropDownList id="ddlNewsSortFieldType" runat="server">
<asp:ListItem Value="CreateTime">创建时间</asp:ListItem><asp:ListItem Value="EventTime">发布时间</asp:ListItem><asp:ListItem Value="Subject">标题</asp:ListItem><asp:ListItem Value="BrowseCount">浏览次数</asp:ListItem><asp:ListItem Value="Score">评分</asp:ListItem><asp:ListItem Value="Creator">创建者</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList id="ddlOrder" runat="server"><asp:ListItem Value="False">降序</asp:ListItem><asp:ListItem Value="True">升序</asp:ListItem></asp:DropDownList></td>
<td></td><td><input type="submit" id="btnSearch" runat="server" value="搜索" /> <input type="submit" id="btnRefresh" runat="server" value="刷新" /></td></tr>
</table>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="ID" Visible="False" />
<asp:TemplateColumn HeaderText="选择"><ItemTemplate>
<input type="checkbox" id="chk" runat="server" />
</ItemTemplate></asp:TemplateColumn>
<asp:HyperLinkColumn HeaderText="标题" DataTextField="Subject" DataNavigateUrlField="ID" DataNavigateUrlFormatString="newsmodify.aspx?id={0}" />
<asp:BoundColumn DataField="NewsClassName" HeaderText="分类" />
<asp:BoundColumn DataField="CreateTime" HeaderText="创建时间" />
<asp:BoundColumn DataField="EventTime" HeaderText="发布时间" />
<asp:BoundColumn DataField="BrowseCount" HeaderText="浏览" />
<asp:BoundColumn DataField="Creator" HeaderText="创建者" />
<asp:BoundColumn DataField="Score" HeaderText="评分" />
<asp:HyperLinkColumn Text="设置评分" DataNavigateUrlField="ID" DataNavigateUrlFormatString="newssetscore.aspx?id={0}" />
<asp:HyperLinkColumn Text="修改" DataNavigateUrlField="ID" DataNavigateUrlFormatString="newsmodify.aspx?id={0}" />
<asp:ButtonColumn CommandName="Delete" Text="删除" />
<asp:BoundColumn DataField="Approved" Visible="False" />
<asp:BoundColumn DataField="URL" Visible="False" />
<asp:BoundColumn DataField="SubjectImage" Visible="False" />
<asp:BoundColumn DataField="IsTopNews" Visible="False" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
<input type="submit" id="btnDeleteSelected" runat="server" value="删除选中" onclick="return window.confirm('确定要把选中的新闻放入回收站吗？');" />
<asp:Button id="btnAddFavorites" runat="server" Text="添加到收藏夹" />
</form>
</body>
</html>
