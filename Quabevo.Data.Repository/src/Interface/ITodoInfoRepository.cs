using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface ITodoInfoRepository
    {
        /// <summary>
        /// Both arguments are nullable, so implementations must handle a call with neither set.
        /// </summary>
        void RefreshTodoInfoList(System.DateTime? CheckDate, long? daysnum);

        IList<TodoInfo> GetViewList();

        int GetRowCount(bool IsincludeDeleted = false);

        long GetMaxCount();

        /// <summary>
        /// IsRelatedDataInclude defaults to true, bound at the call site from this declaration.
        /// </summary>
        TodoInfo GetMirror(TodoInfo item, bool IsRelatedDataInclude = true);

        void IgnoreRemind(TodoInfo info);

        object Add(TodoInfo info);

        bool Modify(TodoInfo info);
    }
}
