/*
 * Declares mixed settings: the database GUID, the order-day count, the stock check setting, and
 * whether wholesale product prices are saved by hand.
 */
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    public interface IMixParamService
    {
        string GetDbGuid();
        #region BillDate
        long GetOrderDay();
        void SetOrderDay(long days);
        #endregion

        #region 出入库检查设置
        CheckWarehouseSetting GetCheckWareSetting();

        void SaveCheckWareSetting(CheckWarehouseSetting setting);
        #endregion
        #region 批发商品价格手动保存
        bool IsProdPriceManualUpdate();
        void SetProdPriceManualUpdate(bool isManual);
        #endregion
    }
}
