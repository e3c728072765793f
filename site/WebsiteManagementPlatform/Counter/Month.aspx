<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Counter.Month" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>月统计</title>
</head>
<body>
<% string id = Server.UrlEncode(Request["CounterId"]);
   string query = "CounterId=" + id;
   foreach (string k in new string[] { "Year" }) query += "&" + k + "=" + Server.UrlEncode(Request[k]); %>
<h3>月统计</h3>
<p><a href="Overall.aspx?CounterId=<%= id %>">综合统计</a> | <a href="Day.aspx?CounterId=<%= id %>">日统计</a> |
<a href="Hour.aspx?CounterId=<%= id %>">时统计</a> | <a href="Week.aspx?CounterId=<%= id %>">周统计</a> |
<a href="Month.aspx?CounterId=<%= id %>">月统计</a> | <a href="Default.aspx">计数器管理</a></p>
<form method="get" action="Month.aspx">
<input type="hidden" name="CounterId" value="<%= Server.HtmlEncode(Request["CounterId"]) %>" />
年：<input type="text" name="Year" size="4" value="<%= Server.HtmlEncode(Request["Year"]) %>" />
<input type="submit" value="查看" />
</form>
<p><img src="MonthImage.aspx?<%= query %>" width="800" height="250" alt="月统计" /></p>
<p><img src="MonthsImage.aspx?CounterId=<%= id %>" width="800" height="250" alt="月统计（历史合计）" /></p>
</body>
</html>
