using System;
using Alrolix.Website.User;

namespace Alrolix.Website.WebControls.Designer
{
    /// <summary>
    /// 设计时使用的用户模板解析器，带有一个示例用户。
    /// </summary>
    public class ResolverUserInfo : Alrolix.Website.Pages.ResolverUserInfo
    {
        /// <summary>
        /// 设计时显示的示例用户。
        /// </summary>
        public static readonly UserInfo userInfoList = new UserInfo(Guid.NewGuid(), "UserName", "", false, DateTime.Now, DateTime.Now, DateTime.Now, "用户姓名", "公司名称", "user@example.com", "密码提示问题", "");
    }
}
