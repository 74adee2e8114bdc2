/*
 * Edits one common parameter record. A Load method first builds the record as a concrete parameter
 * subtype, binds duplicate checks to that subtype's stored records and subscribes to the record's
 * changes. Save relies on all of this, so a Load method must run before Save or KeyDown. Save
 * rejects a duplicate name or order number, then persists the record and closes the view. When the
 * type selector is shown, Save first rebuilds the record as the subtype picked there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Core.ViewModelComponent.Validation;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using NHibernate;
using NHibernate.Criterion;

namespace Quabevo.Module.Infrastructure.ViewModels
{
    partial class CommonParamDetailViewModel : DetailViewModel<CommonParam>, ICommonParamDetailViewModel
    {
        /// <summary>
        /// Order number written in place of a missing one at save time. The order check skips it,
        /// so any number of records saved without an order can share it.
        /// </summary>
        const int _nullOrderNo = 1000;

        bool _isSameParamName;
        bool _isSameOrderNo;

        CommonParam _sameParamNameQueryInstance;
        CommonParam _sameOrderNoQueryInstance;

        Func<bool> _validateSameParamNameFunc;
        Func<bool> _validateSameOrderNoFunc;

        /// <summary>
        /// Type picked in the selector. When _isFromListManager is set, Save uses it to choose the
        /// concrete class that is persisted.
        /// </summary>
        CommonParamType? _selectedCommonParamType;
        bool _isNew;
        /// <summary>
        /// Backs IsDisplayCommonParamTypeSelector, so showing the selector and taking the rebuild
        /// path in Save are one switch.
        /// </summary>
        bool _isFromListManager = false;

        #region Properties

        Type _type;

        public override string InfoNo
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Computed from the current record, not from the base value. A name is always required,
        /// and a new record opened with the selector also needs a selected type. The setter only
        /// forwards to the base.
        /// </summary>
        public override bool CanSave
        {
            get
            {
                if (_isFromListManager && _isNew)
                    return this._currentInfo != null && this._currentInfo.ParamName.IsNotNullOrEmpty() && _selectedCommonParamType.IsNotNullOrEmpty();
                else
                    return this._currentInfo != null && this._currentInfo.ParamName.IsNotNullOrEmpty();
            }
            set
            {
                base.CanSave = value;
            }
        }

        public bool IsSameParamName
        {
            get { return _isSameParamName; }
            private set { _isSameParamName = value; }
        }

        public bool IsSameOrderNo
        {
            get { return _isSameOrderNo; }
            private set { _isSameOrderNo = value; }
        }
        
        public override CommonParam CurrentInfo
        {
            get
            {
                return base.CurrentInfo;
            }
            set
            {
                base.CurrentInfo = value;
                // Any assignment clears the selected type, so a caller that needs a type must set
                // it after assigning CurrentInfo, as LoadListNew does.
                SelectedCommonParamType = null;
            }
        }

        public bool IsDisplayCommonParamTypeSelector
        {
            get { return _isFromListManager; }
            private set { _isFromListManager = value; }
        }

        public bool IsNew
        {
            get { return _isNew; }
            private set
            {
                _isNew = value;
            }
        }

        public CommonParamType? SelectedCommonParamType
        {
            get { return _selectedCommonParamType; }
            private set { _selectedCommonParamType = value; }
        }
        #endregion

        public CommonParamDetailViewModel(ICommonParamRepository repository)
        {
            _repository = repository;
            this.ErrorControlList = new List<DependencyObject>();
        }

        /// <summary>
        /// Binds both checks to subtype T. The closures read _currentInfo when they run, not when
        /// they are built, so they check whatever record is current at save time.
        /// </summary>
        private void Init<T>() where T : CommonParam
        {
            _type = typeof(T);
            _sameParamNameQueryInstance = (CommonParam)Activator.CreateInstance<T>();
            _sameOrderNoQueryInstance = (CommonParam)Activator.CreateInstance<T>();

            _sameParamNameQueryInstance.IsDeleted =
            _sameOrderNoQueryInstance.IsDeleted =
            false;

            _validateSameParamNameFunc = () =>
                {
                    var criteria = _repository.Query(_type)
                                        .Add(Restrictions.Eq("ParamName", _currentInfo.ParamName));
                    // An existing record excludes its own Id, so saving it unchanged does not flag
                    // itself as a duplicate.
                    if (_isNew)
                        IsSameParamName = criteria.List().Count > 0;
                    else
                        IsSameParamName = criteria.Add(Restrictions.Not(Restrictions.Eq("Id", _currentInfo.Id)))
                                          .List().Count > 0;

                    return _isSameParamName;
                };

            _validateSameOrderNoFunc = () =>
            {
                // Rows with order 1000 are excluded. Two records with OrderNo 5 conflict, but two
                // with 1000 do not.
                var criteria = _repository.Query(_type)
                                    .Add(Restrictions.Eq("OrderNo", _currentInfo.OrderNo))
                                     .Add(Restrictions.Not(Restrictions.Eq("OrderNo", _nullOrderNo)));
                if (_isNew)
                    IsSameOrderNo = criteria.List().Count > 0;
                else
                    IsSameOrderNo = criteria.Add(Restrictions.Not(Restrictions.Eq("Id", _currentInfo.Id)))
                                      .List().Count > 0;

                return _isSameOrderNo;
            };

            // Needs _currentInfo to be set already, which is why LoadNew assigns CurrentInfo
            // before calling Init<T>.
            this._currentInfo.SubscribeNotify(SelfChanged<T>);
        }

        /// <summary>
        /// Steps run in order: base Init, then CurrentInfo is assigned (clearing the selected
        /// type), then the generated order number is filled in, and only then is Init&lt;T&gt;
        /// bound to the new record. The selector is hidden, so a plain LoadNew saves through the
        /// non-selector path.
        /// </summary>
        public void LoadNew<T>(Action<object> action) where T : CommonParam
        {
            IsNew = true;
            IsDisplayCommonParamTypeSelector = false;
            Init(null, action);

            this.CurrentInfo = (CommonParam)Activator.CreateInstance<T>();
            this._currentInfo.OrderNo = ((ICommonParamRepository)(_repository)).GenerateOrderNo<T>();
            this.Init<T>();
        }

        public void LoadListNew<T>(Action<object> action, CommonParamType? selectedCommonParamType, bool isDisplayCommonParamType) where T : CommonParam
        {
            if (selectedCommonParamType == null)
            {
                this.LoadNew<T>(action);
                // LoadNew assigned CurrentInfo, whose setter cleared the selected type, so this
                // holds here. The generated order number is dropped, leaving OrderNo null until
                // Save writes 1000.
                if(!_selectedCommonParamType.HasValue)
                    this._currentInfo.OrderNo = null;
            }
            else
            {
                // Each enum value loads its matching subtype, so the checks query that subtype's
                // records. An unmatched value loads nothing and keeps the previous record.
                switch (selectedCommonParamType)
                {
                    case CommonParamType.Unit:
                        this.LoadNew<UnitParam>(action);
                        break;
                    case CommonParamType.PaymentMode:
                        this.LoadNew<PaymentModeParam>(action);
                        break;
                    case CommonParamType.DeliveryMode:
                        this.LoadNew<DeliveryModeParam>(action);
                        break;
                    case CommonParamType.PaymentConvention:
                        this.LoadNew<PaymentConventionParam>(action);
                        break;
                    case CommonParamType.InvoiceType:
                        this.LoadNew<InvoiceTypeParam>(action);
                        break;
                    case CommonParamType.ReturnedReason:
                        this.LoadNew<ReturnedReasonParam>(action);
                        break;
                    case CommonParamType.ReturnMode:
                        this.LoadNew<ReturnedModeParam>(action);
                        break;
                    case CommonParamType.Department:
                        this.LoadNew<DempartmentParam>(action);
                        break;
                    case CommonParamType.OutReason:
                        this.LoadNew<OutReasonParam>(action);
                        break;
                    case CommonParamType.PaymentTyoe:
                        this.LoadNew<PaymentTypeParam>(action);
                        break;
                    case CommonParamType.Project:
                        this.LoadNew<ProjectParam>(action);
                        break;
                    default:
                        break;
                }
            }
            // Set after loading because LoadNew clears the type and hides the selector, which
            // would undo earlier assignments.
            SelectedCommonParamType = selectedCommonParamType;
            IsDisplayCommonParamTypeSelector = isDisplayCommonParamType;
        }

        public override void Save()
        {
            // Both checks always run, so both flags are current. If either finds a duplicate,
            // nothing is saved and the view stays open.
            _validateSameParamNameFunc();
            _validateSameOrderNoFunc();
            
            if (_isSameParamName || _isSameOrderNo)
                return;

            // The placeholder is applied only after the checks, so the order check ran with the
            // unset value.
            if (_currentInfo.OrderNo == null)
                _currentInfo.OrderNo = _nullOrderNo;

            if (_isFromListManager)
            {
                // The edited record is swapped for a fresh instance of the selected subtype, and
                // only ParamName and OrderNo are copied. An unmatched type keeps the edited
                // record, and the copies write back onto it.
                var tempCurrentInfo = _currentInfo;
                switch (_selectedCommonParamType)
                {
                    case CommonParamType.Unit:
                        _currentInfo = UnitParam.New();
                        break;
                    case CommonParamType.PaymentMode:
                        _currentInfo = PaymentModeParam.New();
                        break;
                    case CommonParamType.DeliveryMode:
                        _currentInfo = DeliveryModeParam.New();
                        break;
                    case CommonParamType.PaymentConvention:
                        _currentInfo = PaymentConventionParam.New();
                        break;
                    case CommonParamType.InvoiceType:
                        _currentInfo = InvoiceTypeParam.New();
                        break;
                    case CommonParamType.ReturnedReason:
                        _currentInfo = ReturnedReasonParam.New();
                        break;
                    case CommonParamType.ReturnMode:
                        _currentInfo = ReturnedModeParam.New();
                        break;
                    case CommonParamType.Department:
                        _currentInfo = DempartmentParam.New();
                        break;
                    case CommonParamType.OutReason:
                        _currentInfo = OutReasonParam.New();
                        break;
                    case CommonParamType.PaymentTyoe:
                        _currentInfo = PaymentTypeParam.New();
                        break;
                    case CommonParamType.Project:
                        _currentInfo = ProjectParam.New();
                        break;
                    default:
                        break;
                }
                _currentInfo.ParamName = tempCurrentInfo.ParamName;
                _currentInfo.OrderNo = tempCurrentInfo.OrderNo;
            }
            base.Save();
            this.TryClose();
        }

        /// <summary>
        /// Enter saves when CanSave allows it. The key is marked handled either way, so it goes no
        /// further.
        /// </summary>
        public void KeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (this.CanSave)
                    this.Save();
                e.Handled = true;
            }
        }
    }
}
