using System;
using System.Drawing;
using Alrolix.Website.News;

namespace Alrolix.Website.WebControls.Designer
{
    /// <summary>
    /// 设计时使用的新闻模板解析器，带有一条示例新闻。
    /// </summary>
    public class ResolverNewsInfo : Alrolix.Website.Pages.ResolverNewsInfo
    {
        /// <summary>
        /// 设计时显示的示例新闻。
        /// </summary>
        public static readonly NewsInfo newsInfoList = new NewsInfo(Guid.NewGuid(), Guid.NewGuid(), "新闻分类名称", "这里显示新闻的标题", Color.Empty, "", "这里显示标题图片的说明", "这里显示新闻的副标题", "这里显示新闻的摘要。", "这里显示新闻的正文。", DateTime.Now, DateTime.Now, 0, Guid.NewGuid(), "创建人", "作者", "来源", true, false, "", new DependentNewsAssembly(), false, 0);
    }
}
