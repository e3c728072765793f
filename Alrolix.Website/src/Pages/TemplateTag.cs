using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;

namespace Alrolix.Website.Pages
{
	/// <summary>
	/// 模板标签“{字段名}”、“{字段名:选项}”的解析，供各 Resolver 类共用。
	/// </summary>
	internal sealed class TemplateTag
	{
		/// <summary>
		/// 取得一个标签的值。返回 null 表示不认识此标签或选项，标签按原样保留。
		/// </summary>
		internal delegate string TagValue(string name,string option);
		/// <summary>
		/// A tag is a name of word characters, optionally followed by a colon and an option
		/// without braces. Script or style braces in a template such as "{ return false; }" do
		/// not match and stay as written.
		/// </summary>
		private static readonly Regex TagRegex = new Regex(@"\{(\w+)(?::([^{}]*))?\}");
		private TemplateTag()
		{
		}
		/// <summary>
		/// 用每个标签的值替换模板中的标签。
		/// </summary>
		/// <param name="templateText">模板字符串。</param>
		/// <param name="tagValue">取得标签值的方法。</param>
		/// <returns>替换后的字符串。</returns>
		internal static string Resolve(string templateText,TagValue tagValue)
		{
			if(templateText == null)
			{
				return "";
			}
			return TagRegex.Replace(templateText,delegate(Match m)
			{
				string value = tagValue(m.Groups[1].Value,m.Groups[2].Value);
				return value == null ? m.Value : value;
			});
		}
		/// <summary>
		/// 文本：“{字段名:最多字符数}”。超出的部分截去并加上“...”；0 表示全部显示。
		/// </summary>
		internal static string Text(string text,string option)
		{
			if(text == null)
			{
				text = "";
			}
			if(option == "")
			{
				return text;
			}
			int length;
			if(!int.TryParse(option,out length) || length < 0)
			{
				return null;
			}
			if(length == 0)
			{
				return text;
			}
			// A length counts the characters a reader sees, so markup (a review body is stored
			// as HTML) is removed first; cutting inside a tag would break the page.
			text = Web.RemoveHtmlLable(text);
			if(text.Length > length)
			{
				return text.Substring(0,length) + "...";
			}
			return text;
		}
		/// <summary>
		/// 编号：“{字段名:N|D|B|P}”，即 Guid.ToString 的格式。
		/// </summary>
		internal static string Guid(System.Guid value,string option)
		{
			try
			{
				return value.ToString(option);
			}
			catch(FormatException)
			{
				return null;
			}
		}
		/// <summary>
		/// 时间：“{字段名:格式}”，即 DateTime.ToString 的格式。
		/// </summary>
		internal static string DateTime(System.DateTime value,string option)
		{
			try
			{
				return option == "" ? value.ToString() : value.ToString(option);
			}
			catch(FormatException)
			{
				return null;
			}
		}
		/// <summary>
		/// 数字：“{字段名:格式}”，即数字的 ToString 格式（如 0000）。
		/// </summary>
		internal static string Number(long value,string option)
		{
			try
			{
				return option == "" ? value.ToString() : value.ToString(option);
			}
			catch(FormatException)
			{
				return null;
			}
		}
		/// <summary>
		/// 是否：显示为“是”或“否”。
		/// </summary>
		internal static string Boolean(bool value,string option)
		{
			if(option != "")
			{
				return null;
			}
			return value ? "是" : "否";
		}
		/// <summary>
		/// IP 地址：“{字段名:替换字符}”把最后一段换成替换字符。
		/// </summary>
		internal static string IP(System.Net.IPAddress value,string option)
		{
			if(value == null)
			{
				return "";
			}
			return option == "" ? value.ToString() : Page.HideIP(value,option);
		}
		/// <summary>
		/// 排序编号：“{OrderNumber}”正序（由 1 开始），“{OrderNumber:Desc}”倒序，
		/// “{OrderNumber:Asc|Desc,数字格式}”再按数字格式显示。
		/// </summary>
		internal static string OrderNumber(int orderNumber,int descOrderNumber,string option)
		{
			if(option == "")
			{
				return orderNumber.ToString();
			}
			string[] options = option.Split(new char[]{','},2);
			int number;
			if(string.Compare(options[0],"Asc",true) == 0)
			{
				number = orderNumber;
			}
			else if(string.Compare(options[0],"Desc",true) == 0)
			{
				number = descOrderNumber;
			}
			else
			{
				return null;
			}
			return Number(number,options.Length == 2 ? options[1] : "");
		}
		/// <summary>
		/// 图片大小选项“宽度,高度”（0 表示不限定该边）。
		/// </summary>
		/// <returns>选项格式正确时返回true。</returns>
		private static bool ImageSize(string option,out int width,out int height)
		{
			width = 0;
			height = 0;
			if(option == "")
			{
				return true;
			}
			string[] options = option.Split(',');
			return options.Length == 2 && int.TryParse(options[0],out width) && int.TryParse(options[1],out height) && width >= 0 && height >= 0;
		}
		/// <summary>
		/// 图片地址：“{字段名:宽度,高度}”在地址上加参数 Width、Height（同列表控件的缩略图方式）。
		/// </summary>
		internal static string ImageURL(string url,string option)
		{
			int width,height;
			if(!ImageSize(option,out width,out height))
			{
				return null;
			}
			if(url == null || url == "")
			{
				return "";
			}
			if(width > 0)
			{
				url = Web.SetUriParameter(url,"Width",width.ToString());
			}
			if(height > 0)
			{
				url = Web.SetUriParameter(url,"Height",height.ToString());
			}
			return url;
		}
		/// <summary>
		/// 图片、Flash、流媒体按扩展名自动识别为 Html 代码：“{字段名:宽度,高度}”。
		/// </summary>
		internal static string ImageHtml(string url,string instruction,string option)
		{
			int width,height;
			if(!ImageSize(option,out width,out height))
			{
				return null;
			}
			if(url == null || url == "")
			{
				return "";
			}
			string size = (width > 0 ? " width=\"" + width + "\"" : "") + (height > 0 ? " height=\"" + height + "\"" : "");
			string src = HttpUtility.HtmlAttributeEncode(url);
			switch(Path.GetExtension(Web.ClearUriParameter(url)).ToLower())
			{
				case ".swf":
					return "<embed src=\"" + src + "\" type=\"application/x-shockwave-flash\" quality=\"high\"" + size + "></embed>";
				case ".asf":
				case ".asx":
				case ".avi":
				case ".mid":
				case ".mp3":
				case ".mpeg":
				case ".mpg":
				case ".wav":
				case ".wma":
				case ".wmv":
					return "<embed src=\"" + src + "\" autostart=\"true\"" + size + "></embed>";
				default:
					return "<img src=\"" + src + "\" alt=\"" + HttpUtility.HtmlAttributeEncode(instruction) + "\" border=\"0\"" + size + " />";
			}
		}
	}
}
