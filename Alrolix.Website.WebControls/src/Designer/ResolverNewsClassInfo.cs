using System;
using Alrolix.Website.News;

namespace Alrolix.Website.WebControls.Designer
{
    /// <summary>
    /// 设计时使用的新闻分类模板解析器，带有一个示例分类。
    /// </summary>
    public class ResolverNewsClassInfo : Alrolix.Website.Pages.ResolverNewsClassInfo
    {
        /// <summary>
        /// 设计时显示的示例新闻分类。
        /// </summary>
        public static readonly NewsClassInfo newsClassInfoList = new NewsClassInfo(Guid.NewGuid(), Guid.Empty, "新闻分类名称", 0, "", false, true, false, "这里显示新闻分类的声明。", true, false, false, true, "");
    }
}
