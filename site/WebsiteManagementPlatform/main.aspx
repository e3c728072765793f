<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.main" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>网站管理平台</title>
</head>
<frameset cols="200,*">
  <frame name="left" src="left.aspx" />
  <frameset rows="40,*">
    <frame name="rtop" src="rtop.aspx" scrolling="no" />
    <frame name="rbottom" src="rbottom.aspx" />
  </frameset>
</frameset>
</html>
