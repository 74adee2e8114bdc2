/*
 * Reads and writes product attachment rows in PROD_ATTACHMENT_INFO through the generic repository
 * base. The one lookup is raw SQL by relation id, while insert, update and delete hand the entity
 * straight to the base class's Add, Modify and Remove.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class AttachmentInfoOfProdRepository : Respository<AttachmentInfoOfProd>,IAttachmentInfoOfProdRepository
    {
        /// <summary>
       /// 查询某个关系表的ID，是否已经存在附件信息了。
        /// </summary>
        /// <param name="Id"></param>
       /// <returns></returns>
        public IList<AttachmentInfoOfProd> GetAttachmentInfo(int Id)
        {
            // Matches on FK_RELATION_ID alone, with no IsDeleted condition, so flagged rows come
            // back too. An id with no attachments yields an empty list.
            return GetList("select * from PROD_ATTACHMENT_INFO where FK_RELATION_ID=@Id", new { Id = Id }).ToList();
        }

        /// <summary>
        /// 保存附件信息
        /// </summary>
        /// <param name="Attachment"></param>
        public void InsertAttachmentInfo(AttachmentInfoOfProd Attachment)
        {
            Add(Attachment);
        }

        public void UpdateAttachmentInfo(AttachmentInfoOfProd Attachment)
        {
            Modify(Attachment);
        }

        /// <summary>
        /// 删除附件信息
        /// </summary>
        /// <param name="Attachment"></param>
        public void DeleteAttachmentInfo(AttachmentInfoOfProd Attachment)
        {
            Remove(Attachment);
        }

    }
}
