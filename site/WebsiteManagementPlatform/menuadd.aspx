<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.menuadd" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>添加菜单项</title>
</head>
<body>
<form runat="server">
<h3>添加菜单项</h3>
<table>
<tr><td>菜单组：</td><td><asp:DropDownList id="DropDownList_MenuGroup" runat="server" /></td></tr>
<tr><td>名称：</td><td><asp:TextBox id="editText" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="editText" ErrorMessage="请输入名称。" /></td></tr>
<tr><td>ID：</td><td><asp:TextBox id="editID" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="editID" ErrorMessage="请输入 ID。" /></td></tr>
<tr><td>地址：</td><td><asp:TextBox id="editURL" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="editURL" ErrorMessage="请输入地址。" /></td></tr>
<tr><td>目标框架：</td><td><asp:TextBox id="editTarget" runat="server" Text="rbottom" /></td></tr>
<tr><td>允许访问的用户或用户组：<br />（每行一个，空白表示所有人）</td><td><asp:TextBox id="editAccess" runat="server" TextMode="MultiLine" Rows="5" /></td></tr>
<tr><td></td><td><asp:Button id="btnAccept" runat="server" Text="添加" /></td></tr>
</table>
</form>
</body>
</html>
