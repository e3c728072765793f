/*
 * Renders a JPEG column chart of one counter's hourly visitor and page-view counts for a single
 * day and writes it into the response. Page_Load runs the login check, validates CounterId, loads
 * the site, picks the day from Year, Month and Day (or today), and reads the counts with
 * GetHourCount. Unlike the sibling pages, every failure ends the request with an empty body
 * instead of showing a message or redirecting. The 24 hourly points start at the hour of
 * FromCountTime and wrap past midnight.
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
	/// HourImage 的摘要说明。
	/// </summary>
	public class HourImage : System.Web.UI.Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected Alrolix.Website.User.UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Define.CreateConnection();
		public Alrolix.Website.Counter.Counter visit = null;
		/// <summary>
		/// Counts for the selected day, filled by GetHourCount before the chart is built.
		/// </summary>
		public HourCountInfo hourCountInfo = null;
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
				// Clearing and ending gives an empty body, so the client receives no image.
				this.Response.Clear();
				this.Response.End();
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
				catch
				{
					this.Response.Clear();
					this.Response.End();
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
				this.Response.Clear();
				this.Response.End();
				return ;
			}
			// 转换参数。
			int siteID = 0;
			try
			{
				// Non-numeric or out-of-range text throws and ends the request empty.
				siteID = int.Parse(this.Request["CounterId"]);
			}
			catch
			{
				this.Response.Clear();
				this.Response.End();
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
				this.Response.Clear();
				this.Response.End();
				return ;
			}
			// 获取时间。
			DateTime selectTime = DateTime.Today;
			// All three values must be non-empty, otherwise today is used. Year, Month and Day
			// build "Y-M-D". An impossible date such as day 31 in a 30-day month makes
			// DateTime.Parse throw, and nothing catches it here.
			if(this.Request["Year"]!=null && this.Request["Year"]!="" && this.Request["Month"]!=null && this.Request["Month"]!="" && this.Request["Day"]!=null && this.Request["Day"]!="")
			{
				selectTime = DateTime.Parse(this.Request["Year"] + "-" + this.Request["Month"] + "-" + this.Request["Day"]);
			}

			// 读取数据。
			this.visit.Open();
			try
			{
				// The year, month and day are taken from selectTime, so its time of day plays no
				// part in the lookup.
				this.hourCountInfo = visit.GetHourCount(siteInfo.CounterId,selectTime.Year,selectTime.Month,selectTime.Day);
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
			// Hours are plotted in order from the starting hour. For example, FromCountTime at
			// hour 15 plots 15 through 23 and then 0 through 14, which is still 24 points in
			// total.
			if(this.hourCountInfo.FromCountTime.Hour != 0)
			{

				for(int i=this.hourCountInfo.FromCountTime.Hour;i<24;i++)
				{
					int h = hourCountInfo.GetHourH(i);
					int s = hourCountInfo.GetHourS(i);
					cChart.Data.Add(new ChartPoint(i.ToString(),h));
					cChart2.Data.Add(new ChartPoint(i.ToString(),s));
				}
				for(int i=0;i<this.hourCountInfo.FromCountTime.Hour;i++)
				{
					int h = hourCountInfo.GetHourH(i);
					int s = hourCountInfo.GetHourS(i);
					cChart.Data.Add(new ChartPoint(i.ToString(),h));
					cChart2.Data.Add(new ChartPoint(i.ToString(),s));
				}
			}
			else
			{
				// A start at hour 0 needs no wrap, so the points run straight from 0 to 23.
				for(int i=0;i<24;i++)
				{
					int h = hourCountInfo.GetHourH(i);
					int s = hourCountInfo.GetHourS(i);
					cChart.Data.Add(new ChartPoint(i.ToString(),h));
					cChart2.Data.Add(new ChartPoint(i.ToString(),s));
				}
			}

			// Clearing first leaves only the JPEG bytes in the output stream.
			this.Response.Clear();

			ColumnChart[] cArr = new ColumnChart[2];
			cArr[0] = cChart;
			cArr[1] = cChart2;
			// The title uses ToCountTime minus one hour as the last hour shown, formatted with a
			// non-padded date and a 24-hour hour number.
			Alrolix.Website.Counter.define.GetChart(800,250,cArr,"24小时流量统计 从 "
				+ hourCountInfo.FromCountTime.ToString("yyyy-M-d H 时")
				+ " 到 "
				+ hourCountInfo.ToCountTime.AddHours(-1).ToString("yyyy-M-d H 时")
				+ "，总访问量：" + this.hourCountInfo.GetSumH()
				+ "  总浏览量：" + this.hourCountInfo.GetSumS()
				,60)
				.Save(this.Response.OutputStream,System.Drawing.Imaging.ImageFormat.Jpeg);

			// Ending the response stops the page so nothing is written after the image.
			this.Response.End();
		}
	}
}
