<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.Tools.ImportData" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>数据恢复</title>
<script type="text/javascript">
function browse() { window.open('OpenFile2.aspx', 'OpenFile2', 'width=640,height=480,scrollbars=yes'); return false; }
function Check1() {
  if (document.getElementById('editSaveFile').value == '') { alert('请指定备份文件。'); return false; }
  return true;
}
function Accept() { return confirm('恢复数据将清除并替换所选的现有数据，确定要导入吗？'); }
</script>
</head>
<body>
<form runat="server">
<h3>数据恢复</h3>
<asp:Panel id="step1" runat="server">
<p>第一步：选择服务器上的备份文件（相对网站根目录）：</p>
<p><asp:TextBox id="editSaveFile" runat="server" Columns="50" />
<input type="button" value="浏览..." onclick="return browse();" /></p>
<p><asp:Button id="step1_btnNext" runat="server" Text="下一步" /></p>
</asp:Panel>
<asp:Panel id="step2" runat="server" Visible="false">
<p>第二步：确认备份文件的信息。</p>
<p>备份时间：<asp:Literal id="lDataTime" runat="server" /></p>
<p>备份说明：<br /><asp:Literal id="lDescription" runat="server" /></p>
<p><asp:Button id="step2_btnPre" runat="server" Text="上一步" /> <asp:Button id="step2_btnNext" runat="server" Text="下一步" /></p>
</asp:Panel>
<asp:Panel id="step3" runat="server" Visible="false">
<p>第三步：选择要恢复的数据（所选数据的现有内容将被清除）：</p>
<p>
<asp:CheckBox id="cbSystemConfig" runat="server" Text="系统配置" />
<asp:CheckBox id="cbUser" runat="server" Text="用户和用户组" />
<asp:CheckBox id="cbNewsClass" runat="server" Text="数据类别" />
<asp:CheckBox id="cbNews" runat="server" Text="数据（含评分和评论）" />
<asp:CheckBox id="cbNewsKey" runat="server" Text="数据关键字" />
<asp:CheckBox id="cbNewsPickConfig" runat="server" Text="数据提取器配置" />
<asp:CheckBox id="cbUploadFile" runat="server" Text="附件" />
<asp:CheckBox id="cbLog" runat="server" Text="日志" />
</p>
<p><asp:Button id="step3_btnPre" runat="server" Text="上一步" /> <asp:Button id="btnInput" runat="server" Text="导入" /></p>
</asp:Panel>
</form>
</body>
</html>
