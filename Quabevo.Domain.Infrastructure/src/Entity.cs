using System;
using Newtonsoft.Json;

namespace Quabevo.Domain.Infrastructure
{
    /// <summary>
    /// Base for records stored through NHibernate; members are virtual so sessions can proxy them.
    /// Id, AddedTime and UpdatedTime go into JSON, IsDeleted marks a soft-deleted row.
    /// </summary>
    public abstract class Entity
    {
        /// <summary>
        /// 记录数据库标识
        /// </summary>
        [JsonProperty("id")]
        public virtual long Id { get; set; }

        /// <summary>
        ///记录删除状态 , true=已删除 , false=未删除
        /// </summary>
        public virtual bool IsDeleted { get; set; }

        /// <summary>
        ///记录添加时间
        /// </summary>
        [JsonProperty("addedTime")]
        public virtual DateTime AddedTime { get; set; }

        /// <summary>
        ///记录最后更新时间
        /// </summary>
        [JsonProperty("updatedTime")]
        public virtual DateTime UpdatedTime { get; set; }
    }
}
