/*
 * Declares per-bill ProdInfoOfInquiry line items: a List by bill number, single-row delete and
 * insert, with no update, and a parameterless list.
 */
using Quabevo.Data.Entity.ProductInfo;
using System.Collections.Generic;

namespace Quabevo.Data.Repository.Interface.InquiryAndQuotation
{
    public interface IProdInfoOfInquiryRepository
    {
        List<ProdInfoOfInquiry> GetProdInfoOfBills(string billNo);

        void DeleteProdInfoOfBill(ProdInfoOfInquiry item);

        void InsertProdInfoOfBill(ProdInfoOfInquiry item);

        IEnumerable<ProdInfoOfInquiry> GetSimpleList();
    }
}
