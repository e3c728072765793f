/*
 * Signs in to the management platform with a fresh Browser and checks what each sign-in outcome
 * shows. It covers the frameset and menu after a good sign-in, the session ending on sign-out, a
 * root-relative return address being followed, and a wrong password or captcha being refused.
 * SignIn is also used by the other test classes to get an admin or user session.
 */
using System.Collections.Specialized;
using Xunit;

// Signing in to the management platform, its frameset and menu, and signing out.
public class ManagementSignInTests
{
    /// <summary>
    /// Returns the Browser on whatever page the post lands on, without checking success, so a wrong
    /// password can be tested with it too.
    /// </summary>
    public static Browser SignIn(string userName, string password)
    {
        Browser b = new Browser();
        b.Get("WebsiteManagementPlatform/login.aspx");
        // The captcha code is read from the same Browser only after the login page has been
        // loaded.
        string code = CaptchaReader.Read(b);
        b.Post("login.aspx", new NameValueCollection { { "UserName", userName }, { "Password", password }, { "ProofCode", code } });
        return b;
    }

    [Fact]
    public void TheAdministratorSignsInSeesTheMenuAndSignsOut()
    {
        Browser b = SignIn("admin", "admin");
        Assert.EndsWith("/WebsiteManagementPlatform/main.aspx", b.Url.AbsolutePath);
        // main.aspx is the frameset, and its menu frame is left.aspx.
        Assert.Contains("src=\"left.aspx\"", b.Html);

        b.Get("WebsiteManagementPlatform/left.aspx");
        Assert.Contains("usermanage.aspx", b.Html);
        Assert.Contains("newsystemconfig.aspx", b.Html);
        b.Get("WebsiteManagementPlatform/rtop.aspx");
        // The top frame shows the signed-in account name as a link.
        Assert.Contains(">admin</a>", b.Html);

        b.Get("WebsiteManagementPlatform/logout.aspx");
        Assert.EndsWith("/WebsiteManagementPlatform/login.aspx", b.Url.AbsolutePath);
        b.Get("WebsiteManagementPlatform/main.aspx");
        // After sign-out, main.aspx shows the not-signed-in or timed-out message instead of the
        // frameset.
        Assert.Contains("您未登陆或登陆已经超时", b.Html);

        // A root-relative return address of the site is followed.
        b = SignIn("admin", "admin");
        b.Get("WebsiteManagementPlatform/logout.aspx?ReturnUrl=/WebsiteManagementPlatform/rbottom.aspx");
        Assert.EndsWith("/WebsiteManagementPlatform/rbottom.aspx", b.Url.AbsolutePath);
    }

    [Fact]
    public void AWrongPasswordOrCaptchaIsRefused()
    {
        Browser b = SignIn("admin", "wrong");
        Assert.Contains("用户名或密码错误", b.Html);
        Assert.EndsWith("/login.aspx", b.Url.AbsolutePath);

        b.Get("WebsiteManagementPlatform/login.aspx");
        // Right credentials with a wrong code are refused on the code alone.
        b.Post("login.aspx", new NameValueCollection { { "UserName", "admin" }, { "Password", "admin" }, { "ProofCode", "x" } });
        Assert.Contains("您输入的验证码错误", b.Html);
    }

    [Fact]
    public void TheWelcomePageOffersProductRegistrationWhileUnlicensed()
    {
        // A Browser that has not signed in can open the welcome page.
        Browser b = new Browser();
        b.Get("WebsiteManagementPlatform/rbottom.aspx");
        Assert.Contains("value='产品注册'", b.Html);
        Assert.Contains("RegisterProduct.aspx", b.Html);
    }
}
