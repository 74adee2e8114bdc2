/*
 * Holds one schedule reminder made of an appointment time, its memo text and a flag to stop
 * reminding. Each settable property stores its backing field and then calls
 * NotifyOfPropertyChange. IsExpired is worked out again on every read and raises no notification.
 */
using System;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Home
{
    /// <summary>
    /// 日程信息
    /// </summary>
    public class ScheduleInfo : NotifyEntity
    {
        #region field

        /// <summary>
        /// 请求时间
        /// </summary>
        private DateTime? _appointmentTime;

        /// <summary>
        /// 备忘事项(内容)
        /// </summary>
        private string _content;

        /// <summary>
        /// 不再提示
        /// </summary>
        private bool _isIgnoreRemind;

        #endregion

        #region property

        /// <summary>
        /// 请求时间
        /// </summary>
        public virtual DateTime? AppointmentTime
        {
            get { return _appointmentTime; }
            set { _appointmentTime = value; NotifyOfPropertyChange(() => AppointmentTime); }
        }

        /// <summary>
        /// 备忘事项(内容)
        /// </summary>
        public virtual string Content
        {
            get { return _content; }
            set { _content = value; NotifyOfPropertyChange(() => Content); }
        }

        /// <summary>
        /// 不再提示
        /// </summary>
        public virtual bool IsIgnoreRemind
        {
            get { return _isIgnoreRemind; }
            set { _isIgnoreRemind = value; NotifyOfPropertyChange(() => IsIgnoreRemind); }
        }

        /// <summary>
        /// 是否过期
        /// </summary>
        public virtual bool IsExpired
        {
            get
            {
                // A missing time counts as expired, and otherwise only the date matters. For
                // example, with the clock at 14:00 today, an appointment at 09:00 today is not
                // expired, while any time yesterday is.
                return AppointmentTime == null || AppointmentTime.Value < DateTime.Now.Date;
            }
        }

        #endregion

        /// <summary>
        ///  清除关联的对象，在复制对象之前进行
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
