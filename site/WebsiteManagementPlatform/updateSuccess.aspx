<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.updateSuccess" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>更新成功</title>
</head>
<body>
<h3>更新成功</h3>
<p>系统已经成功更新。</p>
</body>
</html>
