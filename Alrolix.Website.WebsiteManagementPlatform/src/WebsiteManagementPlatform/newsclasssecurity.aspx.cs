/*
 * Lets a signed-in user edit the permission flags that each user or group holds on one news class,
 * with the class named by the request value id. Page_Load checks the login, reads the user's
 * groups and sets newsClass.UserID, using Guid.Empty for administrators. On the first request it
 * checks id and calls Reload. Reload reads every security record of the class, lists the members
 * by name, and copies the selected member's flags into the checkboxes. The add and delete buttons
 * change records, and each checkbox handler adjusts related boxes, stores all flags through
 * SaveTemp and then calls Reload so the form shows what was stored.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.User;
using Alrolix.Website.News;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// newsclasssecurity 的摘要说明。
	/// </summary>
	public class newsclasssecurity : System.Web.UI.Page
	{
        /// <summary>
        /// One connection is passed to both newsClass and UserConnection in Page_Load; callers open
        /// it around each database step and close it in a finally block.
        /// </summary>
        protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
        protected Alrolix.Website.User.User UserConnection = null;
        protected NewsClass newsClass = null;
        protected UserInfo LoginUserInfo = null;
        protected GroupInfo[] LoginUserGroupInfo = null;
        protected System.Web.UI.WebControls.CheckBox AllSecurity;
        protected System.Web.UI.WebControls.CheckBox ListNews;
        protected System.Web.UI.WebControls.CheckBox ReadNews;
        protected System.Web.UI.WebControls.CheckBox CreateNews;
        protected System.Web.UI.WebControls.CheckBox ModifyNews;
        protected System.Web.UI.WebControls.CheckBox DeleteNews;
        protected System.Web.UI.WebControls.CheckBox VerifyNews;
        protected System.Web.UI.WebControls.CheckBox ListClass;
        protected System.Web.UI.WebControls.CheckBox CreateClass;
        protected System.Web.UI.WebControls.CheckBox DeleteSubClassAndNews;
        protected System.Web.UI.WebControls.CheckBox DeleteClass;
        protected System.Web.UI.WebControls.CheckBox ReadClassSecurity;
        protected System.Web.UI.WebControls.CheckBox ChangeClassSecurity;
        protected System.Web.UI.WebControls.Button btnAdd;
        protected System.Web.UI.WebControls.ListBox Members;
        protected System.Web.UI.WebControls.Label lbMemberName;
        protected System.Web.UI.WebControls.Button btnDelete;
        protected System.Web.UI.WebControls.TextBox tbAddMember;
        protected System.Web.UI.WebControls.Panel SecurityPanel;
		protected System.Web.UI.WebControls.Label lbNewsClassName;
		protected System.Web.UI.WebControls.CheckBox ListOtherNews;
		protected System.Web.UI.WebControls.CheckBox ReadOtherNews;
		protected System.Web.UI.WebControls.CheckBox ModifyOtherNews;
		protected System.Web.UI.WebControls.CheckBox DeleteOtherNews;
		protected System.Web.UI.WebControls.CheckBox SetNewsScore;
		/// <summary>
		/// Runs on every request, postbacks included, so the user and permission setup below is
		/// redone before any button or checkbox handler uses newsClass or UserConnection.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            newsClass = new NewsClass(Connection);
            UserConnection = new Alrolix.Website.User.User(Connection);
            // An unauthenticated request gets a message pointing to login.aspx and skips the rest
            // of the setup.
            if (!User.Identity.IsAuthenticated)
            {
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx", (MessageBox.MessageBoxButtons)9, MessageBox.MessageBoxIcon.Stop, "确定");
                return;
            }
           
            UserConnection.Open();
            try
            {
                // The forms identity name is parsed as a GUID user ID, and CheckLogin turns it
                // into the stored user record; any failure here sends the user to login.aspx.
                LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
                //获取当前用户所在的组
                Guid userid = UserConnection.UserID;
                // The group lookup runs with UserID set to Guid.Empty, the same value given to
                // administrators below, and the previous value is put back straight after.
                UserConnection.UserID = Guid.Empty;
                LoginUserGroupInfo = UserConnection.GetGroupByUser(LoginUserInfo.ID);
                UserConnection.UserID = userid;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", "login.aspx", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Stop, "确定");
                return;
            }
            finally
            {
                UserConnection.Close();
            }
           
            // From here on, user lookups carry the logged-in user's ID.
            UserConnection.UserID = LoginUserInfo.ID;
            if (GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators, LoginUserGroupInfo))//如果当前用户属于管理员组
            {
                //attention 如果用户属于管理员，则使用GUID.Empty 管理员访问权限检查,
                //此方式让管理员可以对不属于管理员组的文章章进行管理。
                newsClass.UserID = Guid.Empty;
            }
            else
            {
                newsClass.UserID = LoginUserInfo.ID;
            }
			if(!IsPostBack)
			{
                // Reload and btnAdd_Click read Request["id"] again on later postbacks, so every
                // request to this page must still carry id, not just the first one.
                string nid = Request["id"];
                if (nid == null || nid == "")
                {
                    MessageBox.Show("没有指定新闻分类，应该指定参数“id”。", "", "", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Stop, "确定");
                    return;
                }
                try
                {
                    // Parsed only to check the format. A FormatException lands in the catch below,
                    // and the parsed value is thrown away.
                    new Guid(nid);
                }
                catch
                {
                    MessageBox.Show("指定的新闻分类编号无效，参数 id　的取值格式为“XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX”。", "", "", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Stop, "确定");
                    return;
                }
                NewsClassInfo nci = null;
				
				Connection.Open();
				try
				{
					// The class record is loaded only for the name shown in lbNewsClassName.
					nci = newsClass.GetNewsClass(new Guid(Request["id"]));
					newsClass.GetSecurityByNewsClassID(new Guid(Request["id"]));
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
					return;
				}
				finally
				{
					Connection.Close();
				}
				lbNewsClassName.Text = nci.Name;
				Reload();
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
			this.Members.SelectedIndexChanged+=new System.EventHandler(Members_SelectedIndexChanged);
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			this.AllSecurity.CheckedChanged+=new System.EventHandler(AllSecurity_CheckedChanged);
			this.CreateNews.CheckedChanged+=new System.EventHandler(CreateNews_CheckedChanged);
			this.ListNews.CheckedChanged+=new System.EventHandler(ListNews_CheckedChanged);
			this.ReadNews.CheckedChanged+=new System.EventHandler(ReadNews_CheckedChanged);
			this.ModifyNews.CheckedChanged+=new System.EventHandler(ModifyNews_CheckedChanged);
			this.DeleteNews.CheckedChanged+=new System.EventHandler(DeleteNews_CheckedChanged);
			this.ListOtherNews.CheckedChanged+=new System.EventHandler(ListOtherNews_CheckedChanged);
			this.ReadOtherNews.CheckedChanged+=new System.EventHandler(ReadOtherNews_CheckedChanged);
			this.ModifyOtherNews.CheckedChanged+=new System.EventHandler(ModifyOtherNews_CheckedChanged);
			this.DeleteOtherNews.CheckedChanged+=new System.EventHandler(DeleteOtherNews_CheckedChanged);
			this.VerifyNews.CheckedChanged+=new System.EventHandler(VerifyNews_CheckedChanged);
			this.SetNewsScore.CheckedChanged+=new System.EventHandler(SetNewsScore_CheckedChanged);
			this.ListClass.CheckedChanged+=new System.EventHandler(ListClass_CheckedChanged);
			this.CreateClass.CheckedChanged+=new System.EventHandler(CreateClass_CheckedChanged);
			this.DeleteSubClassAndNews.CheckedChanged+=new System.EventHandler(DeleteSubClassAndNews_CheckedChanged);
			this.DeleteClass.CheckedChanged+=new System.EventHandler(DeleteClass_CheckedChanged);
			this.ReadClassSecurity.CheckedChanged+=new System.EventHandler(ReadClassSecurity_CheckedChanged);
			this.ChangeClassSecurity.CheckedChanged+=new System.EventHandler(ChangeClassSecurity_CheckedChanged);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// 重新加载安全配置。
		/// </summary>
		public void Reload()
		{
			NewsClassSecurityInfo[] csi = null;
            // Maps each member name to that record's index in csi. SortedList keeps its keys in
            // order, so the list box shows members sorted by name: records for B then A give keys
            // A→1 and B→0, and A is listed first. Duplicate keys are rejected, so two members with
            // the same name make Add throw, and the catch reports it.
            SortedList slist = new SortedList();

			//得到安全配置
			Connection.Open();
			try
			{
				csi = newsClass.GetSecurityByNewsClassID(new Guid(Request["id"]));
				for(int i=0;i<csi.Length;i++)
				{
					// GetMemberName turns a user or group ID into its display name over the
					// connection opened just above.
					slist.Add(UserConnection.GetMemberName(csi[i].MemberID),i);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}
            //得到一个组名或用户名，以便在新配置列表中找到并设置之。
			string mname = Members.SelectedIndex!=-1?Members.SelectedItem.Text:"";

			Members.Items.Clear();

			//将安全配置显示到列表中
			for(int i=0;i<csi.Length;i++)
			{
                string name = slist.GetKey(i).ToString();
                // The value held in slist is a position in csi, so each list item's value is the
                // security record's own ID, not the member's ID. SaveTemp and btnDelete_Click use
                // that ID to look up the record.
                NewsClassSecurityInfo nsi = csi[(int)slist.GetByIndex(i)];
                Members.Items.Add(new ListItem(name, nsi.ID.ToString()));
			}
            //SELECT到第一个配置
            if (Members.Items.Count > 0) 
                Members.SelectedIndex = 0;

			//SELECT刚刚选择的配置
			if(mname!="")
			{
				// A previously selected name that is still in the list overrides the default first
				// item. After a delete the name is gone, so the first item stays selected.
				for(int i=0;i<Members.Items.Count;i++)
				{
					if(Members.Items[i].Text==mname)
						Members.SelectedIndex = i;
				}
			}

			//显示当前的权限配置
			if(Members.SelectedIndex!=-1)
			{	
				lbMemberName.Text = Members.SelectedItem.Text;

				NewsClassSecurityInfo nsi = null;
				foreach(NewsClassSecurityInfo si in csi)
				{
					// The record is found by its ID, taken from the selected item's value.
					if(si.ID==new Guid(Members.SelectedValue))
					{
						nsi = si;
						break;
					}
				}
				if(nsi!=null)
				{
					// The checkboxes are filled from the stored record, which overwrites any state
					// the browser posted.
					AllSecurity.Checked = nsi.AllSecurity;
					ListNews.Checked = nsi.ListNews;
					ReadNews.Checked = nsi.ReadNews;
					CreateNews.Checked = nsi.CreateNews;
					ModifyNews.Checked = nsi.ModifyNews;
					DeleteNews.Checked = nsi.DeleteNews;
					VerifyNews.Checked = nsi.VerifyNews;
					SetNewsScore.Checked = nsi.SetNewsScore;
					ListClass.Checked = nsi.ListClass;
					CreateClass.Checked = nsi.CreateClass;
					DeleteSubClassAndNews.Checked = nsi.DeleteSubClassAndNews;
					DeleteClass.Checked = nsi.DeleteClass;
					ReadClassSecurity.Checked = nsi.ReadClassSecurity;
					ChangeClassSecurity.Checked = nsi.ChangeClassSecurity;
					ListOtherNews.Checked = nsi.ListOtherNews;
					ReadOtherNews.Checked = nsi.ReadOtherNews;
					ModifyOtherNews.Checked = nsi.ModifyOtherNews;
					DeleteOtherNews.Checked = nsi.DeleteOtherNews;

                    //显示安全权限编辑项
                    this.SecurityPanel.Visible = true;
				}
				else
				{
                    //隐藏安全权限编辑项
                    this.SecurityPanel.Visible = false;
                    MessageBox.Show("系统错误，无法加载安全配置。", "", "back", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Stop, "确定");
					return;
				}
			}
			else
			{
                //因为没有选择组/用户，所以屏蔽权限修改项
                this.SecurityPanel.Visible = false;
			}
		}

		/// <summary>
		/// 保存当前的安全设置。
		/// </summary>
		public void SaveTemp()
		{
            // Nothing is stored when no member is selected or the panel is disabled. The record is
            // read again by its security ID only to get NewsClassID and MemberID, and a record
            // that no longer exists is skipped without a message.
            if (this.SecurityPanel.Enabled && Members.SelectedIndex != -1)
            {
                Guid id = new Guid(Members.SelectedValue);
                NewsClassSecurityInfo nsi = null;

                Connection.Open();
                try
                {
                    nsi = newsClass.GetSecurity(id);
                    if(nsi!=null)
                    {
                        // All eighteen flags are passed in a fixed order: AllSecurity, then the
                        // news flags, the class flags, and the four other-news flags last.
                        // btnAdd_Click uses the same order.
                        newsClass.SetSecurity(nsi.NewsClassID,nsi.MemberID,
                            AllSecurity.Checked,ListNews.Checked,ReadNews.Checked,CreateNews.Checked,
                            ModifyNews.Checked,DeleteNews.Checked,VerifyNews.Checked,SetNewsScore.Checked,
                            ListClass.Checked,CreateClass.Checked,DeleteSubClassAndNews.Checked,DeleteClass.Checked,
                            ReadClassSecurity.Checked,ChangeClassSecurity.Checked,
                            ListOtherNews.Checked,ReadOtherNews.Checked,ModifyOtherNews.Checked,DeleteOtherNews.Checked);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", "", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Stop, "确定");
                    return;
                }
                finally
                {
                    Connection.Close();
                }
            }
        }

        /// <summary>
        /// 列表框选择变化时，显示当前的安全设置。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void Members_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SaveTemp is not called here, so the newly selected member's flags are shown as they
			// are stored.
			Reload();
		}

        /// <summary>
        /// 添加一个新安全配置。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// The typed name is matched to a user first, and to a group only when no user matches.
			// The new record has ListNews, the second flag argument, as its only set flag. Each
			// failed lookup or write shows its message and returns, and the outer finally still
			// closes the connection.
			UserInfo ui = null;
			//查找名称对应的用户ID
			Connection.Open();
			try
			{
				try
				{
					ui = UserConnection.GetUserInfo(tbAddMember.Text);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
					return;
				}
				//如果名词无法对应为用户，则尝试对应为组
				if(ui!=null)
				{
					//添加到安全配置中
					try
					{
						newsClass.SetSecurity(new Guid(Request["id"]),ui.ID,false,true,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false);
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
						return;
					}
				}
				else
				{
					GroupInfo gi = null;
					try
					{
						gi = UserConnection.GetGroup(tbAddMember.Text);
					}
					catch(Exception ex)
					{
						MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
						return;
					}
					if(gi!=null)
					{
						try
						{
							newsClass.SetSecurity(new Guid(Request["id"]),gi.ID,false,true,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false,false);
						}
						catch(Exception ex)
						{
							MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
							return;
						}
					}
					else
					{
						MessageBox.Show("没有找到此用户/组！","","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
						return;
					}
				}
			}
			finally
			{
				Connection.Close();
			}
			// The first Reload rebuilds the list with the new member in it. The loop then selects
			// that member by its shown name, and the second Reload fills the checkboxes for that
			// choice, because Reload keeps the selected name.
			Reload();
			//选择新项
            for (int i = 0; i < Members.Items.Count; i++)
            {
                // The typed text is compared with the name that GetMemberName returns. If the two
                // differ, the selection stays where the first Reload left it.
                if (Members.Items[i].Text == tbAddMember.Text)
                {
                    Members.SelectedIndex = i;
                    break;
                }
            }
			//重载
			Reload();
			tbAddMember.Text = "";
		}

        /// <summary>
        /// 删除一个安全配置。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// The record is read again by its security ID and removed by class ID and member ID.
			// Reload then finds the name gone and selects the first remaining item, or hides the
			// panel when no member is left.
			if(Members.SelectedIndex!=-1)
			{
				Guid id = new Guid(Members.SelectedValue);
				NewsClassSecurityInfo nsi = null;

				//保存
				Connection.Open();
				try
				{
					nsi = newsClass.GetSecurity(id);
					if(nsi!=null)
						newsClass.RemoveSecurity(nsi.NewsClassID,nsi.MemberID);
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","",MessageBox.MessageBoxButtons.OK,MessageBox.MessageBoxIcon.Stop,"确定");
					return;
				}
				finally
				{
					Connection.Close();
				}
				//重载
				Reload();
			}
		}

		/// <summary>
		/// 选区/操作选择状态改变时联动所有相关选项。
		/// </summary>
		#region
		private void AllSecurity_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking AllSecurity turns every other flag on, while unchecking it leaves them as
			// they are. Every other handler clears AllSecurity when its own box is cleared.
			if(this.AllSecurity.Checked)
			{
				this.ListNews.Checked = true;
				this.ReadNews.Checked = true;
				this.CreateNews.Checked = true;
				this.ModifyNews.Checked=true;
				this.DeleteNews.Checked=true;
				this.VerifyNews.Checked=true;
				this.SetNewsScore.Checked=true;
				this.ListClass.Checked=true;
				this.CreateClass.Checked=true;
				this.DeleteSubClassAndNews.Checked=true;
				this.DeleteClass.Checked=true;
				this.ReadClassSecurity.Checked=true;
				this.ChangeClassSecurity.Checked=true;
				this.ListOtherNews.Checked = true;
				this.ReadOtherNews.Checked = true;
				this.ModifyOtherNews.Checked = true;
				this.DeleteOtherNews.Checked = true;
			}
            //自动保存
			SaveTemp();
			// SaveTemp stores the adjusted boxes and Reload shows the stored values. If the save
			// fails, its message is shown and Reload then shows what the database still holds.
			Reload();
		}

		private void ListNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// ReadNews, CreateNews, ModifyNews, DeleteNews, DeleteSubClassAndNews and DeleteClass
			// all require ListNews, so clearing ListNews clears them too.
			if(!this.ListNews.Checked)
			{
				this.AllSecurity.Checked = false;
				this.ReadNews.Checked = false;
				this.CreateNews.Checked = false;
				this.ModifyNews.Checked=false;
				this.DeleteNews.Checked=false;
				this.DeleteSubClassAndNews.Checked=false;
				this.DeleteClass.Checked=false;
			}
            //自动保存
			SaveTemp();
			Reload();
		}

		private void ReadNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking this box requires ListNews. Unchecking it clears CreateNews and ModifyNews,
			// which both turn ReadNews on when set.
			if(this.ReadNews.Checked)
			{
				this.ListNews.Checked = true;
			}
			else//取消查看新闻권限使新闻管理、创建诚闻的权限取消
			{
				this.AllSecurity.Checked = false;
				this.CreateNews.Checked = false;
				this.ModifyNews.Checked=false;
			}
            //自动保存
			SaveTemp();
			Reload();
		}

		private void CreateNews_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.CreateNews.Checked)//创建诚闻权限要求有读取新闻的权限
			{
				this.ListNews.Checked = true;
				this.ReadNews.Checked = true;
			}
			else//取消创建权限让全选取消
			{
				this.AllSecurity.Checked = false;
			}
            //自动保存
			SaveTemp();
			Reload();
		}

		private void ModifyNews_CheckedChanged(object sender, System.EventArgs e)
		{
            // Same rule as CreateNews: setting it turns on ListNews and ReadNews.
            if (this.ModifyNews.Checked)//修改诚闻需要查看诚闻
            {
                this.ListNews.Checked = true;
                this.ReadNews.Checked = true;
            }
            else
            {
                this.AllSecurity.Checked = false;
            }
            //自动保存
            SaveTemp();
			Reload();
		}

		private void DeleteNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking this box needs only ListNews. Unchecking it clears DeleteSubClassAndNews
			// and DeleteClass, which both turn DeleteNews on when set.
			if(this.DeleteNews.Checked)
			{
				this.ListNews.Checked = true;
            }
			else
			{
				this.AllSecurity.Checked = false;
				this.DeleteSubClassAndNews.Checked = false;
				this.DeleteClass.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void VerifyNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// Verifying depends on the other-news list and read flags, not on the class's own news
			// flags.
			if(this.VerifyNews.Checked)
			{
				this.ListOtherNews.Checked = true;
				this.ReadOtherNews.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void SetNewsScore_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same dependencies as VerifyNews.
			if(this.SetNewsScore.Checked)
			{
				this.ListOtherNews.Checked = true;
				this.ReadOtherNews.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
			}
            //自动保存
			SaveTemp();
			Reload();
		}

		private void ListClass_CheckedChanged(object sender, System.EventArgs e)
		{
			// Every class-level flag needs ListClass, so clearing it clears CreateClass, both
			// delete flags and both class-security flags.
			if(!this.ListClass.Checked)
			{
				this.AllSecurity.Checked = false;
				this.CreateClass.Checked = false;
				this.DeleteSubClassAndNews.Checked = false;
				this.DeleteClass.Checked = false;
				this.ReadClassSecurity.Checked = false;
				this.ChangeClassSecurity.Checked = false;
			}
            //自动保存
			SaveTemp();
			Reload();
		}

		private void CreateClass_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking this box needs only ListClass.
			if(this.CreateClass.Checked)
			{
				this.ListClass.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void DeleteSubClassAndNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// Setting this turns on listing and deleting for both news groups, plus ListClass.
			// Clearing it also clears DeleteClass, which requires it.
			if(this.DeleteSubClassAndNews.Checked)
			{
				this.ListNews.Checked = true;
				this.DeleteNews.Checked = true;
				this.ListOtherNews.Checked = true;
				this.DeleteOtherNews.Checked = true;
				this.ListClass.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
				this.DeleteClass.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void DeleteClass_CheckedChanged(object sender, System.EventArgs e)
		{
			// Turns on everything that DeleteSubClassAndNews needs, plus that flag itself.
			if(this.DeleteClass.Checked)
			{
				this.ListNews.Checked = true;
				this.DeleteNews.Checked = true;
				this.ListOtherNews.Checked = true;
				this.DeleteOtherNews.Checked = true;
				this.ListClass.Checked = true;
				this.DeleteSubClassAndNews.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void ReadClassSecurity_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking clears ChangeClassSecurity, which turns this flag on when set.
			if(this.ReadClassSecurity.Checked)
			{
				this.ListClass.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
				this.ChangeClassSecurity.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void ChangeClassSecurity_CheckedChanged(object sender, System.EventArgs e)
		{
			// Changing class security requires ListClass and ReadClassSecurity.
			if(this.ChangeClassSecurity.Checked)
			{
				this.ListClass.Checked = true;
				this.ReadClassSecurity.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void ListOtherNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// Clears every other-news flag, along with VerifyNews and SetNewsScore, which need
			// other-news reading. It also clears both delete-class flags, which turn ListOtherNews
			// on when set.
			if(!this.ListOtherNews.Checked)
			{
				this.AllSecurity.Checked = false;
				this.ReadOtherNews.Checked = false;
				this.ModifyOtherNews.Checked = false;
				this.DeleteOtherNews.Checked = false;
				this.VerifyNews.Checked = false;
				this.SetNewsScore.Checked = false;
				this.DeleteSubClassAndNews.Checked=false;
				this.DeleteClass.Checked=false;
			}
            //自动保存
			SaveTemp();
			Reload();
		}

		private void ReadOtherNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking clears ModifyOtherNews, VerifyNews and SetNewsScore, since each of them
			// turns ReadOtherNews on when set.
			if(this.ReadOtherNews.Checked)
			{
				this.ListOtherNews.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
				this.ModifyOtherNews.Checked = false;
				this.VerifyNews.Checked = false;
				this.SetNewsScore.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void ModifyOtherNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// Modifying other news requires ListOtherNews and ReadOtherNews.
			if(this.ModifyOtherNews.Checked)
			{
				this.ListOtherNews.Checked = true;
				this.ReadOtherNews.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}

		private void DeleteOtherNews_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking clears both delete-class flags, which turn DeleteOtherNews on when set.
			if(this.DeleteOtherNews.Checked)
			{
				this.ListOtherNews.Checked = true;
			}
			else
			{
				this.AllSecurity.Checked = false;
				this.DeleteSubClassAndNews.Checked=false;
				this.DeleteClass.Checked=false;
            }
            //自动保存
			SaveTemp();
			Reload();
		}
		#endregion
	}
}
