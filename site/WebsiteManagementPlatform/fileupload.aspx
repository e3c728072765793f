<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.fileupload" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>上传文件</title>
</head>
<body>
<form runat="server" enctype="multipart/form-data">
<h3>上传文件</h3>
<input type="hidden" id="CurrentFolder" runat="server" value="00000000-0000-0000-0000-000000000000" />
<p>上传到：<asp:TextBox id="FileClassName" runat="server" ReadOnly="true" Text="[根分类]" /></p>
<p><input type="file" name="m_file" /><br />
<input type="file" name="m_file" /><br />
<input type="file" name="m_file" /></p>
<p>允许上传的文件类型：<asp:Literal id="lUploadTypes" runat="server" /></p>
<asp:Button id="btn_upload" runat="server" Text="上传" />
<ul><asp:Literal id="lResultsMessage" runat="server" /></ul>
</form>
</body>
</html>
