<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.updateFailure" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>更新失败</title>
</head>
<body>
<h3>更新失败</h3>
<p>系统更新失败，请稍后重试。</p>
</body>
</html>
