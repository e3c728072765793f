<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.WebsiteManagementPlatform.newsclassmodify" ValidateRequest="false" %>
<%@ Register TagPrefix="ftb" Namespace="FreeTextBoxControls" Assembly="FreeTextBox" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改新闻分类</title>
<script type="text/javascript">
function browseclass() { window.open('classbrowse1.aspx?showroot=true&rootname=' + encodeURIComponent('[作为一级分类]') + '&without=' + document.getElementById('classid').value, 'classbrowse', 'width=420,height=520,scrollbars=yes'); }
function selectnewsclass(id, name) { document.getElementById('hidClassID').value = id; document.getElementById('ClassName').value = name; }
</script>
</head>
<body>
<form runat="server">
<h3>修改新闻分类</h3>
<input type="hidden" id="hidClassID" runat="server" />
<input type="hidden" id="classid" value="<%= Server.HtmlEncode(Request["id"] ?? "") %>" />
<table>
<tr><td>分类编号：</td><td><asp:Literal id="NewsID" runat="server" /></td></tr>
<tr><td>父级分类：</td><td><asp:TextBox id="ClassName" runat="server" /> <input type="button" value="选择…" onclick="browseclass();" /></td></tr>
<tr><td>分类名称：</td><td><asp:TextBox id="editName" runat="server" /></td></tr>
<tr><td>跳转地址：</td><td><asp:TextBox id="editURL" runat="server" Columns="60" /></td></tr>
<tr><td>分类图片：</td><td><asp:TextBox id="Image" runat="server" Columns="60" /></td></tr>
<tr><td>说明：</td><td><asp:TextBox id="editDeclaration" runat="server" TextMode="MultiLine" Rows="3" Columns="60" /></td></tr>
<tr><td>选项：</td><td>
<asp:CheckBox id="cbApprove" runat="server" Text="新闻需要审核" /><br />
<asp:CheckBox id="cbNewWindow" runat="server" Text="在新窗口中打开" /><br />
<asp:CheckBox id="cbHidden" runat="server" Text="隐藏" /><br />
<asp:CheckBox id="cbAllowReview" runat="server" Text="允许评论" /><br />
<asp:CheckBox id="cbApproveReview" runat="server" Text="评论需要审核" /><br />
<asp:CheckBox id="cbAllowScore" runat="server" Text="允许评分" /><br />
<asp:CheckBox id="cbAllowMultiScore" runat="server" Text="允许重复评分" />
</td></tr>
<tr><td>新闻页头部广告：</td><td><ftb:FreeTextBox id="Freetextbox_NewsPageHeadAd" runat="server" /></td></tr>
<tr><td>新闻列表页标志：</td><td><ftb:FreeTextBox id="Freetextbox_NewsListPageLogo" runat="server" /></td></tr>
<tr><td>新闻列表页头部广告：</td><td><ftb:FreeTextBox id="Freetextbox_NewsListPageHeadAd" runat="server" /></td></tr>
</table>
<input type="submit" id="Submit1" runat="server" value="保存" />
</form>
</body>
</html>
