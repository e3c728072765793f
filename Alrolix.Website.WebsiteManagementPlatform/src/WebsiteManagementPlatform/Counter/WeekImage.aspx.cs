/*
 * Serves a signed-in user's seven-day traffic chart for one counter site as a JPEG image rather
 * than an HTML page. Page_Load checks authentication, resolves the login user, loads the site
 * named by the CounterId query value, reads the week's counts for an optional Year/Month/Day date,
 * then fills two column series and writes the chart straight to the response. The shared
 * SqlConnection is opened and closed around each lookup. The week query is bracketed by the
 * Counter object's own Open and Close. Any failed check returns or redirects before drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web;
using System.Resources;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Alrolix.Website;
using Alrolix.Website.User;
using Alrolix.Website.Counter;
using WebChart;

namespace Alrolix.Website.WebsiteManagementPlatform.Counter
{
	/// <summary>
	/// 一周流量统计图
	/// </summary>
	public class WeekImage : Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected UserInfo LoginUserInfo = null;
		/// <summary>
		/// Created with the page but left closed; Page_Load opens and closes it around each
		/// database step.
		/// </summary>
		protected SqlConnection Connection = Define.CreateConnection ();
		public Alrolix.Website.Counter.Counter visit = null;
		public WeekCountInfo weekCountInfo = null;
		public CounterInfo siteInfo = null;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			visit = new Alrolix.Website.Counter.Counter(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);

			// Unauthenticated requests get a message pointing to the login page and return before
			// any database access.
			if(User.Identity.IsAuthenticated == false)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","../login.aspx",MessageBox.MessageBoxButtons.YesNo,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}

			Connection.Open();
			try
			{
				// The identity name is parsed as the user's Guid; a name that is not a Guid throws
				// here and takes the same message-and-return path as any exception from
				// CheckLogin.
				LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
				
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message,"","../login.aspx",MessageBox.MessageBoxButtons.Yes,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}
			finally
			{
				Connection.Close();
			}

			UserConnection.UserID = LoginUserInfo.ID;
			visit.UserID = LoginUserInfo.ID;
			// A missing or non-numeric CounterId, or one with no matching site, sends the user
			// back to Default.aspx instead of drawing.
			if(Request["CounterId"] ==null)
			{
				Response.Redirect("Default.aspx?CounterId=" + Request["CounterId"]);
				return;
			}
			
			int intSiteId = 0;
			try
			{
				intSiteId = int.Parse(Request["CounterId"]);
			}
			catch
			{
				Response.Redirect("Default.aspx?CounterId=" + Request["CounterId"]);
				return;
			}
			Connection.Open();
			try
			{
				siteInfo = visit.GetSite(intSiteId);
			}
			finally
			{
				Connection.Close();
			}
			if(siteInfo==null)
			{
				// 没有找到指定的CounterId的站点
				Response.Redirect("Default.aspx?CounterId=" + Request["CounterId"]);
				return;
			}

			DateTime SelDateTime = DateTime.Today;	// 将要进行统计的日期
			// Only when all three date parts are present and non-empty is the date built from
			// them; otherwise today is used.
			if(Request["Year"]!=null && Request["Year"]!="" && Request["Month"]!=null && Request["Month"]!="" && Request["Day"]!=null && Request["Day"]!="")
			{
				// 已经获得了日期信息
				SelDateTime = System.DateTime.Parse(Request["Year"] + "-" + Request["Month"] + "-" + Request["Day"]);
			}
				
			visit.Open();
			try
			{
				// 取得指定日期的统计信息
				weekCountInfo = visit.GetWeekCount(siteInfo.CounterId,SelDateTime.Year,SelDateTime.Month,SelDateTime.Day);
			}
			finally
			{
				visit.Close();
			}

			// 绘图
			ColumnChart H_ColumnChart = new ColumnChart();
			H_ColumnChart.Fill.Color = Color.FromArgb(50,Color.SteelBlue);
			H_ColumnChart.Line.Color = Color.SteelBlue;
			H_ColumnChart.Line.Width = 1;
			H_ColumnChart.ShowLegend = true;
			H_ColumnChart.Legend = "访问量（单位：人）";

			ColumnChart S_ColumnChart = new ColumnChart();
			S_ColumnChart.Fill.Color = Color.FromArgb(50,Color.Orange);
			S_ColumnChart.Line.Color = Color.OrangeRed;
			S_ColumnChart.Line.Width = 1;
			S_ColumnChart.ShowLegend = true;
			S_ColumnChart.Legend = "浏览量（单位：次）";

			// Walks seven days forward from FromCountTime, so the columns start on that day's
			// weekday rather than a fixed Sunday; each day's visitor and page-view counts are
			// looked up by its DayOfWeek.
			for(int i = 0;i < 7;i++)
			{
				DateTime TmpDatetime = weekCountInfo.FromCountTime.AddDays(i);
				int h = weekCountInfo.GetWeekH(TmpDatetime.DayOfWeek);
				int s = weekCountInfo.GetWeekS(TmpDatetime.DayOfWeek);
				H_ColumnChart.Data.Add(new ChartPoint(Alrolix.Website.Counter.Counter.ConvertToLongWeekString(TmpDatetime.DayOfWeek),h));
				S_ColumnChart.Data.Add(new ChartPoint(Alrolix.Website.Counter.Counter.ConvertToLongWeekString(TmpDatetime.DayOfWeek),s));
			}

			// Clears any buffered output so only the image bytes reach the client.
			Response.Clear();

			int ImageWidth = 800;
			int ImageHeiht = 250;
			// The title subtracts one day from ToCountTime, treating it as the day after the
			// range; e.g. a week starting on the 1st with ToCountTime on the 8th is titled 1st to
			// 7th.
			System.Drawing.Image img = define.GetChart(ImageWidth,ImageHeiht,new ColumnChart[]{H_ColumnChart,S_ColumnChart},
				"一周流量统计 从 " + weekCountInfo.FromCountTime.ToShortDateString() + " 到 " + weekCountInfo.ToCountTime.AddDays(-1).ToShortDateString() + " 总访问量：" + weekCountInfo.GetSumH() + "  总浏览量：" + weekCountInfo.GetSumS(),
				60);
			// 输出图片
			img.Save(Response.OutputStream,ImageFormat.Jpeg);

			// Ends the response so no page markup follows the JPEG data.
			Response.End();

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
