/*
 * Represents one row of SYS_ADMIN_PARAM: a typed parameter with a key, value and order, whose
 * properties report changes through NotifyOfPropertyChange. The same class also carries in-memory
 * groupings that the table mapping leaves out: a province list, a dictionary keyed by string, and
 * a Children/Parent tree. AddSysAdminParams raises the static watcher event, so every subscriber
 * learns when any instance calls it.
 */
using System;
using System.Collections.Generic;

namespace Quabevo.Data.Entity
{
    public class SysAdminParam : NotifyEntity
    {
        /// <summary>
        /// The event is static, so one event is shared by every instance. A handler added once is
        /// called for all of them and stays attached, keeping its target alive, until it is
        /// removed.
        /// </summary>
        public static event EventHandler watcher;

        public override void AddSysAdminParams()
        {
            if (watcher != null)
            {
                // The sender is the instance and the event args are null, so handlers must not
                // read them. The null check avoids invoking the event when no handler is attached.
                watcher(this, null);
            }
        }

        #region

        private int _rec_id;

        /// <summary>
        ///RecId
        /// </summary>
        public int REC_ID
        {
            get { return _rec_id; }
            set
            {
                _rec_id = value;
                NotifyOfPropertyChange(() => REC_ID);
            }
        }

        private string _website;

        /// <summary>
        ///网站设置
        /// </summary>
        public string WEBSITE
        {
            get { return _website; }
            set
            {
                _website = value;
                NotifyOfPropertyChange(() => WEBSITE);
            }
        }

        private string _parameter_type;

        /// <summary>
        ///网站设置类型
        /// </summary>
        public string PARAMETER_TYPE
        {
            get { return _parameter_type; }
            set
            {
                _parameter_type = value;
                NotifyOfPropertyChange(() => PARAMETER_TYPE);
            }
        }

        private string _parameter_name;

        /// <summary>
        ///网站名称
        /// </summary>
        public string PARAMETER_NAME
        {
            get { return _parameter_name; }
            set
            {
                _parameter_name = value;
                NotifyOfPropertyChange(() => PARAMETER_NAME);
            }
        }

        private string _parameter_key;

        /// <summary>
        ///网站键
        /// </summary>
        public string PARAMETER_KEY
        {
            get { return _parameter_key; }
            set
            {
                _parameter_key = value;
                NotifyOfPropertyChange(() => PARAMETER_KEY);
            }
        }

        private string _parameter_value;

        /// <summary>
        ///网站值
        /// </summary>
        public string PARAMETER_VALUE
        {
            get { return _parameter_value; }
            set
            {
                _parameter_value = value;
                NotifyOfPropertyChange(() => PARAMETER_VALUE);
            }
        }

        /// <summary>
        /// PARAMETER_ORDER is a decimal and REP_TIME below is a plain string; neither is validated
        /// here.
        /// </summary>
        private decimal _parameter_order;

        /// <summary>
        ///Column
        /// </summary>
        public decimal PARAMETER_ORDER
        {
            get { return _parameter_order; }
            set
            {
                _parameter_order = value;
                NotifyOfPropertyChange(() => PARAMETER_ORDER);
            }
        }

        private string _rep_time;

        /// <summary>
        ///Column
        /// </summary>
        public string REP_TIME
        {
            get { return _rep_time; }
            set
            {
                _rep_time = value;
                NotifyOfPropertyChange(() => REP_TIME);
            }
        }

        private IList<SysAdminParam> _provinceList;

        public IList<SysAdminParam> ProvinceList
        {
            get { return _provinceList; }
            set
            {
                _provinceList = value;
                NotifyOfPropertyChange(() => ProvinceList);
            }
        }

        /// <summary>
        /// ProvincePairs is assigned from outside and is not built from ProvinceList, so only the
        /// code that sets them keeps the two in step.
        /// </summary>
        private IDictionary<string, SysAdminParam> _provincePairs;
        public IDictionary<string, SysAdminParam> ProvincePairs
        {
            get { return _provincePairs; }
            set
            {
                _provincePairs = value;
                NotifyOfPropertyChange(() => ProvincePairs);
            }
        }
        #endregion

        private IList<SysAdminParam> _children;
        public virtual IList<SysAdminParam> Children
        {
            // While _children is null, each read returns a new empty list that is not stored, so
            // items added to it are lost; assign a list through the setter first. Unlike the
            // properties above, Children and Parent send no notification.
            get { return _children ?? new List<SysAdminParam>(); }
            set { _children = value; }
        }

        /// <summary>
        /// The Children setter does not set Parent, so code that builds the tree must set both
        /// sides.
        /// </summary>
        public virtual SysAdminParam Parent { get; set; }

        public override void ResetObservableCollection()
        {
        }
    }
}
