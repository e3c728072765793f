<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.Tools.ExportData" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>数据备份</title>
<script type="text/javascript">
function browse() { window.open('SaveFile2.aspx', 'SaveFile2', 'width=640,height=480,scrollbars=yes'); return false; }
function Accept() {
  if (document.getElementById('editSaveFile').value == '') { alert('请指定备份文件名。'); return false; }
  return confirm('确定要导出数据吗？');
}
</script>
</head>
<body>
<form runat="server">
<h3>数据备份</h3>
<p>选择要备份的数据：</p>
<p>
<asp:CheckBox id="cbSystemConfig" runat="server" Text="系统配置" Checked="true" />
<asp:CheckBox id="cbUser" runat="server" Text="用户和用户组" Checked="true" />
<asp:CheckBox id="cbNewsClass" runat="server" Text="数据类别" Checked="true" />
<asp:CheckBox id="cbNews" runat="server" Text="数据（含评分和评论）" Checked="true" />
<asp:CheckBox id="cbNewsKey" runat="server" Text="数据关键字" Checked="true" />
<asp:CheckBox id="cbNewsPickConfig" runat="server" Text="数据提取器配置" Checked="true" />
<asp:CheckBox id="cbUploadFile" runat="server" Text="附件" Checked="true" />
<asp:CheckBox id="cbLog" runat="server" Text="日志" Checked="true" />
</p>
<p>备份说明：<br /><asp:TextBox id="editDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="60" /></p>
<p>保存到服务器文件（相对网站根目录）：<asp:TextBox id="editSaveFile" runat="server" Columns="50" />
<input type="button" value="浏览..." onclick="return browse();" /></p>
<p><asp:Button id="btnOutput" runat="server" Text="导出" /></p>
</form>
</body>
</html>
