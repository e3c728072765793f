/*
 * Only checks the login for this page. It wraps a User helper around a shared connection, turns
 * away unauthenticated requests with a warning that points to ../login.aspx, loads the user's
 * record by parsing the identity name as a Guid, and copies that user's ID onto the helper. No
 * counter data is read in this file.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.Counter;
using Alrolix.Website.User;

namespace Alrolix.Website.Counter
{
	public class Month : System.Web.UI.Page
	{
        #region 变量定义
        /// <summary>
        /// 连接到用户类
        /// </summary>
        protected User.User UserConnection = null;

        /// <summary>
        /// 当前登陆者信息
        /// </summary>
        protected User.UserInfo LoginUserInfo = null;

        /// <summary>
        /// 当前登陆者所属的用户组
        /// </summary>
        protected GroupInfo[] LoginUserGroupInfo = null;


        /// <summary>
        /// 数据库连接对象
        /// </summary>
        protected SqlConnection Connection = Alrolix.Website.Define.CreateConnection();
        #endregion

        #region 执行
        private void Page_Load(object sender, System.EventArgs e)
        {
            #region 检查登陆
            // The helper is built before the authentication check, so it exists even on the early
            // return.
            this.UserConnection = new User.User(this.Connection);
            if (!this.User.Identity.IsAuthenticated)
            {//检查登陆者权限是否正确
                Alrolix.Website.MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。", "", "../login.aspx", MessageBox.ShowType.CloseWindow | MessageBox.ShowType.ShowBackButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            //获取登陆者信息
            this.Connection.Open();
            try
            {
                // The Guid constructor throws when the identity name is not a Guid. That error is
                // caught along with CheckLogin failures, shown as a message, and the finally block
                // still closes the connection.
                this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(User.Identity.Name));
            }
            catch (Exception ex)
            {
                Alrolix.Website.MessageBox.Show(ex.Message, "", "../login.aspx", MessageBox.ShowType.NoButton, MessageBox.MessageBoxIcon.Warning, "确定");
                return;
            }
            finally
            {
                this.Connection.Close();
            }
            // This line is reached only when CheckLogin returned without throwing.
            this.UserConnection.UserID = this.LoginUserInfo.ID;
            #endregion
        }
        #endregion
        #region Web 窗体设计器生成的代码

        /// <summary>
        /// InitializeComponent attaches Page_Load to Load before base.OnInit, so the handler is
        /// registered in time to run.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {

            InitializeComponent();
            base.OnInit(e);

        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
