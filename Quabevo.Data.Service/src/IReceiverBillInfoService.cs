/*
 * Declares the receiver-bill contract over ICommonHandler for ReceiverBillInfo. It covers light
 * bill info by bill number, a listing, product rows per bill, a generic column query, an amount
 * string, a row count, main-info updates and saving.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    public interface IReceiverBillInfoService : Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.ReceiverBillInfo>
    {
        List<LightBillInfo> GetLightBillInfo(string BillNO);
        IEnumerable<ReceiverBillInfo> GetViewList(bool ispage = false, int page = 0, int resultsPerPage = 1000);
        List<ProdInfoOfReceiverBillInfo> GetProdInfoOfReceivers(string billNo);
        /// <summary>
        /// Same constraint and defaults as the payment and returned-bill column queries.
        /// </summary>
        IEnumerable<T> GetListByCondition<T>(string columnName, object value, bool isEqual = false, bool removeDelete = true) where T : class, Quabevo.Core.Common.Helpers.IEntity;
        string ReceiverAmount(bool hasDemoDate);
        int GetRowUserDataCount();
        void UpdateReceiverBillMainInfo(ReceiverBillInfo receiverBill);
        long GetMaxCount();
        void Save(ReceiverBillInfo currentInfo);
    }
}
