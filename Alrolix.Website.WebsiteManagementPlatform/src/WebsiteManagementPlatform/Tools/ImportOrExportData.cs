/*
 * Copies a fixed set of TWMP_ database tables to XML and back again. Each Backup method runs
 * SELECT * on one table over the caller's open SqlConnection. It writes one element per row, named
 * after the table, into the caller's XmlTextWriter; columns become attributes, except a few long
 * text columns that become child elements. WriteVersion writes a header element, and ReadVersion
 * turns that header back into a VersionInfo. Each Restore method, when given any nodes, first
 * deletes every row of its table and then inserts one parameterized row per child element, turning
 * "True"/"False" attributes into "1"/"0". The class keeps no state, so the caller chooses the
 * element nesting, which tables are included and the order in which they are written and restored.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Xml;

namespace Alrolix.Website.WebsiteManagementPlatform.Tools
{
    /// <summary>
    /// ImportOrExportData 的摘要说明。
    /// </summary>
    public class ImportOrExportData
    {
        /// <summary>
        /// The class has no fields, so one instance can serve any mix of backup and restore calls.
        /// Every method works only on the connection, writer or node list passed to it, apart from
        /// WriteVersion reading the clock.
        /// </summary>
        public ImportOrExportData()
        { }

        #region "备份"
        /// <summary>
        /// 写入引用版本
        /// </summary>
        public void WriteVersion(XmlTextWriter xtw, Version Version, string Description)
        {
            //<Version>
            //<Version>1.3.0.000<Version>
            //<DataTime>2005-08-25<DataTime>
            //<Description>"模拟备份数据"<Description>
            //<Generator>"TWMP"<Generator>
            //<Version>
            xtw.WriteStartElement("Version");
            // The outer Version element is opened at whatever position the caller has reached in
            // the writer. Its inner Version child holds Version.ToString(), and ReadVersion later
            // finds that child with SelectSingleNode("Version") relative to the outer element.
            xtw.WriteElementString("Version", Version.ToString());
            // The time is the local current time formatted by the current culture, and ReadVersion
            // reads it back with DateTime.Parse under the culture in effect then. Reading it back
            // therefore depends on a culture that accepts this format, for example the same
            // culture that wrote it.
            xtw.WriteElementString("DataTime", System.DateTime.Now.ToString());
            // The description is written as element text, so XmlTextWriter escapes markup
            // characters in it and ReadVersion's InnerText returns the original string.
            xtw.WriteElementString("Description", Description);
            // The generator tag is a fixed literal, not a parameter; ReadVersion returns whatever
            // text it finds here without checking it.
            xtw.WriteElementString("Generator", "TWMP");
            // This closes the outer Version element. Without this call, the table rows the caller
            // writes next would be nested inside the header instead of beside it.
            xtw.WriteEndElement();
        }

        #region "成员组成员表 备份"
        /// <summary>
        /// 存储过程-用户表 备份
        /// </summary>
        public void BackupUser(SqlConnection Connection, XmlTextWriter xtw)
        {
            //备份用户
            SqlDataReader Reader = null;
            // Every Backup method follows this shape: a fresh command on the caller's connection,
            // a SELECT * of one table, and one XML element per row in whatever order the server
            // returns the rows. The connection must already be open, or ExecuteReader throws.
            // Nothing here opens, closes or otherwise changes the connection, so the caller owns
            // its lifetime.
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            // SELECT * returns every column, but only the columns named in the loop are read. An
            // extra column in the table is simply left out of the backup, while a named column
            // that is missing makes the reader's string indexer throw IndexOutOfRangeException.
            Command.CommandText = "SELECT * FROM [TWMP_User]";
            // ExecuteReader sits outside the try block, so if the query itself fails no reader
            // exists and the finally block is never entered. The default command behaviour is
            // used, so closing the reader later leaves the connection open for the caller.
            Reader = Command.ExecuteReader();
            // Once a reader exists, the finally block closes it even if writing XML throws. This
            // matters because a SqlConnection serves one open reader at a time unless multiple
            // active result sets are enabled, so a reader left open would block the next Backup
            // call on the same connection.
            try
            {
                // Each row becomes one empty TWMP_User element with all data in attributes.
                // Reader[column].ToString() turns a database NULL (DBNull) into an empty string,
                // so NULL and empty text look the same in the XML. A bool read from IsDisable
                // becomes "True" or "False", the text RestoreUser feeds to bool.Parse. Dates are
                // formatted by the current culture and restored as that same text.
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_User");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //用户名
                    xtw.WriteAttributeString("UserName", Reader["UserName"].ToString());
                    //密码
                    xtw.WriteAttributeString("UserPassword", Reader["UserPassword"].ToString());
                    //是否已禁用
                    xtw.WriteAttributeString("IsDisable", Reader["IsDisable"].ToString());
                    //注册时间
                    xtw.WriteAttributeString("RegisterTime", Reader["RegisterTime"].ToString());
                    //最后登录时间
                    xtw.WriteAttributeString("LastLoginTime", Reader["LastLoginTime"].ToString());
                    //最后刷新用户信息时间
                    xtw.WriteAttributeString("LastRefreshTime", Reader["LastRefreshTime"].ToString());
                    //姓名
                    xtw.WriteAttributeString("Name", Reader["Name"].ToString());
                    //单位
                    xtw.WriteAttributeString("Company", Reader["Company"].ToString());
                    //Email
                    xtw.WriteAttributeString("Email", Reader["Email"].ToString());
                    //密码提示问题
                    xtw.WriteAttributeString("Question", Reader["Question"].ToString());
                    //密码提示答案
                    xtw.WriteAttributeString("Answer", Reader["Answer"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }

        /// <summary>
        /// 存储过程-群组表 备份
        /// </summary>
        public void BackupGroup(SqlConnection Connection, XmlTextWriter xtw)
        {
            // TWMP_Group rows are written the same way as users: one TWMP_Group element per row,
            // carrying ID, GroupName, AllowDelete, Declaration and CreateTime as attributes.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            // AllowDelete is written as the text of its value. RestoreGroup parses it with
            // bool.Parse, so it must come out as "True" or "False"; a NULL, written as an empty
            // string, would make that restore throw FormatException.
            Command.CommandText = "SELECT * FROM [TWMP_Group]";
            Reader = Command.ExecuteReader();
            try
            {
                // With an empty table the loop never runs and no TWMP_Group element is written. If
                // the caller still writes a container element for this table, RestoreGroup will
                // empty the table and insert nothing.
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_Group");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //名称
                    xtw.WriteAttributeString("GroupName", Reader["GroupName"].ToString());
                    //是否影响删除
                    xtw.WriteAttributeString("AllowDelete", Reader["AllowDelete"].ToString());
                    //描述
                    xtw.WriteAttributeString("Declaration", Reader["Declaration"].ToString());
                    //创建时间
                    xtw.WriteAttributeString("CreateTime", Reader["CreateTime"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }

        /// <summary>
        /// 存储过程-群组成员表 备份
        /// </summary>
        public void BackupMember(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each TWMP_Member row links a group and a user: its own ID plus GroupID and UserID,
            // all written as plain text.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            // Members refer to TWMP_Group and TWMP_User only by ID values, which RestoreMember
            // writes back unchanged. A restored link points at the right group and user only if
            // those tables are restored with the same IDs, which RestoreUser and RestoreGroup do
            // by inserting the stored ID.
            Command.CommandText = "SELECT * FROM [TWMP_Member]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_Member");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //群组ID
                    xtw.WriteAttributeString("GroupID", Reader["GroupID"].ToString());
                    //用户ID
                    xtw.WriteAttributeString("UserID", Reader["UserID"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        #endregion

        #region "新闻表 备份"
        /// <summary>
        /// 新闻分类表 备份
        /// </summary>
        public void BackupNewsClass(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each news category is written with its parent link, its sort position and the flag
            // columns that RestoreNewsClass parses as booleans.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            // ParentNewsClassID is always written, as an empty string when the column is NULL.
            // RestoreNewsClass requires this attribute to exist, and every element written here
            // carries it.
            Command.CommandText = "SELECT * FROM [TWMP_NewsClass]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_NewsClass");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //父分类ID
                    xtw.WriteAttributeString("ParentNewsClassID", Reader["ParentNewsClassID"].ToString());
                    //排序索引
                    xtw.WriteAttributeString("SortIndex", Reader["SortIndex"].ToString());
                    // Name, like every attribute value in these methods, is escaped by
                    // XmlTextWriter for quotes, ampersands and angle brackets, so such characters
                    // survive the round trip through the attribute.
                    xtw.WriteAttributeString("Name", Reader["Name"].ToString());
                    //是否打开新窗口
                    xtw.WriteAttributeString("NewWindow", Reader["NewWindow"].ToString());
                    //是否需要审核
                    xtw.WriteAttributeString("Approve", Reader["Approve"].ToString());
                    // Declaration is free text copied as it is read; RestoreNewsClass inserts it
                    // back without parsing.
                    xtw.WriteAttributeString("Declaration", Reader["Declaration"].ToString());
                    //连接URL
                    xtw.WriteAttributeString("URL", Reader["URL"].ToString());
                    //本类及内容是否在其它界面隐藏显示
                    xtw.WriteAttributeString("Hidden", Reader["Hidden"].ToString());
                    //新闻的评论是否需要审核
                    xtw.WriteAttributeString("ApproveReview", Reader["ApproveReview"].ToString());
                    //是否允许对该分类的新闻作一次评分
                    xtw.WriteAttributeString("AllowScore", Reader["AllowScore"].ToString());
                    //是否允许对该分类的新闻发表评论
                    xtw.WriteAttributeString("AllowReview", Reader["AllowReview"].ToString());
                    //是否允许多人对该分类的新闻作评分
                    xtw.WriteAttributeString("AllowMultiScore", Reader["AllowMultiScore"].ToString());
                    // Image is the last attribute of the row. The flags above, NewWindow, Approve,
                    // Hidden, ApproveReview, AllowScore, AllowReview and AllowMultiScore, are the
                    // ones RestoreNewsClass reads back through bool.Parse, so each must serialize
                    // as True or False.
                    xtw.WriteAttributeString("Image", Reader["Image"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        /// <summary>
        /// 新闻分类访问权限表 备份
        /// </summary>
        public void BackupNewsClassSecurity(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each row pairs a category (NewsClassID) with a user or group (MemberID) and a set of
            // permission flags. Every flag written here is read back by RestoreNewsClassSecurity
            // through bool.Parse.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            // The query has no filter, so every permission row is backed up, including rows whose
            // category or member no longer exists.
            Command.CommandText = "SELECT * FROM [TWMP_NewsClassSecurity]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_NewsClassSecurity");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //新闻分类ID
                    xtw.WriteAttributeString("NewsClassID", Reader["NewsClassID"].ToString());
                    //成员ID(用户/群组)
                    xtw.WriteAttributeString("MemberID", Reader["MemberID"].ToString());
                    //所有权限
                    xtw.WriteAttributeString("AllSecurity", Reader["AllSecurity"].ToString());
                    // ListNews through DeleteOtherNews are all written the same way. Their order
                    // here only sets the attribute order in the XML; restore looks each attribute
                    // up by name, so reordering them does not change the result.
                    xtw.WriteAttributeString("ListNews", Reader["ListNews"].ToString());
                    xtw.WriteAttributeString("ReadNews", Reader["ReadNews"].ToString());
                    xtw.WriteAttributeString("CreateNews", Reader["CreateNews"].ToString());
                    xtw.WriteAttributeString("ModifyNews", Reader["ModifyNews"].ToString());
                    //删除新闻
                    xtw.WriteAttributeString("DeleteNews", Reader["DeleteNews"].ToString());
                    xtw.WriteAttributeString("VerifyNews", Reader["VerifyNews"].ToString());
                    xtw.WriteAttributeString("SetNewsScore", Reader["SetNewsScore"].ToString());
                    // The class-level flags start here. They follow the same rule as the news
                    // flags: a NULL becomes an empty attribute, which the restore cannot parse as
                    // a bool.
                    xtw.WriteAttributeString("ListClass", Reader["ListClass"].ToString());
                    xtw.WriteAttributeString("CreateClass", Reader["CreateClass"].ToString());
                    //删除子分类和新闻
                    xtw.WriteAttributeString("DeleteSubClassAndNews", Reader["DeleteSubClassAndNews"].ToString());
                    xtw.WriteAttributeString("DeleteClass", Reader["DeleteClass"].ToString());
                    xtw.WriteAttributeString("ReadClassSecurity", Reader["ReadClassSecurity"].ToString());
                    //修改分类所有用户及群组的权限
                    xtw.WriteAttributeString("ChangeClassSecurity", Reader["ChangeClassSecurity"].ToString());
                    // The Other* flags are written last; they go into the same element and are
                    // parsed the same way on restore.
                    xtw.WriteAttributeString("ListOtherNews", Reader["ListOtherNews"].ToString());
                    xtw.WriteAttributeString("ReadOtherNews", Reader["ReadOtherNews"].ToString());
                    xtw.WriteAttributeString("ModifyOtherNews", Reader["ModifyOtherNews"].ToString());
                    xtw.WriteAttributeString("DeleteOtherNews", Reader["DeleteOtherNews"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        /// <summary>
        /// 新闻表 备份
        /// </summary>
        public void BackupNews(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Every news item is written, including rows whose IsDeleted flag is set, because the
            // query has no filter. Summary and Body are written as child elements rather than
            // attributes.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_News]";
            Reader = Command.ExecuteReader();
            try
            {
                // Each pass writes one TWMP_News element: twenty-one attributes first, then the
                // two text children.
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_News");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //分类ID
                    xtw.WriteAttributeString("NewsClassID", Reader["NewsClassID"].ToString());
                    //分类名称
                    xtw.WriteAttributeString("NewsClassName", Reader["NewsClassName"].ToString());
                    //标题
                    xtw.WriteAttributeString("Subject", Reader["Subject"].ToString());
                    //标题颜色
                    xtw.WriteAttributeString("SubjectColor", Reader["SubjectColor"].ToString());
                    //标题图片
                    xtw.WriteAttributeString("SubjectImage", Reader["SubjectImage"].ToString());
                    //标题图片简介
                    xtw.WriteAttributeString("SubjectImageInstruction", Reader["SubjectImageInstruction"].ToString());
                    //副标题
                    xtw.WriteAttributeString("SubSubject", Reader["SubSubject"].ToString());
                    //事件发生时间
                    xtw.WriteAttributeString("EventTime", Reader["EventTime"].ToString());
                    //创建时间
                    xtw.WriteAttributeString("CreateTime", Reader["CreateTime"].ToString());
                    //被查看的数量
                    xtw.WriteAttributeString("BrowseCount", Reader["BrowseCount"].ToString());
                    //创建人的用户ID
                    xtw.WriteAttributeString("CreatorID", Reader["CreatorID"].ToString());
                    // Creator and Provenance are plain text attributes, restored as text;
                    // CreatorID beside them carries the numeric ID exactly as the reader returned
                    // it.
                    xtw.WriteAttributeString("Creator", Reader["Creator"].ToString());
                    xtw.WriteAttributeString("Provenance", Reader["Provenance"].ToString());
                    //是否已审核
                    xtw.WriteAttributeString("Approved", Reader["Approved"].ToString());
                    //是否已删除
                    xtw.WriteAttributeString("IsDeleted", Reader["IsDeleted"].ToString());
                    //连接URL
                    xtw.WriteAttributeString("URL", Reader["URL"].ToString());
                    //是否头条新闻
                    xtw.WriteAttributeString("IsTopNews", Reader["IsTopNews"].ToString());
                    //指向原文，如果存在则不使用"摘要"和"正文"
                    xtw.WriteAttributeString("DependentNews", Reader["DependentNews"].ToString());
                    //内容作者
                    xtw.WriteAttributeString("Author", Reader["Author"].ToString());
                    //评分总计
                    xtw.WriteAttributeString("Score", Reader["Score"].ToString());
                    // All attributes must be written before the first child element, because
                    // XmlTextWriter rejects WriteAttributeString once element content has started;
                    // that is why Summary and Body come last. WriteElementString escapes markup in
                    // the text, so HTML inside a news body is stored as text and RestoreNews reads
                    // it back unchanged through InnerText.
                    xtw.WriteElementString("Summary", Reader["Summary"].ToString());
                    // A NULL Body is written as an empty Body element. After restore it becomes an
                    // empty string, not NULL, because RestoreNews adds it whenever the element
                    // exists.
                    xtw.WriteElementString("Body", Reader["Body"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        /// <summary>
        /// 新闻评分表 备份
        /// </summary>
        public void BackupNewsScore(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each score row ties a news item, the user who scored it and the item's category,
            // with the time of scoring.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            // All five columns are written as text; RestoreNewsScore parses none of them and
            // passes each back as a string.
            Command.CommandText = "SELECT * FROM [TWMP_NewsScore]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_NewsScore");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //新闻ID
                    xtw.WriteAttributeString("NewsID", Reader["NewsID"].ToString());
                    //用户ID
                    xtw.WriteAttributeString("UserID", Reader["UserID"].ToString());
                    //新闻分类ID
                    xtw.WriteAttributeString("NewsClassID", Reader["NewsClassID"].ToString());
                    //创建时间
                    xtw.WriteAttributeString("CreateTime", Reader["CreateTime"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        /// <summary>
        /// 新闻评论表 备份
        /// </summary>
        public void BackupNewsReview(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Comments are written with their metadata as attributes and the comment text as a
            // Body child element, the same split BackupNews uses.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_NewsReview]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_NewsReview");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //新闻ID
                    xtw.WriteAttributeString("NewsID", Reader["NewsID"].ToString());
                    //本评论属于的新闻分类
                    xtw.WriteAttributeString("NewsClassID", Reader["NewsClassID"].ToString());
                    // CreatorIP is stored as the column's text, with no parsing on either side.
                    xtw.WriteAttributeString("CreatorIP", Reader["CreatorIP"].ToString());
                    //0为游客，大于0为用户
                    xtw.WriteAttributeString("CreatorID", Reader["CreatorID"].ToString());
                    // Creator holds a name as text; CreatorID just above carries the numeric ID,
                    // restored as text.
                    xtw.WriteAttributeString("Creator", Reader["Creator"].ToString());
                    //创建时间
                    xtw.WriteAttributeString("CreateTime", Reader["CreateTime"].ToString());
                    //是否已通过审核
                    xtw.WriteAttributeString("Approved", Reader["Approved"].ToString());
                    // Body is written after every attribute for the same reason as in BackupNews.
                    // RestoreNewsReview reads it with SelectSingleNode("Body").
                    xtw.WriteElementString("Body", Reader["Body"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        /// <summary>
        /// 关键词表 备份
        /// </summary>
        public void BackupNewsKey(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each keyword row is written with its name, link and description, keyed by ID.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_NewsKey]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_NewsKey");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    // KeyName and the other text columns are written as attributes, so any markup
                    // characters in them are escaped rather than breaking the XML.
                    xtw.WriteAttributeString("KeyName", Reader["KeyName"].ToString());
                    //关键词连接的URL
                    xtw.WriteAttributeString("KeyUrl", Reader["KeyUrl"].ToString());
                    // Declaration is the last attribute; RestoreNewsKey copies all three text
                    // attributes back as they are.
                    xtw.WriteAttributeString("Declaration", Reader["Declaration"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        #endregion

        #region "系统基本参数表 备份"
        /// <summary>
        /// 存储过程-系统基本参数表 备份
        /// </summary>
        public void BackupSystemConfig(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Settings are name/value pairs with no ID column read. The rows are written in
            // whatever order the server returns them.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_SystemConfig]";
            Reader = Command.ExecuteReader();
            try
            {
                // Value is written as text whatever the setting holds, and RestoreSystemConfig
                // copies it back without parsing. Only TWMP_LogSaveConfig treats its values as
                // booleans.
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_SystemConfig");
                    //名称
                    xtw.WriteAttributeString("Name", Reader["Name"].ToString());
                    //值
                    xtw.WriteAttributeString("Value", Reader["Value"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        #endregion

        #region "上传文件备份表"
        /// <summary>
        /// 上传文件备份表-文件分类表
        /// </summary>
        public void BackupUploadFileClass(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each folder row for uploaded files is written with ParentID, which links it to its
            // parent folder, and OwnerID, which links it to its owner. Both are written as raw
            // IDs.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_UploadFileClass]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_UploadFileClass");
                    // ID is required by RestoreUploadFileClass; the element written here always
                    // carries it.
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    xtw.WriteAttributeString("ParentID", Reader["ParentID"].ToString());
                    xtw.WriteAttributeString("OwnerID", Reader["OwnerID"].ToString());
                    xtw.WriteAttributeString("Name", Reader["Name"].ToString());
                    // CreateTime is formatted by the current culture and restored as that text.
                    xtw.WriteAttributeString("CreateTime", Reader["CreateTime"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        /// <summary>
        /// 上传文件备份表-文件
        /// </summary>
        public void BackupUploadFile(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Only the file records are backed up. SavePath is written as the stored location
            // text, and no file contents are read or written by this method.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_UploadFile]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_UploadFile");
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    // ClassID refers to a TWMP_UploadFileClass row by ID; the restore inserts it
                    // unchanged.
                    xtw.WriteAttributeString("ClassID", Reader["ClassID"].ToString());
                    xtw.WriteAttributeString("OwnerID", Reader["OwnerID"].ToString());
                    xtw.WriteAttributeString("Name", Reader["Name"].ToString());
                    //扩展名
                    xtw.WriteAttributeString("Extension", Reader["Extension"].ToString());
                    xtw.WriteAttributeString("SavePath", Reader["SavePath"].ToString());
                    // Length is written as the text of its number, and RestoreUploadFile passes it
                    // back as a string parameter.
                    xtw.WriteAttributeString("Length", Reader["Length"].ToString());
                    xtw.WriteAttributeString("CreateTime", Reader["CreateTime"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        #endregion

        #region "在线录影器表备份"
        /// <summary>
        /// 在线录影器表-监视记录表
        /// </summary>
        public void BackupLog(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each log entry is written with the user ID and user name it recorded, its timestamp,
            // its type and its message.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_Log]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_Log");
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    xtw.WriteAttributeString("UserID", Reader["UserID"].ToString());
                    xtw.WriteAttributeString("UserName", Reader["UserName"].ToString());
                    // Time, like every date in these backups, is formatted by the current culture.
                    xtw.WriteAttributeString("Time", Reader["Time"].ToString());
                    xtw.WriteAttributeString("LogType", Reader["LogType"].ToString());
                    // Log is the message text, written as an attribute, so line breaks inside it
                    // are kept by the writer's attribute escaping.
                    xtw.WriteAttributeString("Log", Reader["Log"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        /// <summary>
        /// 在线录影器表-系统默认参数表
        /// </summary>
        public void BackupLogConfig(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each row is a LogName/LogValue pair; no ID column is read or written.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_LogConfig]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_LogConfig");
                    xtw.WriteAttributeString("LogName", Reader["LogName"].ToString());
                    // LogValue is copied as text. Unlike the Value in TWMP_LogSaveConfig, the
                    // restore does not parse it.
                    xtw.WriteAttributeString("LogValue", Reader["LogValue"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        /// <summary>
        /// 在线录影器表-日志配置表
        /// </summary>
        public void BackupLogSaveConfig(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each row is a Name/Value pair. RestoreLogSaveConfig parses every Value with
            // bool.Parse, so a row can be restored only if its Value text is True or False.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_LogSaveConfig]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_LogSaveConfig");
                    xtw.WriteAttributeString("Name", Reader["Name"].ToString());
                    // An empty table writes no elements here, which leaves a container, if the
                    // caller writes one, with no children.
                    xtw.WriteAttributeString("Value", Reader["Value"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        #endregion

        #region "新闻采集配置表-配置表"
        /// <summary>
        /// 新闻采集配置表-配置表
        /// </summary>
        public void BackupNewsPickConfig(SqlConnection Connection, XmlTextWriter xtw)
        {
            // Each row configures one collection job for a news category: the source URL, the
            // regular-expression columns, default author and source, interval, last run time and
            // counters.
            SqlDataReader Reader = null;
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "SELECT * FROM [TWMP_NewsPickConfig]";
            Reader = Command.ExecuteReader();
            try
            {
                while (Reader.Read())
                {
                    //开始
                    xtw.WriteStartElement("TWMP_NewsPickConfig");
                    //ID
                    xtw.WriteAttributeString("ID", Reader["ID"].ToString());
                    //新闻分类ID
                    xtw.WriteAttributeString("NewsClassID", Reader["NewsClassID"].ToString());
                    //新闻分类的名称('记录方便查看')
                    xtw.WriteAttributeString("NewsClassName", Reader["NewsClassName"].ToString());
                    //采集的来源
                    xtw.WriteAttributeString("FromURL", Reader["FromURL"].ToString());
                    // URLPrefix and FromURL are written as plain text attributes.
                    xtw.WriteAttributeString("URLPrefix", Reader["URLPrefix"].ToString());
                    //包含此项正则表达式的连接不被采集
                    xtw.WriteAttributeString("URLListBlockRegularExpressions", Reader["URLListBlockRegularExpressions"].ToString());
                    // The regular-expression columns are plain text. XmlTextWriter escapes them as
                    // attribute values, so characters such as < and & in a pattern survive the
                    // round trip unchanged.
                    xtw.WriteAttributeString("URLRegularExpressions", Reader["URLRegularExpressions"].ToString());
                    xtw.WriteAttributeString("SubjectRegularExpressions", Reader["SubjectRegularExpressions"].ToString());
                    xtw.WriteAttributeString("BodyRegularExpressions", Reader["BodyRegularExpressions"].ToString());
                    xtw.WriteAttributeString("AuthorRegularExpressions", Reader["AuthorRegularExpressions"].ToString());
                    xtw.WriteAttributeString("PushTimeRegularExpressions", Reader["PushTimeRegularExpressions"].ToString());
                    xtw.WriteAttributeString("ProvenanceRegularExpressions", Reader["ProvenanceRegularExpressions"].ToString());
                    //采集时的默认内容作者
                    xtw.WriteAttributeString("DefaultAuthor", Reader["DefaultAuthor"].ToString());
                    //采集时的默认新闻来源
                    xtw.WriteAttributeString("DefaultProvenance", Reader["DefaultProvenance"].ToString());
                    //仅获取URL
                    xtw.WriteAttributeString("URLOnly", Reader["URLOnly"].ToString());
                    //间隔时间（小时）
                    xtw.WriteAttributeString("IntervalTime", Reader["IntervalTime"].ToString());
                    //最后一次采集时间
                    xtw.WriteAttributeString("LastPickTime", Reader["LastPickTime"].ToString());
                    //创建时间
                    xtw.WriteAttributeString("CreateTime", Reader["CreateTime"].ToString());
                    // BrowseCount is the last attribute. URLOnly is the only column here that
                    // RestoreNewsPickConfig parses as a bool.
                    xtw.WriteAttributeString("BrowseCount", Reader["BrowseCount"].ToString());
                    //结束
                    xtw.WriteEndElement();
                }
            }
            finally { Reader.Close(); }
        }
        #endregion

        #endregion

        #region "恢复"
        /// <summary>
        /// 读取版本信息
        /// </summary>
        public VersionInfo ReadVersion(XmlNodeList XmlNodeList)
        {
            // An empty list returns null rather than a VersionInfo, so the caller must handle a
            // backup that has no header.
            if (XmlNodeList.Count == 0)
            {
                return null;
            }
            Version ThisVersion = new Version("0.0.0.0");
            DateTime DataTime = DateTime.MinValue;
            string Description = "";
            string Generator = "";
            // If the list holds several header elements, each later one overwrites the fields it
            // contains. The result can therefore mix values taken from different elements.
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                //<Version>
                //<Version>1.3.0.000<Version>
                //<DataTime>2005-08-25<DataTime>
                //<Description>"模拟备份数据"<Description>
                //<Generator>"TWMP"<Generator>
                //<Version>
                XmlNode VersionNode = TWMP_Temp.SelectSingleNode("Version");
                // SelectSingleNode("Version") is relative to the outer header, so it matches the
                // inner Version child that WriteVersion wrote.
                if (VersionNode != null)
                {
                    ThisVersion = new Version(VersionNode.InnerText);
                }

                XmlNode DataTimeNode = TWMP_Temp.SelectSingleNode("DataTime");
                if (DataTimeNode != null)
                {
                    // DateTime.Parse uses the current culture, as did the DateTime.Now.ToString()
                    // call in WriteVersion. Text it cannot read throws FormatException.
                    DataTime = DateTime.Parse(DataTimeNode.InnerText);
                }

                XmlNode DescriptionNode = TWMP_Temp.SelectSingleNode("Description");
                if (DescriptionNode != null)
                {
                    // InnerText returns the unescaped description, empty if the element has no
                    // text.
                    Description = DescriptionNode.InnerText;
                }

                XmlNode GeneratorNode = TWMP_Temp.SelectSingleNode("Generator");
                if (GeneratorNode != null)
                {
                    // The generator text is returned as found and is not compared with the literal
                    // that WriteVersion writes.
                    Generator = GeneratorNode.InnerText;
                }
            }
            // The four collected values are passed to the VersionInfo constructor in this order.
            return new VersionInfo(ThisVersion, DataTime, Description, Generator);
        }

        #region "用户组及成员表 恢复"
        /// <summary>
        /// 用户表 恢复
        /// </summary>
        public void RestoreUser(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Every Restore method starts with this check. With no nodes the table is left
            // untouched, so a backup that lacks a table does not wipe it.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            // One command is reused for the whole method: first for the DELETE, then for every
            // INSERT, with its text and parameters replaced for each row.
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            // All existing rows are deleted before any row is read from the XML. No transaction is
            // used here, so if a later insert throws, the table keeps only the rows inserted
            // before it.
            Command.CommandText = "DELETE FROM [TWMP_User]";
            Command.ExecuteNonQuery();
            // Each node in the list is a container whose child nodes are the row elements, one
            // INSERT each. The child element names are not checked; only their attributes matter.
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                // Every child must be an element. Attributes is null for a text or comment node,
                // and the ID lookup below would then throw NullReferenceException.
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    // NameValueCollection keeps keys in insertion order. That order sets both the
                    // column list and the @p index of each value.
                    NameValueCollection Nvc = new NameValueCollection();
                    // ID is required: without the attribute the indexer returns null and .Value
                    // throws. IDs are inserted as stored, so TWMP_Member rows that refer to them
                    // still match after restore.
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    // Optional attributes are added only when present. An absent attribute leaves
                    // its column out of the INSERT, so the database decides that column's value.
                    if (Node.Attributes["UserName"] != null) { Nvc.Add("UserName", Node.Attributes["UserName"].Value); }
                    if (Node.Attributes["UserPassword"] != null) { Nvc.Add("UserPassword", Node.Attributes["UserPassword"].Value); }
                    // Boolean flags are converted from the "True"/"False" text that BackupUser
                    // wrote to "1"/"0". bool.Parse ignores case and surrounding whitespace but
                    // throws FormatException on anything else, including the empty string written
                    // for a NULL.
                    if (Node.Attributes["IsDisable"] != null) { Nvc.Add("IsDisable", bool.Parse(Node.Attributes["IsDisable"].Value) ? "1" : "0"); }
                    // Dates go back as the text that was written, so the server must be able to
                    // read the date format of the culture used at backup.
                    if (Node.Attributes["RegisterTime"] != null) { Nvc.Add("RegisterTime", Node.Attributes["RegisterTime"].Value); }
                    if (Node.Attributes["LastLoginTime"] != null) { Nvc.Add("LastLoginTime", Node.Attributes["LastLoginTime"].Value); }
                    if (Node.Attributes["LastRefreshTime"] != null) { Nvc.Add("LastRefreshTime", Node.Attributes["LastRefreshTime"].Value); }
                    if (Node.Attributes["Name"] != null) { Nvc.Add("Name", Node.Attributes["Name"].Value); }
                    if (Node.Attributes["Company"] != null) { Nvc.Add("Company", Node.Attributes["Company"].Value); }
                    if (Node.Attributes["Email"] != null) { Nvc.Add("Email", Node.Attributes["Email"].Value); }
                    if (Node.Attributes["Question"] != null) { Nvc.Add("Question", Node.Attributes["Question"].Value); }
                    if (Node.Attributes["Answer"] != null) { Nvc.Add("Answer", Node.Attributes["Answer"].Value); }
                    // This builds the column list. Example: with ID, UserName and IsDisable
                    // present, the loop yields "INSERT INTO [TWMP_User] ([ID], [UserName],
                    // [IsDisable]".
                    string sql = "";
                    // Clearing the parameters is needed because the command is reused. Without it,
                    // the previous row's @p0, @p1 and so on would still be attached and would
                    // collide with the ones added for this row.
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_User] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    // sql stays empty only when no attribute was collected, which cannot happen
                    // here because ID is always added.
                    if (sql != "")
                    {
                        // The placeholders follow the same key order. Continuing the example, the
                        // statement ends as ") VALUES (@p0, @p1, @p2)", with @p0 bound to the ID
                        // text and @p2 to "1" or "0".
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            // Every value is bound as a string parameter, so the parameter handles
                            // quoting and the server converts the text to each column's type.
                            // Nvc[i] returns the single value stored under the i-th key.
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }

                    // This replaces the previous text of the shared command, so each execution
                    // runs only the INSERT built for the current row.
                    Command.CommandText = sql;
                    // Each row is its own statement. An insert that fails, for example on a
                    // duplicate ID or on text the server cannot convert, throws out of the loop
                    // and stops the remaining rows.
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 成员组表 恢复
        /// </summary>
        public void RestoreGroup(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // TWMP_Group is emptied and refilled from the child elements, with each INSERT built
            // from the present attributes in the same way as in RestoreUser.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_Group]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    // ID must be present. AllowDelete is the only flag here and goes through
                    // bool.Parse.
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    if (Node.Attributes["GroupName"] != null) { Nvc.Add("GroupName", Node.Attributes["GroupName"].Value); }
                    if (Node.Attributes["AllowDelete"] != null) { Nvc.Add("AllowDelete", bool.Parse(Node.Attributes["AllowDelete"].Value) ? "1" : "0"); }
                    if (Node.Attributes["Declaration"] != null) { Nvc.Add("Declaration", Node.Attributes["Declaration"].Value); }
                    if (Node.Attributes["CreateTime"] != null) { Nvc.Add("CreateTime", Node.Attributes["CreateTime"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            // For a node with all five attributes, the finished statement is
                            // INSERT INTO [TWMP_Group] ([ID], [GroupName], [AllowDelete],
                            // [Declaration], [CreateTime]) VALUES (@p0, @p1, @p2, @p3, @p4).
                            sql = "INSERT INTO [TWMP_Group] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    // An empty container deletes every group and inserts none, because the delete
                    // runs before the child loop.
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 成员表 恢复
        /// </summary>
        public void RestoreMember(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // The group/user links are rebuilt from the child elements. GroupID and UserID are
            // inserted as given, with no check here that the group or user exists; the database
            // alone decides whether a link to a missing row is accepted.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_Member]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    // ID is required, while GroupID and UserID are optional. A member element with
                    // only an ID produces INSERT INTO [TWMP_Member] ([ID]) VALUES (@p0).
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    if (Node.Attributes["GroupID"] != null) { Nvc.Add("GroupID", Node.Attributes["GroupID"].Value); }
                    if (Node.Attributes["UserID"] != null) { Nvc.Add("UserID", Node.Attributes["UserID"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_Member] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    // Rows are inserted in the order their elements appear under each container.
                    Command.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region "新闻相关表 恢复"
        /// <summary>
        /// 新闻分类表 恢复
        /// </summary>
        public void RestoreNewsClass(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // TWMP_Category rows are rebuilt in document order. Each child element needs both ID
            // and ParentNewsClassID.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_NewsClass]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    // ParentNewsClassID is required like ID: the element must carry it, or .Value
                    // on the null attribute throws. An empty value, produced from a NULL at
                    // backup, is still inserted as an empty string.
                    Nvc.Add("ParentNewsClassID", Node.Attributes["ParentNewsClassID"].Value);
                    if (Node.Attributes["SortIndex"] != null) { Nvc.Add("SortIndex", Node.Attributes["SortIndex"].Value); }
                    if (Node.Attributes["Name"] != null) { Nvc.Add("Name", Node.Attributes["Name"].Value); }
                    // Seven flags here go through bool.Parse, from NewWindow to AllowMultiScore;
                    // each becomes "1" or "0".
                    if (Node.Attributes["NewWindow"] != null) { Nvc.Add("NewWindow", bool.Parse(Node.Attributes["NewWindow"].Value) ? "1" : "0"); }
                    if (Node.Attributes["Approve"] != null) { Nvc.Add("Approve", bool.Parse(Node.Attributes["Approve"].Value) ? "1" : "0"); }
                    if (Node.Attributes["Declaration"] != null) { Nvc.Add("Declaration", Node.Attributes["Declaration"].Value); }
                    if (Node.Attributes["URL"] != null) { Nvc.Add("URL", Node.Attributes["URL"].Value); }
                    if (Node.Attributes["Hidden"] != null) { Nvc.Add("Hidden", bool.Parse(Node.Attributes["Hidden"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ApproveReview"] != null) { Nvc.Add("ApproveReview", bool.Parse(Node.Attributes["ApproveReview"].Value) ? "1" : "0"); }
                    if (Node.Attributes["AllowScore"] != null) { Nvc.Add("AllowScore", bool.Parse(Node.Attributes["AllowScore"].Value) ? "1" : "0"); }
                    if (Node.Attributes["AllowReview"] != null) { Nvc.Add("AllowReview", bool.Parse(Node.Attributes["AllowReview"].Value) ? "1" : "0"); }
                    if (Node.Attributes["AllowMultiScore"] != null) { Nvc.Add("AllowMultiScore", bool.Parse(Node.Attributes["AllowMultiScore"].Value) ? "1" : "0"); }
                    // Image is the last optional attribute, so for a complete element it is bound
                    // to @p13, after ID, ParentNewsClassID and the eleven attributes before it.
                    if (Node.Attributes["Image"] != null) { Nvc.Add("Image", Node.Attributes["Image"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_NewsClass] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 新闻分类访问权限表 恢复
        /// </summary>
        public void RestoreNewsClassSecurity(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Permission rows are rebuilt from the child elements. Three attributes are required,
            // and every permission flag is parsed as a bool.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_NewsClassSecurity]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    // NewsClassID and MemberID are required alongside ID; a missing one throws
                    // before any parameter is built.
                    Nvc.Add("NewsClassID", Node.Attributes["NewsClassID"].Value);
                    Nvc.Add("MemberID", Node.Attributes["MemberID"].Value);
                    // Each of the eighteen permission flags from here to DeleteOtherNews is
                    // optional and parsed with bool.Parse. With all of them present the INSERT has
                    // 21 columns, bound to @p0 through @p20.
                    if (Node.Attributes["AllSecurity"] != null) { Nvc.Add("AllSecurity", bool.Parse(Node.Attributes["AllSecurity"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ListNews"] != null) { Nvc.Add("ListNews", bool.Parse(Node.Attributes["ListNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ReadNews"] != null) { Nvc.Add("ReadNews", bool.Parse(Node.Attributes["ReadNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["CreateNews"] != null) { Nvc.Add("CreateNews", bool.Parse(Node.Attributes["CreateNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ModifyNews"] != null) { Nvc.Add("ModifyNews", bool.Parse(Node.Attributes["ModifyNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["DeleteNews"] != null) { Nvc.Add("DeleteNews", bool.Parse(Node.Attributes["DeleteNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["VerifyNews"] != null) { Nvc.Add("VerifyNews", bool.Parse(Node.Attributes["VerifyNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["SetNewsScore"] != null) { Nvc.Add("SetNewsScore", bool.Parse(Node.Attributes["SetNewsScore"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ListClass"] != null) { Nvc.Add("ListClass", bool.Parse(Node.Attributes["ListClass"].Value) ? "1" : "0"); }
                    if (Node.Attributes["CreateClass"] != null) { Nvc.Add("CreateClass", bool.Parse(Node.Attributes["CreateClass"].Value) ? "1" : "0"); }
                    if (Node.Attributes["DeleteSubClassAndNews"] != null) { Nvc.Add("DeleteSubClassAndNews", bool.Parse(Node.Attributes["DeleteSubClassAndNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["DeleteClass"] != null) { Nvc.Add("DeleteClass", bool.Parse(Node.Attributes["DeleteClass"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ReadClassSecurity"] != null) { Nvc.Add("ReadClassSecurity", bool.Parse(Node.Attributes["ReadClassSecurity"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ChangeClassSecurity"] != null) { Nvc.Add("ChangeClassSecurity", bool.Parse(Node.Attributes["ChangeClassSecurity"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ListOtherNews"] != null) { Nvc.Add("ListOtherNews", bool.Parse(Node.Attributes["ListOtherNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ReadOtherNews"] != null) { Nvc.Add("ReadOtherNews", bool.Parse(Node.Attributes["ReadOtherNews"].Value) ? "1" : "0"); }
                    if (Node.Attributes["ModifyOtherNews"] != null) { Nvc.Add("ModifyOtherNews", bool.Parse(Node.Attributes["ModifyOtherNews"].Value) ? "1" : "0"); }
                    // A flag that is absent from the element is left out of the column list, which
                    // also shifts every later flag one @p index lower.
                    if (Node.Attributes["DeleteOtherNews"] != null) { Nvc.Add("DeleteOtherNews", bool.Parse(Node.Attributes["DeleteOtherNews"].Value) ? "1" : "0"); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_NewsClassSecurity] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 新闻表 恢复
        /// </summary>
        public void RestoreNews(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // News items are rebuilt from the child elements. Attributes supply most columns, and
            // the Summary and Body child elements supply the two text columns.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_News]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();

                    //
                    // 数据清理及格式化
                    //
                    XmlNode xnSummary = Node.SelectSingleNode("Summary");
                    // Summary and Body come from child elements, as BackupNews wrote them.
                    // SelectSingleNode takes the first child with that name, and InnerText returns
                    // the unescaped text.
                    XmlNode xnBody = Node.SelectSingleNode("Body");
                    //
                    // 加入查询
                    //     
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    // NewsClassID is required like ID; every other attribute below is optional.
                    Nvc.Add("NewsClassID", Node.Attributes["NewsClassID"].Value);
                    if (Node.Attributes["NewsClassName"] != null) { Nvc.Add("NewsClassName", Node.Attributes["NewsClassName"].Value); }
                    if (Node.Attributes["Subject"] != null) { Nvc.Add("Subject", Node.Attributes["Subject"].Value); }
                    if (Node.Attributes["SubjectColor"] != null) { Nvc.Add("SubjectColor", Node.Attributes["SubjectColor"].Value); }
                    if (Node.Attributes["SubjectImage"] != null) { Nvc.Add("SubjectImage", Node.Attributes["SubjectImage"].Value); }
                    if (Node.Attributes["SubjectImageInstruction"] != null) { Nvc.Add("SubjectImageInstruction", Node.Attributes["SubjectImageInstruction"].Value); }
                    if (Node.Attributes["SubSubject"] != null) { Nvc.Add("SubSubject", Node.Attributes["SubSubject"].Value); }
                    if (Node.Attributes["EventTime"] != null) { Nvc.Add("EventTime", Node.Attributes["EventTime"].Value); }
                    if (Node.Attributes["CreateTime"] != null) { Nvc.Add("CreateTime", Node.Attributes["CreateTime"].Value); }
                    if (Node.Attributes["BrowseCount"] != null) { Nvc.Add("BrowseCount", Node.Attributes["BrowseCount"].Value); }
                    if (Node.Attributes["CreatorID"] != null) { Nvc.Add("CreatorID", Node.Attributes["CreatorID"].Value); }
                    if (Node.Attributes["Creator"] != null) { Nvc.Add("Creator", Node.Attributes["Creator"].Value); }
                    if (Node.Attributes["Provenance"] != null) { Nvc.Add("Provenance", Node.Attributes["Provenance"].Value); }
                    // Approved, IsDeleted and IsTopNews are the flags parsed here; every other
                    // attribute is copied as text.
                    if (Node.Attributes["Approved"] != null) { Nvc.Add("Approved", bool.Parse(Node.Attributes["Approved"].Value) ? "1" : "0"); }
                    if (Node.Attributes["IsDeleted"] != null) { Nvc.Add("IsDeleted", bool.Parse(Node.Attributes["IsDeleted"].Value) ? "1" : "0"); }
                    if (Node.Attributes["URL"] != null) { Nvc.Add("URL", Node.Attributes["URL"].Value); }
                    if (Node.Attributes["IsTopNews"] != null) { Nvc.Add("IsTopNews", bool.Parse(Node.Attributes["IsTopNews"].Value) ? "1" : "0"); }
                    // DependentNews is copied as text, not parsed; an empty string from a NULL at
                    // backup is inserted as an empty string.
                    if (Node.Attributes["DependentNews"] != null) { Nvc.Add("DependentNews", Node.Attributes["DependentNews"].Value); }
                    if (Node.Attributes["Author"] != null) { Nvc.Add("Author", Node.Attributes["Author"].Value); }
                    if (Node.Attributes["Score"] != null) { Nvc.Add("Score", Node.Attributes["Score"].Value); }
                    // Summary and Body are added after every attribute. With all 21 attributes
                    // present they become @p21 and @p22, and each missing attribute shifts them
                    // one index lower.
                    if (xnSummary != null) { Nvc.Add("Summary", xnSummary.InnerText); }
                    // An element that lacks a Body child simply leaves the Body column out of the
                    // INSERT.
                    if (xnBody != null) { Nvc.Add("Body", xnBody.InnerText); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_News] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 新闻评分表 恢复
        /// </summary>
        public void RestoreNewsScore(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Scores are rebuilt from the child elements; only ID is required.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_NewsScore]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    // None of the score columns is parsed. NewsID, UserID, NewsClassID and
                    // CreateTime all go to the server as strings.
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    if (Node.Attributes["NewsID"] != null) { Nvc.Add("NewsID", Node.Attributes["NewsID"].Value); }
                    if (Node.Attributes["UserID"] != null) { Nvc.Add("UserID", Node.Attributes["UserID"].Value); }
                    if (Node.Attributes["NewsClassID"] != null) { Nvc.Add("NewsClassID", Node.Attributes["NewsClassID"].Value); }
                    if (Node.Attributes["CreateTime"] != null) { Nvc.Add("CreateTime", Node.Attributes["CreateTime"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_NewsScore] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 新闻评论表 恢复
        /// </summary>
        public void RestoreNewsReview(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Comments are rebuilt from the child elements, with the comment text read from a Body
            // child element rather than an attribute.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_NewsReview]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    // The Body lookup that follows reads the child element written by
                    // BackupNewsReview.
                    NameValueCollection Nvc = new NameValueCollection();

                    //
                    // 数据清理及格式化
                    //
                    XmlNode xnBody = Node.SelectSingleNode("Body");
                    //
                    // 加入查询
                    // 
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    // Apart from ID, every attribute is optional; CreatorID keeps the value that
                    // was backed up, including 0.
                    if (Node.Attributes["NewsID"] != null) { Nvc.Add("NewsID", Node.Attributes["NewsID"].Value); }
                    if (Node.Attributes["NewsClassID"] != null) { Nvc.Add("NewsClassID", Node.Attributes["NewsClassID"].Value); }
                    if (Node.Attributes["CreatorIP"] != null) { Nvc.Add("CreatorIP", Node.Attributes["CreatorIP"].Value); }
                    if (Node.Attributes["CreatorID"] != null) { Nvc.Add("CreatorID", Node.Attributes["CreatorID"].Value); }
                    if (Node.Attributes["Creator"] != null) { Nvc.Add("Creator", Node.Attributes["Creator"].Value); }
                    if (Node.Attributes["CreateTime"] != null) { Nvc.Add("CreateTime", Node.Attributes["CreateTime"].Value); }
                    // Approved is the only flag parsed in this method.
                    if (Node.Attributes["Approved"] != null) { Nvc.Add("Approved", bool.Parse(Node.Attributes["Approved"].Value) ? "1" : "0"); }
                    // Body is added last, so in a complete element it is bound to @p8, after the
                    // eight attributes.
                    if (xnBody != null) { Nvc.Add("Body", xnBody.InnerText); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_NewsReview] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 关键词表 恢复
        /// </summary>
        public void RestoreNewsKey(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Keywords are rebuilt from the child elements: ID is required, and KeyName, KeyUrl
            // and Declaration are optional text.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_NewsKey]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    // ID is read before the optional text attributes, so it is always @p0.
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    if (Node.Attributes["KeyName"] != null) { Nvc.Add("KeyName", Node.Attributes["KeyName"].Value); }
                    if (Node.Attributes["KeyUrl"] != null) { Nvc.Add("KeyUrl", Node.Attributes["KeyUrl"].Value); }
                    if (Node.Attributes["Declaration"] != null) { Nvc.Add("Declaration", Node.Attributes["Declaration"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_NewsKey] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region "系统基本参数表 恢复"
        /// <summary>
        /// 系统基本参数表 恢复
        /// </summary>
        public void RestoreSystemConfig(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Settings are rebuilt as name/value pairs. Unlike most restores, no attribute is
            // required here.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_SystemConfig]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    // Both attributes are optional. An element with neither leaves Nvc empty, sql
                    // stays empty, and the command is executed with empty text, which SqlCommand
                    // rejects with InvalidOperationException.
                    if (Node.Attributes["Name"] != null) { Nvc.Add("Name", Node.Attributes["Name"].Value); }
                    // Value is inserted as the text that was backed up, without parsing.
                    if (Node.Attributes["Value"] != null) { Nvc.Add("Value", Node.Attributes["Value"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_SystemConfig] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    // This guard only skips building the VALUES part; ExecuteNonQuery below still
                    // runs.
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region "上传文件备份表 恢复"
        /// <summary>
        /// 上传文件备份表-文件分类表 恢复
        /// </summary>
        public void RestoreUploadFileClass(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Upload folders are rebuilt from the child elements; only ID is required.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_UploadFileClass]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    // ParentID and OwnerID are inserted as given, so the folder tree keeps the
                    // same links as long as the IDs are restored unchanged.
                    if (Node.Attributes["ParentID"] != null) { Nvc.Add("ParentID", Node.Attributes["ParentID"].Value); }
                    if (Node.Attributes["OwnerID"] != null) { Nvc.Add("OwnerID", Node.Attributes["OwnerID"].Value); }
                    if (Node.Attributes["Name"] != null) { Nvc.Add("Name", Node.Attributes["Name"].Value); }
                    if (Node.Attributes["CreateTime"] != null) { Nvc.Add("CreateTime", Node.Attributes["CreateTime"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_UploadFileClass] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 上传文件备份表-文件 恢复
        /// </summary>
        public void RestoreUploadFile(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // File records are rebuilt from the child elements; only ID is required. No file on
            // disk is touched.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_UploadFile]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    // ClassID links each file to a folder restored by RestoreUploadFileClass, by
                    // the same ID text.
                    if (Node.Attributes["ClassID"] != null) { Nvc.Add("ClassID", Node.Attributes["ClassID"].Value); }
                    if (Node.Attributes["OwnerID"] != null) { Nvc.Add("OwnerID", Node.Attributes["OwnerID"].Value); }
                    if (Node.Attributes["Name"] != null) { Nvc.Add("Name", Node.Attributes["Name"].Value); }
                    if (Node.Attributes["Extension"] != null) { Nvc.Add("Extension", Node.Attributes["Extension"].Value); }
                    if (Node.Attributes["SavePath"] != null) { Nvc.Add("SavePath", Node.Attributes["SavePath"].Value); }
                    // Length goes back as the text that was written and is converted by the
                    // server.
                    if (Node.Attributes["Length"] != null) { Nvc.Add("Length", Node.Attributes["Length"].Value); }
                    if (Node.Attributes["CreateTime"] != null) { Nvc.Add("CreateTime", Node.Attributes["CreateTime"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_UploadFile] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region "在线录影器表备份 恢复"
        /// <summary>
        /// 在线录影器表-监视记录表 恢复
        /// </summary>
        public void RestoreLog(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Log entries are rebuilt from the child elements; only ID is required.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_Log]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    if (Node.Attributes["UserID"] != null) { Nvc.Add("UserID", Node.Attributes["UserID"].Value); }
                    if (Node.Attributes["UserName"] != null) { Nvc.Add("UserName", Node.Attributes["UserName"].Value); }
                    // Time is passed as the text written at backup, in the culture format used
                    // then.
                    if (Node.Attributes["Time"] != null) { Nvc.Add("Time", Node.Attributes["Time"].Value); }
                    if (Node.Attributes["LogType"] != null) { Nvc.Add("LogType", Node.Attributes["LogType"].Value); }
                    if (Node.Attributes["Log"] != null) { Nvc.Add("Log", Node.Attributes["Log"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_Log] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 在线录影器表-系统默认参数表 恢复
        /// </summary>
        public void RestoreLogConfig(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // LogName/LogValue pairs are rebuilt with no required attribute. An element with
            // neither attribute yields an empty command text, as in RestoreSystemConfig.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_LogConfig]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    if (Node.Attributes["LogName"] != null) { Nvc.Add("LogName", Node.Attributes["LogName"].Value); }
                    // LogValue is copied as text; it is not parsed.
                    if (Node.Attributes["LogValue"] != null) { Nvc.Add("LogValue", Node.Attributes["LogValue"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_LogConfig] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        /// <summary>
        /// 在线录影器表-日志配置表 恢复
        /// </summary>
        public void RestoreLogSaveConfig(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // Name/Value pairs are rebuilt with no required attribute, but every Value present
            // must parse as a bool.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_LogSaveConfig]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();
                    if (Node.Attributes["Name"] != null) { Nvc.Add("Name", Node.Attributes["Name"].Value); }
                    // Unlike RestoreSystemConfig, every Value is parsed as a bool and stored as
                    // "1" or "0". A setting whose text is anything but True or False throws
                    // FormatException and stops the restore after the table has already been
                    // emptied.
                    if (Node.Attributes["Value"] != null) { Nvc.Add("Value", bool.Parse(Node.Attributes["Value"].Value) ? "1" : "0"); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_LogSaveConfig] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        #endregion

        #region "新闻采集配置表 恢复"
        /// <summary>
        /// 新闻采集配置表-配置表 恢复
        /// </summary>
        public void RestoreNewsPickConfig(SqlConnection Connection, XmlNodeList XmlNodeList)
        {
            // News collection settings are rebuilt from the child elements. ID and NewsClassID are
            // required.
            if (XmlNodeList.Count == 0)
            {
                return;
            }
            SqlCommand Command = new SqlCommand();
            Command.Connection = Connection;
            Command.CommandText = "DELETE FROM [TWMP_NewsPickConfig]";
            Command.ExecuteNonQuery();
            foreach (XmlNode TWMP_Temp in XmlNodeList)
            {
                foreach (XmlNode Node in TWMP_Temp.ChildNodes)
                {
                    NameValueCollection Nvc = new NameValueCollection();

                    //
                    // 加入查询
                    // 
                    Nvc.Add("ID", Node.Attributes["ID"].Value);
                    // NewsClassID must be present like ID; NewsClassName beside it is optional
                    // text.
                    Nvc.Add("NewsClassID", Node.Attributes["NewsClassID"].Value);
                    if (Node.Attributes["NewsClassName"] != null) { Nvc.Add("NewsClassName", Node.Attributes["NewsClassName"].Value); }
                    if (Node.Attributes["FromURL"] != null) { Nvc.Add("FromURL", Node.Attributes["FromURL"].Value); }
                    if (Node.Attributes["URLPrefix"] != null) { Nvc.Add("URLPrefix", Node.Attributes["URLPrefix"].Value); }
                    // The regular-expression attributes are inserted as their unescaped text, so
                    // patterns keep characters such as < and & exactly as they were read.
                    if (Node.Attributes["URLListBlockRegularExpressions"] != null) { Nvc.Add("URLListBlockRegularExpressions", Node.Attributes["URLListBlockRegularExpressions"].Value); }
                    if (Node.Attributes["URLRegularExpressions"] != null) { Nvc.Add("URLRegularExpressions", Node.Attributes["URLRegularExpressions"].Value); }
                    if (Node.Attributes["SubjectRegularExpressions"] != null) { Nvc.Add("SubjectRegularExpressions", Node.Attributes["SubjectRegularExpressions"].Value); }
                    if (Node.Attributes["BodyRegularExpressions"] != null) { Nvc.Add("BodyRegularExpressions", Node.Attributes["BodyRegularExpressions"].Value); }
                    if (Node.Attributes["AuthorRegularExpressions"] != null) { Nvc.Add("AuthorRegularExpressions", Node.Attributes["AuthorRegularExpressions"].Value); }
                    if (Node.Attributes["PushTimeRegularExpressions"] != null) { Nvc.Add("PushTimeRegularExpressions", Node.Attributes["PushTimeRegularExpressions"].Value); }
                    if (Node.Attributes["ProvenanceRegularExpressions"] != null) { Nvc.Add("ProvenanceRegularExpressions", Node.Attributes["ProvenanceRegularExpressions"].Value); }
                    if (Node.Attributes["DefaultAuthor"] != null) { Nvc.Add("DefaultAuthor", Node.Attributes["DefaultAuthor"].Value); }
                    if (Node.Attributes["DefaultProvenance"] != null) { Nvc.Add("DefaultProvenance", Node.Attributes["DefaultProvenance"].Value); }
                    // URLOnly is the only flag parsed in this method.
                    if (Node.Attributes["URLOnly"] != null) { Nvc.Add("URLOnly", bool.Parse(Node.Attributes["URLOnly"].Value) ? "1" : "0"); }
                    // IntervalTime and LastPickTime are copied as text; no interval or date is
                    // checked here.
                    if (Node.Attributes["IntervalTime"] != null) { Nvc.Add("IntervalTime", Node.Attributes["IntervalTime"].Value); }
                    if (Node.Attributes["LastPickTime"] != null) { Nvc.Add("LastPickTime", Node.Attributes["LastPickTime"].Value); }
                    if (Node.Attributes["CreateTime"] != null) { Nvc.Add("CreateTime", Node.Attributes["CreateTime"].Value); }
                    // BrowseCount is the last attribute. With every attribute present, the INSERT
                    // has 19 columns bound to @p0 through @p18.
                    if (Node.Attributes["BrowseCount"] != null) { Nvc.Add("BrowseCount", Node.Attributes["BrowseCount"].Value); }
                    string sql = "";
                    Command.Parameters.Clear();
                    for (int i = 0; i < Nvc.Count; i++)
                    {
                        if (i == 0)
                        {
                            sql = "INSERT INTO [TWMP_NewsPickConfig] ([" + Nvc.GetKey(i) + "]";
                        }
                        else
                        {
                            sql += ", [" + Nvc.GetKey(i) + "]";
                        }
                    }
                    if (sql != "")
                    {
                        sql += ") VALUES (";
                        for (int i = 0; i < Nvc.Count; i++)
                        {
                            if (i == 0)
                            {
                                sql += "@p" + i;
                            }
                            else
                            {
                                sql += ", @p" + i;
                            }
                            Command.Parameters.AddWithValue("@p" + i, Nvc[i]);
                        }
                        sql += ")";
                    }
                    Command.CommandText = sql;
                    Command.ExecuteNonQuery();
                }
            }
        }
        #endregion
        #endregion
    }
}
