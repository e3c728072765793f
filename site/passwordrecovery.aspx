<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Pages.Page" %>
<%@ Register TagPrefix="aw" Namespace="Alrolix.Website.WebControls" Assembly="Alrolix.Website.WebControls" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>忘记密码</title>
</head>
<body>
<form runat="server">
<p><a href="default.aspx">首页</a></p>
<aw:PasswordRecovery ID="PasswordRecovery1" runat="server" Step1PanelID="PasswordRecovery_Step1" Step2PanelID="PasswordRecovery_Step2" UserNameTextBoxID="PasswordRecovery_UserName" QuestionLiteralID="PasswordRecovery_Question" AnswerTextBoxID="PasswordRecovery_Answer" ErrorMessageLiteralID="PasswordRecovery_ErrorMessage" ErrorMessageLiteralID2="PasswordRecovery_ErrorMessage2" NextButtonID="PasswordRecovery_ButtonNext" PreButtonID="PasswordRecovery_ButtonPre" SubmitButtonID="PasswordRecovery_ButtonAccept">
<asp:Panel ID="PasswordRecovery_Step1" runat="server">
<p>是否忘记了您的密码?—第1/2步：要接收您的密码，请输入您的用户名。</p>
<p>用户名：<asp:TextBox ID="PasswordRecovery_UserName" runat="server" MaxLength="50"></asp:TextBox>
 <asp:RequiredFieldValidator ID="PasswordRecovery_RequiredFieldValidator1" runat="server" ControlToValidate="PasswordRecovery_UserName" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“用户名”。">*</asp:RequiredFieldValidator></p>
<p style="color: red"><asp:Literal ID="PasswordRecovery_ErrorMessage" runat="server" EnableViewState="False"></asp:Literal></p>
<p><aw:Button ID="PasswordRecovery_ButtonNext" runat="server" Text="下一步" /></p>
</asp:Panel>
<asp:Panel ID="PasswordRecovery_Step2" runat="server" Visible="False">
<p>标识确认—第2/2步：要接收您的密码，请回答下列问题。</p>
<p>机密问题：<asp:Literal ID="PasswordRecovery_Question" runat="server"></asp:Literal></p>
<p>机密问题答案：<asp:TextBox ID="PasswordRecovery_Answer" runat="server" MaxLength="50"></asp:TextBox>
 <asp:RequiredFieldValidator ID="PasswordRecovery_RequiredFieldValidator2" runat="server" ControlToValidate="PasswordRecovery_Answer" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“机密问题答案”。">*</asp:RequiredFieldValidator></p>
<p style="color: red"><asp:Literal ID="PasswordRecovery_ErrorMessage2" runat="server" EnableViewState="False"></asp:Literal></p>
<p><aw:Button ID="PasswordRecovery_ButtonPre" runat="server" Text="上一步" /> <aw:Button ID="PasswordRecovery_ButtonAccept" runat="server" Text="取回密码" /></p>
</asp:Panel>
</aw:PasswordRecovery>
</form>
</body>
</html>
