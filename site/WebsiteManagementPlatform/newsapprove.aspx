<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsapprove" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>审核新闻</title>
<script type="text/javascript">
function approve() { return window.confirm('确定要使这条新闻通过审核吗？'); }
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>审核新闻</h3>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<table>
<tr><td>搜索内容：</td><td><asp:TextBox id="editSearchText" runat="server" /></td>
<td>排序：</td><td><asp:DropDownList id="ddlNewsSortFieldType" runat="server">
<asp:ListItem Value="CreateTime">创建时间</asp:ListItem><asp:ListItem Value="EventTime">发布时间</asp:ListItem><asp:ListItem Value="Subject">标题</asp:ListItem><asp:ListItem Value="Creator">创建者</asp:ListItem>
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
<asp:HyperLinkColumn HeaderText="标题" DataTextField="Subject" DataNavigateUrlField="ID" DataNavigateUrlFormatString="newsmodify.aspx?id={0}&amp;ReturnURL=newsapprove.aspx" />
<asp:BoundColumn DataField="Creator" HeaderText="签发人" />
<asp:BoundColumn DataField="CreateTime" HeaderText="创建时间" />
<asp:BoundColumn DataField="EventTime" HeaderText="公布日" />
<asp:BoundColumn DataField="BrowseCount" HeaderText="浏览" />
<asp:ButtonColumn CommandName="approve" Text="通过审核" />
<asp:BoundColumn DataField="URL" Visible="False" />
<asp:BoundColumn DataField="SubjectImage" Visible="False" />
<asp:BoundColumn DataField="IsTopNews" Visible="False" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
<asp:Button id="btnApprove" runat="server" Text="审核选中" />
</form>
</body>
</html>
