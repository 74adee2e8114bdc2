using System.Collections.Generic;
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Core.DapperWrapper
{
    /// <summary>
    /// The members of a repository that are reached without knowing its entity type.
    /// </summary>
    public interface IRespository
    {
        int GetRowCount(bool IsincludeDeleted = false);

        IEnumerable<TOut> GetListByCondition<TOut>(string columnName, object value, bool isEqual = false,
            bool removeDelete = true) where TOut : class, IEntity;
    }
}
