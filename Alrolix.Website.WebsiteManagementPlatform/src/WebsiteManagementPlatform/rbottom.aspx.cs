/*
 * Fills two literals from the licence looked up for the request's host name: a register or
 * re-register button depending on IsValid, and the licensee name, with a company line added only
 * when Company is not empty.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix.Website.User;

namespace Alrolix.Website.WebsiteManagementPlatform
{
	/// <summary>
	/// rbottom 的摘要说明。
	/// </summary>
	public class rbottom : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal Literal1;
		protected System.Web.UI.WebControls.Literal Literal2;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//初始化产品序列号部分
			SerialNumber.LicenceInfo myLicence = SerialNumber.GetLicence(System.Web.HttpContext.Current.Request.Url.Host);
			// Both buttons open RegisterProduct.aspx in the same window; only the label differs.
			if(!myLicence.IsValid)
			{
				Literal1.Text = "<input type=button value='产品注册' onClick=\"javascript:window.open('RegisterProduct.aspx', '_self', '')\" class=Button>";
			}
			else
			{
				Literal1.Text = "<input type=button value='重新注册产品' onClick=\"javascript:window.open('RegisterProduct.aspx', '_self', '')\" class=Button>";				
			}
			if(myLicence.Company != "")
				Literal2.Text = myLicence.Name + "<BR/>" + myLicence.Company + "（公司/开发商）";
			else
				Literal2.Text = myLicence.Name;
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
	}
}
