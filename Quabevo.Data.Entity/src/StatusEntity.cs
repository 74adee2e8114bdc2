/*
 * Abstract base that gives NotifyEntity subclasses a Status property, which stores the value and
 * raises a change notification on each set. The property is virtual, so subclasses can override
 * it.
 */
using Quabevo.Core.Infrastructure;
using System.Xml.Serialization;

namespace Quabevo.Data.Entity
{
    public abstract class StatusEntity : NotifyEntity
    {
        private Status _status;
        public virtual Status Status
        {
            get { return _status; }
            set
            {
                _status = value;
                this.NotifyOfPropertyChange(() => Status);
            }
        }
    }
}
