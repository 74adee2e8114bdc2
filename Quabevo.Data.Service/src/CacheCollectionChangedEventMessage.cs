using System;

namespace Quabevo.Data.Service
{
    /// <summary>
    /// 缓存集合发生变化事件消息
    /// </summary>
    public class CacheCollectionChangedEventMessage
    {
        /// <summary>
        /// 初始化缓存集合发生变化事件消息类的新实例
        /// </summary>
        /// <param name="type">缓存的类型</param>
        public CacheCollectionChangedEventMessage(Type type)
        {
            // Subscribers filter on this type to learn which entity cache changed.
            Type = type;
        }

        /// <summary>
        /// 获取缓存的类型
        /// </summary>
        public Type Type { get; private set; }
    }
}
