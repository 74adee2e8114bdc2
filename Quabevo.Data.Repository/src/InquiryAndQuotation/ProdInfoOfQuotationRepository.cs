/*
 * Stores the product lines of quotation bills in BILL_PROD_INFO_OF_QUOTE, linked to their bill by
 * fk_bill_no. It mirrors the inquiry product repository: reads see only lines not marked deleted,
 * and deleting flags the line instead of removing the row.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.ProductInfo;
using Quabevo.Data.Repository.Interface.InquiryAndQuotation;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository.InquiryAndQuotation
{
    /// <summary>
    /// 报价产品数据层实现
    /// </summary>
    public class ProdInfoOfQuotationRepository : Respository<ProdInfoOfQuotation>, IProdInfoOfQuotationRepository
    {

        /// <summary>
        /// 更新报价单中产品信息
        /// </summary>
        /// <param name="prodInfoOfBill">单据产品对象</param>
        /// <returns></returns>
        public void UpdateProdInfoOfBill(ProdInfoOfQuotation prodInfoOfBill)
        {
            // Writes every field of the line back to its row, keyed by the entity's Id.
            Modify(prodInfoOfBill);
        }


        /// <summary>
        /// 根据单据编码获取单据产品信息
        /// </summary>
        /// <param name="billNo">单据编码</param>
        /// <returns></returns>
        public List<ProdInfoOfQuotation> GetProdInfoOfBills(string billNo)
        {
            // Returns an empty list, not null, when the quote has no live product lines.
            return this.GetList(@"SELECT * FROM   BILL_PROD_INFO_OF_QUOTE t WHERE  fk_bill_no = @BillNo AND isdeleted = 0"
                    , new { BillNo = billNo }).ToList();
        }


        /// <summary>
        /// 删除单据中产品信息
        /// </summary>
        /// <param name="prodInfoOfBill">单据产品对象</param>
        /// <returns></returns>
        public void DeleteProdInfoOfBill(ProdInfoOfQuotation prodInfoOfBill)
        {
            // Soft delete: IsDeleted is set on the object and saved, so the row remains in the
            // table but drops out of every read here.
            prodInfoOfBill.IsDeleted = true;
            Modify(prodInfoOfBill);
        }

        /// <summary>
        /// 插入单据中产品信息
        /// </summary>
        /// <param name="prodInfoOfBill">单据产品对象</param>
        /// <returns></returns>
        public void InsertProdInfoOfBill(ProdInfoOfQuotation prodInfoOfBill)
        {
            // Inserts the line unchanged; no duplicate check is made on the bill number or
            // product.
            Add(prodInfoOfBill);
        }



        /// <summary>
        /// 获取未删除的报价单产品详细列表
        /// </summary>
        /// <returns>未删除的报价单产品详细列表</returns>
        public IEnumerable<ProdInfoOfQuotation> GetSimpleList()
        {
            // Returns all live quotation product lines for all bills at once.
            return this.GetList(@"select * from BILL_PROD_INFO_OF_QUOTE where Isdeleted = 0 ").ToList();
        }
    }
}
