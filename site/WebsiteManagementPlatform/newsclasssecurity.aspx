<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsclasssecurity" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新闻分类权限</title>
</head>
<body>
<form runat="server">
<h3>新闻分类权限：<asp:Label id="lbNewsClassName" runat="server" /></h3>
<table>
<tr><td valign="top">
<p>用户或组：</p>
<asp:ListBox id="Members" runat="server" AutoPostBack="True" Rows="12" Width="200" /><br />
<asp:TextBox id="tbAddMember" runat="server" /> <asp:Button id="btnAdd" runat="server" Text="添加" /><br />
<asp:Button id="btnDelete" runat="server" Text="删除选中成员" />
</td><td valign="top">
<asp:Panel id="SecurityPanel" runat="server">
<p><asp:Label id="lbMemberName" runat="server" /> 的权限：</p>
<asp:CheckBox id="AllSecurity" runat="server" AutoPostBack="True" Text="全部权限" /><br />
<asp:CheckBox id="ListNews" runat="server" AutoPostBack="True" Text="列出新闻" /><br />
<asp:CheckBox id="ReadNews" runat="server" AutoPostBack="True" Text="阅读新闻" /><br />
<asp:CheckBox id="CreateNews" runat="server" AutoPostBack="True" Text="发布新闻" /><br />
<asp:CheckBox id="ModifyNews" runat="server" AutoPostBack="True" Text="修改新闻" /><br />
<asp:CheckBox id="DeleteNews" runat="server" AutoPostBack="True" Text="删除新闻" /><br />
<asp:CheckBox id="ListOtherNews" runat="server" AutoPostBack="True" Text="列出他人的新闻" /><br />
<asp:CheckBox id="ReadOtherNews" runat="server" AutoPostBack="True" Text="阅读他人的新闻" /><br />
<asp:CheckBox id="ModifyOtherNews" runat="server" AutoPostBack="True" Text="修改他人的新闻" /><br />
<asp:CheckBox id="DeleteOtherNews" runat="server" AutoPostBack="True" Text="删除他人的新闻" /><br />
<asp:CheckBox id="VerifyNews" runat="server" AutoPostBack="True" Text="审核新闻" /><br />
<asp:CheckBox id="SetNewsScore" runat="server" AutoPostBack="True" Text="设置新闻评分" /><br />
<asp:CheckBox id="ListClass" runat="server" AutoPostBack="True" Text="列出分类" /><br />
<asp:CheckBox id="CreateClass" runat="server" AutoPostBack="True" Text="创建子分类" /><br />
<asp:CheckBox id="DeleteSubClassAndNews" runat="server" AutoPostBack="True" Text="删除子分类及其新闻" /><br />
<asp:CheckBox id="DeleteClass" runat="server" AutoPostBack="True" Text="删除分类" /><br />
<asp:CheckBox id="ReadClassSecurity" runat="server" AutoPostBack="True" Text="查看分类权限" /><br />
<asp:CheckBox id="ChangeClassSecurity" runat="server" AutoPostBack="True" Text="更改分类权限" />
</asp:Panel>
</td></tr>
</table>
<p><a href="newsclassmanage.aspx">返回新闻分类管理</a></p>
</form>
</body>
</html>
