/*
 * Schedule entry with an appointment time, content text and a remind-ignore flag, each raising
 * change notifications, plus a DapperExtensions class map that stores it in the SCHEDULE_INFO
 * table. IsExpired is computed on each read from the appointment time and the local date. The
 * mapper lists its columns one by one, so only those seven members are mapped, and IsExpired is
 * left out.
 */
using System;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class ScheduleInfo : NotifyEntity
    {
        #region NotifyProperty

        private DateTime? _appointmentTime;
        
        public virtual DateTime? AppointmentTime
        {
            get { return _appointmentTime; }
            set
            {
                _appointmentTime = value;
                NotifyOfPropertyChange(() => AppointmentTime);
            }
        }
        private string _content;

        public virtual string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                NotifyOfPropertyChange(() => Content);
            }
        }
        private bool _isIgnoreRemind;

        public virtual bool IsIgnoreRemind
        {
            get { return _isIgnoreRemind; }
            set
            {
                _isIgnoreRemind = value;
                NotifyOfPropertyChange(() => IsIgnoreRemind);
            }
        }

        #endregion

        #region Assist Property

        public virtual bool IsExpired
        {
            // A missing time counts as expired; otherwise the time is compared with today's
            // midnight, so an appointment earlier today, e.g. 09:00 read at 15:00, is not expired,
            // while one at 23:00 yesterday is.
            get { return !AppointmentTime.HasValue || AppointmentTime.Value < DateTime.Now.Date; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Empty override of the base hook; this entity has no collections.
        /// </summary>
        public override void ResetObservableCollection()
        {
        }

        #endregion
    }

    public class CustomScheduleInfoMapper : ClassMapper<ScheduleInfo>
    {

        public CustomScheduleInfoMapper()
        {
            Table("SCHEDULE_INFO");
            // Id is an identity key, so the database generates its value on insert.
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.AppointmentTime).Column("AppointmentTime");
            Map(f => f.Content).Column("Content");
            Map(f => f.IsIgnoreRemind).Column("IsIgnoreRemind");
        }

    }
}
