using System;
using System.ComponentModel;
using System.Linq.Expressions;

using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Threads;

namespace Quabevo.Domain.Infrastructure
{
    /// <summary>
    /// Base for bindable entities. Change notifications are raised only while IsNotifying is true,
    /// and it starts true.
    /// </summary>
    public abstract class NotifyEntity : Entity, INotifyPropertyChanged
    {
        public NotifyEntity()
        {
            this.IsNotifying = true;
        }

        [NonSerialized]
        private bool isNotifying;

        private bool? _isDemo;

        public virtual bool? IsDemo
        {
            // A null backing value reads as false.
            get { return _isDemo ?? false; }
            set
            {
                _isDemo = value;
                NotifyOfPropertyChange(() => IsDemo);
            }
        }

        #region 自定义属性
        private string _propValue1;
        public virtual string PropValue1
        {
            get { return _propValue1; }
            set
            {
                _propValue1 = value;
                this.NotifyOfPropertyChange(() => this.PropValue1);
            }
        }
        private string _propValue2;
        public virtual string PropValue2
        {
            get { return _propValue2; }
            set
            {
                _propValue2 = value;
                this.NotifyOfPropertyChange(() => this.PropValue2);
            }
        }
        private string _propValue3;
        public virtual string PropValue3
        {
            get { return _propValue3; }
            set
            {
                _propValue3 = value;
                this.NotifyOfPropertyChange(() => this.PropValue3);
            }
        }
        #endregion

        private bool _isSelected;
        public virtual bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }

        private bool _isChecked;
        public virtual bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                this.NotifyOfPropertyChange(() => IsChecked);
            }
        }

        [NonSerialized]
        private PropertyChangedEventHandler PropertyChangedEvent = (o, p) => { };

        public virtual event PropertyChangedEventHandler PropertyChanged
        {
            add { this.PropertyChangedEvent += value; }
            remove { this.PropertyChangedEvent -= value; }
        }

        public virtual bool IsNotifying
        {
            get { return isNotifying; }
            set { isNotifying = value; }
        }

        /// <summary>Attempts to notify subscribers of a change in property on the UI thread.</summary>
        public virtual void NotifyOfPropertyChange(string propertyName)
        {
            // Raised on the UI thread only when notifying is on; calls from other threads are marshalled to it
            // (with no WPF application nothing is raised).
            if (this.IsNotifying)
            {
                UIThread.Invoke(() => this.RaisePropertyChangedEventCore(propertyName));
            }
        }

        /// <summary>Notifies subscribers of a change in property on the UI thread.</summary>
        public virtual void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            this.NotifyOfPropertyChange(property.GetMemberInfo().Name);
        }

        private void RaisePropertyChangedEventCore(string propertyName)
        {
            var handler = this.PropertyChangedEvent;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Copies the screen-bound collections back into the stored lists; entities without such
        /// collections do nothing.
        /// </summary>
        public virtual void ResetObservableCollection()
        {
        }
    }
}
