<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.menuaddgroup" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>添加菜单组</title>
</head>
<body>
<form runat="server">
<h3>添加菜单组</h3>
<table>
<tr><td>名称：</td><td><asp:TextBox id="editText" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="editText" ErrorMessage="请输入名称。" /></td></tr>
<tr><td>ID：</td><td><asp:TextBox id="editID" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="editID" ErrorMessage="请输入 ID。" /></td></tr>
<tr><td></td><td><asp:CheckBox id="cbExpand" runat="server" Text="展开" Checked="true" /></td></tr>
<tr><td></td><td><asp:Button id="btnAccept" runat="server" Text="添加" /></td></tr>
</table>
</form>
</body>
</html>
