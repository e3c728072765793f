/*
 * Feeds fixed news, review, class, user and dependent-news records through the site's template
 * resolvers and compares the exact text produced. Tags take the form {Name} or {Name:option}. The
 * tests pin how options cut, format and number values, what stands in for an empty field, and that
 * an unknown or unfit tag is left in the output unchanged.
 */
using System;
using System.Drawing;
using System.Net;
using Alrolix.Website.News;
using Alrolix.Website.Pages;
using Alrolix.Website.User;
using Xunit;

public class ResolverTests
{
    /// <summary>
    /// Builds a news item with a fixed ID, colour Red, description 说明, body &lt;p&gt;正文&lt;/p&gt;,
    /// create time 2007-08-09 10:11:12 and browse count 42. Only the subject, link URL and subject
    /// image vary, and the expected strings below depend on these values.
    /// </summary>
    static NewsInfo News(string subject, string url, string image)
    {
        return new NewsInfo(new Guid("11111111-2222-3333-4444-555555555555"), Guid.Empty, "国内", subject, Color.Red, image, "说明", "", "", "<p>正文</p>", new DateTime(2006, 5, 4), new DateTime(2007, 8, 9, 10, 11, 12), 42, Guid.Empty, "", "", "", true, false, url, new DependentNewsAssembly(), false, 0);
    }

