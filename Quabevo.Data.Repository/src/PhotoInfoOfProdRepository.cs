/*
 * Stores and reads product photo rows in PROD_PHOTO_INFO through the generic repository base.
 * Deletion only sets a flag, and both lookups filter on IsDeleted=0, so a deleted photo stops
 * being returned but stays in the table.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class PhotoInfoOfProdRepository : Respository<PhotoInfoOfProd>,IPhotoInfoOfProdRepository
    {
        /// <summary>
       /// 查询某个关系表的ID，是否已经存在附件信息了。
        /// </summary>
        /// <param name="Id"></param>
       /// <returns></returns>
        public IList<PhotoInfoOfProd> GetAttachmentInfo(int Id)
        {
            // Returns only photos not flagged deleted, and an empty list when nothing matches.
            return GetList("select * from PROD_PHOTO_INFO where FK_RELATION_ID=@Id and IsDeleted=0", new { Id = Id }).ToList();
        }

        public IList<PhotoInfoOfProd> GetPhotoInfos(string proNo)
        {
            // Compares the same FK_RELATION_ID column as the lookup above, but against a string
            // product number instead of an int id.
            return GetList("select * from PROD_PHOTO_INFO where FK_RELATION_ID=@ProNo and IsDeleted=0",new {ProNo=proNo}).ToList();
        }

        /// <summary>
        /// 保存附件信息
        /// </summary>
        /// <param name="Attachment"></param>
        public void InsertAttachmentInfo(PhotoInfoOfProd Attachment)
        {
            Add(Attachment);
        }

        public void UpdateAttachmentInfo(PhotoInfoOfProd Attachment)
        {
            Modify(Attachment);
        }

        /// <summary>
        /// 删除附件信息
        /// </summary>
        /// <param name="Attachment"></param>
        public void DeleteAttachmentInfo(PhotoInfoOfProd Attachment)
        {
            // The flag set here is what excludes this row from both lookups above.
            Attachment.IsDeleted = true;
            Modify(Attachment);
        }

    }
}
