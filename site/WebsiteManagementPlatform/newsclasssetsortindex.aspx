<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsclasssetsortindex" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新闻分类排序</title>
<script type="text/javascript">
function browseclass() { window.open('classbrowse1.aspx?showroot=true&rootname=' + encodeURIComponent('[一级分类]'), 'classbrowse', 'width=420,height=520,scrollbars=yes'); }
function selectnewsclass(id, name) { document.getElementById('hidClassID').value = id; document.getElementById('ClassName').value = name; document.getElementById('btnBrowseClass').click(); }
function moveitem(step) {
	var list = document.getElementById('lbClassList'), i = list.selectedIndex, j = i + step;
	if (i < 0 || j < 0 || j >= list.options.length) return;
	var a = list.options[i], b = list.options[j];
	var t = new Option(a.text, a.value); list.options[i] = new Option(b.text, b.value); list.options[j] = t;
	list.selectedIndex = j;
}
function Accept() {
	var list = document.getElementById('lbClassList'), ids = [];
	for (var i = 0; i < list.options.length; i++) ids.push(list.options[i].value);
	document.getElementById('hidClassNewSort').value = ids.join(';');
}
</script>
</head>
<body>
<form runat="server">
<h3>新闻分类排序</h3>
<input type="hidden" id="hidClassID" runat="server" value="00000000-0000-0000-0000-000000000000" />
<input type="hidden" id="hidClassNewSort" runat="server" />
<p>父级分类：<asp:TextBox id="ClassName" runat="server" Text="[一级分类]" /> <input type="button" value="选择…" onclick="browseclass();" />
<input type="submit" id="btnBrowseClass" runat="server" value="列出子分类" /></p>
<table><tr><td><asp:ListBox id="lbClassList" runat="server" Rows="15" Width="240" /></td>
<td><input type="button" value="上移" onclick="moveitem(-1);" /><br /><input type="button" value="下移" onclick="moveitem(1);" /></td></tr></table>
<input type="submit" id="btnAccept" runat="server" value="保存" onclick="Accept();" />
</form>
</body>
</html>
