/*
 * Lists log entries in a paged, sortable grid, filtered by an optional account ID, a time range
 * and a log type, and deletes the rows whose checkboxes are ticked. Page_Load resolves the
 * signed-in user on every request but binds the grid only on the first load. Search, refresh, page
 * navigation and deletion each end by calling ReDataBindLog, which reads the filter controls,
 * fetches one page through LogConnection and rebinds. The single SqlConnection field is handed to
 * both the User and Log objects, and it is opened and closed around each database step rather than
 * held open for the whole request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Alrolix.Website.User;
using Alrolix.Website.Log;

namespace Alrolix.Website.WebsiteManagementPlatform
{
    /// <summary>
    /// logmanage 的摘要说明。
    /// </summary>
    public class logmanage : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.DataGrid DataGrid_ShowUsers;
        protected System.Web.UI.WebControls.Button btnDeleteSelected;
        protected System.Web.UI.WebControls.Button btnRefresh;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSearch;
        protected Alrolix.WebControls.DateTimePicker.DateTimePicker editBeginTime;
        protected Alrolix.WebControls.DateTimePicker.DateTimePicker editEndTime;
        protected System.Web.UI.WebControls.DropDownList ddlLogType;
        protected System.Web.UI.WebControls.TextBox editUserID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden SearchPanelShowState;
        protected System.Web.UI.WebControls.DropDownList ddlSortFieldType;
        protected System.Web.UI.WebControls.DropDownList ddlOrder;
        protected Alrolix.WebControls.PageNavigate.PageNavigate PageNavigate1;
        //链接对象。
        protected System.Data.SqlClient.SqlConnection Connection = Define.CreateConnection();
        protected User.User UserConnection = null;                   //实现用户功能的类。
        protected UserInfo LoginUserInfo = null;                //当前登陆用户详细信息。

        //网站对象
        protected Log.Log LogConnection = null;                     //记录日志。
    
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
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            this.btnDeleteSelected.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            this.DataGrid_ShowUsers.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.DataGrid_ShowUsers_ItemDataBound);
            this.PageNavigate1.PageSelectedCommand += new Alrolix.WebControls.PageNavigate.PageNavigate.PageCommandEventHandler(this.PageNavigate1_PageSelectedCommand);
            this.btnSearch.ServerClick += new System.EventHandler(this.btnSearch_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
		#endregion

        #region 页面初始化、加载等。
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Both helper objects receive the same Connection instance, so each Open and Close on
            // the field below covers the calls made through either of them.
            UserConnection = new User.User(Connection);
            LogConnection = new Log.Log(Connection);
            if(Page.User.Identity.IsAuthenticated == false)
            {
                // An unauthenticated request shows the error box with login.aspx as its target and
                // returns, so LoginUserInfo stays null and the grid is never bound.
                MessageBox.Show("您未登陆或登陆已经超时，请重新登陆。","","login.aspx",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }
            else
            {
                Connection.Open();
                try
                {
                    // The forms-authentication name is parsed as a Guid. A name that is not in
                    // Guid format throws here and takes the same error path as a failing
                    // CheckLogin.
                    LoginUserInfo = UserConnection.CheckLogin(new Guid(User.Identity.Name));
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message,"","login.aspx",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                    return;
                }
                finally
                {
                    // This runs on the early return from the catch as well, so the connection is
                    // never left open.
                    Connection.Close();
                }
            }
            // Both objects get the account ID after the login lookup and before any search or
            // delete, so those later calls carry the current user's ID.
            UserConnection.UserID = LoginUserInfo.ID;
            LogConnection.UserID = LoginUserInfo.ID;

            // On postback the grid rows and their checkbox states are restored from view state,
            // and btnDeleteSelected_Click reads them. Rebinding here would replace those rows
            // before the click handler runs.
            if(Page.IsPostBack == false)
            {
                // If the browser confirm is cancelled it returns false, which stops the postback,
                // so no delete request is sent.
                this.btnDeleteSelected.Attributes.Add("onclick","javascript:return window.confirm('真的要删除选中的这些日志记录吗？')");
                // A one-day TimeSpan is subtracted, so the search start defaults to 24 hours
                // before now. The end picker keeps its own default.
                this.editBeginTime.DateTime = DateTime.Now.Subtract(new TimeSpan(1,0,0,0,0));
                ReDataBindLog();
            }
        }
        #endregion

        #region 数据绑定
        //重新绑定参数。
        private void ReDataBindLog()
        {
            LogInfo[] infos=null;           //记录信息集合。
            int recordsCount=0;             //总记录数量。
            int AccountPages;               //总页数量

            Guid queryUserID = Guid.Empty;                    //要查询的用户ID。
            try
            {
                if(editUserID.Text != "")           //如果没有输入，则表明为搜索全部日志。
                    queryUserID = new Guid(editUserID.Text);   //要查询的用户ID。
            }
            catch(Exception ez)
            {
                // A malformed ID stops the method before the connection is opened, so this path
                // needs no Close.
                MessageBox.Show(@"用户帐号 ID 格式错误。详细错误信息是：" + ez.Message,"用户帐号 ID 格式错误","",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }
            Connection.Open();
            try
            {
                LogSearchType queryLogType = LogSearchType.None;
                // Values -1 to 2 map to the search enum. Any other number leaves None, the same as
                // -1. A non-numeric value makes int.Parse throw, which the catch below reports.
                switch(int.Parse(this.ddlLogType.SelectedValue))
                {
                    case -1:
                        queryLogType = LogSearchType.None;
                        break;
                    case 0:
                        queryLogType = LogSearchType.Log;
                        break;
                    case 1:
                        queryLogType = LogSearchType.SystemException;
                        break;
                    case 2:
                        queryLogType = LogSearchType.Login;
                        break;
                }
                //搜索日志。
                LogSortFieldType ThisSortFieldType = (LogSortFieldType)System.Enum.Parse(typeof(LogSortFieldType),this.ddlSortFieldType.SelectedValue,true);    //排序字段名称。
                // The sort field text must name a LogSortFieldType member, matched ignoring case.
                // The order text must parse as a bool, so the dropdown values have to be true or
                // false.
                bool ThisOrder = bool.Parse(this.ddlOrder.SelectedValue);   //是否是顺序。
                // Only the page at PageIndex with PageSize rows is returned. recordsCount receives
                // the total across all pages.
                infos = LogConnection.SearchLogPage(queryUserID,"",this.editBeginTime.DateTime,this.editEndTime.DateTime,queryLogType,PageNavigate1.PageIndex,PageNavigate1.PageSize,ThisSortFieldType,ThisOrder,out recordsCount,out AccountPages);
            }
            catch(Exception ex)
            {
                // On failure the grid and the navigator keep what they showed before.
                MessageBox.Show(ex.Message,"","",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }
            finally
            {
                Connection.Close();
            }
            // The navigator gets the total across all pages, not just the rows on this page.
            PageNavigate1.RecordsCount = recordsCount;      //总记录数量。

            DataTable dt =  LogInfo.ConvertToDataTable(infos);

            foreach(DataRow dr in dt.Rows)
            {
                // Log text is HTML-encoded before binding so that markup inside a log entry is
                // shown as text instead of being rendered.
                dr["Log"] = Server.HtmlEncode(dr["Log"].ToString());
            }
            this.DataGrid_ShowUsers.DataSource = dt;
            this.DataGrid_ShowUsers.DataBind();                  //重新绑定数据。
        }

        //美化DataGrid绑定数据时的显示内容。
        private void DataGrid_ShowUsers_ItemDataBound(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
        {
            // Header, footer and pager rows are skipped because their cells do not hold data
            // values.
            if(e.Item.ItemType == System.Web.UI.WebControls.ListItemType.Item  || 
                e.Item.ItemType == System.Web.UI.WebControls.ListItemType.AlternatingItem || 
                e.Item.ItemType == System.Web.UI.WebControls.ListItemType.EditItem)
            {
                // The third cell must hold text that DateTime.Parse accepts. It is shortened to
                // month-day and 24-hour time, so 14:07:09 on the 5th of March shows as 3-5 14:07.
                e.Item.Cells[2].Text = DateTime.Parse(e.Item.Cells[2].Text).ToString("M-d H:mm");

                // The fifth cell holds the numeric type code. Codes 0, 1 and 2 are replaced by
                // labels, code 1 in red and code 2 in blue. Any other code keeps its number, and
                // non-numeric text throws.
                switch(int.Parse(e.Item.Cells[4].Text))
                {
                    case 0:
                        e.Item.Cells[4].Text = "普通日志";
                        break;
                    case 1:
                        e.Item.Cells[4].Text = "<font color=red>系统异常</font>";
                        break;
                    case 2:
                        e.Item.Cells[4].Text = "<font color=blue>登陆日志</font>";
                        break;
                }
                // Rows are highlighted on hover. Mouse-out sets the color to empty, so the row
                // falls back to its stylesheet color.
                e.Item.Attributes["onmouseover"] = "this.style.backgroundColor='#99ccff'";
                e.Item.Attributes["onmouseout"] = "this.style.backgroundColor=''";
            }
        }
        #endregion

        #region 批量删除。

        //在批量删除按钮处触发事件。
        private void btnDeleteSelected_Click(object sender, System.EventArgs e)
        {
            // Items holds the rows restored from view state, which is the page the user ticked
            // before posting back.
            DataGridItemCollection items = DataGrid_ShowUsers.Items;
            Connection.Open();
            try
            {
                // Rows are walked from last to first. Each ticked row is removed in its own call,
                // so an error partway through stops the loop after the earlier removals have
                // already been made.
                for(int i=items.Count-1; i>=0; i--)
                {
                    DataGridItem item = items[i];
                    // The checkbox is expected at index 1 of the second cell's controls. If the
                    // column template changes, this cast throws, and the catch below reports it.
                    System.Web.UI.HtmlControls.HtmlInputCheckBox cb = (System.Web.UI.HtmlControls.HtmlInputCheckBox)item.Cells[1].Controls[1];      //获取该选择按钮。
                    if(cb.Checked == true)
                    {
                        // The first cell's text must be the log entry's Guid.
                        LogConnection.RemoveLog(new System.Guid(item.Cells[0].Text));
                    }
                }
            }
            catch(Exception ex)
            {
                // After an error the grid is not rebound, so rows that were already removed may
                // still be shown until the next refresh.
                MessageBox.Show(ex.Message,"","",(int)MessageBox.TargetType.TopWindow,MessageBox.MessageBoxIcon.Error,"确定");
                return;
            }
            finally
            {
                Connection.Close();
            }
            // Rebinding with the current filters drops the removed rows and updates the record
            // count.
            ReDataBindLog();
        }
        #endregion

        #region 页面导航处理。
        //转移上一页、下一页、跳页时触发的事件。
        private void PageNavigate1_PageSelectedCommand(object source, System.Web.UI.WebControls.CommandEventArgs e)
        {
            // The grid is rebound using the navigator's current PageIndex.
            ReDataBindLog();
        }
        #endregion

        #region 刷新、搜索
        //在刷新按钮处触发事件。
        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            // Refresh and search both rebind using whatever values the filter controls currently
            // hold.
            this.ReDataBindLog();
        }

        private void btnSearch_ServerClick(object sender, System.EventArgs e)
        {
            this.ReDataBindLog();
        }
        #endregion
    }
}
