<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Pages.List" %>
<%@ Register TagPrefix="aw" Namespace="Alrolix.Website.WebControls" Assembly="Alrolix.Website.WebControls" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新闻列表</title>
</head>
<body>
<form runat="server">
<aw:PageTitle ID="Title1" runat="server" Separator=" - " />
<p>当前位置：<a href="default.aspx">首页</a> <aw:NavigationBar ID="NavigationBar1" runat="server" Prefix=" &gt; " TemplateText="<a href='{URL}'>{Name}</a>" Separator=" &gt; " /></p>
<h2><aw:ShowClass ID="ClassName" runat="server" Template="Name" /></h2>
<p><aw:ShowClass ID="ClassDeclaration" runat="server" Template="Declaration" /></p>
<h3>子分类</h3>
<aw:ListClass ID="ListClass1" runat="server" UseParameter="true" TemplateText="<a href='{URL}'>{Name}</a>" Separator=" | " />
<h3>同级分类</h3>
<aw:ListParentClass ID="ListParentClass1" runat="server" TemplateText="<a href='{URL}'>{Name}</a>" Separator=" | " />
<h3>新闻</h3>
<asp:Panel ID="NewsPanel" runat="server">
<aw:ListNewsPage ID="ListNewsPage1" runat="server" PageSize="20" TemplateText="<li><a href='{URL}'>{Subject}</a> {Author} {CreateTime:yyyy-MM-dd}</li>" DefaultValue="没有新闻。" />
<aw:PageNavigate ID="PageNavigate1" runat="server" />
</asp:Panel>
<h3>图片新闻</h3>
<asp:Panel ID="ImagePanel" runat="server">
<aw:ListImagePage ID="ListImagePage1" runat="server" PageSize="8" />
<aw:PageNavigate ID="PageNavigate2" runat="server" />
</asp:Panel>
<h3>评论</h3>
<aw:ListReview ID="ListReview1" runat="server" UseParameter="true" Count="10" />
<h3>投稿</h3>
<p><a href="sendnews.aspx?classid=<%= Server.UrlEncode(Request.QueryString["classid"]) %>">按表单投稿（可带附件）</a></p>
<aw:SendNewsPanel ID="SendNewsPanel1" runat="server" UseParameter="true" SubjectTextBoxID="News_Subject" AuthorTextBoxID="News_Author" BodyTextBoxID="News_Body" ErrorMessageLabelID="SendNewsPanel_ErrorMessage" SubmitButtonID="News_Submit">
<table>
<tr><td>标题：</td><td><asp:TextBox ID="News_Subject" runat="server" MaxLength="255"></asp:TextBox></td></tr>
<tr><td>昵称：</td><td><asp:TextBox ID="News_Author" runat="server" MaxLength="20">游客</asp:TextBox></td></tr>
<tr><td>正文：</td><td><asp:TextBox ID="News_Body" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
<tr><td colspan="2"><asp:Label ID="SendNewsPanel_ErrorMessage" runat="server" EnableViewState="False" ForeColor="Red"></asp:Label></td></tr>
<tr><td colspan="2"><aw:Button ID="News_Submit" runat="server" CausesValidation="False" Text="发布" /></td></tr>
</table>
</aw:SendNewsPanel>
</form>
</body>
</html>
