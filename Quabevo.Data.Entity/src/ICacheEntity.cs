namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 标记可放入缓存的实体（数据服务的Cache&lt;T&gt;、ICacheService&lt;T&gt;只接受这些类型）
    /// </summary>
    public interface ICacheEntity
    {
    }
}
