using System;
using System.Web;
using System.Xml;

namespace Alrolix.Website.WebSetup
{
	/// <summary>
	/// 对 WEB 应用程序的 Web.config 文件带有XML格式的应用程序配置文件进行读／写访问的类。
	/// </summary>
	public class ReadWriteConfig
	{
		#region 签名

		private string WebConfigFile 
		{
			// AppDomainAppPath ends with a path separator, so the file name is simply appended.
			get { return HttpRuntime.AppDomainAppPath + "Web.config"; }
		}

		private XmlDocument cfgDoc = new XmlDocument();
		private XmlNode node = null;

		#endregion

		#region 构造函数

		/// <summary>
		/// 构造函数
		/// </summary>
		public ReadWriteConfig()
		{
		}
		#endregion

		#region XPath 文本

		private static string ToXPathLiteral(string text)
		{
			// A null key is treated as the empty string, so it only matches add elements whose key
			// attribute is empty.
			if (text == null)
			{
				text = "";
			}
			if (text.IndexOf('\'') < 0)
			{
				return "'" + text + "'";
			}
			if (text.IndexOf('"') < 0)
			{
				return "\"" + text + "\"";
			}
			// Neither quote style alone can wrap text holding both ' and ", so the text is split
			// at each ' and the quote is re-added as a "'" piece; a'b"c becomes
			// concat('a',"'",'b"c').
			return "concat('" + text.Replace("'", "',\"'\",'") + "')";
		}

		#endregion

		#region 返回节点 是否 存在

		public bool HasElement(string key)
		{
			// 获到appSettings节点
			node = cfgDoc.SelectSingleNode("//appSettings");

			if(node == null)
			{
				return false;
			}

			// Only add elements directly under appSettings count.
			XmlElement element = (XmlElement)node.SelectSingleNode("add[@key=" + ToXPathLiteral(key) + "]");
			if (element != null)
			{
				return true;
			}
			return false;
		}

		#endregion

		#region 设置节点

		/// <summary>
		/// 设置节点值
		/// </summary>
		/// <param name="key">关键字</param>
		/// <param name="value">值</param>
		public void SetValue(string key, string value)
		{
			// 获到appSettings节点
			node = cfgDoc.SelectSingleNode("//appSettings");

			if(node == null)
			{
				throw new InvalidOperationException( "没有找到 appSettings 元素。");
			}

			XmlElement element = (XmlElement)node.SelectSingleNode("add[@key=" + ToXPathLiteral(key) + "]");

			if(element != null)
			{
				// An existing entry keeps its position and only its value changes; a new one goes
				// at the end of appSettings.
				element.SetAttribute("value", value);
			}
			else
			{
				XmlElement newElement = cfgDoc.CreateElement("add");
				newElement.SetAttribute("key", key);
				newElement.SetAttribute("value", value);
				node.AppendChild(newElement);
			}
		}

		#endregion

		#region 删除节点

		public bool RemoveElement(string key)
		{
			// 获到appSettings节点
			node = cfgDoc.SelectSingleNode("//appSettings");

			if(node != null)
			{
				// Only add elements directly under appSettings are matched, so the found element
				// is always a child of node.
				XmlNode element = node.SelectSingleNode("add[@key=" + ToXPathLiteral(key) + "]");
				if (element == null)
				{
					return false;
				}
				node.RemoveChild(element);
				return true;
			}
			return false;
		}
		#endregion
		#region 文件操作

		/// <summary>
		/// 载入 WebConfigFile 文件
		/// </summary>
		public void Load()
		{
			cfgDoc.Load(WebConfigFile);
		}
		/// <summary>
		/// 保存 WebConfigFile 文件
		/// </summary>
		public void Save()
		{
			cfgDoc.Save(WebConfigFile);
		}

		#endregion

		#region 静态方法
		/// <summary>
		/// 检查 一个含有特定 关键字 的节点是否存在
		/// </summary>
		/// <param name="key">关键字</param>
		public static bool Has(string key)
		{
			bool hasKey = false;
			ReadWriteConfig cfg = new ReadWriteConfig();
			cfg.Load();
			hasKey = cfg.HasElement(key);
			// Has also writes the file back even though nothing was changed.
			cfg.Save();
			return hasKey;
		}

		/// <summary>
		/// 设置值
		/// </summary>
		/// <param name="key">关键字</param>
		/// <param name="value">值</param>
		public static void Set(string key, string value)
		{
			ReadWriteConfig cfg = new ReadWriteConfig();
			cfg.Load();
			cfg.SetValue(key, value);
			cfg.Save();
		}

		/// <summary>
		/// 移除节点
		/// </summary>
		/// <param name="key">关键字</param>
		public static bool Remove(string key)
		{
			bool hasKey = false;
			ReadWriteConfig cfg = new ReadWriteConfig();
			cfg.Load();
			hasKey = cfg.RemoveElement(key);
			cfg.Save();
			return hasKey;
		}
		#endregion
	}
}
