/*
 * Holds a header's name and numeric index for data binding. Every set raises PropertyChanged with
 * the property's name, even when the value is unchanged.
 */
using System.ComponentModel;

namespace Quabevo.View.InquireBill.ViewModels
{

    public class BindingHeader : INotifyPropertyChanged
    {
        private string _name;
        private long _index;
        public string Name {
            get {
                return _name;
            } set {
                _name = value;
                OnPropertyChanged("Name");
            }
        }
        

        public long Index {
            get {
                return _index;
            }
            set {
                _index = value;
                OnPropertyChanged("Index");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
