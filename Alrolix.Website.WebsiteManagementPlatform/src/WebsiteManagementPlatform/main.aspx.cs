/*
 * Checks sign-in for this page: an unauthenticated request gets an error box with login.aspx as
 * its target, and an authenticated one renders the page markup unchanged.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// main 的摘要说明。
	/// </summary>
	public class main : System.Web.UI.Page
	{

        #region 页面初始化、加载等。
		private void Page_Load(object sender, System.EventArgs e)
		{
            if(Page.User.Identity.IsAuthenticated == false)
            {
                // This passes TargetType.Top, not the TopWindow used by the login checks on the
                // other pages shown.
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",(int)MessageBox.TargetType.Top,MessageBox.MessageBoxIcon.Error,"确定");
                return;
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        #endregion
    }
}
