/*
 * Handles bill attachment rows in BILL_ATTACHMENT_INFO, keyed by bill number. Insert, update and
 * delete go straight to the base class's Add, Modify and Remove, and the only raw SQL is the
 * lookup.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Core.DapperWrapper;

namespace Quabevo.Data.Repository.PurchaseOrderBill
{
    public class AttachmentInfoOfBILLRepository : Respository<AttachmentInfoOfBill>,IAttachmentInfoOfBILLRepository
    {
        /// <summary>
        /// 保存附件信息
        /// </summary>
        /// <param name="Attachment"></param>
        public void InsertAttachmentInfo(AttachmentInfoOfBill Attachment)
        {
            Add(Attachment);
        }

        public void UpdateAttachmentInfo(AttachmentInfoOfBill Attachment)
        {
            Modify(Attachment);
        }
        /// <summary>
		/// 查询某个发注书（支付ID），是否已经存在附件信息了。
		/// </summary>
		/// <param name="BillNo"></param>
		/// <returns></returns>
        public IList<AttachmentInfoOfBill> GetAttachmentInfo(string BillNo)
        {
            // Matches FK_BILL_NO only, without an IsDeleted condition, so flagged rows are
            // included. An unknown bill number gives an empty list.
            return GetList("select * from BILL_ATTACHMENT_INFO where FK_BILL_NO=@BillNo", new { BillNo = BillNo }).ToList();
        }

        /// <summary>
        /// 删除附件信息
        /// </summary>
        /// <param name="Attachment"></param>
        public void DeleteAttachmentInfo(AttachmentInfoOfBill Attachment)
        {  
            Remove(Attachment);
        }
    }
}
