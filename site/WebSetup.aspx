<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebSetup.WebSetup" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>网站管理平台 - 安装向导</title>
</head>
<body>
<form runat="server">
<h3>网站管理平台安装向导</h3>
<asp:Panel ID="Setup1_Panel" runat="server">
<p>第1步：许可协议</p>
<p>安装本软件之前，请阅读并接受许可协议：本软件按“原样”提供，使用者自行承担使用本软件的风险。</p>
<p><asp:CheckBox ID="agree" runat="server" AutoPostBack="True" Text="我接受许可协议" /></p>
<p><asp:Button ID="Setup1_Pre" runat="server" Text="上一步" Enabled="False" CausesValidation="False" />
<asp:Button ID="Setup1_Next" runat="server" Text="下一步" Enabled="False" CausesValidation="False" />
<asp:Button ID="Setup1_Setup" runat="server" Text="安装" Enabled="False" CausesValidation="False" /></p>
</asp:Panel>
<asp:Panel ID="Setup2_Panel" runat="server" Visible="False">
<p>第2步：数据库</p>
<table>
<tr><td><asp:Label ID="Label1" runat="server" Text="数据源：" /></td><td><asp:TextBox ID="editDataSource" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="editDataSource" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“数据源”。" /></td></tr>
<tr><td><asp:Label ID="Label2" runat="server" Text="数据库：" /></td><td><asp:TextBox ID="editInitialCatalog" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="editInitialCatalog" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“数据库”。" /></td></tr>
<tr><td><asp:Label ID="Label3" runat="server" Text="用户名：" /></td><td><asp:TextBox ID="editUserID" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="editUserID" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“用户名”。" /></td></tr>
<tr><td><asp:Label ID="Label4" runat="server" Text="密码：" /></td><td><asp:TextBox ID="editPassword" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator4" runat="server" ControlToValidate="editPassword" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“密码”。" /></td></tr>
</table>
<p><asp:Button ID="Setup2_Pre" runat="server" Text="上一步" CausesValidation="False" />
<asp:Button ID="Setup2_Next" runat="server" Text="下一步" />
<asp:Button ID="Setup2_Setup" runat="server" Text="安装" Enabled="False" CausesValidation="False" /></p>
</asp:Panel>
<asp:Panel ID="Setup3_Panel" runat="server" Visible="False">
<p>第3步：安装目录（必须位于网站目录之内）</p>
<p><asp:Label ID="Label5" runat="server" Text="安装目录：" /><asp:TextBox ID="editInstallPath" runat="server" Text="WebsiteManagementPlatform" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="editInstallPath" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“安装目录”。" /></p>
<p><asp:CheckBox ID="cbAutoDeleteSetupFiles" runat="server" Checked="True" Text="安装完成后删除安装文件" /></p>
<p><asp:Button ID="Setup3_Pre" runat="server" Text="上一步" CausesValidation="False" />
<asp:Button ID="Setup3_Next" runat="server" Text="下一步" Enabled="False" CausesValidation="False" />
<asp:Button ID="Setup3_Setup" runat="server" Text="安装" /></p>
</asp:Panel>
<asp:Panel ID="Setup4_Panel" runat="server" Visible="False">
<p>第4步：完成</p>
<p>系统安装完成。管理员帐户为 admin，初始密码为 admin，请登录后及时修改。</p>
<asp:Label ID="Setup4_CompleteMessage" runat="server" />
<p><asp:Button ID="Setup4_Pre" runat="server" Text="上一步" CausesValidation="False" />
<asp:Button ID="Setup4_Next" runat="server" Text="完成" CausesValidation="False" OnClientClick="location.href='default.aspx';return false;" /></p>
</asp:Panel>
<asp:Panel ID="SetupError_Panel" runat="server" Visible="False">
<p>安装失败：</p>
<p style="color: red"><asp:Label ID="SetupError_ErrorMessage" runat="server" /></p>
<p><asp:Button ID="SetupError_Pre" runat="server" Text="上一步" CausesValidation="False" OnClientClick="location.href='WebSetup.aspx';return false;" />
<asp:Button ID="SetupError_Next" runat="server" Text="下一步" Enabled="False" CausesValidation="False" /></p>
</asp:Panel>
</form>
</body>
</html>
