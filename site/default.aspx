<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Pages.Default" %>
<%@ Register TagPrefix="aw" Namespace="Alrolix.Website.WebControls" Assembly="Alrolix.Website.WebControls" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>首页</title>
</head>
<body>
<form runat="server">
<aw:PageTitle ID="Title1" runat="server" />
<p><aw:AddFavorite ID="Favorite1" runat="server" Text="加入收藏" /> <aw:SetHomePage ID="HomePage1" runat="server" Text="设为首页" />
 <a href="register.aspx">注册</a> <a href="passwordrecovery.aspx">忘记密码</a> <a href="changepassword.aspx">更改密码</a></p>
<aw:LoginView ID="LoginView1" runat="server" LogoutPanelID="LoginViewPanel_Logout" LoggedPanelID="LoginViewPanel_Logged">
<asp:Panel ID="LoginViewPanel_Logout" runat="server"><a href="login.aspx">登录</a></asp:Panel>
<asp:Panel ID="LoginViewPanel_Logged" runat="server">欢迎 <aw:ShowLoginUser ID="ShowLoginUser1" runat="server" TemplateText="{UserName}" />
 <aw:Logout ID="Logout1" runat="server" Text="退出" /></asp:Panel>
</aw:LoginView>
<h3>新闻分类</h3>
<aw:Menu ID="Menu1" runat="server" TemplateText="<a href='list.aspx?classid={ID}'>{Name}</a>" Separator=" | " />
<aw:Search ID="Search1" runat="server" SearchKeywordTextBoxID="SearchKeyword" SubmitButtonID="Search_Submit">
关键字：<asp:TextBox ID="SearchKeyword" runat="server"></asp:TextBox> <aw:Button ID="Search_Submit" runat="server" CausesValidation="False" Text="搜索" />
</aw:Search>
<h3>最新新闻</h3>
<aw:ListNews ID="ListNews1" runat="server" Count="20" TemplateText="<li><a href='{URL}'>{Subject}</a> {CreateTime:yyyy-MM-dd}</li>" />
<h3>热点新闻</h3>
<aw:ListNews ID="ListNews2" runat="server" Count="10" OrderField="BrowseCount" />
<h3>图片新闻</h3>
<aw:ListImage ID="ListImage1" runat="server" Count="4" />
<h3>滚动新闻</h3>
<aw:RotationNews ID="RotationNews1" runat="server" Count="5" TemplateText="<a href='{URL}'>{Subject}</a>" />
<h3>图片轮换</h3>
<aw:RotationImage ID="RotationImage1" runat="server" Count="5" />
<h3>最新评论</h3>
<aw:ListReview ID="ListReview1" runat="server" Count="20" />
<p>访问量：<aw:Counter ID="Counter1" runat="server" CounterID="1" /> <aw:Counter ID="Counter2" runat="server" CounterID="1" Start="false" NumberType="Image" Size="6" /></p>
</form>
</body>
</html>
