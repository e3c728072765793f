<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.pickconfigadd" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>添加采集</title>
<script type="text/javascript">
function browseclass() { window.open('classbrowse1.aspx', 'classbrowse', 'width=420,height=520,scrollbars=yes'); }
function selectnewsclass(id, name) { document.getElementById('hidClassID').value = id; document.getElementById('ClassName').value = name; }
function ChangedURLOnly() {
	var urlOnly = document.getElementById('ddlURLOnly').value == 'True';
	var names = ['editSubjectRegularExpressions', 'editBodyRegularExpressions', 'editAuthorRegularExpressions', 'editPushTimeRegularExpressions', 'editProvenanceRegularExpressions', 'editDefaultAuthor', 'editDefaultProvenance'];
	for (var i = 0; i < names.length; i++) document.getElementById(names[i]).disabled = urlOnly;
}
</script>
</head>
<body>
<form runat="server">
<h3>添加采集</h3>
<input type="hidden" id="hidClassID" runat="server" />
<table>
<tr><td>新闻分类：</td><td><asp:TextBox id="ClassName" runat="server" ReadOnly="true" /> <input type="button" value="选择" onclick="browseclass();" /></td></tr>
<tr><td>新闻来源（列表网址）：</td><td><asp:TextBox id="editFromURL" runat="server" Columns="60" /></td></tr>
<tr><td>新闻网址前缀：</td><td><asp:TextBox id="editURLPrefix" runat="server" Columns="60" /></td></tr>
<tr><td>新闻列表范围正则表达式：</td><td><asp:TextBox id="editURLListBlockRegularExpressions" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>新闻网址正则表达式：</td><td><asp:TextBox id="editURLRegularExpressions" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>仅采集标题和网址：</td><td><asp:DropDownList id="ddlURLOnly" runat="server"><asp:ListItem Value="False">否</asp:ListItem><asp:ListItem Value="True">是</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>标题正则表达式：</td><td><asp:TextBox id="editSubjectRegularExpressions" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>正文正则表达式：</td><td><asp:TextBox id="editBodyRegularExpressions" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>作者正则表达式：</td><td><asp:TextBox id="editAuthorRegularExpressions" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>时间正则表达式：</td><td><asp:TextBox id="editPushTimeRegularExpressions" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>来源正则表达式：</td><td><asp:TextBox id="editProvenanceRegularExpressions" runat="server" TextMode="MultiLine" Rows="2" Columns="60" /></td></tr>
<tr><td>默认作者：</td><td><asp:TextBox id="editDefaultAuthor" runat="server" /></td></tr>
<tr><td>默认来源：</td><td><asp:TextBox id="editDefaultProvenance" runat="server" /></td></tr>
<tr><td>采集间隔：</td><td><asp:TextBox id="editIntervalTime" runat="server" Text="0" /></td></tr>
<tr><td></td><td><asp:Button id="btnAccept" runat="server" Text="添加" /> <a href="pickconfigmanage.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
