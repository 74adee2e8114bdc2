/*
 * A named, checkable module entry for list binding. The constructor sets the name, and both the
 * name and the checked state raise change notifications when assigned.
 */
namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 模块信息
    /// </summary>
    public class ModuleInfo : NotifyEntity
    {
        #region Public Properties

        #region IsChecked

        /// <summary>
        /// 是否选中
        /// </summary>
        private bool _isChecked;

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyOfPropertyChange(() => IsChecked);
            }
        }

        #endregion 

        #region ModuleName

        private string _moduleName;

        /// <summary>
        /// 模块名
        /// </summary>
        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                _moduleName = value;
                NotifyOfPropertyChange(() => ModuleName);
            }
        }

        #endregion 

        #endregion

        #region Constructors

        /// <summary>
        /// The only constructor takes the name, so each instance starts with the given name and
        /// unchecked.
        /// </summary>
        public ModuleInfo(string moduleName)
        {
            ModuleName = moduleName;
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        /// There are no collections to reset.
        /// </summary>
        public override void ResetObservableCollection()
        {
            
        }

        #endregion
    }
}
