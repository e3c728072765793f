/*
 * Handles self-service account creation behind a proof code and a system setting. Page_Load turns
 * off browser autocomplete on most inputs, builds User and SystemConfig objects on one
 * SqlConnection, and loads the site configuration into SystemConfigInfo. btnAccept_ServerClick
 * reads that configuration later to choose where to send the user. btnAccess_ServerClick only
 * reports whether a user name is free. btnAccept_ServerClick checks form validation and the proof
 * code, looks the name up again, creates the user, and then sends the browser to a same-site
 * ReturnUrl, to login.aspx, or to the configured success URL. IsLocalUrl decides whether a
 * ReturnUrl counts as same-site.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix.Website;
using Alrolix.Website.SystemConfig;
using Alrolix.Website.User;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// register 的摘要说明。
	/// </summary>
	public class register : System.Web.UI.Page
	{
		protected Alrolix.WebControls.ProofCode.ProofCode ProofCode1;
		protected System.Web.UI.WebControls.TextBox editProofCode;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;
		protected System.Web.UI.WebControls.TextBox editUserName;
		protected System.Web.UI.WebControls.TextBox editPassword;
		protected System.Web.UI.WebControls.TextBox editPasswordAgain;
		protected System.Web.UI.WebControls.TextBox editEmail;
		protected System.Web.UI.WebControls.TextBox editName;
		protected System.Web.UI.WebControls.TextBox editCompany;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccess;
		protected System.Web.UI.WebControls.TextBox editQuestion;
		protected System.Web.UI.WebControls.TextBox editAnswer;
		protected Alrolix.Website.User.User UserConnection = null;
		protected UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Alrolix.Website.Define.CreateConnection();
		public SystemConfigInfoCollections SystemConfigInfo;
		public Alrolix.Website.SystemConfig.SystemConfig NewsSystemConfigConnection = null;


		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			editUserName.Attributes["autocomplete"] = "off";
			editEmail.Attributes["autocomplete"] = "off";
			editQuestion.Attributes["autocomplete"] = "off";
			editAnswer.Attributes["autocomplete"] = "off";
			editName.Attributes["autocomplete"] = "off";
			editCompany.Attributes["autocomplete"] = "off";
			editProofCode.Attributes["autocomplete"] = "off";

			UserConnection = new User.User(Connection);
			NewsSystemConfigConnection = new Alrolix.Website.SystemConfig.SystemConfig(Connection);
			// Configuration is loaded on every request, postbacks included, because the accept
			// handler needs RegisterSuccessURL after this method has run.
			Connection.Open();
			try
			{
				SystemConfigInfo = NewsSystemConfigConnection.GetSystemConfig();
				if(!SystemConfigInfo.AllowRegister)//如果禁止注册
				{
					MessageBox.Show("禁止注册新用户，有问题请和您的系统管理员联系。","","",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Forbidden,"确定");
					return;
				}
			}
			finally
			{
				Connection.Close();
			}
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnAccess.ServerClick += new System.EventHandler(this.btnAccess_ServerClick);
			this.btnAccept.ServerClick += new System.EventHandler(this.btnAccept_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		//[“访问”按钮]被单击时
		private void btnAccess_ServerClick(object sender, System.EventArgs e)
		{
			// A name made only of spaces counts as empty.
			if(editUserName.Text.Trim()=="")
			{
				Response.Write("<script language=javascript>alert('请先输入用户名。');</script>");
				return;
			}

			Connection.Open();//打开数据库
			try
			{
				UserInfo DestUserInfo=null;
				//先判断指定的用户名是否合法
				UserConnection.UserID = Guid.Empty;//保存当前登录状态并设置没有登录以使操作员可以访问任意的信息
				DestUserInfo = UserConnection.GetUserInfo(editUserName.Text);//获取被访问用户的资料
				// A non-null result means the name is taken; the success alert below is written
				// only when the lookup returns null.
				if(DestUserInfo!= null)  //如果指定的用户名被他人占用
				{
					Response.Write("<script language=javascript>alert('指定的用户名已经被他人使用，请更改后再次测试。');</script>");
					return;
				}
			}
			finally   
			{
				Connection.Close();
			}
			Response.Write("<script language=javascript>alert('恭喜您，此用户名有效，可以注册。');</script>");
		}

		//[创建新账号]被单击时
		private void btnAccept_ServerClick(object sender, System.EventArgs e)
		{
			//验证表单
			if(!Page.IsValid)
			{
				// Page.IsValid reflects the validators run for this postback; if any of them
				// failed, nothing is looked up or created.
				return;
			}

			//验证验证码
			if(!Alrolix.WebControls.ProofCode.ProofCode.IsVerify(editProofCode.Text,"ProofCode1"))
			{
				Response.Write("<script language=javascript>alert('您输入的验证码错误');</script>");
				return;
			}
			
			Connection.Open();//打开数据库
			try
			{
				UserInfo DestUserInfo=null;
				//先判断指定的用户名是否合法
				UserConnection.UserID = Guid.Empty;//保存当前登录状态并设置没有登录以使操作员可以访问任意的信息
				// The name is looked up again here because the Access button's check does not
				// carry over to this postback, and the name may have been claimed since then.
				DestUserInfo = UserConnection.GetUserInfo(editUserName.Text);//获取被访问用户的资料
				if(DestUserInfo!= null)  //如果指定的用户名被他人占用
				{
					Response.Write("<script language=javascript>alert('注册失败，原因是：指定的用户名已经存在。');</script>");
					return;
				}
			
				//创建用户
				try
				{
					UserConnection.AddUser(editUserName.Text,editPassword.Text,false,editName.Text,editCompany.Text,editEmail.Text,editQuestion.Text,editAnswer.Text);
				}
				catch(Exception ex)
				{
					// Single quotes in the message are escaped so the text stays inside the
					// JavaScript string literal; for example, can't becomes can\'t.
					Response.Write("<script language=javascript>alert('新用户注册失败!原因是："+ex.Message.Replace("'","\\\'")+"');</script>");
					return;
				}
			}
			finally   
			{
				Connection.Close();
			}
			// An absent or off-site ReturnUrl falls through to the configured success address.
			if(IsLocalUrl(Request["ReturnUrl"]))
			{
				//如果传入了本站的回调地址，则直接转入回调地址
				MessageBox.Show("恭喜您注册成功。","",Request["ReturnUrl"],MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Success,"确定");
				return;
			}
			//如果未填写系统管理员指定的注册成成功后的转向地址则转向系统管理员配置页到指定的地址。
			if(SystemConfigInfo.RegisterSuccessURL=="" || SystemConfigInfo.RegisterSuccessURL=="login.aspx")
			{
				// An empty RegisterSuccessURL and the literal login.aspx both take this branch,
				// which shows the success box and then goes to the login page.
				MessageBox.Show("恭喜您注册成功。","","login.aspx",MessageBox.MessageBoxType.OK,MessageBox.MessageBoxIcon.Success,"确定");
				return;
			}
			// Any other configured value is redirected to directly, without the success message.
			Response.Redirect(SystemConfigInfo.RegisterSuccessURL);
		}

		//判断地址是否指向本站
		private bool IsLocalUrl(string url)
		{
			// Null or empty means no ReturnUrl was supplied.
			if(url==null || url.Length==0)
			{
				return false;
			}
			// A leading space is dropped by browsers before parsing, so it rejects the address.
			if(url[0]==' ')
			{
				return false;
			}
			// A control character (anything below a space) or a backslash anywhere rejects the
			// address outright.
			foreach(char _c in url)
			{
				if(_c<' ' || _c=='\\')
				{
					return false;
				}
			}
			Uri _AbsoluteUri;
			if(Uri.TryCreate(url,UriKind.Absolute,out _AbsoluteUri))
			{
				return (_AbsoluteUri.Scheme==Uri.UriSchemeHttp || _AbsoluteUri.Scheme==Uri.UriSchemeHttps)
					&& String.Compare(_AbsoluteUri.Host,Request.Url.Host,true)==0;
			}
			// A protocol-relative address such as //other.host/a names another host, so it is
			// refused.
			if(url.StartsWith("//"))
			{
				return false;
			}
			// A colon before the first /, ? or # marks a scheme and is refused. For example,
			// javascript:x has no such character and mailto:a/b has its colon at 6 and its slash
			// at 8, so both fail. page.aspx?t=1:2 passes because its colon comes after the ?.
			int _Colon = url.IndexOf(':');
			if(_Colon>=0)
			{
				int _End = url.IndexOfAny(new char[]{'/','?','#'});
				if(_End<0 || _Colon<_End)
				{
					return false;
				}
			}
			// Anything that reaches this point, such as /news/list.aspx or list.aspx, is treated
			// as a path on this site.
			return true;
		}


	}
}
