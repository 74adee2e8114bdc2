/*
 * Manages schedule entries through a schedule repository, registered as a singleton. Inserts,
 * updates, removals and reads pass straight to the repository. Deleting is a soft delete that sets
 * IsDeleted and saves through an update. Ignoring reminders runs inside a save-only unit of work,
 * one entry or a whole list at a time.
 */
using System.Collections.Generic;
using Quabevo.Core.Container;
using Quabevo.Core.DapperWrapper;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;
using System.Linq;

namespace Quabevo.Data.Service
{
    [Implements(typeof(IScheduleInfoService), LifeTime.Singleton)]
    class ScheduleInfoService : IScheduleInfoService
    {
        private IScheduleRepository scheduleRepository;

        public ScheduleInfoService(IScheduleRepository _scheduleRepository)
        {
            scheduleRepository = _scheduleRepository;
        }

        //添加一个日程信息
        public void InsertScheduleInfo(ScheduleInfo info)
        {
            scheduleRepository.InsertScheduleInfo(info);
        }

        //更新日程信息
        public void UpdateScheduleInfo(ScheduleInfo info)
        {
            scheduleRepository.UpdateScheduleInfo(info);
        }

        /// <summary>
        /// Calls the repository's remove, unlike DeleteScheduleInfo, which only flags the entry.
        /// </summary>
        public void RemoveScheduleInfo(ScheduleInfo info)
        {
            scheduleRepository.RemoveScheduleInfo(info);
        }

        //删除日程信息
        public void DeleteScheduleInfo(ScheduleInfo info)
        {
            // The caller's object is changed in place, so it shows IsDeleted even after the call
            // returns.
            info.IsDeleted = true;
            scheduleRepository.UpdateScheduleInfo(info);
        }

        //获取所有日程信息
        public IList<ScheduleInfo> GetScheduleInfos()
        {
            return scheduleRepository.GetScheduleInfos();
        }

        //忽略单个日程提醒
        public void IgnoreRemind(ScheduleInfo info)
        {
            using (UnitOfWork scope = new UnitOfWork(UnitOfWorkOption.OnlySave))
            {
                // A null entry is skipped, but the unit of work is still completed.
                if (info != null)
                {
                    scheduleRepository.IgnoreRemind(info);
                }
                scope.Complete();
            }
        }

        //忽略全部的日程提醒
        public void IgnoreRemindAll(IList<ScheduleInfo> TodoBillInfos)
        {
            using (UnitOfWork scope = new UnitOfWork(UnitOfWorkOption.OnlySave))
            {
                // Null entries are filtered out, while the list itself must not be null or Where
                // throws an ArgumentNullException; every remaining entry is ignored within the
                // same unit of work.
                IList<ScheduleInfo> todoInfos = TodoBillInfos.Where(info => info != null).ToList();
                foreach (ScheduleInfo todoInfo in todoInfos)
                {
                    scheduleRepository.IgnoreRemind(todoInfo);
                }
                scope.Complete();
            }
        }

        //获取id对应的日程信息
        public ScheduleInfo GetMirror(long id)
        {
            return scheduleRepository.GetMirror(id);
        }

    }
}
