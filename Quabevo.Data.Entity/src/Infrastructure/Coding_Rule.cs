/*
 * Coding rule entity: a rule string, its module and prefix, plus format and enable flags. Each
 * property stores its value and raises a change notification on every set, even when the value is
 * unchanged. CodingRuleClassMapper persists CodingRule, Module, RulePrefix and NotAutoFlag, while
 * the two format flags and Isenable exist only in memory. The entity has no collections, so
 * ResetObservableCollection has nothing to reset.
 */
namespace Quabevo.Data.Entity.Infrastructure
{
    /// <summary>
    /// 编码规则实体
    /// </summary>
    public class Coding_Rule : NotifyEntity
    {
         #region Field
        private string _codingRule;
        private string _module;
        private string _ruleprefix;
        /// <summary>
        /// A new rule starts enabled, while every other flag starts false.
        /// </summary>
        private bool _isenable = true;
        private bool _isFixedFormat;
        private bool _israndomFormat;
        private bool _noAutoFlag;
      
        #endregion

        #region 属性

        public string CodingRule
        {
            get { return _codingRule; }
            set {
                _codingRule = value;
                this.NotifyOfPropertyChange(() => CodingRule);
            }
        }


        public string Module
        {
            get { return _module; }
            set {
                _module = value;
                this.NotifyOfPropertyChange(() => Module);
            }
        }


        public string RulePrefix
        {
            get { return _ruleprefix; }
            set
            {
                _ruleprefix = value;
                this.NotifyOfPropertyChange(() => RulePrefix);
            }
        }



        /// <summary>
        /// IsFixedFormat and IsRandomFormat are separate fields, and setting one does not change
        /// the other.
        /// </summary>
        public bool IsFixedFormat
        {
            get { return _isFixedFormat; }
            set
            {
                _isFixedFormat = value;
                this.NotifyOfPropertyChange(() => IsFixedFormat);
            }
        }

        public bool IsRandomFormat
        {
            get { return _israndomFormat; }
            set
            {
                _israndomFormat = value;
                this.NotifyOfPropertyChange(() => IsRandomFormat);
            }
        }

        public bool Isenable
        {
            get { return _isenable; }
            set
            {
                _isenable = value;
                this.NotifyOfPropertyChange(() => Isenable);
            }
        }


        /// <summary>
        /// Backed by _noAutoFlag and stored by the mapper in the NotAutoFlag column.
        /// </summary>
        public bool NotAutoFlag
        {
            get { return _noAutoFlag; }
            set
            {
                _noAutoFlag = value;
                this.NotifyOfPropertyChange(() => NotAutoFlag);
            }
        }

        #endregion

        /// <summary>
        /// 重置当前实体中的可观察集合
        /// </summary>
        public override void ResetObservableCollection()
        {
        }
    }
}
