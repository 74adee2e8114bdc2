/*
 * Detail screen for creating or editing a supplier group. In new mode it builds a group with a
 * code from the service; in modify mode it looks up the passed-in group by its code. Save rejects
 * a name already used by another group, copies the edits back to the passed-in object in modify
 * mode, stores the group through the service and closes. CanSave depends on a non-blank name and
 * is re-raised whenever GroupName changes after activation.
 */
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows.Controls;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;
using Caliburn.Micro;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Special.Theme.Views;

namespace Quabevo.View.Supplier.ViewModels
{
    [Export(typeof(ISupplierGroupDetailViewModel))]
    internal class SupplierGroupDetailViewModel : DetailViewModel<SupplierGroupInfo>, ISupplierGroupDetailViewModel
    {
        #region Properties

        /// <summary>
        /// 跟新增的组分相同
        /// </summary>
        private bool _isSameName;
        /// <summary>
        /// Set when Save finds another group with the same name and reset at the start of each
        /// save. The setter notifies so the view can show the duplicate.
        /// </summary>
        public bool IsSameName
        {
            get
            {
                return _isSameName;
            }
            set
            {
                _isSameName = value;
                NotifyOfPropertyChange(() => IsSameName);
            }
        }

        /// <summary>
        /// Ignores the base value. A name of only spaces, such as "  ", trims to empty and disables
        /// saving. The setter still passes values to the base.
        /// </summary>
        public override bool CanSave
        {
            get
            {
                return _currentInfo != null && _currentInfo.GroupName != null && !string.IsNullOrEmpty(_currentInfo.GroupName.Trim());
            }
            set { base.CanSave = value; }
        }

        protected ISupplierInfoService supplierInfoService;
        #endregion


        [ImportingConstructor]
        public SupplierGroupDetailViewModel(ISupplierInfoService supplierRepository)
        {
            supplierInfoService = supplierRepository;
            // These are the window titles for new, modify and read-only mode.
            _newDiaplayName = "新增供应商分组";
            _modifyDiaplayName = "修改供应商分组";
            _readDiaplayName = "查看供应商分组";
        }

        #region Override
        protected override void OnInitialize()
        {
            // Read-only mode loads nothing here. The base initialize runs only after the info for
            // the mode is loaded.
            switch (DetailViewModelMode)
            {
                case DetailViewModelMode.New:
                    LoadNewInfo();
                    break;
                case DetailViewModelMode.Modify:
                    LoadModifyInfo();
                    break;
            }
            base.OnInitialize();
        }

        public override void LoadNewInfo()
        {
            CurrentInfo = SupplierGroupInfo.New();
            CurrentInfo.GroupCode = supplierInfoService.GenerateGroupCode("D6");
        }

        public override void LoadModifyInfo()
        {
            // If no group was passed in or it has no code, CurrentInfo stays as it was. Otherwise
            // CurrentInfo becomes whatever the service returns for that code.
            if (_anotherInfo != null)
            {
                var supplier = _anotherInfo as SupplierGroupInfo;
                if (!string.IsNullOrEmpty(supplier.GroupCode))
                {
                    CurrentInfo = supplierInfoService.GetSupplierGroupInfoByCode(supplier.GroupCode);
                }
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
            // On each activation this subscribes to the current group's GroupName changes so that
            // CanSave is re-evaluated.
            _currentInfo.SubscribeNotify((s, e) =>
                                             {
                                                 if (e.PropertyName == "GroupName")
                                                 {
                                                     NotifyOfPropertyChange(() => CanSave);
                                                 }
                                             }, this);
        }

        public override void Save()
        {
            IsSameName = false;
            // A group with this name but a different code is a duplicate. The same code means it
            // is the group being edited, so saving a group under its own name passes.
            var supplierGroupInfo = supplierInfoService.GetSupplierGroupInfosByName(CurrentInfo.GroupName);
            if (supplierGroupInfo != null)
            {
                if (supplierGroupInfo.GroupCode != CurrentInfo.GroupCode)
                {
                    IsSameName = true;
                }
            }
            // Checked after the duplicate flag is set, so a duplicate stops the save (with the
            // field-error message, as the view has no tip of its own for it).
            if (IsSameName || HasError)
            {
                if (IsSameName)
                    MessageDialogView.ShowWarning(SelfView, "Validation_InfoIsWrong");
                return;
            }
            if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                // Copies code and name into the object the caller passed in, so whatever displays
                // that object shows the edit.
                var cache = (_anotherInfo as SupplierGroupInfo);
                cache.GroupCode = _currentInfo.GroupCode;
                cache.GroupName = _currentInfo.GroupName;
            }
            #region 新增和修改的保存
            if (DetailViewModelMode == DetailViewModelMode.New)
            {
                supplierInfoService.AddSupplierGroupInfos(CurrentInfo);
            }
            if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                supplierInfoService.UpdateSupplierGroupInfos(CurrentInfo);
            }
            # endregion
            base.Save();
            // Closes with a true result after the base save.
            TryClose(true);
        }
        #endregion
    }
}
