/*
 * Reads and writes bill product lines in prod_info_of_bill, mostly by forwarding to the inherited
 * repository methods.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;
using Quabevo.Core.DapperWrapper;

namespace Quabevo.Data.Repository
{
	public class ProdInfoOfBillRepository : Respository<ProdInfoOfBill>, IProdInfoOfBillRepository
    {

        public IEnumerable<ProdInfoOfBill> GetList(string billNo)
        {
            // A null billNo is sent as an empty string. Lines come back in ascending Id order,
            // with deleted ones excluded.
            return GetList<ProdInfoOfBill>(
@"SELECT   t1.*
FROM     prod_info_of_bill t1
WHERE    t1.[fk_bill_no] = @fk_bill_no and isdeleted = 0
ORDER BY t1.[Id] ASC",
                new
                {
                    fk_bill_no = billNo ?? "",
                });
        }

        public object InsertProdInfoOfBill(ProdInfoOfBill _prodInfoOfBill)
        {
            // The unboxing cast requires Add to return a boxed long; any other runtime type throws
            // InvalidCastException before the value is boxed again as object.
            return (long)Add(_prodInfoOfBill);
        }

        public void UpdateProdInfoOfBill(ProdInfoOfBill _prodInfoOfBill)
        {
            Modify(_prodInfoOfBill);
        }

        public ProdInfoOfBill GetProdInfoOfBill(int ID)
        {
            ProdInfoOfBill pro = GetById(ID);
            return pro;
        }

        public IEnumerable<ProdInfoOfBill> GetProdInfoList()
        {
            IEnumerable<ProdInfoOfBill> Categorys = GetList();
            return Categorys;
        }

    }
}
