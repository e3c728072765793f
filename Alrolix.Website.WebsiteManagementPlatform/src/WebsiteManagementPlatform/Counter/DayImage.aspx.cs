/*
 * Renders a JPEG column chart of one counter's daily visitor and page-view counts for one month
 * and writes it straight into the response. Page_Load runs the login check, then validates
 * CounterId and loads the site. It redirects to Default.aspx when the value is missing, is not an
 * integer or matches no site. It then picks the month from Year and Month (or the current month),
 * reads that month's counts, and plots one pair of points per day from FromCountTime up to, but
 * not including, ToCountTime.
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
	/// DayImage 的摘要说明。
	/// </summary>
	public class DayImage : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Define.CreateConnection();
		public Alrolix.Website.Counter.Counter visit = null;
		/// <summary>
		/// Counts for the selected month, filled by GetMonthCount before the chart is built.
		/// </summary>
		public MonthCountInfo monthCountInfo = null;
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
				// Response.Redirect ends the request, and the return keeps the flow explicit.
				this.Response.Redirect("Default.aspx?CounterId=" + this.Request["CounterId"]);
				return ;
			}
			// 转换参数。
			int siteID = 0;
			try
			{
				// Text such as "abc", or a number beyond the int range, throws. Any exception
				// leads to the same redirect.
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
			// 获取时间。
			DateTime selectTime = DateTime.Today;
			// Both Year and Month must be non-empty, otherwise today's month is used. Year=Y and
			// Month=M build "Y-M-1", the first of that month. An impossible month such as 13 makes
			// DateTime.Parse throw, and nothing catches it here.
			if(this.Request["Year"]!=null && this.Request["Year"]!="" && this.Request["Month"]!=null && this.Request["Month"]!="")
			{
				selectTime = DateTime.Parse(this.Request["Year"] + "-" + this.Request["Month"] + "-1");
			}

			// 读取数据。
			this.visit.Open();
			try
			{
				this.monthCountInfo = visit.GetMonthCount(siteInfo.CounterId,selectTime.Year,selectTime.Month);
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

			// Point count is the whole days between the two times; for example, 30 days gives i
			// from 0 to 29. Each point is labelled and looked up by the date's day of month.
			for(int i=0;i<(monthCountInfo.ToCountTime-monthCountInfo.FromCountTime).Days;i++)
			{
				DateTime date = monthCountInfo.FromCountTime.AddDays(i);
				int h = monthCountInfo.GetDayH(date.Day);
				int s = monthCountInfo.GetDayS(date.Day);
				// h feeds the SteelBlue series and s the orange one, so both series get the same
				// labels in the same order.
				cChart.Data.Add(new ChartPoint(date.Day.ToString(),h));
				cChart2.Data.Add(new ChartPoint(date.Day.ToString(),s));
			}

			// Clearing the buffer first means the output stream holds only the JPEG bytes.
			this.Response.Clear();

			ColumnChart[] cArr = new ColumnChart[2];
			cArr[0] = cChart;
			cArr[1] = cChart2;
			// The title shows ToCountTime minus one day as the last day, which matches the
			// exclusive loop bound.
			Alrolix.Website.Counter.define.GetChart(800,250,cArr,"月流量统计 从 "
				+ monthCountInfo.FromCountTime.ToShortDateString()
				+ " 到 "
				+ monthCountInfo.ToCountTime.AddDays(-1).ToShortDateString()
				+ "  ("
				+ monthCountInfo.DayOfMonth.ToString()
				+ " 天)，访问量：" + monthCountInfo.GetSumH()
				+ " 浏览量：" + monthCountInfo.GetSumS()
				,60)
				.Save(this.Response.OutputStream,System.Drawing.Imaging.ImageFormat.Jpeg);

			// Ending the response stops the page so no markup is written after the image.
			this.Response.End();
		}
	}
}
