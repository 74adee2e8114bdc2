/*
 * Keeps the company's own information in INFRA_OUR_INFO as a single row. Insert first clears the
 * table and then adds the new record. Reads and counts see only non-deleted rows, and update
 * passes the entity to the base Modify.
 */
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using Quabevo.Data.Repository.Interface;
using System;
using System.Linq;

namespace Quabevo.Data.Repository.Common
{
    public class OurInfoRepository : Respository<OurInfo>, IOurInfoRepository
    {
        public OurInfoRepository()
        {
        }

        public OurInfo GetOurInfo()
        {
            // Returns null when no non-deleted row exists.
            return GetList("select * from INFRA_OUR_INFO where IsDeleted=0").FirstOrDefault();
        }

        public void UpdateOurInfo(OurInfo info)
        {
            this.Modify(info);
        }

        public Int64? GetMaxCount()
        {
            // Returns the number of non-deleted rows, not a maximum. count(*) always yields
            // exactly one row, so Single does not throw here.
            return GetList<Int64>("select count(*) from INFRA_OUR_INFO where IsDeleted=0").Single();
        }

        public Object InsertOurInfo(OurInfo _ourInfo)
        {
            // 只允许存在一条记录,所以,在添加之前,清除之前存储的数据。
            this.Execute("delete from INFRA_OUR_INFO");
            // The delete above removes every row, soft-deleted ones included, so after Add the
            // table holds only this record.
            return this.Add(_ourInfo);
        }
    }
}
