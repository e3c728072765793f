/*
 * Reads update information from the XML document named by the ServicePackInfoURL app setting and
 * downloads the update package into the install directory. GetServicePackInfo loads the document
 * and copies its elements into a ServicePackInfo. Update calls it, then tries each DownloadURL in
 * document order until one download succeeds. A bad or missing required element surfaces as
 * XmlException, and a download that fails at every address rethrows the last WebException.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Xml;

namespace Alrolix.Website
{
	/// <summary>
	/// 在线更新。更新信息从 Web.config 的 appSettings 键 ServicePackInfoURL 指定的地址读取，没有设置则无可用更新。
	/// </summary>
	/// <remarks>
	/// 更新信息是如下的XML文档：
	/// <code>
	/// &lt;ServicePack&gt;
	///   &lt;FullName&gt;全称&lt;/FullName&gt;
	///   &lt;FileName&gt;文件名&lt;/FileName&gt;
	///   &lt;FileLength&gt;字节数&lt;/FileLength&gt;
	///   &lt;UpdateTime&gt;2006-01-01T00:00:00&lt;/UpdateTime&gt;
	///   &lt;Version&gt;1.0.0.0&lt;/Version&gt;
	///   &lt;DownloadURL&gt;下载地址（可有多个）&lt;/DownloadURL&gt;
	///   &lt;Introduce&gt;更新说明&lt;/Introduce&gt;
	/// &lt;/ServicePack&gt;
	/// </code>
	/// </remarks>
	public sealed class ServicePack
	{
		private ServicePack()
		{
		}

		/// <summary>
		/// 获取更新信息。
		/// </summary>
		/// <returns>更新信息；没有设置更新信息地址时返回 null。</returns>
		/// <exception cref="XmlException">更新信息格式错误。</exception>
		/// <exception cref="WebException">无法读取更新信息。</exception>
		public static ServicePackInfo GetServicePackInfo()
		{
			// A missing or blank setting means no update is offered, so callers get null rather
			// than an exception.
			string url = ConfigurationSettings.AppSettings["ServicePackInfoURL"];
			if(url == null || url.Trim() == "")
				return null;
			XmlDocument doc = new XmlDocument();
			doc.Load(url.Trim());
			XmlElement root = doc.DocumentElement;
			ServicePackInfo info = new ServicePackInfo();
			try
			{
				info.FullName = GetText(root,"FullName");
				// Only the last path segment is kept, so a FileName of "sp/pack.zip" is saved as
				// "pack.zip" directly under the install path.
				info.FileName = Path.GetFileName(GetText(root,"FileName"));
				info.FileLength = long.Parse(GetText(root,"FileLength"));
				info.UpdateTime = XmlConvert.ToDateTime(GetText(root,"UpdateTime"),XmlDateTimeSerializationMode.Local);
				info.Version = new Version(GetText(root,"Version"));
			}
			catch(FormatException ex)
			{
				// Parse failures are rethrown as XmlException, so callers handle every malformed
				// document the same way.
				throw new XmlException("更新信息格式错误：" + ex.Message, ex);
			}
			// DownloadURL is optional and may repeat; with none the array is empty and Update
			// reports that no update is available.
			XmlNodeList urls = root.SelectNodes("DownloadURL");
			info.DownloadURLs = new string[urls.Count];
			for(int i = 0;i < urls.Count;i++)
				info.DownloadURLs[i] = urls[i].InnerText.Trim();
			info.Introduce = GetText(root,"Introduce");
			return info;
		}

		/// <summary>
		/// 下载更新包到安装目录。
		/// </summary>
		/// <returns>下载后的更新包的URL。</returns>
		public static string Update()
		{
			ServicePackInfo info = GetServicePackInfo();
			// FileName is empty when its element is blank or ends in a separator, such as "sp/".
			if(info == null || info.DownloadURLs.Length == 0 || info.FileName == "")
				throw new Exception("无可用更新。");
			string fileName = Define.WebStationInstallPath + info.FileName;
			Exception last = null;
			foreach(string url in info.DownloadURLs)
			{
				try
				{
					new WebClient().DownloadFile(url,fileName);
					return Define.WebStationInstallURL + info.FileName;
				}
				catch(WebException ex)
				{
					// 换下一个下载地址。
					last = ex;
				}
			}
			// Reached only when every address threw WebException; last is set here because the
			// list is not empty.
			throw last;
		}

		/// <summary>
		/// 取子元素的文本。
		/// </summary>
		private static string GetText(XmlElement root,string name)
		{
			XmlNode node = root.SelectSingleNode(name);
			if(node == null)
				throw new XmlException("更新信息缺少 " + name + "。");
			return node.InnerText.Trim();
		}
	}
}
