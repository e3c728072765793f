<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.ftb_imagedit" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>图片编辑</title>
<script type="text/javascript">
function askColor(id) {
	var color = window.prompt('颜色（如 #FF0000）：', document.getElementById(id).value);
	if (color == null) return false;
	document.getElementById(id).value = color;
	return true;
}
function selectPicture() {
	var image = window.showModalDialog ? window.showModalDialog('ftb_imagegallery1.aspx') : null;
	var id = image ? /id=([0-9a-fA-F-]{36})/.exec(image) : null;
	if (!id) return false;
	document.getElementById('hidFramePictureID').value = id[1];
	return true;
}
</script>
</head>
<body>
<form runat="server">
<h3>图片编辑</h3>
<input type="hidden" id="hidFrameID" runat="server" />
<input type="hidden" id="hidFramePictureID" runat="server" value="00000000-0000-0000-0000-000000000000" />
<table>
<tr><td valign="top">
<p>图片宽：<asp:TextBox id="PictureWidth" runat="server" Text="400" Columns="5" />
高：<asp:TextBox id="PictureHeight" runat="server" Text="300" Columns="5" />
背景色：<asp:TextBox id="BackGroundColor" runat="server" Text="#FFFFFF" Columns="8" />
<input type="submit" id="btnBackGroundColor" runat="server" value="选择" onclick="return askColor('BackGroundColor');" />
<asp:Button id="btnDefaultImageSize" runat="server" Text="按底层图片设定尺寸" /></p>
<p><asp:ListBox id="ListBoxFrame" runat="server" AutoPostBack="true" Rows="6" Width="240" /></p>
<p><asp:Button id="btnAddTextFrame" runat="server" Text="添加文字" />
<asp:Button id="btnAddImageFrame" runat="server" Text="添加图片" />
<asp:Button id="btnDeleteFrame" runat="server" Text="删除" />
<asp:Button id="btnSendToPre" runat="server" Text="上移" />
<asp:Button id="btnSendToBack" runat="server" Text="下移" /></p>
<%-- The text box stands outside the panel: Mono indents what a panel holds, and a text area takes the indent into its text. --%>
<% if (PanelText.Visible) { %><p>文字：<asp:TextBox id="editText" runat="server" TextMode="MultiLine" Rows="3" /></p><% } %>
<asp:Panel id="PanelText" runat="server" Visible="false">
<p>字体：<asp:DropDownList id="ddlFont" runat="server" AutoPostBack="true" />
大小：<asp:TextBox id="editFontSize" runat="server" Columns="4" />
颜色：<asp:TextBox id="Color" runat="server" Text="#000000" Columns="8" />
<input type="submit" id="btnColor" runat="server" value="选择" onclick="return askColor('Color');" /></p>
<p>效果：<asp:DropDownList id="ddlEffect" runat="server" AutoPostBack="true"><asp:ListItem Value="Normal">普通</asp:ListItem></asp:DropDownList>
<asp:CheckBox id="cbBold" runat="server" AutoPostBack="true" Text="粗体" />
<asp:CheckBox id="cbItalic" runat="server" AutoPostBack="true" Text="斜体" />
<asp:CheckBox id="cbUnderline" runat="server" AutoPostBack="true" Text="下划线" />
<asp:CheckBox id="cbStrikeout" runat="server" AutoPostBack="true" Text="删除线" />
<asp:CheckBox id="cbVertical" runat="server" AutoPostBack="true" Text="竖排" /></p>
<p>X：<asp:TextBox id="editTextX" runat="server" Columns="4" /> Y：<asp:TextBox id="editTextY" runat="server" Columns="4" /></p>
</asp:Panel>
<asp:Panel id="PanelPicture" runat="server" Visible="false">
<p>图片：<asp:TextBox id="editPictureName" runat="server" />
<input type="submit" id="btnSelectPicture" runat="server" value="选择图片" onclick="return selectPicture();" /></p>
<p>X：<asp:TextBox id="editPictureX" runat="server" Columns="4" /> Y：<asp:TextBox id="editPictureY" runat="server" Columns="4" />
宽：<asp:TextBox id="editPictureWidth" runat="server" Columns="4" /> 高：<asp:TextBox id="editPictureHeight" runat="server" Columns="4" />（0 为原始尺寸）</p>
</asp:Panel>
<p><asp:Button id="btnRefresh" runat="server" Text="预览" CausesValidation="false" /></p>
<p>保存为：<asp:TextBox id="SaveFileName" runat="server" />.png
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="SaveFileName" ErrorMessage="请输入文件名。" />
<asp:CustomValidator id="CustomValidator_FileOverlay" runat="server" ErrorMessage="已经存在同名文件，请换一个文件名。" />
<asp:Button id="btnAccept" runat="server" Text="保存" />
<asp:Label id="lblSaveCompleted" runat="server" Text="保存完成。" /></p>
</td>
<td valign="top"><asp:Image id="imgPreview" runat="server" AlternateText="预览" /></td></tr>
</table>
</form>
</body>
</html>
