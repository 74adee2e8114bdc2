/*
 * Observable entry of a report column configuration, pairing a field Key with a DisplayName and a
 * Boolean Value. Each setter stores its field and then raises NotifyOfPropertyChange for that
 * property. Listeners therefore see every assignment, including the ones the constructor makes.
 */
namespace Quabevo.Data.Entity.ReportInfo {
    public class ReportVisibilityConfig : NotifyEntity {
        #region 属性
        private string displayName;                        // 显示名称
        private string _chineseName;
        #endregion

        #region 构造

        /// <summary>
        /// Value defaults to true, so an entry made without the third argument starts with Value
        /// set. ChineseName is not set here and stays null until assigned.
        /// </summary>
        public ReportVisibilityConfig(string displayName, string key, bool value = true) {
            this.DisplayName = displayName;
            this.Key = key;
            this.Value = value;
        }
        #endregion

        #region 字段
        private string _key;
        /// <summary>
        /// 字段名称
        /// </summary>
        public string Key {
            get { return this._key; }
            set {
                this._key = value;
                this.NotifyOfPropertyChange(() => this.Key);
            }
        }

        private bool _value;
        /// <summary>
        /// 显示与否
        /// </summary>
        public bool Value {
            get { return this._value; }
            set {
                this._value = value;
                this.NotifyOfPropertyChange(() => this.Value);
            }
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName {
            get { return this.displayName; }
            set {
                this.displayName = value;
                this.NotifyOfPropertyChange(() => this.DisplayName);
            }
        }

        /// <summary>
        /// 英文名称，变更属性时，需要变更搜索条件
        /// </summary>
        public string ChineseName {
            get { return this._chineseName; }
            set {
                this._chineseName = value;
                this.NotifyOfPropertyChange(() => this.ChineseName);
            }
        }

        /// <summary>
        /// Overrides the inherited hook with an empty body, since this type holds no collections to
        /// reset.
        /// </summary>
        public override void ResetObservableCollection() {
        }
        #endregion
    }
}
