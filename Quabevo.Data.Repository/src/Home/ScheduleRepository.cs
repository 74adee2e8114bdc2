/*
 * Adds, updates, removes and lists schedule entries through the base repository. Lists leave out
 * entries flagged IsDeleted, and ignoring a reminder is a flag change that is saved straight away.
 */
using System.Linq;
using System.Collections.Generic;
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Core.DapperWrapper;

namespace Quabevo.Data.Repository.Home
{
    public class ScheduleRepository : Respository<ScheduleInfo>, IScheduleRepository
    {
        public  void InsertScheduleInfo(ScheduleInfo info)
        {
            this.Add(info);
        }

        public  void UpdateScheduleInfo(ScheduleInfo info)
        {
            this.Modify(info);
        }

        public  void RemoveScheduleInfo(ScheduleInfo info)
        {
            this.Remove(info);
        }

        public IList<ScheduleInfo> GetScheduleInfos()
        {
            // Loads every schedule row and drops deleted ones in memory, not in the query.
            return this.GetAll().Where(x => !x.IsDeleted).ToList();
        }

        public ScheduleInfo GetMirror(long id)
        {
            return GetEntityById(id);
        }

        public void IgnoreRemind(ScheduleInfo info)
        {
            // Sets the flag on the passed entity first, so the update saves it together with any
            // other unsaved changes on that object.
            info.IsIgnoreRemind = true;
            this.Modify(info);
        }
    }
}
