namespace Alrolix.Website
{

	#region 消息框
	/// <summary>
	/// 消息框（托管），一定要设置Web.Config文件
	/// </summary>
	public sealed class MessageBox
	{
		#region 图像
		/// <summary>
		/// 消息框根目录图像地址
		/// </summary>
		private static string ImagesRootURL
		{
			get
			{
				// This is a fixed path from the site root. Every icon GIF and close.gif must exist
				// there, or the images show as broken.
				return "/aspnet_client/MessageBox/";
			}
		}//private static string ImagesRootURL
		#region private static string GetIconImage(MessageBox.MessageBoxIcons boxIcon)
		/// <summary>
		/// 获取消息框的图标
		/// </summary>
		/// <param name="boxIcon"></param>
		/// <returns></returns>
		private static string GetIconImage(MessageBoxIcon boxIcon)
		{
			// Several icons share one image: Error, Hand and Stop use the same file, and so do
			// Asterisk and Information. None and unknown values produce no img tag.
			string strIconImage="";
			switch(boxIcon)
			{
				case MessageBox.MessageBoxIcon.Asterisk		:	strIconImage="messagebox04.gif";break;
				case MessageBox.MessageBoxIcon.Error		:	strIconImage="messagebox01.gif";break;
				case MessageBox.MessageBoxIcon.Exclamation	:	strIconImage="messagebox03.gif";break;
				case MessageBox.MessageBoxIcon.Hand			:	strIconImage="messagebox01.gif";break;
				case MessageBox.MessageBoxIcon.Information	:	strIconImage="messagebox04.gif";break;
				case MessageBox.MessageBoxIcon.None			:	strIconImage="";break;
				case MessageBox.MessageBoxIcon.Question		:	strIconImage="messagebox02.gif";break;
				case MessageBox.MessageBoxIcon.Stop			:	strIconImage="messagebox01.gif";break;
				case MessageBox.MessageBoxIcon.Warning		:	strIconImage="messagebox03.gif";break;
				default										:	strIconImage="";break;
			}
			if(strIconImage.Length>0)
			{	return "<IMG alt=\"\" src=\""+ImagesRootURL+strIconImage+"\">";	}
			else return "";
		}//private static string GetIconImage(MessageBox.MessageBoxIcons boxIcon)
		#endregion//private static string GetIconImage(MessageBox.MessageBoxIcons boxIcon)
		#endregion//图像

