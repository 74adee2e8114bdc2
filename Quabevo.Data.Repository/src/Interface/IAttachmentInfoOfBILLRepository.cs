using System.Collections.Generic;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Infrastructure;

namespace Quabevo.Data.Repository.Interface
{
    /// <summary>
    /// 单据附件仓储类
    /// </summary>
    public interface IAttachmentInfoOfBILLRepository
    {
        /// <summary>
        /// 添加单据附件
        /// </summary>
        /// <param name="Attachment"></param>
        void InsertAttachmentInfo(AttachmentInfoOfBill Attachment);

        /// <summary>
        /// 更新单据附件
        /// </summary>
        /// <param name="Attachment"></param>
        void UpdateAttachmentInfo(AttachmentInfoOfBill Attachment);

        /// <summary>
        /// 获取附件信息
        /// </summary>
        /// <param name="BillNo"></param>
        /// <returns></returns>
        IList<AttachmentInfoOfBill> GetAttachmentInfo(string  BillNo);

        /// <summary>
        /// 删除附件信息
        /// </summary>
        /// <param name="Attachment"></param>
        void DeleteAttachmentInfo(AttachmentInfoOfBill Attachment);

    }
}
