using System;
using Quabevo.Core.Common.Helpers;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// Base for stored records; Id, AddedTime and UpdatedTime go into JSON, while IsDeleted and
    /// IsCopy stay on the client.
    /// </summary>
    public abstract class Entity : IEntity
    {
        /// <summary>
        /// 记录数据库标识
        /// </summary>
        [JsonProperty("id")]
        public virtual long Id { get; set; }

        /// <summary>
        ///记录删除状态 , true=已删除 , fales=未删除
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

        /// <summary>
        /// 标记是否复制
        /// </summary>
        public virtual bool IsCopy { get; set; }

        /// <summary>
        /// CreateCopy
        /// </summary>
        /// <returns></returns>
        public virtual object Copy()
        {
            // Shallow copy: reference members such as strings and lists stay shared with the
            // source.
            return MemberwiseClone();
        }

        protected Entity() { }
    }
}
