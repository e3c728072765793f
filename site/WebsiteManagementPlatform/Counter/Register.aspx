<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Counter.Register" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>添加计数器</title>
</head>
<body>
<form runat="server">
<h3>添加计数器</h3>
<table>
<tr><td>计数器名称：</td><td><asp:TextBox id="CounterName" runat="server" />
<asp:RequiredFieldValidator id="RequiredFieldValidator1" runat="server" ControlToValidate="CounterName" ErrorMessage="请输入计数器名称。" /></td></tr>
<tr><td>站点地址：</td><td><asp:TextBox id="SiteUrl" runat="server" /></td></tr>
<tr><td></td><td><asp:Button id="btnAccept" runat="server" Text="确定" /> <a href="Default.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
