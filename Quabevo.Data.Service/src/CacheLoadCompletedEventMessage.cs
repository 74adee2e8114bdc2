using System;

namespace Quabevo.Data.Service
{
  /// <summary>
    /// 缓存加载完毕事件消息
    /// </summary>
    public class CacheLoadCompletedEventMessage
    {
        /// <summary>
        /// 初始化缓存加载完毕事件消息类的新实例
        /// </summary>
        /// <param name="type">缓存的类型</param>
        public CacheLoadCompletedEventMessage(Type type)
        {
            // Lets subscribers tell which entity cache has finished loading.
            Type = type;
        }

        /// <summary>
        /// 获取缓存的类型
        /// </summary>
        public Type Type { get; private set; }
    }
}
