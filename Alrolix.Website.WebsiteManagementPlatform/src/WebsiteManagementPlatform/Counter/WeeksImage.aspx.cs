/*
 * Draws a signed-in user's all-time traffic totals for one counter site, grouped by weekday, as a
 * JPEG written straight to the response. Page_Load checks authentication, resolves the user from
 * the identity's Guid and validates the CounterId, opening and closing the shared connection
 * around each lookup, and returns early or redirects to Default.aspx when a step fails.
 * GetWeeksCount then supplies per-weekday visitor and page-view values plus the first and last
 * counted dates, which feed two column series and the chart title.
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
	/// 按星期的流量统计图
	/// </summary>
	public class WeeksImage : Page
	{
		protected Alrolix.Website.User.User UserConnection = null;
		protected UserInfo LoginUserInfo = null;
		protected SqlConnection Connection = Define.CreateConnection ();
		public Alrolix.Website.Counter.Counter visit = null;
		public WeeksCountInfo weeksCountInfo = null;
		public CounterInfo siteInfo = null;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			visit = new Alrolix.Website.Counter.Counter(Connection);
			UserConnection = new Alrolix.Website.User.User(Connection);

			if(User.Identity.IsAuthenticated == false)
			{
				MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","../login.aspx",MessageBox.MessageBoxButtons.YesNo,MessageBox.MessageBoxIcon.Warning,"确定");
				return;
			}

			Connection.Open();
			try
			{
				// A failure here, including an identity name that is not a Guid, shows the
				// exception message and returns; the finally block still closes the connection.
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
			// No CounterId means no site to chart, so the user is sent back to Default.aspx.
			if(Request["CounterId"] ==null)
			{
				Response.Redirect("Default.aspx?CounterId=" + Request["CounterId"]);
				return;
			}
			
			int intSiteId = 0;
			try
			{
				// int.Parse throws on non-numeric input such as "abc", and the catch turns that
				// into the same redirect.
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
			// A CounterId that parses but matches no site also redirects rather than drawing.
			if(siteInfo==null)
			{
				// 没有找到指定的CounterId的站点
				Response.Redirect("Default.aspx?CounterId=" + Request["CounterId"]);
				return;
			}

			// The weekday query is bracketed by visit.Open and visit.Close rather than the page's
			// Connection calls.
			visit.Open();
			try
			{
				// 取得按星期统计的统计信息
				weeksCountInfo = visit.GetWeeksCount(siteInfo.CounterId);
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

			// Casting 0 through 6 to DayOfWeek gives Sunday through Saturday, so the columns
			// always run in that fixed order regardless of the counted dates.
			for(int i = 0;i < 7;i++)
			{
				DayOfWeek TmpDayOfWeek = (DayOfWeek)i;
				int h = weeksCountInfo.GetWeekH((DayOfWeek)i);
				int s = weeksCountInfo.GetWeekS((DayOfWeek)i);
				H_ColumnChart.Data.Add(new ChartPoint(Alrolix.Website.Counter.Counter.ConvertToLongWeekString(TmpDayOfWeek),h));
				S_ColumnChart.Data.Add(new ChartPoint(Alrolix.Website.Counter.Counter.ConvertToLongWeekString(TmpDayOfWeek),s));
			}

			Response.Clear();

			int ImageWidth = 800;
			int ImageHeiht = 250;
			// The title spans MinCountDate to MaxCountDate as given, followed by the two totals
			// from GetSumH and GetSumS.
			System.Drawing.Image img = define.GetChart(ImageWidth,ImageHeiht,new ColumnChart[]{H_ColumnChart,S_ColumnChart},
				"自统计之日起的周统计信息 从 " + weeksCountInfo.MinCountDate.ToShortDateString() + " 到 " + weeksCountInfo.MaxCountDate.ToShortDateString() + " 总访问量：" + weeksCountInfo.GetSumH() + " 总浏览量：" + weeksCountInfo.GetSumS(),
				60);
			// 输出图片
			img.Save(Response.OutputStream,ImageFormat.Jpeg);

			// Stops the response after the image so the page's own markup is not appended.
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
