<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.left" %>
<%@ Register TagPrefix="cc1" Namespace="Alrolix.WebControls.Menu2" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>菜单</title>
</head>
<body>
<cc1:Menu2 id="Menu21" runat="server" />
<p><a href="logout.aspx" target="_top">退出登录</a></p>
</body>
</html>
