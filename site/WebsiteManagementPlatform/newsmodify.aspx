<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsmodify" ValidateRequest="false" %>
<%@ Register TagPrefix="dtp" Namespace="Alrolix.WebControls.DateTimePicker" Assembly="Alrolix" %>
<%@ Register TagPrefix="ftb" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改新闻</title>
<script type="text/javascript">
function browseclass() { window.open('classbrowse1.aspx?enableparent=false', 'classbrowse', 'width=420,height=520,scrollbars=yes'); }
function selectnewsclass(id, name) { document.getElementById('hidClassID').value = id; document.getElementById('ClassName').value = name; }
function pickcolor() { var c = window.prompt('标题颜色（如 #FF0000）：', document.getElementById('SubjectColor').value); if (c != null) document.getElementById('SubjectColor').value = c; }
function selectdependentnews() {
	if (!window.showModalDialog) { window.alert('您的浏览器不支持对话框。'); return; }
	var arr = window.showModalDialog('dependentnewsselect1.aspx', null, 'dialogWidth:760px;dialogHeight:560px');
	if (!arr) return;
	var list = document.getElementById('ddlDependentNews');
	for (var i = 0; i < arr.length; i++) list.options[list.options.length] = new Option(arr[i]['subject'] + '（' + arr[i]['pushtime'] + '）', arr[i]['newsid']);
}
function removedependentnews() { var list = document.getElementById('ddlDependentNews'); if (list.selectedIndex >= 0) list.remove(list.selectedIndex); }
function OnSave() {
	var list = document.getElementById('ddlDependentNews'), ids = [];
	for (var i = 0; i < list.options.length; i++) ids.push(list.options[i].value);
	document.getElementById('hidDependentNews').value = ids.join('\n');
}
</script>
</head>
<body>
<form runat="server">
<h3>修改新闻</h3>
<input type="hidden" id="hidClassID" runat="server" />
<input type="hidden" id="hidDependentNews" runat="server" />
<input type="hidden" id="SubjectColor" runat="server" />
<table>
<tr><td>新闻分类：</td><td><asp:TextBox id="ClassName" runat="server" /> <input type="button" value="选择…" onclick="browseclass();" /></td></tr>
<tr><td>标题：</td><td><asp:TextBox id="Subject" runat="server" Columns="60" /> <input type="button" id="btnColor" runat="server" value="颜色…" onclick="pickcolor();" /></td></tr>
<tr><td>副标题：</td><td><asp:TextBox id="SubSubject" runat="server" Columns="60" /></td></tr>
<tr><td>标题图片：</td><td><asp:TextBox id="SubjectImage" runat="server" Columns="60" /></td></tr>
<tr><td>图片说明：</td><td><asp:TextBox id="SubjectImageInstruction" runat="server" Columns="60" /></td></tr>
<tr><td>作者：</td><td><asp:TextBox id="Author" runat="server" /></td></tr>
<tr><td>来源：</td><td><asp:TextBox id="Provenance" runat="server" /></td></tr>
<tr><td>外部链接：</td><td><asp:TextBox id="URL" runat="server" Columns="60" /></td></tr>
<tr><td>发布时间：</td><td><dtp:DateTimePicker id="EventTime" runat="server" /></td></tr>
<tr><td>置顶：</td><td><asp:CheckBox id="cbIsTopNews" runat="server" Text="置顶新闻" /></td></tr>
<tr><td>摘要：</td><td><asp:TextBox id="Summary" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>正文：</td><td><ftb:FreeTextBox id="Freetextbox_Body" runat="server" /></td></tr>
<tr><td>相关新闻：</td><td><asp:DropDownList id="ddlDependentNews" runat="server" /> <input type="button" value="添加…" onclick="selectdependentnews();" /> <input type="button" value="移除" onclick="removedependentnews();" /></td></tr>
<tr><td>创建时间：</td><td><asp:Literal id="CreateTime" runat="server" /></td></tr>
<tr><td>创建者：</td><td><asp:Literal id="Creator" runat="server" /></td></tr>
<tr><td>浏览次数：</td><td><asp:Literal id="BrowseCount" runat="server" /></td></tr>
<tr><td>评分：</td><td><asp:Literal id="Score" runat="server" /></td></tr>
</table>
<asp:Button id="btnSave" runat="server" Text="保存" />
</form>
</body>
</html>