    [Fact]
    public void PageShowNewsNumbersTheItemsAndFillsTheListTemplate()
    {
        NewsInfo[] list = { News("第一条", "", ""), News("第二条新闻的标题很长很长", "", ""), News("第三条", "http://example.com/a", "") };
        // The page's constructor opens the site's database; ShowNews itself needs none of it.
        Page page = (Page)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Page));
        // Start 1 and count 5 over three items skip the first item and stop at the list's end, so
        // OrderNumber gives 1 and 2 while Desc,00 gives 03 and 02. An empty URL falls back to
        // show.aspx?id=, and Subject:6 cuts the long subject to six characters plus "...".
        string html = page.ShowNews(list, 1, 5, "<ul>", "<li>{OrderNumber}/{OrderNumber:Desc,00} <a href='{URL}' style='color:{SubjectColor};'>{Subject:6}</a></li>", "", "</ul>", "无");
        Assert.Equal("<ul><li>1/03 <a href='show.aspx?id=11111111-2222-3333-4444-555555555555' style='color:Red;'>第二条新闻的...</a></li>"
            + "<li>2/02 <a href='http://example.com/a' style='color:Red;'>第三条</a></li></ul>", html);
    }

    [Fact]
    public void NewsTagsTakeTheirOptionsAndUnknownOrBadTagsStayAsWritten()
    {
        ResolverNewsInfo r = new ResolverNewsInfo();
        NewsInfo n = News("标题", "", "/up/a.jpg");
        // An unknown name or an option that doesn't fit the field, as in {Subject:x} or {ID:Z},
        // stays as written. Body:10 strips the HTML first, and 正文 is shorter than 10, so no "..."
        // is added.
        Assert.Equal("2007-08-09 0042 11111111222233334444555555555555 正文 {Nothing} {Subject:x} {ID:Z} {x:1}",
            r.ResolveNewsInfo(n, "{CreateTime:yyyy-MM-dd} {BrowseCount:0000} {ID:N} {Body:10} {Nothing} {Subject:x} {ID:Z} {x:1}"));
        // With height 0, only Width is added to the image's query string.
        Assert.Equal("/up/a.jpg?Width=80", r.ResolveNewsInfo(n, "{SubjectImage:80,0}"));
        // The description becomes the alt text, and a .swf image gives an embed tag instead of
        // img.
        Assert.Equal("<img src=\"/up/a.jpg\" alt=\"说明\" border=\"0\" width=\"80\" height=\"100\" />", r.ResolveNewsInfo(n, "{SubjectImageHtml:80,100}"));
        Assert.StartsWith("<embed src=\"/up/f.swf\" type=\"application/x-shockwave-flash\"", r.ResolveNewsInfo(News("", "", "/up/f.swf"), "{SubjectImageHtml}"));
        // With no subject image, the Html form yields an empty string.
        Assert.Equal("", r.ResolveNewsInfo(News("", "", ""), "{SubjectImageHtml:80,100}"));
    }

    [Fact]
    public void ReviewTemplateHidesTheLastIPSegmentAndCountsFloorsDown()
    {
        ResolverNewsReviewInfo r = new ResolverNewsReviewInfo();
        NewsReviewInfo review = new NewsReviewInfo(Guid.NewGuid(), Guid.Empty, Guid.Empty, "好文章<br />顶一下", IPAddress.Parse("10.1.2.3"), Guid.Empty, "网友", DateTime.Now, true);
        r.DescOrderNumber = 12;
        r.NextOrderNumber();
        // Setting DescOrderNumber to 12 and then calling NextOrderNumber gives 11. CreatorIP:*
        // masks the last octet, and Body:5 drops the <br /> before cutting 好文章顶一 and adding "...".
        Assert.Equal("第11楼 网友 10.1.2.* 好文章顶一... show.aspx?id=00000000-0000-0000-0000-000000000000",
            r.ResolveNewsReviewInfo(review, "第{OrderNumber:Desc,00}楼 {Creator} {CreatorIP:*} {Body:5} {URL}"));
        r.DescOrderNumber = 3;
        // Setting DescOrderNumber directly makes Desc read 3, while Asc reads 1.
        Assert.Equal("1 3", r.ResolveNewsReviewInfo(review, "{OrderNumber:Asc} {OrderNumber:Desc}"));
    }

    [Fact]
    public void ClassUserAndDependentNewsTemplates()
    {
        NewsClassInfo c = new NewsClassInfo(new Guid("aaaaaaaa-0000-0000-0000-000000000001"), Guid.Empty, "体育", 3, "", true, true, false, "", true, false, false, true, "");
        // With no URL of its own, the class links to list.aspx?classid=, and NewWindow true gives
        // target _blank.
        Assert.Equal("<a href='list.aspx?classid=aaaaaaaa-0000-0000-0000-000000000001' target='_blank'>体育</a>",
            new ResolverNewsClassInfo().ResolveNewsClassInfo(c, "<a href='{URL}' target='{Target}'>{Name}</a>"));
        c.URL = "sport.aspx";
        c.NewWindow = false;
        // A set URL is used as is, and NewWindow false gives _self.
        Assert.Equal("sport.aspx _self", new ResolverNewsClassInfo().ResolveNewsClassInfo(c, "{URL} {Target}"));

        UserInfo u = new UserInfo(Guid.Empty, "zhang", "", true, new DateTime(2005, 1, 2), DateTime.Now, DateTime.Now, "张三", "", "z@example.com", "", "");
        // IsDisable true renders as 是, and Answer is no user tag, so it stays.
        Assert.Equal("张三(zhang) 2005 是 {Answer}", new ResolverUserInfo().ResolveUserInfo(u, "{Name}({UserName}) {RegisterTime:yyyy} {IsDisable} {Answer}"));

        DependentNewsAssembly.DependentNewsInfo d = new DependentNewsAssembly.DependentNewsInfo(new Guid("bbbbbbbb-0000-0000-0000-000000000002"), "相关", new DateTime(2008, 1, 1));
        // FilesCount is not resolved for a dependent news item and stays as written.
        Assert.Equal("<a href='show.aspx?id=bbbbbbbb-0000-0000-0000-000000000002'>相关</a> 2008 {FilesCount}",
            new ResolverDependentNewsInfo().ResolveDependentNewsInfo(d, "<a href='{URL}'>{Subject}</a> {CreateTime:yyyy} {FilesCount}"));
    }
}
