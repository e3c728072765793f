// Small stand-in for the outside JMail mail component (its COM interop class Jmail.MessageClass),
// written from its callers (Alrolix.Website.WebControls' PasswordRecovery, the management platform's forgetpassword).
// Only the members they use; the mail goes out through System.Net.Mail to the server given to Send.
using System;
using System.Net;
using System.Net.Mail;

namespace Jmail
{
	/// <summary>一封邮件：设置各属性、加收件人，再发到指定的 SMTP 服务器。</summary>
	public class MessageClass
	{
		/// <summary>为真时发送失败不抛出异常，Send 返回 false。</summary>
		public bool Silent = false;
		public bool Logging = false;
		public bool ISOEncodeHeaders = true;
		public string Charset = "utf-8";
		public string ContentType = "text/plain";
		/// <summary>正文的传输编码；由 System.Net.Mail 按字符集选定，此值不再使用。</summary>
		public string Encoding = "";
		public string Subject = "";
		public string Body = "";
		public string From = "";
		public string FromName = "";
		public string MailServerUserName = "";
		public string MailServerPassWord = "";
		/// <summary>优先级 1-5：1、2 为高，3 为普通，4、5 为低。</summary>
		public int Priority = 3;

		private MailAddressCollection recipients = new MailAddressCollection();

		/// <summary>添加一个收件人（不加密，pgpKey 不用）。</summary>
		public void AddRecipient(string email, string name, string pgpKey)
		{
			this.recipients.Add(new MailAddress(email, name));
		}

		/// <summary>发到 server（"主机" 或 "主机:端口"）。enque 为真时也立即发送。</summary>
		public bool Send(string server, bool enque)
		{
			try
			{
				if (server == null || server.Trim().Length == 0)
					throw new ArgumentException("未指定邮件服务器。", "server");
				string host = server.Trim();
				int port = 25;
				int colon = host.LastIndexOf(':');
				if (colon > 0)
				{
					port = int.Parse(host.Substring(colon + 1));
					host = host.Substring(0, colon);
				}

				System.Text.Encoding charset;
				try
				{
					charset = System.Text.Encoding.GetEncoding(this.Charset);
				}
				catch (ArgumentException)
				{
					charset = System.Text.Encoding.UTF8;
				}

				using (MailMessage message = new MailMessage())
				{
					message.From = new MailAddress(this.From, this.FromName, charset);
					foreach (MailAddress to in this.recipients)
						message.To.Add(to);
					message.Subject = this.Subject;
					message.SubjectEncoding = charset;
					message.Body = this.Body;
					message.BodyEncoding = charset;
					message.IsBodyHtml = this.ContentType != null && this.ContentType.ToLower().IndexOf("html") >= 0;
					message.Priority = this.Priority < 3 ? MailPriority.High : (this.Priority > 3 ? MailPriority.Low : MailPriority.Normal);

					using (SmtpClient client = new SmtpClient(host, port))
					{
						if (this.MailServerUserName != null && this.MailServerUserName.Length > 0)
							client.Credentials = new NetworkCredential(this.MailServerUserName, this.MailServerPassWord);
						client.Send(message);
					}
				}
				return true;
			}
			catch (Exception)
			{
				if (this.Silent)
					return false;
				throw;
			}
		}

		/// <summary>清除收件人，结束这封邮件。</summary>
		public void Close()
		{
			this.recipients.Clear();
		}
	}
}
