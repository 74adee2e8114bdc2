using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 我司信息仓储类
    /// </summary>
    public interface IOurInfoRepository
    {
        /// <summary>
        /// 获取我司信息
        /// </summary>
        /// <returns></returns>
        OurInfo GetOurInfo();


        /// <summary>
        /// 更新我司信息
        /// </summary>
        /// <param name="info"></param>
        void UpdateOurInfo(OurInfo info);

        /// <summary>
        /// 公司信息表记录条数
        /// </summary>
        /// <returns>返回类型long</returns>
        long? GetMaxCount();

        /// <summary>
        ///  插入公司信息
        /// </summary>
        /// <param name="_ourInfo">数据实体</param>
        object InsertOurInfo(OurInfo _ourInfo);

        /// <summary>
        /// 获取记录条数
        /// </summary>
        /// <param name="IsincludeDeleted">程序是否包含删除记录</param>
        /// <returns></returns>
        int GetRowCount(bool IsincludeDeleted = false);
    }
}
