namespace Quabevo.Domain.Infrastructure
{
    /// <summary>
    /// Base for entities that carry a Status; every assignment raises a change notification.
    /// </summary>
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
