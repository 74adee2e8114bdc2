/*
 * Filters schedule entries for reminders. A null collection gives an empty sequence, and every
 * filter drops entries that have no appointment time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Entity
{
    public static class ScheduleInfoCollectionExtension
    {
        public static IEnumerable<ScheduleInfo> GetAllInfos(this IEnumerable<ScheduleInfo> collection)
        {
            if (collection == null) return Enumerable.Empty<ScheduleInfo>();

            return collection.Where(item => item.AppointmentTime != null);
        }

        public static IEnumerable<ScheduleInfo> GetNotKnownInfos(this IEnumerable<ScheduleInfo> collection)
        {
            if (collection == null) return Enumerable.Empty<ScheduleInfo>();

            return collection.Where(item => item.AppointmentTime != null && !item.IsIgnoreRemind);
        }

        public static IEnumerable<ScheduleInfo> GetMustRemindInfos(this IEnumerable<ScheduleInfo> collection)
        {
            if (collection == null) return Enumerable.Empty<ScheduleInfo>();

            // The Where runs lazily, so DateTime.Now is read when the result is enumerated.
            // Comparing with today's midnight keeps entries from earlier today.
            return collection
                .Where(item => item.AppointmentTime != null &&
                        !item.IsIgnoreRemind &&
                        item.AppointmentTime >= DateTime.Now.Date);
        }
    }
}
