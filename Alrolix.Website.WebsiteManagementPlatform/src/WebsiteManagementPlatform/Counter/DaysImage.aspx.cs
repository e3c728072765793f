/*
 * Renders a JPEG column chart of a counter's visitor and page-view counts grouped by day number
 * across all recorded data. Page_Load runs the login check, then validates CounterId and loads the
 * site, redirecting to Default.aspx when the value is missing, not an integer or unknown. It then
 * reads the counts with GetMonthsCount and plots 31 pairs of points. The response is cleared
 * before the image is saved to the output stream and ended afterwards, so nothing else follows the
 * picture.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Alrolix;
using Alrolix.Website;
using Alrolix.Website.Counter;
using Alrolix.Website.User;
using WebChart;

namespace Alrolix.Website.WebsiteManagementPlatform.Counter
{
	/// <summary>
	/// DaysImage 的摘要说明。
	/// </summary>
	public class DaysImage : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Define.CreateConnection();
		public Alrolix.Website.Counter.Counter visit = null;
		/// <summary>
		/// All-period counts filled by GetMonthsCount; there is no date selection on this page.
		/// </summary>
		public MonthsCountInfo monthsCountInfo = null;
		public CounterInfo siteInfo = null;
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 各对象初始化。
			this.visit = new Alrolix.Website.Counter.Counter(this.Connection);
			// 连接用户数据库。
			this.UserConnection = new Alrolix.Website.User.User(this.Connection);
			if(!this.User.Identity.IsAuthenticated)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","../login.aspx",9,MessageBox.MessageBoxIcon.Error,"确定");
				return;
			}
			this.Connection.Open();
			try
			{
				// 判断是否已经登陆。
				try
				{
					this.LoginUserInfo = this.UserConnection.CheckLogin(new Guid(this.User.Identity.Name));
				}
				catch(Exception ex)
				{
					MessageBox.Show(ex.Message,"","../login.aspx",0,MessageBox.MessageBoxIcon.Error,"确定");
					return ;
				}
			}
			finally
			{
				this.Connection.Close();
			}
			this.UserConnection.UserID = this.LoginUserInfo.ID;
			// 用户ID。
			this.visit.UserID = this.LoginUserInfo.ID;

			// 参数获得。
			if(this.Request["CounterId"]==null)
			{
				// CounterId is null on this branch, so the redirect carries an empty value.
				// Response.Redirect ends the request.
				this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
				return ;
			}
			// 转换参数。
			int siteID = 0;
			try
			{
				// Non-numeric or out-of-range text throws, and any exception leads to the same
				// redirect.
				siteID = int.Parse(this.Request["CounterId"]);
			}
			catch
			{
				this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
				return ;
			}
			// 查找站点信息。
			this.Connection.Open();
			try
			{
				this.siteInfo = visit.GetSite(siteID);
			}
			finally
			{
				this.Connection.Close();
			}
			if(siteInfo==null)
			{
				this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
				return ;
			}

			// 读取数据。
			this.visit.Open();
			try
			{
				this.monthsCountInfo = visit.GetMonthsCount(siteInfo.CounterId);
			}
			finally
			{
				this.visit.Close();
			}

			// 创建图表。
			WebChart.ColumnChart cChart = new WebChart.ColumnChart();
			cChart.Fill.Color = Color.FromArgb(50,Color.SteelBlue);
			cChart.Line.Color = Color.SteelBlue;
			cChart.Line.Width = 1F;
			cChart.ShowLegend = true;
			cChart.Legend = "访问量（单位：人）";
			WebChart.ColumnChart cChart2 = new WebChart.ColumnChart();
			cChart2.Fill.Color = Color.FromArgb(50,Color.Orange);
			cChart2.Line.Color = Color.OrangeRed;
			cChart2.Line.Width = 1F;
			cChart2.ShowLegend = true;
			cChart2.Legend = "浏览量（单位：次）";

			// There are always exactly 31 points, numbered 1 to 31, whatever month lengths the
			// data covers. Each value is looked up by the day number alone.
			for(int i=1;i<=31;i++)
			{
				int h = monthsCountInfo.GetDayH(i);
				int s = monthsCountInfo.GetDayS(i);
				cChart.Data.Add(new ChartPoint(i.ToString(),h));
				cChart2.Data.Add(new ChartPoint(i.ToString(),s));
			}

			// Clearing first leaves only the JPEG bytes in the output stream.
			this.Response.Clear();

			ColumnChart[] cArr = new ColumnChart[2];
			cArr[0] = cChart;
			cArr[1] = cChart2;
			// The range shown is MinCountDate to MaxCountDate as returned, with no one-day
			// adjustment like the monthly chart uses.
			Alrolix.Website.Counter.define.GetChart(800,250,cArr,"自统计之日起的天统计信息 从 "
				+ monthsCountInfo.MinCountDate.ToShortDateString()
				+ " 到 "
				+ monthsCountInfo.MaxCountDate.ToShortDateString()
				+ "，访问量：" + monthsCountInfo.GetSumH()
				+ " 浏览量：" + monthsCountInfo.GetSumS()
				,60)
				.Save(this.Response.OutputStream,System.Drawing.Imaging.ImageFormat.Jpeg);

			// Ending the response keeps page markup from being appended to the image.
			this.Response.End();
		}
	}
}
