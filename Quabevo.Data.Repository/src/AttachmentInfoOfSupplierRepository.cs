/*
 * Gives access to supplier attachment rows in SUPPLIER_ATTACHMENT_INFO through the generic
 * Respository base. A parameterized query reads the rows for one relation id, and insert and
 * delete pass the entity straight to the base class's Add and Remove.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Repository
{
    //供应商附件接口实现
    public class AttachmentInfoOfSupplierRepository : Respository<AttachmentInfoOfSupplier>, IAttachmentInfoOfSupplierRepository
    {
        public AttachmentInfoOfSupplierRepository()
        {

        }

        //根据主键获取附件列表
        public IList<AttachmentInfoOfSupplier> GetAttachmentInfos(long RELATION_ID)
        {
            // Matches FK_RELATION_ID rather than the row's own Id, so one relation can yield many
            // rows, and no match gives an empty list.
            return this.GetList("select * from SUPPLIER_ATTACHMENT_INFO where FK_RELATION_ID=@RELATION_ID", new { RELATION_ID }).ToList<AttachmentInfoOfSupplier>();
        }

        //添加供应商附件
        public void InsertAttachmentInfo(AttachmentInfoOfSupplier item)
        {
            this.Add(item);
        }

        //删除供应商附件
        public void DeleteAttachmentInfo(AttachmentInfoOfSupplier item)
        {
            this.Remove(item);
        }
    }
}
