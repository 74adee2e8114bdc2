/*
 * Declares a repository for CustomerContacterInfo with an unfiltered list, a list by customer
 * number, a single lookup, insert and delete.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface ICustomerContacterInfoRepository
    {
        IEnumerable<CustomerContacterInfo> GetContacterInfos();

        /// <summary>
        /// Same customerNo argument as GetContacterInfo below, but returns a sequence rather than
        /// one entity.
        /// </summary>
        IEnumerable<CustomerContacterInfo> GetContacterInfos(string customerNo);

        CustomerContacterInfo GetContacterInfo(string customerNo);

        void InsertContacter(CustomerContacterInfo item);

        void DeleteContacter(CustomerContacterInfo item);
    }
}
