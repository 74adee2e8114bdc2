/*
 * Thin repository for contract product lines. It forwards inserts, updates and deletes to the
 * inherited Add, Modify and Remove.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;


namespace Quabevo.Data.Repository
{
    public class BillprodOfContractRepository : Respository<BillProdInfoOfContract>, IBillprodOfContractRepository
    {
        public void InsertBillprodOfContract(BillProdInfoOfContract InfoOfContract)
        {
            // Inserts always stamp SystemModule.SaleContract, overwriting any module the caller
            // set.
            InfoOfContract.SystemModule = SystemModule.SaleContract;
            Add(InfoOfContract);
        }

        public void UpdateBillprodOfContract(BillProdInfoOfContract InfoOfContract)
        {
            Modify(InfoOfContract);
        }

        public void DeleteBillprodOfContract(BillProdInfoOfContract InfoOfContract)
        {
            Remove(InfoOfContract);
        }
    }
}
