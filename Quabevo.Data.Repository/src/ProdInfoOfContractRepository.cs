/*
 * Handles contract product lines stored in the shared BILL_PROD_INFO table, joined by Id to the
 * discount and reference price columns of BILL_PROD_INFO_OF_CONTRACT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public class ProdInfoOfContractRepository : Respository<ProdInfoOfContract>,IProdInfoOfContractRepository
    {  
        public List<ProdInfoOfContract> GetProdInfoOfContract(string BillNo)
        {
            // Because of the left join, products without an extension row get default discount
            // fields. Only the bill number is filtered, not PROD_TYPE.
            return GetList("select t.*,b.[DiscountRate],b.[IsDiscount],b.[ReferencePrice] from BILL_PROD_INFO t left join BILL_PROD_INFO_OF_CONTRACT b on t.[ID]=b.[ID] where t.FK_BILL_NO=@BillNo and t.IsDeleted=0  ", new { BillNo = BillNo }).ToList();
        }

        public Object InsertProdInfoOfContract(ProdInfoOfContract item)
        {
            return this.Add(item);
        }

        public void DeleteProdInfoOfContract(ProdInfoOfContract item)
        {
            // This is a soft delete that mutates the caller's object.
            item.IsDeleted = true;
            this.Modify(item);
        }
    }
}
