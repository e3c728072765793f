<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.dependentnewsselect1" %>
<%@ Register TagPrefix="dtp" Namespace="Alrolix.WebControls.DateTimePicker" Assembly="Alrolix" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择相关新闻</title>
<base target="_self" />
<script type="text/javascript">
function browseclass() { window.open('classbrowse1.aspx?showroot=true&rootname=' + encodeURIComponent('[全部新闻]'), 'classbrowse', 'width=420,height=520,scrollbars=yes'); }
function selectnewsclass(id, name) { document.getElementById('hidClassID').value = id; document.getElementById('ClassName').value = name; }
</script>
</head>
<body>
<form id="newsform" runat="server">
<h3>选择相关新闻</h3>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<input type="hidden" id="hidClassID" runat="server" />
<table>
<tr><td>新闻分类：</td><td><asp:TextBox id="ClassName" runat="server" /> <input type="button" value="选择…" onclick="browseclass();" /></td>
<td>搜索内容：</td><td><asp:TextBox id="editSearchText" runat="server" /></td></tr>
<tr><td>开始时间：</td><td><dtp:DateTimePicker id="editBeginTime" runat="server" /></td>
<td>结束时间：</td><td><dtp:DateTimePicker id="editEndTime" runat="server" /></td></tr>
<tr><td>排序：</td><td><asp:DropDownList id="ddlNewsSortFieldType" runat="server">
<asp:ListItem Value="CreateTime">创建时间</asp:ListItem><asp:ListItem Value="EventTime">发布时间</asp:ListItem><asp:ListItem Value="Subject">标题</asp:ListItem><asp:ListItem Value="BrowseCount">浏览次数</asp:ListItem><asp:ListItem Value="Score">评分</asp:ListItem>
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
<asp:HyperLinkColumn HeaderText="标题" DataTextField="Subject" />
<asp:BoundColumn DataField="NewsClassName" HeaderText="分类" />
<asp:BoundColumn DataField="CreateTime" HeaderText="创建时间" />
<asp:BoundColumn DataField="EventTime" HeaderText="发布时间" />
<asp:BoundColumn DataField="BrowseCount" HeaderText="浏览" />
<asp:BoundColumn DataField="Creator" HeaderText="创建者" />
<asp:BoundColumn DataField="Score" HeaderText="评分" />
<asp:BoundColumn DataField="NewsClassID" Visible="False" />
<asp:BoundColumn DataField="Approved" Visible="False" />
<asp:BoundColumn DataField="URL" Visible="False" />
<asp:BoundColumn DataField="SubjectImage" Visible="False" />
<asp:BoundColumn DataField="IsTopNews" Visible="False" />
<asp:BoundColumn DataField="Subject" Visible="False" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
<asp:Button id="btnAccept" runat="server" Text="确定" /> <input type="button" value="取消" onclick="window.close();" />
</form>
</body>
</html>
