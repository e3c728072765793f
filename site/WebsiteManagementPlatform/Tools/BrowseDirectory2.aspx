<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.Tools.BrowseDirectory2" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>选择文件夹</title>
<script type="text/javascript">
function current() { var p = document.getElementById('editPath').value.replace(/\\/g, '/'); return p.charAt(p.length - 1) == '/' ? p : p + '/'; }
function go(path) { document.location = 'BrowseDirectory2.aspx?path=' + encodeURIComponent(path); return false; }
function gotodir(name) { return go(current() + name); }
function gotoparent() { var p = current(); p = p.substring(0, p.length - 1); return go(p.substring(0, p.lastIndexOf('/') + 1)); }
function giveback(path) {
  window.returnValue = path;
  if (window.opener && !window.opener.closed) { var box = window.opener.document.getElementById('editPath'); if (box) box.value = path; }
  window.close();
  return false;
}
function returndir(name) { return giveback(current() + name); }
</script>
</head>
<body>
<form runat="server">
<h3>选择文件夹</h3>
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
<asp:HyperLinkColumn Text="选择" HeaderText="选择" />
</Columns>
</asp:DataGrid>

</form>
</body>
</html>
