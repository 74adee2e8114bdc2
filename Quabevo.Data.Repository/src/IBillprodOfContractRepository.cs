/*
 * Contract product-line persistence, limited to inserting, updating and deleting a single
 * BillProdInfoOfContract.
 */
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository
{
    public interface IBillprodOfContractRepository
    {
        void InsertBillprodOfContract(BillProdInfoOfContract InfoOfContract);
        void UpdateBillprodOfContract(BillProdInfoOfContract InfoOfContract);
        void DeleteBillprodOfContract(BillProdInfoOfContract InfoOfContract);
    }
}
