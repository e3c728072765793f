<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.filemanage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>文件管理</title>
<style>
.imagespacer { display: inline-block; margin: 4px; vertical-align: top; text-align: center; }
.imageholder { cursor: pointer; }
</style>
<script type="text/javascript">
var selectedDiv = null;
function selectItem(div, id, name, isDirectory) {
	if (selectedDiv) selectedDiv.style.backgroundColor = '';
	selectedDiv = div;
	div.style.backgroundColor = '#99ccff';
	document.getElementById('CurrentSelectedFile').value = id;
	document.getElementById('CurrentSelectedName').value = name;
	document.getElementById('selectedIsDirectory').value = isDirectory;
}
function divDClick(div, id, name) { selectItem(div, id, name, 'true'); }
function divFClick(div, id, name) { selectItem(div, id, name, 'false'); }
function gotoFolder(id) {
	document.getElementById('CurrentFolder').value = id;
	document.getElementById('Refresh').click();
}
function askName(text, value) {
	var name = window.prompt(text, value);
	if (name == null) return false;
	document.getElementById('CreatFolder').value = name;
	return true;
}
</script>
</head>
<body>
<form runat="server">
<h3>文件管理</h3>
<input type="hidden" id="CurrentFolder" runat="server" />
<input type="hidden" id="CurrentSelectedFile" runat="server" />
<input type="hidden" id="CurrentSelectedName" runat="server" />
<input type="hidden" id="selectedIsDirectory" runat="server" value="false" />
<input type="hidden" id="CreatFolder" runat="server" />
<p>当前位置：<asp:TextBox id="editCurrentPath" runat="server" ReadOnly="true" Columns="40" />
<input type="image" id="imgbtnUp" runat="server" src="images/top.gif" alt="上一级" />
查看：<asp:DropDownList id="ddlViewType" runat="server" AutoPostBack="true">
<asp:ListItem Value="2">图标</asp:ListItem><asp:ListItem Value="1">缩略图</asp:ListItem><asp:ListItem Value="4">列表</asp:ListItem>
</asp:DropDownList></p>
<p>
<input type="submit" id="Refresh" runat="server" value="刷新" />
<input type="submit" id="btnCreatDirectory" runat="server" value="新建文件夹" onclick="return askName('新文件夹名称：', '');" />
<input type="submit" id="btnCreatDirectoryWithDate" runat="server" value="按日期新建文件夹" />
<input type="submit" id="btnRename" runat="server" value="重命名" onclick="return askName('新名称：', document.getElementById('CurrentSelectedName').value);" />
<asp:Button id="DeleteImage" runat="server" Text="删除" OnClientClick="return window.confirm('真的要删除选中的项目吗？');" />
<a href="javascript:void(0)" onclick="window.open('fileupload.aspx?id=' + document.getElementById('CurrentFolder').value, 'fileupload');">上传文件</a>
</p>
<asp:Label id="ResultsMessage" runat="server" EnableViewState="false" />
<asp:Panel id="GalleryPanel" runat="server" EnableViewState="false" />
</form>
</body>
</html>
