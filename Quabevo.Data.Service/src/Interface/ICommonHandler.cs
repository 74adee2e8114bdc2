/*
 * Generic service contract for IEntity classes, which IReportRecordService and ITodoInfoService
 * extend with their own members.
 */
using Quabevo.Core.Common.Helpers;

namespace Quabevo.Data.Service.Interface
{
    public interface ICommonHandler<T> where T : class,IEntity
    {
        int GetRowCount(bool IsincludeDeleted = false);
        T GetMirror(T item, bool IsRelatedDataInclude = true);
        T GetRelativeEntity(T Entity);
    }
}
