/*
 * Declares per-bill ProdInfoOfQuotation line items with the same shape as the inquiry line-item
 * repository: list by bill number, delete, insert and a parameterless list, with no update.
 */
using Quabevo.Data.Entity.ProductInfo;
using System.Collections.Generic;

namespace Quabevo.Data.Repository.Interface.InquiryAndQuotation
{
    public interface IProdInfoOfQuotationRepository
    {
        List<ProdInfoOfQuotation> GetProdInfoOfBills(string billNo);

        void DeleteProdInfoOfBill(ProdInfoOfQuotation item);

        void InsertProdInfoOfBill(ProdInfoOfQuotation item);

        IEnumerable<ProdInfoOfQuotation> GetSimpleList();
    }
}
