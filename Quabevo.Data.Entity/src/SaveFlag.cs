namespace Quabevo.Data.Entity
{
    /// <summary>
    /// SuppSubscriptionInfo.SaveFlag 的取值：1 来自服务，2 本地新增或修改，3 待删除
    /// </summary>
    public enum SaveFlag
    {
        Saved = 1,
        AddOrEdit = 2,
        Del = 3,
    }
}
