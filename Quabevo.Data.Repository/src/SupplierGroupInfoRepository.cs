/*
 * Manages supplier groups in SUPPLIER_GROUP_INFO through the generic Respository base. Lookups
 * skip rows flagged IsDeleted, and delete only sets that flag and saves through Modify, so deleted
 * groups stay in the table and GenerateGroupCode still counts them.
 */
using System;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Base;
using System.Linq;
using System.Collections.Generic;

namespace Quabevo.Data.Repository
{
    //供应商组接口实现
    public class SupplierGroupInfoRepository : Respository<SupplierGroupInfo>, ISupplierGroupInfoRepository
    {
        public SupplierGroupInfoRepository()
        {

        }

        //获取所有未删除的供应商组信息
        public IEnumerable<SupplierGroupInfo> GetSupplierGroupInfos()
        {
            // Sorting by GroupCode happens in memory after all undeleted rows are loaded.
            return this.GetList("select * from SUPPLIER_GROUP_INFO where IsDeleted=0").ToList().OrderBy(tr => tr.GroupCode);
        }

        //添加供应商组信息
        public object AddSupplierGroupInfos(SupplierGroupInfo SupplierGroup)
        {
            return this.Add(SupplierGroup);
        }

        //更新供应商组信息
        public void UpdateSupplierGroupInfos(SupplierGroupInfo SupplierGroup)
        {
            this.Modify(SupplierGroup);
        }

        //删除供应商组信息
        public void DeleteSupplierGroupInfos(SupplierGroupInfo SupplierGroup)
        {
            // Soft delete: the row stays and later lookups hide it.
            SupplierGroup.IsDeleted = true;
            this.Modify(SupplierGroup);
        }

        //根据供应商名获取供应信息
        public SupplierGroupInfo GetSupplierGroupInfosByName(string GroupName)
        {
            // limit 0,1 returns at most one row, so SingleOrDefault gives the first match or null
            // instead of throwing on duplicate names.
            return this.GetList("select * from SUPPLIER_GROUP_INFO where IsDeleted=0 and GroupName=@GroupName " + " limit 0,1", new { GroupName }).SingleOrDefault();
        }

        //根据供应商组域名获取供应商组信息
        public SupplierGroupInfo GetSupplierGroupInfoByCode(string GroupCode)
        {
            // Same pattern as the name lookup: a duplicate code yields one row, none yields null.
            return this.GetList("select * from SUPPLIER_GROUP_INFO where IsDeleted=0 and GroupCode=@GroupCode " + " limit 0,1", new { GroupCode }).SingleOrDefault();
        }

        public string GenerateGroupCode(string format)
        {
            // Counts every row, soft-deleted ones included, adds one and formats it; with 7 rows
            // and format "000" the result is "008".
            return (this.GetList<long>("select count(*) from SUPPLIER_GROUP_INFO").Single() + 1).ToString(format);
        }
    }
}
