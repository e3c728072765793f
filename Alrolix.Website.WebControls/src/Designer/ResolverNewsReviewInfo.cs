using System;
using System.Net;
using Alrolix.Website.News;

namespace Alrolix.Website.WebControls.Designer
{
    /// <summary>
    /// 设计时使用的新闻评论模板解析器，带有一条示例评论。
    /// </summary>
    public class ResolverNewsReviewInfo : Alrolix.Website.Pages.ResolverNewsReviewInfo
    {
        /// <summary>
        /// 设计时显示的示例新闻评论。
        /// </summary>
        public static readonly NewsReviewInfo newsReviewInfo = new NewsReviewInfo(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), "这里显示评论的正文。", IPAddress.Loopback, Guid.Empty, "评论人", DateTime.Now, true);
    }
}