		#region 消息框枚举
		/// <summary>
		/// 消息框枚举
		/// </summary>
		public enum MessageBoxIcon
		{
			/// <summary>
			/// 没有图标
			/// </summary>
			None=0,
			/// <summary>
			/// 错误图标
			/// </summary>
			Error=1,
			/// <summary>
			/// 问题图标
			/// </summary>
			Question=2,
			/// <summary>
			/// 惊叹图标
			/// </summary>
			Exclamation=3,
			/// <summary>
			/// 信息图标
			/// </summary>
			Information=4,
			/// <summary>
			/// 星号图标
			/// </summary>
			Asterisk=5,
			/// <summary>
			/// 备用图标
			/// </summary>
			Hand=6,
			/// <summary>
			/// 备用图标
			/// </summary>
			Stop=7,
			/// <summary>
			/// 警告图标
			/// </summary>
			Warning=8,
			/// <summary>
			/// 成功图标（同 Information）
			/// </summary>
			Success=Information,
			/// <summary>
			/// 成功图标（同 Information）
			/// </summary>
			Successfully=Information,
			/// <summary>
			/// 成功图标（同 Information）
			/// </summary>
			ok=Information,
			/// <summary>
			/// 成功图标（同 Information）
			/// </summary>
			成功=Information,
			/// <summary>
			/// 消息图标（同 Information）
			/// </summary>
			Message=Information,
			/// <summary>
			/// 错误图标（同 Error）
			/// </summary>
			error=Error,
			/// <summary>
			/// 错误图标（同 Error）
			/// </summary>
			错误=Error,
			/// <summary>
			/// 禁止图标（同 Stop）
			/// </summary>
			Forbidden=Stop
		}//public enum MessageBoxIcon
		/// <summary>
		/// 消息框按钮（消息框只有一个按钮，其文字由 ButtonText 给出）
		/// </summary>
		public enum MessageBoxButtons
		{
			/// <summary>
			/// 确定按钮
			/// </summary>
			OK=0,
			/// <summary>
			/// 确定按钮（同 OK）
			/// </summary>
			Ok=OK,
			/// <summary>
			/// 是按钮
			/// </summary>
			Yes=1,
			/// <summary>
			/// 是、否按钮
			/// </summary>
			YesNo=2,
			/// <summary>
			/// 重试、取消按钮
			/// </summary>
			RetryCancel=3
		}//public enum MessageBoxButtons
		/// <summary>
		/// 消息框按钮
		/// </summary>
		public enum MessageBoxButton
		{
			/// <summary>
			/// 确定按钮
			/// </summary>
			OK=0
		}//public enum MessageBoxButton
		/// <summary>
		/// 消息框按钮
		/// </summary>
		public enum MessageButton
		{
			/// <summary>
			/// 确定按钮
			/// </summary>
			OK=0
		}//public enum MessageButton
		/// <summary>
		/// 消息框类型
		/// </summary>
		public enum MessageBoxType
		{
			/// <summary>
			/// 确定按钮
			/// </summary>
			OK=0
		}//public enum MessageBoxType
		/// <summary>
		/// 消息框的目标窗口（转换为 int 作自动关闭时间时为零，即不自动关闭）
		/// </summary>
		public enum TargetType
		{
			/// <summary>
			/// 顶层窗口
			/// </summary>
			TopWindow=0,
			/// <summary>
			/// 顶层窗口（同 TopWindow）
			/// </summary>
			Top=TopWindow
		}//public enum TargetType
		/// <summary>
		/// 消息框显示方式
		/// </summary>
		[System.Flags]
		public enum ShowType
		{
			/// <summary>
			/// 无附加按钮
			/// </summary>
			NoButton=0,
			/// <summary>
			/// 按钮关闭窗口
			/// </summary>
			CloseWindow=1,
			/// <summary>
			/// 显示返回按钮
			/// </summary>
			ShowBackButton=2
		}//public enum ShowType
		#endregion//消息框枚举

		#region 类的构造方法
		/// <summary>
		/// 禁止使用构造方法。
		/// </summary>
		private MessageBox(){}
		#endregion//构造方法

		#region 编码
		/// <summary>
		/// 将文本编码为可放入HTML内容或单引号属性值中的形式
		/// </summary>
		private static string HtmlText(string s)
		{
			if(s==null) return "";
			// Apostrophes are encoded as well because the page puts values inside single-quoted
			// attributes. A null input gives "".
			return System.Web.HttpUtility.HtmlEncode(s).Replace("'","&#39;");
		}
		/// <summary>
		/// 将文本编码为可放入JavaScript字符串常量中的形式
		/// </summary>
		private static string JsText(string s)
		{
			if(s==null) return "";
			System.Text.StringBuilder sb=new System.Text.StringBuilder(s.Length);
			foreach(char c in s)
			{
				if(c<0x20||c=='\\'||c=='\''||c=='"'||c=='<'||c=='>'||c=='&'||c=='\u2028'||c=='\u2029')
				{	sb.Append("\\u"+((int)c).ToString("x4"));	}
				else
				{	sb.Append(c);	}
			}
			return sb.ToString();
		}
		#endregion//编码

