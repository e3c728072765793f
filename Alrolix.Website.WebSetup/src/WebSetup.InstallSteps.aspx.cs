/*
 * Completes a web installer by running the database script, saving the connection settings, and
 * removing setup files. SetWebConfig and ExecuteSQL build the same connection string from the
 * wizard's data source, catalog, user ID and password fields. SetWebConfig writes that string and
 * the install path through ReadWriteConfig. DeleteSetupFiles removes the setup archive, the setup
 * assembly and the requested page, and reports failures as HTML text.
 */
using System;
using System.Data.Common;
using System.Web;
using System.Web.Compilation;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.Hosting;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using ICSharpCode.SharpZipLib.Zip;

namespace Alrolix.Website.WebSetup
{
	public partial class WebSetup : System.Web.UI.Page
	{
		#region member variables

		/// <summary>
		/// Set by ExecuteSQL and closed again before it returns or throws.
		/// </summary>
		protected SqlConnection Connection = null;

		#endregion member variables

		#region private methods

		/// <summary>
		/// 保存配置到web.Config
		/// </summary>
		private void SetWebConfig()
		{
			ReadWriteConfig config = new ReadWriteConfig();
			config.Load ();
			#region 设置Connection String
			// Uses the same four fields as ExecuteSQL, so the saved string matches the one the
			// script ran against.
			SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder();
			connectionStringBuilder.DataSource = this.editDataSource.Text;
			connectionStringBuilder.InitialCatalog = this.editInitialCatalog.Text;
			connectionStringBuilder.UserID = this.editUserID.Text;
			connectionStringBuilder.Password = this.editPassword.Text;
			config.SetValue("SQLDataBaseConnectionString"
				,connectionStringBuilder.ConnectionString);
			#endregion
			
			#region 保存InstallPath
			config.SetValue("InstallPath",this.editInstallPath.Text);
			#endregion

			#region 保存
			config.Save();
			#endregion
		}

		/// <summary>
		/// 执行数据库脚本：用向导中填写的数据源、数据库、用户名和密码连接数据库，执行本页旁的 WebSetup.sql
		/// </summary>
		private void ExecuteSQL()
		{
			// The script is expected beside the requested page in the same physical folder.
			string sqlFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(this.Request.PhysicalPath), "WebSetup.sql");
			if (!System.IO.File.Exists(sqlFile))
			{
				throw new System.Exception("数据库脚本文件丢失。");
			}
			SqlConnectionStringBuilder connectionStringBuilder = new SqlConnectionStringBuilder();
			connectionStringBuilder.DataSource = this.editDataSource.Text;
			connectionStringBuilder.InitialCatalog = this.editInitialCatalog.Text;
			connectionStringBuilder.UserID = this.editUserID.Text;
			connectionStringBuilder.Password = this.editPassword.Text;
			this.Connection = new SqlConnection(connectionStringBuilder.ConnectionString);
			try
			{
				this.Connection.Open();
				SqlCommand command = this.Connection.CreateCommand();
				// The whole file, read as UTF-8, is sent as a single command text.
				command.CommandText = System.IO.File.ReadAllText(sqlFile, System.Text.Encoding.UTF8);
				// 600 seconds gives the script up to ten minutes.
				command.CommandTimeout = 600;
				command.ExecuteNonQuery();
			}
			finally
			{
				// Runs even when Open or the script throws, so the connection is not left open.
				this.Connection.Close();
			}
		}

		/// <summary>
		/// 安装完成后删除安装文件
		/// </summary>
		private string DeleteSetupFiles()
		{
			// Each failure appends "<br />" plus its message, so an empty result means no deletion
			// threw.
			string err = "";
			//删除安装包
			try
			{
				// Each deletion has its own try block, so one failure does not skip the other
				// files.
				if(System.IO.File.Exists(this.WebSetupZIPFile))
				{
					System.IO.File.Delete (this.WebSetupZIPFile);
				}
			}
			catch (System.Exception ex)
			{
				err = err + "<br />" + ex.Message;
			}

			//删除自己
			try
			{
				//删除安装程序集
				if(System.IO.File.Exists(System.IO.Path.Combine(System.Web.HttpRuntime.BinDirectory, "Alrolix.Website.WebSetup.dll")))
				{
					System.IO.File.Delete (System.IO.Path.Combine(System.Web.HttpRuntime.BinDirectory, "Alrolix.Website.WebSetup.dll"));
				}
			}
			catch (System.Exception ex2)
			{
				err = err + "<br />" + ex2.Message;
			}
			//删除文件
			try
			{
				//删除自己
				if(System.IO.File.Exists(Request.PhysicalPath))
				{
					// Deletes the requested page file itself.
					System.IO.File.Delete(Request.PhysicalPath);
				}
			}
			catch (System.Exception ex2)
			{
				err = err + "<br />" + ex2.Message;
			}
			return err;
		}
		#endregion private methods
	}
}
