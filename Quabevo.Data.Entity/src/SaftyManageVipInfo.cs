namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 安全库存会员信息
    /// </summary>
    public class SaftyManageVipInfo : VipSimpleInfo
    {
    }
}
