namespace Quabevo.Module.Bill.Base
{
    /// <summary>
    /// 带货品明细的单据编辑视图模型
    /// </summary>
    public interface IBillDetailViewModelWithProd
    {
    }
}
