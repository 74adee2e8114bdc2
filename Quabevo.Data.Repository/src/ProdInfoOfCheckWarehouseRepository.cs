/*
 * Reads and writes stock-check product lines in bill_prod_info_check. The list query selects the
 * mapped columns of alias t1, and the write methods forward to Add, Modify and Remove.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using System.Collections.Generic;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Repository.Base;
using System.Linq;

namespace Quabevo.Data.Repository
{
    public class ProdInfoOfCheckWarehouseRepository : Respository<ProdInfoOfCheckWarehouse>, IProdInfoOfCheckWarehouseRepository
    {
        public List<ProdInfoOfCheckWarehouse> GetProdInfoOfCheckBills(string billNo)
        {
            var sqlStr = $@"
SELECT   {GetMappedColumnNames<ProdInfoOfCheckWarehouse>("t1")}
FROM     bill_prod_info_check t1
WHERE    t1.[FK_BILL_NO] = @FK_BILL_NO
         AND t1.[isdeleted] = 0
ORDER BY t1.[ID] ASC";
            // A null billNo is sent as an empty string. Lines are ordered by ascending ID, and
            // deleted lines are skipped.
            var result = GetList<ProdInfoOfCheckWarehouse>(sqlStr, new
            {
                FK_BILL_NO = billNo ?? "",
            });

            // A null result from GetList is turned into an empty list, so this method never
            // returns null.
            if (result == null)
            {
                return new List<ProdInfoOfCheckWarehouse>();
            }

            return result.ToList();
        }

        public void DeleteprodInfoOfCheck(ProdInfoOfCheckWarehouse item)
        {
            Remove(item);
        }


        public void InsertProdInfoOfCheck(ProdInfoOfCheckWarehouse item)
        {
            Add(item);
        }

        public void UpdateProdInfoOfCheck(ProdInfoOfCheckWarehouse item)
        {
            Modify(item);
        }
    }
}
