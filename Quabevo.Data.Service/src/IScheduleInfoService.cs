/*
 * Declares schedule reminders: insert, update, remove and delete, listing, ignoring one or all
 * reminders, and mirror lookup.
 */
using Quabevo.Data.Entity;
using System.Collections.Generic;

namespace Quabevo.Data.Service
{
    public interface IScheduleInfoService
    {
        void InsertScheduleInfo(ScheduleInfo info);
        void UpdateScheduleInfo(ScheduleInfo info);
        /// <summary>
        /// Remove and Delete are separate operations on the same ScheduleInfo.
        /// </summary>
        void RemoveScheduleInfo(ScheduleInfo info);
        void DeleteScheduleInfo(ScheduleInfo info);
        IList<ScheduleInfo> GetScheduleInfos();

        /// <summary>
        /// 此关闭非当前提醒，将在下一次打开此程序时提醒
        /// </summary>
        /// <param name="info"></param>
        void IgnoreRemind(ScheduleInfo info);

        void IgnoreRemindAll(IList<ScheduleInfo> TodoBillInfos);

        ScheduleInfo GetMirror(long id);
    }
}
