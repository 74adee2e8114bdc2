/*
 * Manages inquiry bills in BILL_Inquire together with the number of non-deleted quotes in
 * BILL_QUOTE that reference each bill, held in SubordinateInfosCount. The unpaged view joins
 * product rows and folds them by Id, while the paged view returns bills without products.
 * Single-bill getters fill the quote count with a second query. Other methods read today's bill
 * number sequence, count bills that have no quote, and list bills deleted locally that still await
 * deletion on the Quabevo side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using System.Data;

namespace Quabevo.Data.Repository
{
    public class InquireRepository : Respository<InquireBillInfo>, IInquireRepository
    {
        public InquireRepository()
        {
        }

        /// <summary>
        /// 获取该年月日下的最大单号
        /// </summary>
        /// <returns></returns>
        public long? GetMaxCount()
        {
            string YearMonthDay = DateTime.Now.ToString("yyyyMMdd");

            var sqlString = SQLBuilder.GetMaxCountSQL("BILL_Inquire", "BILLNO");

            // Unlike the contract version, a null scalar is returned as null rather than 0.
            return (long?)this.GetDataByScalar<Int64>(sqlString, new { curDate = YearMonthDay });
        }

        public IEnumerable<InquireBillInfo> GetViewList()
        {
            // The comma join with product conditions acts as an inner join, so bills with no
            // non-deleted ProdInfoOfInquire row are absent from the result.
            var list = base.GetList(@"
            SELECT   t3.*, p.[ProdCustomNo] ProdCustomNo , p.[ProdName] ProdName from
            (select *,(select count(*) from [BILL_QUOTE] t2 where t1.[BillNo]=t2.[FK_INQUIRE_BILL_NO] and t2.[IsDeleted]=0) as SubordinateInfosCount
                from BILL_Inquire t1 WHERE t1.[isdeleted] = 0) t3, 
            bill_prod_info p where p.[prod_type] = 'ProdInfoOfInquire' AND p.[fk_bill_no] = t3.[billno] AND p.[isdeleted] = 0").ToList();
            Dictionary<long, InquireBillInfo> dicCollection = new Dictionary<long, InquireBillInfo>();

            foreach (var item in list)
            {
                // Null rows and rows with Id 0 or below are skipped.
                if (item != null && item.Id > 0)
                {
                    if (!dicCollection.ContainsKey(item.Id))
                    {
                        dicCollection.Add(item.Id, item);
                    }
                    if (dicCollection[item.Id].ProdInfos == null)
                    {
                        dicCollection[item.Id].ProdInfos = new List<ProdInfoOfInquire>();
                    }
                    dicCollection[item.Id].ProdInfos.Add(new ProdInfoOfInquire()
                    {
                        ProdName = item.ProdName,
                        ProdCustomNo = item.ProdCustomNo
                    });
                }
            }
            // The result is sorted by InquireDate ascending.
            return dicCollection.Values.OrderBy(bill => bill.InquireDate).ToList();
        }

        public IEnumerable<InquireBillInfo> GetViewList(int page, int resultsPerPage)
        {
            string sqlString = @"select *,(select count(*) from [BILL_QUOTE] t2 where t1.[BillNo]=t2.[FK_INQUIRE_BILL_NO] and t2.[IsDeleted]=0) as SubordinateInfosCount from BILL_Inquire t1 WHERE t1.[isdeleted] = 0 order by t1.BillNo desc";

            // A negative page turns off paging and returns every bill. Example: page 1 with 10 per
            // page appends LIMIT 10, 10.
            if (page >= 0)
            {
                sqlString = string.Format("{0} LIMIT {1}, {2} ", sqlString, page * resultsPerPage, resultsPerPage);
            }

            return base.GetList(sqlString).ToList();
        }

        public IEnumerable<InquireBillInfo> GetList()
        {
            // Plain rows: SubordinateInfosCount and ProdInfos are not filled here.
            return base.GetList("select * from BILL_Inquire where IsDeleted=0");
        }

        public InquireBillInfo GetInquireBillInfo(long id)
        {
            var model = base.GetList("select * from BILL_Inquire where IsDeleted=0 and ID=@ID", new { ID = id }).FirstOrDefault();
            if (model != null)
            {
                this.RefreshQuoteCount(model);
            }
            return model;
        }

        public void RefreshQuoteCount(InquireBillInfo billInfo)
        {
            // A null scalar becomes 0. Convert.ToInt32 throws OverflowException above
            // int.MaxValue.
            billInfo.SubordinateInfosCount = Convert.ToInt32(base.GetDataByScalar<Int64>(@"select count(*) from [BILL_QUOTE] where [FK_INQUIRE_BILL_NO]=@BillNo and [IsDeleted]=0", new { BillNo = billInfo.BillNo }).GetValueOrDefault());
        }

        public InquireBillInfo GetInquireBillInfo(string billNo)
        {
            var model = base.GetList("select * from BILL_Inquire where IsDeleted=0 and BillNo=@BillNo", new { BillNo = billNo }).FirstOrDefault();
            if (model != null)
            {
                this.RefreshQuoteCount(model);
            }
            return model;
        }

        public object InsertInquireBillInfo(InquireBillInfo inquireBillInfo)
        {
            if (inquireBillInfo.SuperiorInfo != null)
            {
                // Copies the superior bill's number into the foreign key before insert. Without a
                // SuperiorInfo, the existing key value is kept.
                inquireBillInfo.FK_PURCHASE_REQUISITION_BILL_NO = inquireBillInfo.SuperiorInfo.BillNo;
            }
            return this.Add(inquireBillInfo);
        }

        public void UpdateInquireBillInfo(InquireBillInfo billInfo)
        {
            this.Modify(billInfo);
        }

        public void DeleteInquireBillInfo(InquireBillInfo billInfo)
        {
            // Goes through the base Remove rather than setting IsDeleted.
            this.Remove(billInfo);
        }

        public Int64 GetNoQuoteCount()
        {
            Int64 QuoteBillCountWithNoNull = base.GetDataByScalar<Int64>(@"select count(Distinct FK_INQUIRE_BILL_NO) from BILL_QUOTE where [isdeleted] = 0 and [FK_INQUIRE_BILL_NO] is not null").GetValueOrDefault();
            // Subtracts bills referenced by non-deleted quotes from the base row count. Example:
            // 10 bills, 4 of them quoted, gives 6.
            return (this.GetRowCount(false) - QuoteBillCountWithNoNull);
        }

        public IEnumerable<InquireBillInfo> GetQuabevoNeedDelList(long quabevoUserId)
        {
            // Selects bills deleted locally but not yet marked deleted on the Quabevo side, that
            // have a nonzero QuabevoBillId and belong to the given user.
            return GetList("select * from BILL_Inquire where IsDeleted=1 and IsQuabevoDeleted=0 and QuabevoBillId!=0 and QuabevoUserId=@quabevoUserId", new { quabevoUserId = quabevoUserId });
        }
    }
}
