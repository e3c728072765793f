/*
 * Lets a signed-in user reorder the sub-classes of a news class. Page_Load checks the login and,
 * on the first request, calls ReDatabind. ReDatabind lists the sub-classes of the class whose ID
 * is in hidClassID, reading them with a Guid.Empty user ID for administrators. The browse button
 * lists again for a newly chosen ID. The accept button takes the new order from hidClassNewSort,
 * stores each class's position as its sort index, lists again, and sends the user on to
 * newsclassmanage.aspx.
 */
using System;
using System.Data.SqlClient;
using System.Web;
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
	/// newsclasssetsortindex 的摘要说明。
	/// </summary>
	public class newsclasssetsortindex : System.Web.UI.Page
	{
        protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
        protected NewsClass newsClass = null;
        protected Alrolix.Website.User.User UserConnection = null;
        protected UserInfo LoginUserInfo = null;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassID;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnBrowseClass;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAccept;
		protected System.Web.UI.WebControls.ListBox lbClassList;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidClassNewSort;
        protected System.Web.UI.WebControls.TextBox ClassName;

		/// <summary>
		/// Runs on every request, so the user IDs are set before either button handler calls into
		/// newsClass.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
            UserConnection = new Alrolix.Website.User.User(Connection);
            newsClass = new NewsClass(Connection);
            
            if (!User.Identity.IsAuthenticated)
            {
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "login.aspx", (MessageBox.MessageBoxButtons)9, MessageBox.MessageBoxIcon.Stop, "确定");
                return;
            }
            //检查当前用户ＩＤ是否和数据库中一致。
            Connection.Open();
            try
            {
                // The forms identity name is parsed as a GUID user ID; any failure sends the user
                // to login.aspx.
                LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", "login.aspx", MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Stop, "确定");
                return;
            }
            finally
            {
                Connection.Close();
            }
            UserConnection.UserID = LoginUserInfo.ID;
            newsClass.UserID = LoginUserInfo.ID;

			if(!IsPostBack)
			{
				ReDatabind();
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
            this.btnBrowseClass.ServerClick += new System.EventHandler(this.btnBrowseClass_ServerClick);
            this.btnAccept.ServerClick += new System.EventHandler(this.btnAccept_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        /// <summary>
        /// 重新绑定列表框。
        /// </summary>
		private void ReDatabind()
		{
			//浏览新闻分类列表到“网站新闻分类选择”中
			NewsClassInfo[] records = null;
			
			Connection.Open();
			try
			{
                Guid userid = UserConnection.UserID;
                // The group lookup runs with UserID set to Guid.Empty, and the earlier value is
                // put back once the class list has been read.
                UserConnection.UserID = Guid.Empty;
                //获取当前用户所在的组
                GroupInfo[] LoginUserGroupInfo = UserConnection.GetGroupByUser(LoginUserInfo.ID);
                if (GroupInfo.ContainsGroup(Alrolix.Website.User.User.Administrators, LoginUserGroupInfo))//如果当前用户属于管理员组
                {
                    // Administrators read the list with newsClass.UserID set to Guid.Empty, and
                    // the login's ID is restored afterward.
                    Guid uid = newsClass.UserID;
                    newsClass.UserID = Guid.Empty;
                    // new Guid throws on an empty or malformed hidClassID, and only the finally
                    // block runs. All eight filter arguments are TrinomialType.None, and the range
                    // is 0 to int.MaxValue.
                    records = newsClass.GetSubNewsClass(new Guid(hidClassID.Value),
                        TrinomialType.None, TrinomialType.None, TrinomialType.None, TrinomialType.None,
                        TrinomialType.None, TrinomialType.None, TrinomialType.None, TrinomialType.None, 0, int.MaxValue);
                    newsClass.UserID = uid;
                }
                else
                {
                    records = newsClass.GetSubNewsClass(new Guid(hidClassID.Value),
                        TrinomialType.None, TrinomialType.None, TrinomialType.None, TrinomialType.None,
                        TrinomialType.None, TrinomialType.None, TrinomialType.None, TrinomialType.None, 0, int.MaxValue);
                }
                UserConnection.UserID = userid;
			}
			finally
			{
				Connection.Close();
			}

            // The list is rebuilt in the order GetSubNewsClass returns, with the first item
            // selected when there is one.
            lbClassList.Items.Clear();
            foreach (NewsClassInfo record in records)
            {
                lbClassList.Items.Add(new ListItem(record.Name,record.ID.ToString()));
            }
            if (lbClassList.Items.Count > 0)
            {
                lbClassList.SelectedIndex = 0;
            }
		}

		/// <summary>
		/// 按ＩＤ浏览新闻分类。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnBrowseClass_ServerClick(object sender, System.EventArgs e)
		{
			ReDatabind();
		}

        /// <summary>
        /// 保存编辑结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAccept_ServerClick(object sender, System.EventArgs e)
        {
            //处理结果
            Connection.Open();
            try
            {
                // hidClassNewSort holds class IDs separated by ';'. Each non-empty piece gets its
                // position in the split array as its sort index, so empty pieces still use up a
                // number: "A;B;;C" gives A=0, B=1 and C=3.
                string v = this.hidClassNewSort.Value;
                string[] vs = v.Split(new char[] { ';' });
                for (int i = 0; i < vs.Length; i++)
                {
                    if (vs[i] != "")
                    {
                        // A malformed ID ends the loop in the catch, and the IDs before it keep
                        // their new index.
                        newsClass.SetSortIndex(new Guid(vs[i]), i);
                    }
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
            ReDatabind();
            // The tick count makes each redirect URL different.
            MessageBox.Show("保存完成。", "", "newsclassmanage.aspx?refreshtime=" + DateTime.Now.Ticks.ToString(), MessageBox.MessageBoxButtons.OK, MessageBox.MessageBoxIcon.Information, "确定");
        }
	}
}
