/*
 * Declares the returned-bill contract over ICommonHandler for ReturnedBillInfo, a type from the
 * Entity.Returned namespace. It covers light bill info, a listing with a default page size of
 * 1000, product rows per bill, a generic column query, a row count and saving.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Returned;

namespace Quabevo.Data.Service
{
    public interface IReturnedBillInfoService : Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.Returned.ReturnedBillInfo>
    {
        List<LightBillInfo> GetLightBillInfo(string billNO);
        IEnumerable<ReturnedBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        List<ProdInfoOfReturnedBillInfo> GetProdInfoOfReturnedBills(string billNo);
        IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, Quabevo.Core.Common.Helpers.IEntity;
        int GetRowUserDataCount();
        long GetMaxCount();
        void Save(ReturnedBillInfo currentInfo);
    }
}
