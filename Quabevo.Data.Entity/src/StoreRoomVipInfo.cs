namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 小仓库会员信息
    /// </summary>
    public class StoreRoomVipInfo : VipSimpleInfo
    {
    }
}
