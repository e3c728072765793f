<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.rtop" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
</head>
<body>
用户：<asp:Literal id="Literal_UserName" runat="server" />　上次登录：<asp:Literal id="Literal_LoginTime" runat="server" />
</body>
</html>
