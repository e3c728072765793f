<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.detect" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>服务器环境检测</title>
</head>
<body>
<h3>服务器环境检测</h3>
<table>
<tr><td>服务器名：</td><td><%= Server.HtmlEncode(Server.MachineName) %></td></tr>
<tr><td>操作系统：</td><td><%= Server.HtmlEncode(Environment.OSVersion.ToString()) %></td></tr>
<tr><td>.NET 版本：</td><td><%= Environment.Version %></td></tr>
<tr><td>Web 服务器：</td><td><%= Server.HtmlEncode(Request.ServerVariables["SERVER_SOFTWARE"] ?? "") %></td></tr>
<tr><td>站点物理路径：</td><td><%= Server.HtmlEncode(Request.PhysicalApplicationPath) %></td></tr>
<tr><td>服务器时间：</td><td><%= DateTime.Now %></td></tr>
<tr><td>网站管理平台版本：</td><td><%= Alrolix.Website.Define.Version %></td></tr>
</table>
</body>
</html>
