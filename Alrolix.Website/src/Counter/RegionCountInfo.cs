using System;

namespace Alrolix.Website.Counter {
    /// <summary>
    /// 地区访问统计
    /// </summary>
    public class RegionCountInfo {
        /// <summary>
        /// 统计ID
        /// </summary>
        public int CounterId = 0;
        /// <summary>
        /// 访问者所在地区名称
        /// </summary>
        public string Region = "";
        /// <summary>
        /// 统计时间
        /// </summary>
        public DateTime CreateTime;
        /// <summary>
        /// 该地区的访问人数
        /// </summary>
        public int RegionCount = 0;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="CounterId">统计ID</param>
        /// <param name="Region">访问者所在地区名称</param>
        /// <param name="CreateTime">统计时间</param>
        /// <param name="RegionCount">该地区的访问人数</param>
        public RegionCountInfo(int CounterId, string Region, DateTime CreateTime, int RegionCount) {
            this.CounterId = CounterId;
            this.Region = Region;
            this.CreateTime = CreateTime;
            this.RegionCount = RegionCount;
        }
    }
}
