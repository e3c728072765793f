/*
 * Runs a search page holding a DateTimePicker through a GET and then a postback. The tests check
 * that the value posted is already parsed into DateTime when Load reads it, and how an empty or
 * unreadable field is treated.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Alrolix.WebControls.DateTimePicker;
using Xunit;

public class DateTimePickerTests
{
    // A search page as the management platform's logmanage: the first view sets the start time, a postback reads it in Load.
    class SearchPage : Page
    {
        public DateTimePicker editBeginTime = new DateTimePicker();
        public DateTime ReadInLoad;

        protected override void OnInit(EventArgs e)
        {
            HtmlForm form = new HtmlForm();
            Controls.Add(form);
            editBeginTime.ID = "editBeginTime";
            form.Controls.Add(editBeginTime);
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // Only the first view sets the value, so on postback Load sees only what the browser
            // posted.
            if (!IsPostBack)
                editBeginTime.DateTime = new DateTime(2024, 5, 6, 7, 8, 9);
            ReadInLoad = editBeginTime.DateTime;
            base.OnLoad(e);
        }
    }

    [Fact]
    public void ThePostedDateAndTimeAreReadBackBeforeLoad()
    {
        string first = PageRun.Get(new SearchPage());
        Assert.Contains("name=\"editBeginTime\"", first);
        // The value is rendered as yyyy-MM-dd HH:mm:ss.
        Assert.Contains("value=\"2024-05-06 07:08:09\"", first);

        SearchPage page = new SearchPage();
        string html = PageRun.Post(page, first, "editBeginTime", "2025-01-02 03:04:05");
        Assert.Equal(new DateTime(2025, 1, 2, 3, 4, 5), page.ReadInLoad);
        Assert.Contains("value=\"2025-01-02 03:04:05\"", html);

        page = new SearchPage();
        // A date without a time is read as midnight of that day.
        PageRun.Post(page, first, "editBeginTime", "2025-01-02");
        Assert.Equal(new DateTime(2025, 1, 2), page.ReadInLoad);
    }

    [Fact]
    public void AnEmptyFieldIsTheEarliestDateAndAnUnreadableOneKeepsTheLast()
    {
        string first = PageRun.Get(new SearchPage());

        SearchPage page = new SearchPage();
        // An empty field reads as DateTime.MinValue and renders an empty value, not MinValue's
        // text.
        string html = PageRun.Post(page, first, "editBeginTime", "");
        Assert.Equal(DateTime.MinValue, page.ReadInLoad);
        Assert.Contains("value=\"\"", html);

        page = new SearchPage();
        // Unparsable text falls back to the value the first view set, carried in the view state
        // posted with it.
        PageRun.Post(page, first, "editBeginTime", "not a date");
        Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), page.ReadInLoad);
    }
}
