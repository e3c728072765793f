<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.rbottom" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
</head>
<body>
<h3>欢迎使用网站管理平台</h3>
<p>授权给：<asp:Literal id="Literal2" runat="server" /></p>
<p><asp:Literal id="Literal1" runat="server" /></p>
</body>
</html>
