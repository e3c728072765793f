<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsmove" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>移动新闻</title>
<script type="text/javascript">
var target = '';
function browseclass(which) { target = which; window.open('classbrowse1.aspx' + (which == 'Target' ? '?enableparent=false' : ''), 'classbrowse', 'width=420,height=520,scrollbars=yes'); }
function selectnewsclass(id, name) { document.getElementById('hid' + target + 'NewsClassID').value = id; document.getElementById(target + 'NewsClassName').value = name; }
</script>
</head>
<body>
<form runat="server">
<h3>移动新闻</h3>
<p>把一个分类中的全部新闻移动到另一个分类。</p>
<input type="hidden" id="hidSourceNewsClassID" runat="server" />
<input type="hidden" id="hidTargetNewsClassID" runat="server" />
<table>
<tr><td>原分类：</td><td><asp:TextBox id="SourceNewsClassName" runat="server" /> <input type="button" value="选择…" onclick="browseclass('Source');" /></td></tr>
<tr><td>目的分类：</td><td><asp:TextBox id="TargetNewsClassName" runat="server" /> <input type="button" value="选择…" onclick="browseclass('Target');" /></td></tr>
</table>
<asp:Button id="btnSave" runat="server" Text="移动" />
</form>
</body>
</html>
