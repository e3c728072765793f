<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.logmanage" %>
<%@ Register TagPrefix="dtp" Namespace="Alrolix.WebControls.DateTimePicker" Assembly="Alrolix" %>
<%@ Register TagPrefix="pn" Namespace="Alrolix.WebControls.PageNavigate" Assembly="Alrolix" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>日志管理</title>
</head>
<body>
<form runat="server">
<h3>日志管理</h3>
<p><a href="logretainspan.aspx">日志设置</a></p>
<input type="hidden" id="SearchPanelShowState" runat="server" />
<table>
<tr><td>开始时间：</td><td><dtp:DateTimePicker id="editBeginTime" runat="server" /></td>
<td>结束时间：</td><td><dtp:DateTimePicker id="editEndTime" runat="server" /></td></tr>
<tr><td>日志类型：</td><td><asp:DropDownList id="ddlLogType" runat="server">
<asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">普通日志</asp:ListItem><asp:ListItem Value="1">系统异常</asp:ListItem><asp:ListItem Value="2">登陆日志</asp:ListItem>
</asp:DropDownList></td>
<td>用户帐号 ID：</td><td><asp:TextBox id="editUserID" runat="server" /></td></tr>
<tr><td>排序：</td><td><asp:DropDownList id="ddlSortFieldType" runat="server">
<asp:ListItem Value="Time">时间</asp:ListItem><asp:ListItem Value="UserName">用户名</asp:ListItem><asp:ListItem Value="LogType">类型</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList id="ddlOrder" runat="server"><asp:ListItem Value="False">降序</asp:ListItem><asp:ListItem Value="True">升序</asp:ListItem></asp:DropDownList></td>
<td></td><td><input type="submit" id="btnSearch" runat="server" value="搜索" /></td></tr>
</table>
<asp:DataGrid id="DataGrid_ShowUsers" runat="server" AutoGenerateColumns="False">
<Columns>
<asp:BoundColumn DataField="ID" HeaderText="ID" />
<asp:TemplateColumn HeaderText="选择"><ItemTemplate>
<input type="checkbox" id="chk" runat="server" />
</ItemTemplate></asp:TemplateColumn>
<asp:BoundColumn DataField="Time" HeaderText="时间" />
<asp:BoundColumn DataField="UserName" HeaderText="用户" />
<asp:BoundColumn DataField="LogType" HeaderText="类型" DataFormatString="{0:D}" />
<asp:BoundColumn DataField="Log" HeaderText="日志" />
</Columns>
</asp:DataGrid>
<pn:PageNavigate id="PageNavigate1" runat="server" />
<asp:Button id="btnDeleteSelected" runat="server" Text="删除选中" />
<asp:Button id="btnRefresh" runat="server" Text="刷新" />
</form>
</body>
</html>
