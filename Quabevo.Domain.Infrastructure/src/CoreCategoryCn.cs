using System.Collections.Generic;

namespace Quabevo.Domain.Infrastructure
{
    /// <summary>
    /// 核心品类（系统数据 Sys_CoreCategoryCn 中的一条）
    /// </summary>
    public class CoreCategoryCn : NotifyEntity
    {
        /// <summary>
        /// 品类编码
        /// </summary>
        public virtual long CatCode { get; set; }

        /// <summary>
        /// 品类级别
        /// </summary>
        public virtual int CatLevel { get; set; }

        /// <summary>
        /// 中文名
        /// </summary>
        public virtual string CatNameCn { get; set; }

        /// <summary>
        /// 下一级品类
        /// </summary>
        public virtual IList<CoreCategoryCn> Children { get; set; }
    }
}
