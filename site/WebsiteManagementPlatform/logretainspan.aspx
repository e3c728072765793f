<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.logretainspan" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>日志设置</title>
</head>
<body>
<form runat="server">
<h3>日志设置</h3>
<p>日志保留天数：<asp:TextBox id="editLogRetainSpan" runat="server" /></p>
<p>用户：<asp:CheckBoxList id="cblUser" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="Login">登陆</asp:ListItem><asp:ListItem Value="Create">添加</asp:ListItem><asp:ListItem Value="Modify">修改</asp:ListItem><asp:ListItem Value="Delete">删除</asp:ListItem>
</asp:CheckBoxList></p>
<p>用户组：<asp:CheckBoxList id="cblUserGroup" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="Create">添加</asp:ListItem><asp:ListItem Value="Modify">修改</asp:ListItem><asp:ListItem Value="Delete">删除</asp:ListItem>
</asp:CheckBoxList></p>
<p>新闻：<asp:CheckBoxList id="cblNews" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="Create">添加</asp:ListItem><asp:ListItem Value="Modify">修改</asp:ListItem><asp:ListItem Value="Delete">删除</asp:ListItem>
</asp:CheckBoxList></p>
<p>新闻分类：<asp:CheckBoxList id="cblNewsClass" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="Create">添加</asp:ListItem><asp:ListItem Value="Modify">修改</asp:ListItem><asp:ListItem Value="Delete">删除</asp:ListItem>
</asp:CheckBoxList></p>
<p>新闻关键字：<asp:CheckBoxList id="cblNewsKeys" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="Create">添加</asp:ListItem><asp:ListItem Value="Modify">修改</asp:ListItem><asp:ListItem Value="Delete">删除</asp:ListItem>
</asp:CheckBoxList></p>
<p>计数器：<asp:CheckBoxList id="cblCounter" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="Create">添加</asp:ListItem><asp:ListItem Value="Modify">修改</asp:ListItem><asp:ListItem Value="Delete">删除</asp:ListItem>
</asp:CheckBoxList></p>
<input type="submit" id="btnAccept" runat="server" value="确定" />
</form>
</body>
</html>
