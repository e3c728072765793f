using System;
using Alrolix.Website.News;

namespace Alrolix.Website.WebControls.Designer
{
    /// <summary>
    /// 设计时使用的相关新闻模板解析器，带有一条示例相关新闻。
    /// </summary>
    public class ResolverDependentNewsInfo : Alrolix.Website.Pages.ResolverDependentNewsInfo
    {
        /// <summary>
        /// 设计时显示的示例相关新闻。
        /// </summary>
        public static readonly DependentNewsAssembly.DependentNewsInfo dependentNewsInfo = new DependentNewsAssembly.DependentNewsInfo(Guid.NewGuid(), "这里显示相关新闻的标题", DateTime.Now);
    }
}
