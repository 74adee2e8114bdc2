/*
 * Reads customer contacts and filters out soft-deleted rows. DeleteContacter only sets IsDeleted
 * and saves, so a deleted contact drops out of all three reads while its row stays.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Repository.Home;
using Quabevo.Data.Repository.Base;

namespace Quabevo.Data.Repository
{
    public class CustomerContacterInfoRepository : Respository<CustomerContacterInfo>, ICustomerContacterInfoRepository
    {
        public IEnumerable<CustomerContacterInfo> GetContacterInfos()
        {
            return GetList("select * from CUSTOMER_CONTACTER_INFO where IsDeleted=0");
        }
        public IEnumerable<CustomerContacterInfo> GetContacterInfos(string customerNo)
        {
            return GetList("select * from CUSTOMER_CONTACTER_INFO where FK_CUSTOMER_NO=@customerNo" +
                            " and IsDeleted=0", new { customerNo });
        }

        /// <summary>
        /// Fetches all live contacts of the customer, then sorts them in memory. The newest
        /// UpdatedTime wins, and on a tie the higher Id wins. If the customer has no contacts, the
        /// result is null.
        /// </summary>
        public CustomerContacterInfo GetContacterInfo(string customerNo)
        {
            var result = GetList<CustomerContacterInfo>("select * from CUSTOMER_CONTACTER_INFO where FK_CUSTOMER_NO=@customerNo" +
                                " and IsDeleted=0", new { customerNo })

                                .OrderByDescending(r => r.UpdatedTime)
                                .ThenByDescending(r => r.Id);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// 插入 新的联系人
        /// </summary>
        /// <param name="item"></param>
        public void InsertContacter(CustomerContacterInfo item)
        {
            this.Add(item);
        }

        public void DeleteContacter(CustomerContacterInfo item)
        {
            // This soft delete changes the caller's object before saving it, so the object shows
            // IsDeleted afterward.
            item.IsDeleted = true;
            Modify(item);
        }
    }
}
