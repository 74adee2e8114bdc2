/*
 * Reads and writes contract product extension rows in BILL_PROD_INFO_OF_CONTRACT. Insert and
 * update go through the base Add and Modify. Delete removes the row by Id with raw SQL, and the
 * list method returns every row.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public class BillprodOfContractRepository : Respository<BillProdInfoOfContract>, IBillprodOfContractRepository
    {
        public void InsertBillprodOfContract(BillProdInfoOfContract InfoOfContract)
        {
            this.Add(InfoOfContract);
        }

        public void UpdateBillprodOfContract(BillProdInfoOfContract InfoOfContract)
        {
            this.Modify(InfoOfContract);
        }

        public void DeleteBillprodOfContract(BillProdInfoOfContract InfoOfContract)
        {
            // This is a hard delete with no IsDeleted flag. Only the Id of the passed entity is
            // read.
            this.Execute("delete from BILL_PROD_INFO_OF_CONTRACT where Id=@Id", new { Id=InfoOfContract.Id });
        }

        public List<BillProdInfoOfContract> GetBillprodOfContract()
        {
            // There is no IsDeleted or bill filter, so every row in the table comes back.
            return GetList("select * from BILL_PROD_INFO_OF_CONTRACT").ToList();
        }
    }
}
