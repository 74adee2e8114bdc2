/*
 * Stores the product lines of inquiry bills in bill_prod_info_of_inquire, linked to their bill by
 * fk_bill_no. Reads return only lines not marked deleted, and deleting a line flags it rather than
 * removing it.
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
    /// 询单产品数据层服务
    /// </summary>
    public class ProdInfoOfInquiryRepository : Respository<ProdInfoOfInquiry>, IProdInfoOfInquiryRepository
    {
        /// <summary>
        ///根据单据编码获取单据产品信息
        /// </summary>
        /// <param name="billNo">单据编码</param>
        /// <returns></returns>
        public List<ProdInfoOfInquiry> GetProdInfoOfBills(string billNo)
        {
            // Returns an empty list, not null, when the bill has no live product lines.
            return this.GetList(@"SELECT * FROM bill_prod_info_of_inquire WHERE  fk_bill_no = @BillNo AND isdeleted = 0", new { BillNo = billNo }).ToList();
        }

        /// <summary>
        /// 删除单据中产品信息
        /// </summary>
        /// <param name="item">单据产品对象</param>
        /// <returns></returns>
        public void DeleteProdInfoOfBill(ProdInfoOfInquiry item)
        {
            // Flags the line as deleted and saves it; the row stays, so the reads here no longer
            // return it.
            item.IsDeleted = true;
            Modify(item);
        }

        /// <summary>
        /// 插入单据中产品信息
        /// </summary>
        /// <param name="item">单据产品对象</param>
        /// <returns></returns>
        public void InsertProdInfoOfBill(ProdInfoOfInquiry item)
        {
            // Inserts the line as given; its fk_bill_no must already link it to its bill.
            Add(item);
        }

        /// <summary>
        /// 更新询单中产品信息
        /// </summary>
        /// <param name="item">单据产品对象</param>
        /// <returns></returns>
        public void UpdateProdInfoOfBill(ProdInfoOfInquiry item)
        {
            Modify(item);
        }

        /// <summary>
        /// 获取未删除的询单产品详细列表
        /// </summary>
        /// <returns>未删除的询单产品详细列表</returns>
        public IEnumerable<ProdInfoOfInquiry> GetSimpleList()
        {
            // Every live product line across all inquiry bills, fully materialised into a list.
            return this.GetList(@"select * from bill_prod_info_of_inquire where Isdeleted = 0 ").ToList();
        }
    }
}
