/*
 * Tests ProofCode in two ways. The instance test builds a code from an alphabet of one character,
 * so its answer is known without reading it back. The static test checks against a session that
 * holds nothing.
 */
using System.IO;
using System.Web;
using System.Web.SessionState;
using Alrolix.WebControls.ProofCode;
using Xunit;

public class ProofCodeTests
{
    [Fact]
    public void AMadeCodeIsKeptAndOnlyTheRightAnswerPasses()
    {
        ProofCode code = new ProofCode();
        // With "7" as the only character and a length of 4, the generated code can only be "7777".
        code.ProofCodeEnumerable = "7";
        code.Length = 4;
        code.GenerateNewProofCode();

        Assert.True(code.IsVerify("7777"));
        Assert.False(code.IsVerify("7778"));
        // A correct but shorter answer still fails, so matching a prefix is not enough.
        Assert.False(code.IsVerify("777"));
        Assert.NotNull(code.ProofCodeImage);
    }

    [Fact]
    public void NoCodeInTheSessionPassesNothing()
    {
        HttpContext context = new HttpContext(new HttpRequest("login.aspx", "http://localhost/login.aspx", ""), new HttpResponse(new StringWriter()));
        // An in-process session with no items is attached to a fake request, so the static
        // IsVerify finds no stored code. HttpContext.Current is reset in the finally block so
        // later tests never see this context.
        SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
        HttpContext.Current = context;
        try
        {
            Assert.False(ProofCode.IsVerify("", "pc"));
        }
        finally
        {
            HttpContext.Current = null;
        }
    }
}
