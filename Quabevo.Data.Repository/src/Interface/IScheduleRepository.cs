/*
 * Declares a repository for ScheduleInfo: insert, update, remove, an IList read, GetMirror by id,
 * and IgnoreRemind.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity;

namespace Quabevo.Data.Repository.Interface
{
    public interface IScheduleRepository
    {
        void InsertScheduleInfo(ScheduleInfo info);

        void UpdateScheduleInfo(ScheduleInfo info);

        void RemoveScheduleInfo(ScheduleInfo info);

        IList<ScheduleInfo> GetScheduleInfos();

        ScheduleInfo GetMirror(long id);

        void IgnoreRemind(ScheduleInfo info);
    }
}
