<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.Tools.SaveFile2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>保存文件</title>
<script type="text/javascript">
function current() { var p = document.getElementById('editPath').value.replace(/\\/g, '/'); return p.charAt(p.length - 1) == '/' ? p : p + '/'; }
function go(path) { document.location = 'SaveFile2.aspx?path=' + encodeURIComponent(path); return false; }
function gotodir(name) { return go(current() + name); }
function gotoparent() { var p = current(); p = p.substring(0, p.length - 1); return go(p.substring(0, p.lastIndexOf('/') + 1)); }
function giveback(path) {
  window.returnValue = path;
  if (window.opener && !window.opener.closed) { var box = window.opener.document.getElementById('editSaveFile'); if (box) box.value = path; }
  window.close();
  return false;
}
function selectfile(name) { document.getElementById('editFileName').value = name; return false; }
function save() { var n = document.getElementById('editFileName').value; if (n == '') { alert('请输入文件名。'); return false; } return giveback(current() + n); }
</script>
</head>
<body>
<form runat="server">
<h3>保存文件</h3>
<p>位置：<asp:TextBox id="editPath" runat="server" Columns="50" />
<input type="button" id="btngoto" value="转到" onclick="return go(document.getElementById('editPath').value);" />
<asp:Button id="btnUp" runat="server" Text="上一级" />
<input type="hidden" id="CurrentPath" runat="server" /></p>
<asp:DataGrid id="Directories" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundColumn DataField="Name" Visible="false" />
<asp:BoundColumn DataField="Path" Visible="false" />
<asp:BoundColumn DataField="Files" Visible="false" />
<asp:BoundColumn DataField="Directories" Visible="false" />
<asp:BoundColumn DataField="CreationTime" Visible="false" />
<asp:BoundColumn DataField="LastWriteTime" Visible="false" />
<asp:BoundColumn DataField="LastAccessTime" Visible="false" />
<asp:BoundColumn DataField="SortNumber" Visible="false" />
<asp:HyperLinkColumn DataTextField="Name" HeaderText="文件夹" />
<asp:HyperLinkColumn Text="打开" HeaderText="打开" />

</Columns>
</asp:DataGrid>
<asp:DataGrid id="Files" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:BoundColumn DataField="Name" Visible="false" />
<asp:BoundColumn DataField="Extension" Visible="false" />
<asp:BoundColumn DataField="Path" Visible="false" />
<asp:BoundColumn DataField="Length" Visible="false" />
<asp:BoundColumn DataField="CreationTime" Visible="false" />
<asp:BoundColumn DataField="LastWriteTime" Visible="false" />
<asp:BoundColumn DataField="LastAccessTime" Visible="false" />
<asp:BoundColumn DataField="SortNumber" Visible="false" />
<asp:HyperLinkColumn DataTextField="Name" HeaderText="文件" />
<asp:BoundColumn DataField="ShortLength" HeaderText="大小" />
<asp:BoundColumn DataField="LastWriteTime" HeaderText="修改时间" />
<asp:HyperLinkColumn Text="选择" HeaderText="选择" />
</Columns>
</asp:DataGrid>
<p>文件名：<asp:TextBox id="editFileName" runat="server" Columns="40" />
<input type="button" id="btnSave" value="保存" onclick="return save();" /></p>
</form>
</body>
</html>