		#region 显示消息框
		#region public static void Show(string Message,string Subject,string ReturnUrl,int autoCloseTime,MessageBox.MessageBoxIcons boxIcon,string ButtonText)
		/// <summary>
		/// 显示消息框
		/// </summary>
		/// <param name="Message">消息内容</param>
		/// <param name="Subject">消息主题</param>
		/// <param name="ReturnUrl">当用户接受操作后转向的 URL,可以为 back,refresh,close 或 URL.</param>
		/// <param name="autoCloseTime">自动关闭时间,秒.为零则不自动关闭.</param>
		/// <param name="boxIcon">消息框的图标</param>
		/// <param name="ButtonText">消息框按钮上的文字</param>
		public static void Show(string Message,string Subject,string ReturnUrl,int autoCloseTime,MessageBoxIcon boxIcon,string ButtonText)
		{
			// An empty Subject falls back to 消息框 in both the title and the header. The countdown
			// shows the seconds left and clicks the button at 0; for example, 3 shows [3], [2],
			// [1], [0] and then clicks after about 3 seconds. ReturnUrl "back1" to "back8" goes
			// back that many pages, while "" and "back" go back one. "refresh" reloads the current
			// URL with a refreshtime value set to the current ticks so that the browser does not
			// reuse a cached copy. In the message, "\r\n" is replaced before the single
			// characters, so it becomes one break rather than two.
			string MessageBoxPage=@"<!DOCTYPE HTML PUBLIC '-//W3C//DTD HTML 4.0 Transitional//EN' >
<HTML>
	<HEAD>
		<meta http-equiv='Content-Type' content='text/html; charset=gb2312'>
		<title>"+HtmlText(Subject!=""?Subject:"消息框")+@"</title>
		<meta content='http://schemas.microsoft.com/intellisense/ie5' name='vs_targetSchema'>
		<META http-equiv='expires' content='0'>
		<script language='javascript'>
<!--
var defaultButton;//默认按钮
//自动选择默认按钮时间
var AutoCloseTimeCountDown="+autoCloseTime.ToString()+@";
//当用户接受消息后转向的 URL
var ReturnURL='"+JsText(ReturnUrl)+@"';

function OnAutoCloseTime()
{
	defaultButton.value='"+JsText(ButtonText)+@" ['+AutoCloseTimeCountDown+']';
	if(AutoCloseTimeCountDown<=0)
	{
		defaultButton.click();
	}
	else
	{
		AutoCloseTimeCountDown--;
		window.setTimeout('OnAutoCloseTime()', 1000);
	}

}

function onPageLoad()
{
	defaultButton = document.getElementById('btnOk_OK');
	defaultButton.focus();
	if(AutoCloseTimeCountDown>0)
	{
		OnAutoCloseTime();
	}

}

function OnButtonClick( )
{
	var erurl = ReturnURL.toLowerCase();
	for(var i=1;i<9;i++)
	{
		if(erurl==('back'+i)){window.history.go(-i);return true;}
	}
	switch(erurl)
	{
		case '':
		case 'back':
			window.history.back();
			return true;
		case 'refresh':
			window.location= '"+JsText(Alrolix.Web.SetUriParameter(System.Web.HttpContext.Current.Request.Url.ToString(),"refreshtime=",System.DateTime.Now.Ticks.ToString()))+@"';
			return true;
		case 'close':
			window.top.opener=null;
			window.top.close();
			window.opener=null;
			window.close();
			return true;
		default:
			window.open(ReturnURL, '_self', '', true);
			return true;
	}
	window.close();
	return true;
}
//-->
		</script>
	</HEAD>
	<body bottomMargin='10' leftMargin='15' topMargin='10' rightMargin='15' onload='onPageLoad();'>
		<TABLE style='BORDER-RIGHT: black 2px outset; BORDER-TOP: white 2px outset; BORDER-LEFT: white 2px outset; BORDER-BOTTOM: black 2px outset; BACKGROUND-COLOR: buttonface; ' cellSpacing='0' cellPadding='0' border='0' align='center' ID='Table1'>
			<TR>
				<TD style='BACKGROUND-COLOR: #ccccff; WIDTH: 15px; HEIGHT: 16px;'>&nbsp;</TD>
				<TD style='FONT-SIZE: x-small; FONT-FAMILY: 宋体, Arial; BACKGROUND-COLOR: #ccccff; TEXT-ALIGN: left;' noWrap>"+HtmlText(Subject!=""?Subject:"消息框")+@"</TD>
				<TD style='BACKGROUND-COLOR: #ccccff; WIDTH: 20px;'><IMG src='"+ImagesRootURL+@"close.gif'></TD>
			</TR>
			<TR>
				<TD style='HEIGHT: 10px;'></TD>
				<TD></TD>
				<TD></TD>
			</TR>
			<TR>
				<TD></TD>
				<TD>
					<TABLE cellSpacing='0' cellPadding='0' border='0' ID='Table2'>
						<TR>
							<TD style='TEXT-ALIGN: center'>"+GetIconImage(boxIcon)+@"</TD>
							<TD>&nbsp;</TD>
							<TD style='FONT-SIZE: x-small; FONT-FAMILY: 宋体, Arial; WIDTH: 100%;'>"+System.Web.HttpUtility.HtmlEncode(Message).Replace("\r\n","<br>").Replace("\n\r","<br>").Replace("\n","<br>").Replace("\r","<br>")+@"</TD>
						</TR>
					</TABLE>
				</TD>
				<TD></TD>
			</TR>
			<TR>
				<TD></TD>
				<TD style='TEXT-ALIGN: center;'><br>
				<INPUT id='btnOk_OK' style='BORDER: 1px solid; FONT-SIZE: x-small; FONT-FAMILY: 宋体, Arial; ' onclick='OnButtonClick();' type='button' value='"+HtmlText(ButtonText)+@"'>
				</TD>
				<TD></TD>
			</TR>
			<TR>
				<TD style='HEIGHT: 20px;'></TD>
				<TD></TD>
				<TD></TD>
			</TR>
		</TABLE>
	</body>
</HTML>";
			// Clear discards output the page has already buffered, so only this page is sent. End
			// stops the request, so code after a Show call in the caller does not run.
			System.Web.HttpContext.Current.Response.Clear();
			System.Web.HttpContext.Current.Response.Write(MessageBoxPage);
			System.Web.HttpContext.Current.Response.End();
		}//public static void Show(string Message,string Subject,string ReturnUrl,int autoCloseTime,MessageBox.MessageBoxIcons boxIcon,string ButtonText)
		#endregion
		#region public static void Show(string Message,string Subject,string ReturnUrl,int autoCloseTime,MessageBox.MessageBoxIcons boxIcon)
		/// <summary>
		/// 显示消息框
		/// </summary>
		/// <param name="Message">消息内容</param>
		/// <param name="Subject">消息主题</param>
		/// <param name="ReturnUrl">当用户接受操作后转向的 URL,可以为 back,refresh,close 或 URL.</param>
		/// <param name="autoCloseTime">自动关闭时间,秒.为零则不自动关闭.</param>
		/// <param name="boxIcon">消息框的图标</param>
		public static void Show(string Message,string Subject,string ReturnUrl,int autoCloseTime,MessageBoxIcon boxIcon)
		{	Show(Message,Subject,ReturnUrl,autoCloseTime,boxIcon,"确定");	}
		#endregion
		#region public static void Show(string Message,string Subject,string ReturnUrl,MessageBox.MessageBoxButtons buttons,MessageBox.MessageBoxIcons boxIcon,string ButtonText)
		/// <summary>
		/// 显示消息框（只有一个按钮，不自动关闭）
		/// </summary>
		/// <param name="Message">消息内容</param>
		/// <param name="Subject">消息主题</param>
		/// <param name="ReturnUrl">当用户接受操作后转向的 URL,可以为 back,refresh,close 或 URL.</param>
		/// <param name="buttons">消息框按钮</param>
		/// <param name="boxIcon">消息框的图标</param>
		/// <param name="ButtonText">消息框按钮上的文字</param>
		public static void Show(string Message,string Subject,string ReturnUrl,MessageBoxButtons buttons,MessageBoxIcon boxIcon,string ButtonText)
		{	Show(Message,Subject,ReturnUrl,0,boxIcon,ButtonText);	}
		/// <summary>
		/// 显示消息框（只有一个按钮，不自动关闭）
		/// </summary>
		public static void Show(string Message,string Subject,string ReturnUrl,MessageBoxButtons buttons,MessageBoxIcon boxIcon)
		{	Show(Message,Subject,ReturnUrl,0,boxIcon,"确定");	}
		/// <summary>
		/// 显示消息框（只有一个按钮，不自动关闭）
		/// </summary>
		public static void Show(string Message,string Subject,string ReturnUrl,MessageBoxButton buttons,MessageBoxIcon boxIcon,string ButtonText)
		{	Show(Message,Subject,ReturnUrl,0,boxIcon,ButtonText);	}
		/// <summary>
		/// 显示消息框（只有一个按钮，不自动关闭）
		/// </summary>
		public static void Show(string Message,string Subject,string ReturnUrl,MessageButton buttons,MessageBoxIcon boxIcon,string ButtonText)
		{	Show(Message,Subject,ReturnUrl,0,boxIcon,ButtonText);	}
		/// <summary>
		/// 显示消息框（只有一个按钮，不自动关闭）
		/// </summary>
		public static void Show(string Message,string Subject,string ReturnUrl,MessageBoxType buttons,MessageBoxIcon boxIcon,string ButtonText)
		{	Show(Message,Subject,ReturnUrl,0,boxIcon,ButtonText);	}
		/// <summary>
		/// 显示消息框（只有一个按钮，不自动关闭）
		/// </summary>
		public static void Show(string Message,string Subject,string ReturnUrl,ShowType showType,MessageBoxIcon boxIcon,string ButtonText)
		{	Show(Message,Subject,ReturnUrl,0,boxIcon,ButtonText);	}
		#endregion
		#region public static void Show(string Message,string Subject,string ReturnUrl,MessageBox.MessageBoxIcons boxIcon)
		/// <summary>
		/// 显示消息框
		/// </summary>
		/// <param name="Message">消息内容</param>
		/// <param name="Subject">消息主题</param>
		/// <param name="ReturnUrl">当用户接受操作后转向的 URL,可以为 back,refresh,close 或 URL.</param>
		/// <param name="boxIcon">消息框的图标</param>
		public static void Show(string Message,string Subject,string ReturnUrl,MessageBoxIcon boxIcon)
		{	Show(Message,Subject,ReturnUrl,0,boxIcon,"确定");	}
		/// <summary>
		/// 显示消息框
		/// </summary>
		/// <param name="Message">消息内容</param>
		/// <param name="Subject">消息主题</param>
		/// <param name="boxIcon">消息框的图标</param>
		public static void Show(string Message,string Subject,MessageBoxIcon boxIcon)
		{	Show(Message,Subject,"",0,boxIcon,"确定");	}
		#endregion
		#region public static void Show(string Message,string Subject,string ReturnUrl,int autoCloseTime)
		/// <summary>
		/// 显示信息图标的消息框
		/// </summary>
		/// <param name="Message">消息内容</param>
		/// <param name="Subject">消息主题</param>
		/// <param name="ReturnUrl">当用户接受操作后转向的 URL,可以为 back,refresh,close 或 URL.</param>
		/// <param name="autoCloseTime">自动关闭时间,秒.为零则不自动关闭.</param>
		public static void Show(string Message,string Subject,string ReturnUrl,int autoCloseTime)
		{	Show(Message,Subject,ReturnUrl,autoCloseTime,MessageBoxIcon.Information,"确定");	}
		#endregion
		#region public static void Show(string Message, string Subject, string ReturnUrl)
		/// <summary>
		/// 显示信息图标的消息框
		/// </summary>
		/// <param name="Message">消息内容</param>
		/// <param name="Subject">消息主题</param>
		/// <param name="ReturnUrl">当用户接受操作后转向的 URL,可以为 back,refresh,close 或 URL.</param>
		public static void Show(string Message,string Subject,string ReturnUrl)
		{	Show(Message,Subject,ReturnUrl,0,MessageBoxIcon.Information,"确定");	}
		#endregion
		#region public static void Show(string Message, string Subject)
		/// <summary>
		/// 显示信息图标的消息框
		/// </summary>
		/// <param name="Message">消息内容</param>
		/// <param name="Subject">消息主题</param>
		public static void Show(string Message,string Subject)
		{	Show(Message,Subject,"",0,MessageBoxIcon.Information,"确定");	}
		#endregion
		#region public static void Show(string Message)
		/// <summary>
		/// 显示信息图标的消息框
		/// </summary>
		/// <param name="Message">消息内容</param>
		public static void Show(string Message)
		{	Show(Message,"","",0,MessageBoxIcon.Information,"确定");	}
		#endregion
		#endregion//显示消息框
	}//public sealed class MessageBox
	#endregion//消息框
}//namespace Alrolix.Website
