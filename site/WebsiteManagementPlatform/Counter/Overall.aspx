<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Counter.Overall" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>综合统计</title>
</head>
<body>
<% string id = Server.UrlEncode(Request["CounterId"]); %>
<h3>综合统计：<%= Server.HtmlEncode(aCount.CounterName) %></h3>
<p><a href="Overall.aspx?CounterId=<%= id %>">综合统计</a> | <a href="Day.aspx?CounterId=<%= id %>">日统计</a> |
<a href="Hour.aspx?CounterId=<%= id %>">时统计</a> | <a href="Week.aspx?CounterId=<%= id %>">周统计</a> |
<a href="Month.aspx?CounterId=<%= id %>">月统计</a> | <a href="Default.aspx">计数器管理</a></p>
<table border="1" cellspacing="0" cellpadding="3">
<tr><td>站点地址</td><td colspan="3"><%= Server.HtmlEncode(aCount.SiteUrl) %></td></tr>
<tr><td>统计时间</td><td colspan="3"><%= aCount.CountFromDate %> 到 <%= aCount.CountToDate %>（<%= aCount.CountDays %> 天）</td></tr>
<tr><th></th><th>访问量（人）</th><th>浏览量（次）</th><th></th></tr>
<tr><td>总计</td><td id="TotalCount"><%= aCount.TotalCount %></td><td id="TotalPageCount"><%= aCount.TotalPageCount %></td><td></td></tr>
<tr><td>今日</td><td id="TodayCount"><%= aCount.TodayCount %></td><td id="TodayPageView"><%= aCount.TodayPaegView %></td><td></td></tr>
<tr><td>昨日</td><td><%= aCount.YesterdayCount %></td><td><%= aCount.YesterdayPageView %></td><td></td></tr>
<tr><td>本月</td><td><%= aCount.MonthCount %></td><td><%= aCount.MonthPageView %></td><td></td></tr>
<tr><td>今年</td><td><%= aCount.YearCount %></td><td><%= aCount.YearPageView %></td><td></td></tr>
<tr><td>日平均</td><td><%= aCount.MeanDateCount.ToString("0.##") %></td><td><%= aCount.MeanDatePageCount.ToString("0.##") %></td><td></td></tr>
<tr><td>今日预计</td><td><%= aCount.PredictionDateCount.ToString("0.##") %></td><td><%= aCount.PredictionDatePageCount.ToString("0.##") %></td><td></td></tr>
<tr><td>最高日访问量</td><td><%= aCount.MaxCount %></td><td colspan="2"><%= aCount.MaxDate.ToShortDateString() %></td></tr>
</table>
<h4>地区统计（合计 <span id="SumRegionCount"><%= SumRegionCount %></span> 人）</h4>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>地区</th><th>访问量（人）</th><th>比例</th></tr>
<% foreach (Alrolix.Website.Counter.RegionCountInfo r in regionCountInfo) {
   double rate = SumRegionCount > 0 ? (double)r.RegionCount / SumRegionCount : 0; %>
<tr><td><%= Server.HtmlEncode(r.Region) %></td><td><%= r.RegionCount %></td>
<td><span style="display:inline-block;background:steelblue;height:10px;width:<%= (int)(iWidth * rate) %>px"></span> <%= rate.ToString("P1") %></td></tr>
<% } %>
</table>
</body>
</html>
