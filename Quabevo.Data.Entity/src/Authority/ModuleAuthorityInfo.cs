/*
 * Holds one module's permission state for an editing view and for JSON exchange. The module code,
 * authority bit mask and data range carry explicit JSON names. Setting Authority splits the mask
 * into four booleans. The IsAdd, IsDelete and IsModify setters then keep the rule that any write
 * flag turns Read on and locks the Read checkbox, and IsManage sets or reports all four flags at
 * once. Name and sort order come from AuthModule by ModuleCode, and the three basic-group modules
 * always report Read as granted, with the Read checkbox disabled.
 */
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Authority
{
    public class ModuleAuthorityInfo : NotifyEntity
    {
        private string _moduleCode;
        private int _authority;
        private bool _isManage = false;
        private bool _isAdd = false;
        private bool _isDelete = false;
        private bool _isModify = false;
        private bool _isRead = false;
        private bool _isManageCheckBoxEnable;
        private bool _isAddCheckBoxEnable;
        private bool _isDeleteCheckBoxEnable;
        private bool _isModifyCheckBoxEnable;
        private bool _isReadCheckBoxEnable;
        private bool _isRangeHidden = false;
        private bool _isContentCheckHidden = false;
        private bool _isEnabled = true;
        private bool _isEnabledOfManage = true;
        private bool _isEnabledOfRead = true;
        private bool _isEnabledOfNone = true;

        #region Constructor

        public ModuleAuthorityInfo()
        {
        }

        #endregion

        #region Properties

        [JsonProperty("module")]
        public string ModuleCode
        {
            get { return _moduleCode; }
            set
            {
                _moduleCode = value;
                NotifyOfPropertyChange(() => ModuleCode);

                // ModuleName and SortNum are derived from the code, so they are announced here
                // too; both throw for a null or unknown code when read.
                NotifyOfPropertyChange(() => ModuleName);
                NotifyOfPropertyChange(() => SortNum);
            }
        }

        [JsonIgnore]
        public string ModuleName
        {
            get { return AuthModule.ModuleNames[this.ModuleCode]; }
        }

        [JsonIgnore]
        public int SortNum
        {
            get { return AuthModule.SortNumInGroup[this.ModuleCode]; }
        }

        [JsonProperty("authority")]
        public int Authority
        {
            get { return _authority; }
            set
            {
                _authority = value;
                NotifyOfPropertyChange(() => Authority);

                // Decodes the mask into the backing fields rather than through the setters, so no
                // flag forces Read here and IsReadCheckBoxEnable keeps its old value. Example: 9
                // (8|1) gives Add and Read true, Delete and Modify false, so IsManage is false; 15
                // sets all four. The flag setters below change only their own fields, so Authority
                // keeps the last assigned mask.
                _isAdd = IsHasAuth(this.Authority, AuthorityFlag.Add);
                _isDelete = IsHasAuth(this.Authority, AuthorityFlag.Delete);
                _isModify = IsHasAuth(this.Authority, AuthorityFlag.Modify);
                _isRead = IsHasAuth(this.Authority, AuthorityFlag.Read);
                NotifyOfPropertyChange(() => IsManage);
                NotifyOfPropertyChange(() => IsAdd);
                NotifyOfPropertyChange(() => IsDelete);
                NotifyOfPropertyChange(() => IsModify);
                NotifyOfPropertyChange(() => IsRead);
            }
        }

        [JsonIgnore]
        public bool IsManage
        {
            get
            {
                // Reads _isRead rather than IsRead, so the basic-group Read override does not
                // count here.
                return _isAdd && _isDelete && _isModify && _isRead;
            }
            set
            {
                _isManage = value;
                // Each setter runs in turn. With true, IsAdd has already forced Read on and
                // IsModify leaves the Read checkbox locked. With false, the checkbox unlocks after
                // IsModify, and only the final IsRead call clears Read.
                IsAdd = value;
                IsDelete = value;
                IsModify = value;
                IsRead = value;
            }
        }

        [JsonIgnore]
        public bool IsAdd
        {
            get { return _isAdd; }
            set
            {
                _isAdd = value;
                NotifyOfPropertyChange(() => IsAdd);

                NotifyOfPropertyChange(() => IsManage);

                // Checking any write flag turns Read on through the IsRead setter.
                if (value)
                {
                    IsRead = true;
                }

                // Locks the Read checkbox while Read is on together with at least one write flag.
                // Example: with Add and Modify on, clearing Add keeps it locked because Modify
                // remains; clearing Modify as well unlocks it. Clearing a write flag never clears
                // Read itself.
                IsReadCheckBoxEnable = !(_isRead && (_isAdd || _isDelete || _isModify));
            }
        }

        [JsonIgnore]
        public bool IsDelete
        {
            get { return _isDelete; }
            set
            {
                _isDelete = value;
                NotifyOfPropertyChange(() => IsDelete);

                NotifyOfPropertyChange(() => IsManage);

                if (value)
                {
                    IsRead = true;
                }

                IsReadCheckBoxEnable = !(_isRead && (_isAdd || _isDelete || _isModify));
            }
        }

        [JsonIgnore]
        public bool IsModify
        {
            get { return _isModify; }
            set
            {
                _isModify = value;
                NotifyOfPropertyChange(() => IsModify);

                NotifyOfPropertyChange(() => IsManage);

                if (value)
                {
                    IsRead = true;
                }

                IsReadCheckBoxEnable = !(_isRead && (_isAdd || _isDelete || _isModify));
            }
        }

        [JsonIgnore]
        public bool IsRead
        {
            get
            {
                // Prod, Supplier and Customer always report Read as granted, whatever _isRead
                // holds.
                if (this.ModuleCode == AuthModule.Prod ||
                    this.ModuleCode == AuthModule.Supplier ||
                    this.ModuleCode == AuthModule.Customer)
                {
                    return true;
                }
                return _isRead;
            }
            set
            {
                _isRead = value;
                NotifyOfPropertyChange(() => IsRead);

                NotifyOfPropertyChange(() => IsManage);
            }
        }

        public bool IsManageCheckBoxEnable
        {
            get { return _isManageCheckBoxEnable; }
            set
            {
                _isManageCheckBoxEnable = value;
                NotifyOfPropertyChange(() => IsManageCheckBoxEnable);
            }
        }

        [JsonIgnore]
        public bool IsAddCheckBoxEnable
        {
            get { return _isAddCheckBoxEnable; }
            set
            {
                _isAddCheckBoxEnable = value;
                NotifyOfPropertyChange(() => IsAddCheckBoxEnable);
            }
        }

        [JsonIgnore]
        public bool IsDeleteCheckBoxEnable
        {
            get { return _isDeleteCheckBoxEnable; }
            set
            {
                _isDeleteCheckBoxEnable = value;
                NotifyOfPropertyChange(() => IsDeleteCheckBoxEnable);
            }
        }

        [JsonIgnore]
        public bool IsModifyCheckBoxEnable
        {
            get { return _isModifyCheckBoxEnable; }
            set
            {
                _isModifyCheckBoxEnable = value;
                NotifyOfPropertyChange(() => IsModifyCheckBoxEnable);
            }
        }

        [JsonIgnore]
        public bool IsReadCheckBoxEnable
        {
            get
            {
                // The same three basic modules always report a disabled Read checkbox, matching
                // the forced Read above.
                if (this.ModuleCode == AuthModule.Prod ||
                    this.ModuleCode == AuthModule.Supplier ||
                    this.ModuleCode == AuthModule.Customer)
                {
                    return false;
                }
                return _isReadCheckBoxEnable;
            }
            set
            {
                _isReadCheckBoxEnable = value;
                NotifyOfPropertyChange(() => IsReadCheckBoxEnable);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns false for a non-positive mask or a negative flag; otherwise it returns true only
        /// when every bit of auth is set in authCode. Example: authCode 10 (8|2) with Modify gives
        /// 10 &amp; 2 = 2, so true; with Read it gives 10 &amp; 1 = 0, so false.
        /// </summary>
        private bool IsHasAuth(long authCode, long auth)
        {
            if (authCode <= 0 || auth < 0)
            {
                return false;
            }
            return auth == (authCode & auth);
        }

        #endregion

        #region Properties

        /// <summary>
        /// A plain auto-property, so changing it sends no notification.
        /// </summary>
        [JsonProperty("dataRange")]
        public int AuthorityRange { get; set; }

        public bool IsRangeHidden
        {
            get { return _isRangeHidden; }
            set
            {
                _isRangeHidden = value;
                NotifyOfPropertyChange(() => IsRangeHidden);
            }
        }

        public bool IsContentCheckHidden
        {
            get { return _isContentCheckHidden; }
            set
            {
                _isContentCheckHidden = value;
                NotifyOfPropertyChange(() => IsContentCheckHidden);
            }
        }

        [JsonIgnore]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                NotifyOfPropertyChange(() => IsEnabled);

                // Pushes the same value to the three specific enabled flags; each can later be set
                // on its own and then differ from IsEnabled.
                this.IsEnabledOfManage = _isEnabled;
                this.IsEnabledOfRead = _isEnabled;
                this.IsEnabledOfNone = _isEnabled;
            }
        }

        public bool IsEnabledOfManage
        {
            get { return _isEnabledOfManage; }
            set
            {
                _isEnabledOfManage = value;
                NotifyOfPropertyChange(() => IsEnabledOfManage);
            }
        }

        public bool IsEnabledOfRead
        {
            get { return _isEnabledOfRead; }
            set
            {
                _isEnabledOfRead = value;
                NotifyOfPropertyChange(() => IsEnabledOfRead);
            }
        }

        public bool IsEnabledOfNone
        {
            get { return _isEnabledOfNone; }
            set
            {
                _isEnabledOfNone = value;
                NotifyOfPropertyChange(() => IsEnabledOfNone);
            }
        }

        #endregion
    }
}
