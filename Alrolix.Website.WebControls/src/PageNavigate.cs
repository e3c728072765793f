/*
 * Exposes the shared PageNavigate control in this namespace under its own toolbox tag, adding no
 * members.
 */
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace Alrolix.Website.WebControls
{
	[ToolboxData("<{0}:PageNavigate runat=server></{0}:PageNavigate>")]
	public class PageNavigate : Alrolix.WebControls.PageNavigate.PageNavigate
	{
    }
}
