/*
 * Holds a filter entry's key, display name and grouped collection view. Only replacing GroupInfos
 * raises PropertyChanged, so bindings to Key or Name do not see later changes.
 */
using System.ComponentModel;

namespace Quabevo.Core.ViewModelComponent.ViewModels {
    /// <summary>
    /// A named filter entry for the container side list, carrying its grouped view of records.
    /// </summary>
    public class ContainerFilterItem : INotifyPropertyChanged {
        private ICollectionView _groupInfos;
        public string Key { get; set; }
        public string Name { get; set; }

        public ICollectionView GroupInfos {
            get { return _groupInfos; }
            set {
                _groupInfos = value;
                // The string must match the property name exactly, or bindings ignore the
                // notification.
                OnPropertyChanged("GroupInfos");
            }
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) {
            // The local copy keeps an unsubscribe between the check and the call from invoking
            // null.
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
