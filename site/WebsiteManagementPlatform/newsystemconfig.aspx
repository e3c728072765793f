<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsystemconfig" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>系统配置</title>
</head>
<body>
<form runat="server">
<h3>系统配置</h3>
<table>
<tr><td>网站名称：</td><td><asp:TextBox id="editSiteName" runat="server" /></td></tr>
<tr><td>网站地址：</td><td><asp:TextBox id="editSiteUrl" runat="server" /></td></tr>
<tr><td>网站电子邮件：</td><td><asp:TextBox id="editSiteEmail" runat="server" /></td></tr>
<tr><td>新闻保留天数：</td><td><asp:TextBox id="editNewsReserveSpan" runat="server" /></td></tr>
<tr><td>发送邮件 SMTP 服务器：</td><td><asp:TextBox id="editSendMailSmtpServer" runat="server" /></td></tr>
<tr><td>SMTP 用户名：</td><td><asp:TextBox id="editSendMailServerUserName" runat="server" /></td></tr>
<tr><td>SMTP 密码：</td><td><asp:TextBox id="editSendMailServerPassword" runat="server" /></td></tr>
<tr><td>发件人地址：</td><td><asp:TextBox id="editSendMailFrom" runat="server" /></td></tr>
<tr><td>发件人名称：</td><td><asp:TextBox id="editSendMailFromName" runat="server" /></td></tr>
<tr><td>找回密码邮件模板：</td><td><asp:TextBox id="editForgetPasswordTemplate" runat="server" TextMode="MultiLine" Rows="5" Columns="60" /></td></tr>
<tr><td></td><td><asp:CheckBox id="cbAllowGetPassword" runat="server" Text="允许找回密码" /> <asp:CheckBox id="cbAllowRegister" runat="server" Text="允许注册" /></td></tr>
<tr><td>登陆后转到：</td><td><asp:TextBox id="editLoginDefaultURL" runat="server" /></td></tr>
<tr><td>退出后转到：</td><td><asp:TextBox id="editLogoutDefaultURL" runat="server" /></td></tr>
<tr><td>注册成功后转到：</td><td><asp:TextBox id="editRegisterSuccessURL" runat="server" /></td></tr>
<tr><td>允许上传的文件类型：</td><td><asp:TextBox id="editAcceptedUploadFileTypes" runat="server" Columns="60" />（以“;”分隔）</td></tr>
<tr><td></td><td><asp:Button id="btnAccept" runat="server" Text="保存" /></td></tr>
</table>
</form>
</body>
</html>
