/*
 * Loads one news item named by the id query value into an edit form and, on save, writes the
 * edited fields back. Page_Load first adds two editor toolbar buttons. It then checks the
 * signed-in account and gives its ID to every data helper; all of these share one SqlConnection
 * that is opened and closed around each call. On the first request it fills the controls from
 * GetNews. btnSave_Click validates the category, rebuilds the related-news list from a hidden
 * field, optionally writes a log entry, moves the item to the chosen category and saves it, and
 * IsLocalUrl limits where the user is sent afterwards.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// newsmodify 的摘要说明。
	/// </summary>
	public class newsmodify : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox Subject;
		protected System.Web.UI.WebControls.Literal CreateTime;
		protected System.Web.UI.WebControls.TextBox URL;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.DropDownList ddlDependentNews;
		/// <summary>
		/// Posted back as a newline-separated list of news IDs, which btnSave_Click turns into the
		/// related-news collection.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidDependentNews;
		protected System.Web.UI.WebControls.TextBox SubjectImageInstruction;
		protected System.Web.UI.WebControls.TextBox SubjectImage;
		protected System.Web.UI.WebControls.Literal Creator;
		protected System.Web.UI.WebControls.Literal BrowseCount;
		protected System.Web.UI.WebControls.CheckBox cbIsTopNews;
		protected System.Web.UI.WebControls.TextBox Author;
		protected System.Web.UI.WebControls.TextBox Provenance;
		protected System.Web.UI.WebControls.TextBox SubSubject;
		protected Alrolix.WebControls.DateTimePicker.DateTimePicker EventTime;
		protected System.Web.UI.WebControls.TextBox ClassName;
		/// <summary>
		/// Holds the chosen category ID as text; an empty value means none was chosen and blocks
		/// saving.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassID;
		protected System.Web.UI.WebControls.Literal Score;
		protected FreeTextBoxControls.FreeTextBox Freetextbox_Body;
		protected Alrolix.Website.News.News news = null;
		protected Alrolix.Website.News.NewsClass newsClass = null;
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		/// <summary>
		/// Created per page instance and handed to every helper constructed in Page_Load, so they
		/// all work on this one connection.
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection();
		/// <summary>
		/// Holds the title color in the text form made by ColorTranslator.ToHtml, and is parsed
		/// back with FromHtml on save.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlInputHidden SubjectColor;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnColor;
		protected Alrolix.Website.Log.Log LogConnection = null;
		protected System.Web.UI.WebControls.TextBox Summary;
	
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			#region 加“插入 Flash”工具按钮
			FreeTextBoxControls.ToolbarButton InsertFlash = new FreeTextBoxControls.ToolbarButton("插入 Flash","","insertflash");
			InsertFlash.CommandIdentifier="insertFlash";
			InsertFlash.ScriptBlock="this.ftb.InsertFlash();";
			// Index 2 requires the editor to have at least three toolbars. Both buttons are added
			// on every request, postbacks included, and before the login check.
			this.Freetextbox_Body.Toolbars[2].Items.Add(InsertFlash);
			#endregion
			#region 加“插入 AVI视频”工具按钮
			FreeTextBoxControls.ToolbarButton InsertAVI = new FreeTextBoxControls.ToolbarButton("插入 视频","","insertavi");
			InsertAVI.CommandIdentifier="insertAVI";
			InsertAVI.ScriptBlock="this.ftb.InsertAVI();";
			this.Freetextbox_Body.Toolbars[2].Items.Add(InsertAVI);
			#endregion
			news = new Alrolix.Website.News.News(Connection);
			newsClass = new Alrolix.Website.News.NewsClass(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);
			LogConnection = new Alrolix.Website.Log.Log(Connection);
			#region 判断登陆帐户是否有效
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			Connection.Open();
			try
			{
				// The forms identity name is expected to be a user GUID. A name that does not
				// parse, or a failed CheckLogin, lands in the catch, which points the user to
				// login.aspx and stops the load.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","login.aspx",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
			// Reached only after a successful check, so LoginUserInfo is set here, and each helper
			// gets the user ID before it is used.
			UserConnection.UserID = LoginUserInfo.ID;
			news.UserID = LoginUserInfo.ID;
			newsClass.UserID = LoginUserInfo.ID;
			LogConnection.UserID = LoginUserInfo.ID;
			#endregion
			if(!this.IsPostBack)
			{
				#region 读取ID参数
				string NewsID = Request["id"];
				if(NewsID == null)
				{
					MessageBox.Show("缺少必要参数，您没有指定参数新闻“id”。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				#endregion
				#region 获取新闻信息
				Guid gNewsID = new Guid(NewsID);
				Alrolix.Website.News.NewsInfo NewsInfo = null;
				Connection.Open();
				try
				{
					NewsInfo = news.GetNews(gNewsID);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				finally
				{
					Connection.Close();
				}
				if(NewsInfo == null)
				{
					MessageBox.Show("没有找到指定的新闻。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
					return;
				}
				this.hidClassID.Value = NewsInfo.NewsClassID.ToString();
				this.ClassName.Text = NewsInfo.NewsClassName;
				this.Subject.Text = NewsInfo.Subject;
				// Turns the stored Color into text such as #RRGGBB or a color name so the hidden
				// field can carry it and the save handler can read it back.
				this.SubjectColor.Value = System.Drawing.ColorTranslator.ToHtml(NewsInfo.SubjectColor);
				this.SubjectImage.Text = NewsInfo.SubjectImage;
				this.SubjectImageInstruction.Text = NewsInfo.SubjectImageInstruction;
				this.SubSubject.Text = NewsInfo.SubSubject;
				this.Summary.Text = NewsInfo.Summary;
				this.Freetextbox_Body.Text = NewsInfo.Body;
				this.CreateTime.Text = NewsInfo.CreateTime.ToString();
				this.EventTime.DateTime = NewsInfo.EventTime;
				// Creator goes into a Literal, which writes its text without encoding, so it is
				// encoded here; the TextBox fields encode their values when they render.
				this.Creator.Text = Server.HtmlEncode(NewsInfo.Creator);
				this.Author.Text = NewsInfo.Author;
				this.Provenance.Text = NewsInfo.Provenance;
				this.BrowseCount.Text = NewsInfo.BrowseCount.ToString();
				this.URL.Text = NewsInfo.URL;
				this.cbIsTopNews.Checked = NewsInfo.IsTopNews;
				this.Score.Text = NewsInfo.Score.ToString();
				foreach(Alrolix.Website.News.DependentNewsAssembly.DependentNewsInfo DependentNewsInfo in NewsInfo.DependentNews)
				{
					// Each related item is shown as its subject followed by its creation time in
					// full-width parentheses, e.g. Title（time）, with the news ID as the item
					// value.
					this.ddlDependentNews.Items.Add(new ListItem(DependentNewsInfo.Subject + "（" + DependentNewsInfo.CreateTime + "）",DependentNewsInfo.ID.ToString()));
				}
				#endregion
				// Set only on the first request, together with the field values above.
				this.Freetextbox_Body.FontFacesMenuList = new string[]{"Arial","Courier New","Garamond","Georgia","Tahoma","Times","Verdana","Monospace","Serif","Sans-Serif","Cursive","Fantasy","宋体","黑体","楷体","隶书","幼圆","新宋体","仿宋_GB2312","楷体_GB2312"};
				// Runs the page's client-side OnSave function when the button is clicked, before
				// the form posts back.
				this.btnSave.Attributes["onclick"] = "javascript:OnSave();";
			}
		}


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 保存新闻信息
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Stops if any validator on the page failed; the checks that follow are extra
			// server-side rules.
			if(!this.IsValid)
				return;
			#region 判断添加新闻时必须的属性
			if(this.hidClassID.Value == "")
			{
				MessageBox.Show("必须选择新闻分类。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			if(this.Subject.Text.Trim().Length == 0)
			{
				MessageBox.Show("新闻标题不允许为空。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			#endregion
			#region 是否选择的新闻分类正确
			Alrolix.Website.News.NewsClassInfo[] NewsClass = null;
			Connection.Open();
			try
			{
				// Looks up the subcategories of the chosen category, and any result means the
				// category is not a leaf, which the check below rejects. There is no catch here,
				// so an exception leaves the handler once finally has closed the connection.
				NewsClass = newsClass.GetSubNewsClass(new Guid(this.hidClassID.Value),TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,TrinomialType.Missing,0,int.MaxValue);
			}
			finally
			{
				Connection.Close();
			}
			if(NewsClass != null && NewsClass.Length > 0)
			{
				MessageBox.Show("新闻分类无效，您指定的新闻分类必须是最后一级。","","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			#endregion
			// news.Open and news.Close bracket the whole batch of lookups and writes below.
			news.Open();
			try
			{
				#region 查找并添加相关新闻集合
				Alrolix.Website.News.DependentNewsAssembly DependentNewsAssembly = new Alrolix.Website.News.DependentNewsAssembly();
				// Removing carriage returns lets both CRLF and LF separate IDs. For example,
				// "A\r\nB\r\n" becomes ["A","B",""], and the trailing empty entry is skipped by
				// the length check.
				string[] DependentNewsArray = this.hidDependentNews.Value.Replace("\r","").Split('\n');;
				Alrolix.Website.News.NewsInfo DependentNewsInfo;
				foreach(string NewsID in DependentNewsArray)
				{
					if(NewsID.Length > 0)
					{
						// IDs that no longer resolve to a news item are dropped without notice,
						// while a malformed ID throws and is reported by the catch below.
						DependentNewsInfo = news.GetNews(new Guid(NewsID));
						if(DependentNewsInfo != null)
						{
							DependentNewsAssembly.Add(new Alrolix.Website.News.DependentNewsAssembly.DependentNewsInfo(DependentNewsInfo.ID,DependentNewsInfo.Subject,DependentNewsInfo.CreateTime));
						}
					}
				}
				#endregion
				#region 保存新闻信息
				// The item ID is read from the query again on postback; if it is absent or
				// malformed, the Guid constructor throws and the catch shows the message.
				Guid guid = new Guid(Request["id"]);
				// The log entry is written only when the News_Modify setting is on. It is written
				// before the move and the update, so it is recorded even if either of them then
				// fails.
				if(this.LogConnection.GetSaveConfig("News_Modify"))
				{
					this.LogConnection.AddLog(this.LoginUserInfo.ID,this.LoginUserInfo.UserName,Alrolix.Website.Log.LogType.Business,"更改新闻：ID=" + guid.ToString() + "；主标题=" + this.Subject.Text.Trim());
				}
				// The category change goes through MoveNews first. ModifyNews then stores the text
				// fields, color, event time, related news and top-news flag.
				news.MoveNews(guid,new Guid(this.hidClassID.Value));
				news.ModifyNews(guid,this.Subject.Text,System.Drawing.ColorTranslator.FromHtml(this.SubjectColor.Value),this.SubjectImage.Text,this.SubjectImageInstruction.Text,this.SubSubject.Text,this.Summary.Text,this.Freetextbox_Body.Text,this.EventTime.DateTime,this.Provenance.Text,this.Author.Text,this.URL.Text,DependentNewsAssembly,this.cbIsTopNews.Checked);
				#endregion
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			finally
			{
				news.Close();
			}
			#region 提示保存成功，返回列表页面
			string ReturnURL;
			// A ReturnURL that is missing, empty or not accepted by IsLocalUrl falls back to
			// newsmanage.aspx.
			if(Request["ReturnURL"] != null && Request["ReturnURL"] != "" && IsLocalUrl(Request["ReturnURL"]))
			{
				ReturnURL = Request["ReturnURL"];
			}
			else
			{
				ReturnURL = "newsmanage.aspx";
			}
			MessageBox.Show("保存完成。","",ReturnURL,MessageBox.MessageBoxButton.OK,MessageBox.MessageBoxIcon.Success,"确定");
			#endregion
		}
		#endregion

		private static bool IsLocalUrl(string url)
		{
			foreach(char c in url)
			{
				// Any character below a space, such as a tab, CR or LF, rejects the URL.
				if(c < ' ')
					return false;
			}
			string u = url.Trim();
			// Browsers read these leading forms as pointing at another host, so they are refused.
			if(u.StartsWith("//") || u.StartsWith("\\") || u.StartsWith("/\\"))
				return false;
			int colon = u.IndexOf(':');
			if(colon < 0)
				return true;
			int delimiter = u.IndexOfAny(new char[]{'/','?','#'});
			// A colon is allowed only when a path, query or fragment delimiter comes before it; if
			// none comes first, as with a scheme, the result is false.
			return delimiter >= 0 && delimiter < colon;
		}
	}
}
