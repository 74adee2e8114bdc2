/*
 * Base class for bindable entities: it implements INotifyPropertyChanged and adds shared flags,
 * audit login names and five JSON-mapped free values. Setters that notify call
 * NotifyOfPropertyChange, which is gated by IsNotifying and raises the event on the UI thread.
 * RaisePropertyChangedEventImmediately skips that marshalling. Both paths end in
 * RaisePropertyChangedEventCore, which invokes the handlers held in PropertyChangedEvent.
 * AddSysAdminParams and ResetObservableCollection are empty virtual hooks for subclasses.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.Serialization;

using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public abstract class NotifyEntity : Entity, INotifyPropertyChanged
    {
        /// <summary>
        /// Every new instance starts with notifying on. IsNotifying is virtual, so a subclass
        /// override already runs here, before the subclass constructor body; the CA2214 suppression
        /// covers this.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public NotifyEntity()
        {
            this.IsNotifying = true;
        }

        /// <summary>
        /// NonSerialized makes serializers that honour it skip the flag. OnDeserialized sets
        /// IsNotifying back to true.
        /// </summary>
        [NonSerialized]
        private bool isNotifying;
        private bool? _isDemo;

        public virtual bool? IsDemo
        {
            // A null backing value reads as false, so the getter never returns null despite the
            // nullable type.
            get { return _isDemo ?? false; }
            set
            {
                _isDemo = value;
                NotifyOfPropertyChange(() => IsDemo);
            }
        }

        /// <summary>不可用</summary>
        /// <remarks>WPF-绑定到父类，需要重写</remarks>
        public virtual string NoAuthorityText
        {
            // Returns the same fixed placeholder for every instance. Subclasses override the
            // property to change it.
            get
            {
                return @"**";
            }
        }

        #region 自定义属性
        /// <summary>
        /// Each of the five PropValue slots maps to its own propertyValueN JSON key and raises a
        /// change when set. They are virtual so subclasses can redefine them.
        /// </summary>
        private string _propValue1;
        [JsonProperty("propertyValue1")]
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
        [JsonProperty("propertyValue2")]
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
        [JsonProperty("propertyValue3")]
        public virtual string PropValue3 
        { 
            get { return _propValue3; } 
            set 
            { 
                _propValue3 = value;
                NotifyOfPropertyChange(() => this.PropValue3);
            } 
        }
        private string _propValue4;
        [JsonProperty("propertyValue4")]
        public virtual string PropValue4 
        { 
            get { return _propValue4; } 
            set 
            { 
                _propValue4 = value;
                this.NotifyOfPropertyChange(() => this.PropValue4);
            } 
        }
        private string _propValue5;
        [JsonProperty("propertyValue5")]
        public virtual string PropValue5
        { 
            get { return _propValue5; } 
            set 
            { 
                _propValue5 = value;
                this.NotifyOfPropertyChange(() => this.PropValue5);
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
                // The change notification goes out before the hook. Only SysAdminParam instances
                // reach AddSysAdminParams, which does nothing unless a subclass overrides it.
                if (this is SysAdminParam)
                {
                    AddSysAdminParams();
                }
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

        /// <summary>
        /// IsCopy, IsSupplierNew, IsCustomerNew and IsProjectNew are plain flags. Their setters
        /// raise no notification, so bound views do not see updates.
        /// </summary>
        private bool _iscopy;
        public bool IsCopy
        {
            get { return _iscopy; }
            set { _iscopy = value; }
        }

        private bool _isSupplierNew;
        public bool IsSupplierNew
        {
            get { return _isSupplierNew; }
            set { _isSupplierNew = value; }
        }

        private bool _isCustomerNew;
        public bool IsCustomerNew
        {
            get { return _isCustomerNew; }
            set { _isCustomerNew = value; }
        }

        private bool _isProjectNew;
        public bool IsProjectNew
        {
            get
            {
                return _isProjectNew;
            }
            set
            {
                _isProjectNew = value;
            }
        }
        [JsonProperty("addedLoginName")]
        public string AddedLoginName { get; set; }
        [JsonProperty("updatedLoginName")]
        public string UpdatedLoginName { get; set; }
        /// <summary>是否显示记录更新信息</summary>
        public bool IsDisplayUpdatedInfo
        {
            get 
            {
                // True for any non-null UpdatedLoginName. UpdatedLoginName raises no notification,
                // so bindings do not re-read this value when it changes.
                return UpdatedLoginName != null;
            }
        }
        #region IObservableEntity

        /// <summary>
        /// Starts as an empty handler, so it is non-null for constructed instances. The
        /// PropertyChanged add and remove accessors change this field.
        /// </summary>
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

        /// <summary>
        /// An empty property name is the INotifyPropertyChanged convention for "all properties
        /// changed", so bindings re-read everything. The call is still subject to IsNotifying.
        /// </summary>
        public virtual void Refresh()
        {
            this.NotifyOfPropertyChange(string.Empty);
        }

        /// <summary>Attempts to notify subscribers of a change in property on the UI thread.</summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        public virtual void NotifyOfPropertyChange(string propertyName)
        {
            // The event is raised on the UI thread only when notifying is on. Calls from other
            // threads are marshalled to the UI thread.
            if (this.IsNotifying)
            {
                UIThread.Invoke(() => this.RaisePropertyChangedEventCore(propertyName));
            }
        }

        /// <summary>Notifies subscribers of a change in property on the UI thread.</summary>
        /// <typeparam name="TProperty">The type of the property that changed.</typeparam>
        /// <param name="property">The expression that identifies the property that changed.</param>
        public virtual void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            // Gets the member named by a lambda such as () => UserName through the GetMemberInfo
            // extension and forwards its Name. This keeps property names checked by the compiler.
            this.NotifyOfPropertyChange(property.GetMemberInfo().Name);
        }

        /// <summary>
        /// Same IsNotifying gate as NotifyOfPropertyChange, but raises the event on the calling
        /// thread without UIThread.Invoke.
        /// </summary>
        public virtual void RaisePropertyChangedEventImmediately(string propertyName)
        {
            if (this.IsNotifying)
            {
                this.RaisePropertyChangedEventCore(propertyName);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void RaisePropertyChangedEventCore(string propertyName)
        {
            // Copying the field to a local first means a handler removed on another thread between
            // the check and the call cannot leave a null delegate to invoke.
            var handler = this.PropertyChangedEvent;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Turns notifying back on. The StreamingContext parameter fits the
        /// deserialization-callback signature and is ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
        public virtual void OnDeserialized(StreamingContext context)
        {
            this.IsNotifying = true;
        }

        /// <summary>
        /// Follows Json.NET's ShouldSerialize naming pattern. Returning false keeps IsNotifying out
        /// of serialized JSON.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters")]
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "0#")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        [SuppressMessage("Microsoft.Design", "CA1025:ReplaceRepetitiveArgumentsWithParamsArray")]
        public virtual bool ShouldSerializeIsNotifying()
        {
            return false;
        }

        public virtual void ResetObservableCollection()
        { 
        }

        /// <summary>
        /// Empty here. IsSelected calls it on SysAdminParam instances, so a subclass override
        /// decides what happens.
        /// </summary>
        public virtual void AddSysAdminParams()
        {
        }
        #endregion
    }
}
