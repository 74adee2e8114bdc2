/*
 * A dialog view model that creates or edits a supplier group. OnInitialize picks the load step for
 * the current mode: a new group with a generated code, or an existing group found from a string
 * key. OnActivate then subscribes to changes on the current info. Save looks for another group
 * with the same name and records the clash in IsSameName before the base save runs.
 */
using System;
using Quabevo.Core.ViewModelComponent.ViewModels;

using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Domain.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using System.Linq;

namespace Quabevo.Module.Supplier.ViewModels
{
    internal partial class SupplierGroupDetailViewModel : DetailViewModel<SupplierGroupInfo>, ISupplierGroupDetailViewModel
    {
        public const int MAX_GROUPCOUNT = 20;

        private bool _isSameName = false;
        /// <summary>
        /// Only Save sets this to true, when another group already holds the current name.
        /// </summary>
        public bool IsSameName
        {
            get { return _isSameName; }
        }


        public override bool CanSave
        {
            get
            {
                // A name made only of spaces, e.g. "  ", trims to empty, so saving stays disabled.
                // The getter ignores any value given to the setter.
                return _currentInfo != null && _currentInfo.GroupName != null && !string.IsNullOrEmpty(_currentInfo.GroupName.Trim());
            }
            set
            {
                base.CanSave = value;
            }
        }


        public SupplierGroupDetailViewModel(ISupplierRepository repository)
        {
            _repository = repository;

            _newDiaplayName = "新增供应商分组";
            _modifyDiaplayName = "修改供应商分组";
            _readDiaplayName = "查看供应商分组";
        }

        protected override void OnInitialize()
        {
            // Modes other than New and Modify load nothing here, and loading happens before
            // base.OnInitialize runs.
            switch (DetailViewModelMode)
            {

                case DetailViewModelMode.New:
                    this.LoadNewInfo();
                    break;
                case DetailViewModelMode.Modify:
                    this.LoadModifyInfo();
                    break;
                default:
                    break;
            }
            base.OnInitialize();
        }


        public override void LoadNewInfo()
        {
            CurrentInfo = SupplierGroupInfo.New();
            CurrentInfo.GroupCode = _repository.SaftyGetProperty(r => r.GenerateGroupCode("D6"));
        }

        public override void LoadModifyInfo()
        {
            if (_anotherInfo != null)
            {
                var key = _anotherInfo as string;
                if (!string.IsNullOrEmpty(key))
                {
                    // The key's first 9 characters are skipped and the rest is the group code, so
                    // a 15-character key yields its last 6 characters. A key shorter than 9
                    // characters makes Substring throw.
                    var groupCode = key.Substring(9);
                    // SingleOrDefault throws if more than one group has this code. If none
                    // matches, the Id access on the next line throws.
                    var supplierGroupInfo = _repository.Query<SupplierGroupInfo>(p => p.GroupCode == groupCode).SingleOrDefault();
                    CurrentInfo = _repository.GetMirror<SupplierGroupInfo>(supplierGroupInfo.Id);
                }
            }
        }



        protected override void OnActivate()
        {
            base.OnActivate();
            // 监听属性变化，便于更新下列自定义属性
            _currentInfo.SubscribeNotify(BundleChanged);
        }


        public override void Save()
        {
            // A matching group with the same code is the group being edited, so it is not counted
            // as a name clash.
            var sgi = _repository.Query<SupplierGroupInfo>(p => p.GroupName == CurrentInfo.GroupName).SingleOrDefault();
            if (sgi != null)
            {
                if (sgi.GroupCode != CurrentInfo.GroupCode)
                    _isSameName = true;
            }

            // On error the method returns without saving and without closing the dialog.
            if (HasError)
                return;

            base.Save();
            this.TryClose(true);
        }
    }
}
