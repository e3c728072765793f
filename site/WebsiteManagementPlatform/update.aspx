<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.update" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>在线更新</title>
</head>
<body>
<form runat="server">
<h3>在线更新</h3>
<asp:Panel id="Panel1" runat="server">
<p><asp:Literal id="prompt" runat="server" /></p>
</asp:Panel>
<asp:Panel id="Panel2" runat="server" Visible="false">
<table>
<tr><td>补丁名：</td><td><asp:Label id="FullName" runat="server" /></td></tr>
<tr><td>版本：</td><td><asp:Label id="Version" runat="server" /></td></tr>
<tr><td>更新时间：</td><td><asp:Label id="UpdateTime" runat="server" /></td></tr>
<tr><td>文件名：</td><td><asp:Label id="FileName" runat="server" /></td></tr>
<tr><td>文件长度：</td><td><asp:Label id="FileLength" runat="server" /> 字节</td></tr>
<tr><td>下载地址：</td><td><asp:Label id="DownloadURL" runat="server" /></td></tr>
<tr><td>简介：</td><td><asp:Label id="Introduce" runat="server" /></td></tr>
</table>
<asp:Button id="btnUpdate" runat="server" Text="下载更新" />
</asp:Panel>
<asp:Panel id="Panel3" runat="server" Visible="false">
<p>更新已下载。</p>
<input type="hidden" id="UpdateFile" runat="server" />
<asp:Button id="btnRun" runat="server" Text="立即运行" />
</asp:Panel>
</form>
</body>
</html>
