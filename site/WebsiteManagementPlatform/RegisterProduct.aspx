<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.RegisterProduct" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>产品注册</title>
</head>
<body>
<form runat="server">
<h3>产品注册</h3>
<table>
<tr><td>域名：</td><td><asp:TextBox id="editDomain" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator2" runat="server" ControlToValidate="editDomain" ErrorMessage="请输入域名。" /></td></tr>
<tr><td>姓名：</td><td><asp:TextBox id="editName" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator3" runat="server" ControlToValidate="editName" ErrorMessage="请输入姓名。" /></td></tr>
<tr><td>公司：</td><td><asp:TextBox id="editCompany" runat="server" /></td></tr>
<tr><td>电子邮件：</td><td><asp:TextBox id="editEmail" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="editEmail" ErrorMessage="请输入电子邮件。" />
<asp:RegularExpressionValidator id="RegularExpressionValidator1" runat="server" ControlToValidate="editEmail" ValidationExpression="\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="电子邮件格式错误。" /></td></tr>
<tr><td>注册码：</td><td><asp:TextBox id="editSeriesNumber" runat="server" Columns="40" />
<asp:RequiredFieldValidator id="RequiredFieldValidator4" runat="server" ControlToValidate="editSeriesNumber" ErrorMessage="请输入注册码。" /></td></tr>
<tr><td></td><td><asp:CheckBox id="agree" runat="server" AutoPostBack="true" Text="我同意许可协议" /></td></tr>
<tr><td></td><td><asp:Button id="btnRegister" runat="server" Text="注册" Enabled="false" /></td></tr>
</table>
<asp:Literal id="Message" runat="server" />
</form>
</body>
</html>
