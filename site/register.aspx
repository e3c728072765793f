<%@ Page Language="C#" AutoEventWireup="false" Inherits="Alrolix.Website.Pages.Page" %>
<%@ Register TagPrefix="aw" Namespace="Alrolix.Website.WebControls" Assembly="Alrolix.Website.WebControls" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>注册</title>
</head>
<body>
<form runat="server">
<p><a href="default.aspx">首页</a></p>
<aw:Register ID="Register1" runat="server" UserNameTextBoxID="Register_UserName" PasswordTextBoxID="Register_Password" PasswordAgainTextBoxID="Register_PasswordAgain" EmailTextBoxID="Register_Email" NameTextBoxID="Register_Name" CompanyTextBoxID="Register_Company" QuestionTextBoxID="Register_Question" AnswerTextBoxID="Register_Answer" ProofCodeTextBoxID="Register_ProofCode" ProofCodeControlID="Register_ProofCodeControl" ErrorMessageLiteralID="Register_ErrorMessage" AccessButtonID="Register_Access" SubmitButtonID="Register_Submit">
<table>
<tr><td colspan="2">注册新帐户</td></tr>
<tr><td>用户名：</td><td><asp:TextBox ID="Register_UserName" runat="server" MaxLength="50"></asp:TextBox>
 <aw:Button ID="Register_Access" runat="server" Text="测试有效性" CausesValidation="False" />
 <asp:RequiredFieldValidator ID="Register_RequiredFieldValidator1" runat="server" ControlToValidate="Register_UserName" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“用户名”。">*</asp:RequiredFieldValidator></td></tr>
<tr><td>密码：</td><td><asp:TextBox ID="Register_Password" runat="server" MaxLength="50" TextMode="Password"></asp:TextBox>
 <asp:RequiredFieldValidator ID="Register_RequiredFieldValidator2" runat="server" ControlToValidate="Register_Password" Display="Dynamic" EnableClientScript="False" ErrorMessage="必须填写“密码”。">*</asp:RequiredFieldValidator></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox ID="Register_PasswordAgain" runat="server" MaxLength="50" TextMode="Password"></asp:TextBox>
 <asp:CompareValidator ID="Register_CompareValidator1" runat="server" ControlToCompare="Register_Password" ControlToValidate="Register_PasswordAgain" Display="Dynamic" EnableClientScript="False" ErrorMessage="“密码”和“确认密码”必须匹配。"></asp:CompareValidator></td></tr>
<tr><td>电子邮件：</td><td><asp:TextBox ID="Register_Email" runat="server" MaxLength="50"></asp:TextBox></td></tr>
<tr><td>机密问题：</td><td><asp:TextBox ID="Register_Question" runat="server" MaxLength="50"></asp:TextBox></td></tr>
<tr><td>机密问题答案：</td><td><asp:TextBox ID="Register_Answer" runat="server" MaxLength="50"></asp:TextBox></td></tr>
<tr><td>姓名：</td><td><asp:TextBox ID="Register_Name" runat="server" MaxLength="50"></asp:TextBox></td></tr>
<tr><td>公司名称：</td><td><asp:TextBox ID="Register_Company" runat="server" MaxLength="50"></asp:TextBox></td></tr>
<tr><td>验证码：</td><td><asp:TextBox ID="Register_ProofCode" runat="server" MaxLength="6"></asp:TextBox> <aw:ProofCode ID="Register_ProofCodeControl" runat="server" /></td></tr>
<tr><td colspan="2"><asp:Literal ID="Register_ErrorMessage" runat="server" EnableViewState="False"></asp:Literal></td></tr>
<tr><td colspan="2"><aw:Button ID="Register_Submit" runat="server" Text="创建用户" /></td></tr>
</table>
</aw:Register>
</form>
</body>
</html>
