/*
 * Stores favourites as entries in the main menu XML file under the install folder. Each call loads
 * that file into a fresh Menu object, acts on it, and, for changes, saves it right away, so no
 * state is held between calls.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Alrolix.WebControls.Menu2;

namespace Alrolix.Website
{
	/// <summary>
	/// 收藏夹。
	/// </summary>
	public sealed class Favorites
	{
		/// <summary>
		/// 构造函数。
		/// </summary>
		public Favorites()
		{
		}

		static Favorites()
		{

		}

		/// <summary>
		/// 判断是否含有指定的收藏记录。
		/// </summary>
		/// <param name="ID">标识符。</param>
		/// <returns>true：含有指定收藏记录。</returns>
		public static bool HasFavorite(string ID)
		{
			Alrolix.WebControls.Menu2.Menu Menu = new Alrolix.WebControls.Menu2.Menu(Define.WebStationInstallPath + "MainMenu.xml");
			return Menu.GetMenuItem(ID) != null;
		}

		/// <summary>
		/// 添加一个收藏记录。（如果收藏记录已经存在则不添加。）
		/// </summary>
		/// <param name="ID">标识符。</param>
		/// <param name="URL">链接URL。</param>
		/// <param name="Title">Title。</param>
		public static void AddFavorite(string ID,string URL,string Title)
		{
			Alrolix.WebControls.Menu2.Menu Menu = new Alrolix.WebControls.Menu2.Menu(Define.WebStationInstallPath + "MainMenu.xml");
			// The "Favorites" group is created on the first add. The second check guards the item
			// add in case the group still is not there.
			if(Menu.GetMenuGroup("Favorites") == null)
				Menu.AddMenuGroup("Favorites","收藏夹",true);
			if(Menu.GetMenuGroup("Favorites") != null)
			{
				// An existing ID is left as is, so a new Title or URL for it is not applied.
				if(Menu.GetMenuItem(ID) == null)
					Menu.AddMenuItem("Favorites",ID,Title,URL,"rbottom");
			}
			// Saves even when nothing was added.
			Menu.Save();
		}

		/// <summary>
		/// 移除一个收藏记录。
		/// </summary>
		/// <param name="ID">标识符。</param>
		public static void RemoveFavorite(string ID)
		{
			Alrolix.WebControls.Menu2.Menu Menu = new Alrolix.WebControls.Menu2.Menu(Define.WebStationInstallPath + "MainMenu.xml");
			Menu.RemoveMenuItem(ID);
			Menu.Save();
		}
	}
}
