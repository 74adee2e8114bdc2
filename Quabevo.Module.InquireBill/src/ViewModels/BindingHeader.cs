/*
 * Holds a name and a numeric index for binding a header entry. Each setter stores the value and
 * then raises PropertyChanged with that property's name, even when the new value equals the old
 * one.
 */
using System.ComponentModel;

namespace Quabevo.Module.InquireBill.ViewModels
{
    /// <summary>
    /// 绑定头部信息入口
    /// </summary>
    public class BindingHeader : INotifyPropertyChanged
    {
        private string _name;
        private long _index;
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }
        public long Index { get { return _index; } set { _index = value; OnPropertyChanged("Index"); } }


        #region null
        /// <summary>
        /// 监听属性值改变。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 当属性值发生改变时，引发此事件。
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local before the null check means a handler removed on
            // another thread between the check and the call cannot leave a null delegate to
            // invoke.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
