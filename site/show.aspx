<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Pages.Show" %>
<%@ Register TagPrefix="aw" Namespace="Alrolix.Website.WebControls" Assembly="Alrolix.Website.WebControls" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>新闻</title>
</head>
<body>
<form runat="server">
<aw:PageTitle ID="Title1" runat="server" Separator=" - " />
<p>当前位置：<a href="default.aspx">首页</a> <aw:NavigationBar ID="NavigationBar1" runat="server" Prefix=" &gt; " TemplateText="<a href='{URL}'>{Name}</a>" Separator=" &gt; " /></p>
<p>分类：<aw:ShowClass ID="ClassName" runat="server" Template="Name" /></p>
<h2><aw:ShowNews ID="Subject" runat="server" TemplateText="{Subject}" /></h2>
<p><aw:ShowNews ID="Info" runat="server" TemplateText="作者：{Author} 来源：{Provenance} 时间：{CreateTime:yyyy-MM-dd HH:mm} 浏览：{BrowseCount} 评分：{Score}" /></p>
<div><aw:ShowNews ID="Body" runat="server" TemplateText="{Body}" /></div>
<h3>相关新闻</h3>
<aw:ListDependentNews ID="ListDependentNews1" runat="server" />
<h3>评分</h3>
<aw:Evaluation ID="Evaluation1" runat="server" ItemsRadioButtonListID="Evaluation_Items" SubmitButtonID="Evaluation_Submit">
<asp:RadioButtonList ID="Evaluation_Items" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="1">1分</asp:ListItem><asp:ListItem Value="2">2分</asp:ListItem><asp:ListItem Value="3">3分</asp:ListItem><asp:ListItem Value="4">4分</asp:ListItem><asp:ListItem Value="5">5分</asp:ListItem>
</asp:RadioButtonList>
<aw:Button ID="Evaluation_Submit" runat="server" CausesValidation="False" Text="给本文打分" />
</aw:Evaluation>
<h3>评论</h3>
<aw:ListReviewPage ID="ListReviewPage1" runat="server" PageSize="10" />
<aw:PageNavigate ID="PageNavigate1" runat="server" />
<h3>发表评论</h3>
<aw:SendReviewPanel ID="SendReviewPanel1" runat="server" CreatorTextBoxID="Review_Creator" BodyTextBoxID="Review_Body" ErrorMessageLabelID="SendReviewPanel_ErrorMessage" SubmitButtonID="Review_Submit">
<table>
<tr><td>昵称：</td><td><asp:TextBox ID="Review_Creator" runat="server"></asp:TextBox></td></tr>
<tr><td>正文：</td><td><asp:TextBox ID="Review_Body" runat="server" TextMode="MultiLine"></asp:TextBox></td></tr>
<tr><td colspan="2"><asp:Label ID="SendReviewPanel_ErrorMessage" runat="server" EnableViewState="False" ForeColor="Red"></asp:Label></td></tr>
<tr><td colspan="2"><aw:Button ID="Review_Submit" runat="server" CausesValidation="False" Text="发布" /></td></tr>
</table>
</aw:SendReviewPanel>
</form>
</body>
</html>
