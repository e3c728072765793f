/*
 * Checks the Web helpers that read, set and strip query-string parameters on relative and absolute
 * URLs.
 */
using Alrolix;
using Xunit;

public class WebTests
{
    [Fact]
    public void SetUriParameterReplacesAnExistingValueAndAddsAMissingOne()
    {
        Assert.Equal("list.aspx?id=7&page=3", Web.SetUriParameter("list.aspx?id=7&page=1", "page", "3"));
        // A new parameter goes before the #fragment, and values are form-encoded, so a space
        // becomes +.
        Assert.Equal("list.aspx?id=7&page=2#top", Web.SetUriParameter("list.aspx?id=7#top", "page", "2"));
        Assert.Equal("list.aspx?q=a+b", Web.SetUriParameter("list.aspx", "q", "a b"));
    }

    [Fact]
    public void GetUriParameterReadsTheDecodedValueOrEmpty()
    {
        // The name matches regardless of case and the value comes back decoded. A missing
        // parameter or query gives an empty string, not null.
        Assert.Equal("a b", Web.GetUriParameter("list.aspx?id=7&q=a%20b", "Q"));
        Assert.Equal("", Web.GetUriParameter("list.aspx?id=7", "q"));
        Assert.Equal("", Web.GetUriParameter("list.aspx", "id"));
    }

    [Fact]
    public void ClearUriParameterKeepsOnlyThePath()
    {
        Assert.Equal("http://h/list.aspx", Web.ClearUriParameter("http://h/list.aspx?id=7&page=2"));
        // The fragment is dropped along with the query.
        Assert.Equal("list.aspx", Web.ClearUriParameter("list.aspx#top"));
    }
}
