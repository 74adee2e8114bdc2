/*
 * View model for adding or editing one product category. On activation it subscribes a handler to
 * property changes of the edited record. Save runs guards in order: the parent's child-count limit
 * through the repository, then the duplicate-name check. It then copies edited fields onto the
 * stored entity when modifying, and normalizes the name and parent code. After that it persists
 * through the base class, refreshes the record, closes, and asks the product manager view model to
 * show its category refresh guide. ImportCat hands category import to the normal product list
 * manager with this instance as context.
 */
namespace Quabevo.Module.Product.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Quabevo.Core.Container;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.ViewModelComponent;
    using Quabevo.Core.ViewModelComponent.ViewModels;
    using Quabevo.Core.WPF.Common.Extensions;
    using Quabevo.Core.WPF.Infrastructure;
    using Quabevo.Domain.Modules.Products;
    using Quabevo.Module.Interface.Product.Repositories;
    using Quabevo.Module.Interface.Product.ViewModels;
    using Quabevo.Special.Theme.Views;

    internal partial class ProdCategoryDetailViewModel : DetailViewModel<ProdCategoryInfo>, IProdCategoryDetailViewModel
    {
        public ProdCategoryDetailViewModel(IProductRepository repository)
        {
            _repository = repository;
            // Captions for the add mode and the modify mode respectively.
            _newDiaplayName = "新增物品类目";
            _modifyDiaplayName = "修改物品类目";
        }

        private bool _isSameName;

        public bool IsSameName
        {
            get { return _isSameName; }
            set
            {
                _isSameName = value;
                // Save sets this flag and then reads HasError, so raising the notification is how
                // observers of the flag learn of the change.
                NotifyOfPropertyChange(() => IsSameName);
            }
        }

        private IList<ProdCategoryInfo> _prodCategoryInfos;

        protected override void OnActivate()
        {
            base.OnActivate();
            // Runs on every activation and dereferences _currentInfo, so the record must be
            // assigned before the view model is activated.
            _currentInfo.SubscribeNotify(new PropertyChangedEventHandler(OnCurrentInfoPropertyChanged));
        }

        public virtual bool IsModify
        {
            get { return DetailViewModelMode == DetailViewModelMode.Modify; }
        }

        public ProdCategoryInfo ParentCategoryInfo { get; set; }

        public IList<ProdCategoryInfo> ProdCategoryInfos
        {
            get { return _prodCategoryInfos; }
        }

        private ProdCategoryInfo _selectedProdCategoryInfo;
        public ProdCategoryInfo SelectedProdCategoryInfo
        {
            get { return _selectedProdCategoryInfo; }
        }

        public override bool CanSave
        {
            get
            {
                // The getter ignores any value stored through the setter. For example, a record
                // whose CategoryName is "" disables Save.
                return _currentInfo != null && _currentInfo.CategoryName.IsNotNullOrEmpty();
            }

            set
            {
                base.CanSave = value;
            }
        }

        public override string InfoNo
        {
            get
            {
                // Categories carry no document number, so an empty string is reported.
                return string.Empty;
            }
        }

        public override void Save()
        {
            // First guard: refuse when the parent already holds its maximum number of child
            // categories, and show a message instead of saving.
            if (_repository.SaftyGetProperty(x=>x.CatCodeCountOver(_currentInfo.ParentCatCode)))
            {
                var routing = "一级类目已超数量上限！";
                // "AllManager" marks the top level, so the generic message stands. Otherwise the
                // parent is looked up by code to name it, and the generic text is kept if no match
                // is found.
                if (_currentInfo.ParentCatCode != "AllManager")
                {
                    var cat = _repository.Query<ProdCategoryInfo>(x => x.CatCode == _currentInfo.ParentCatCode)
                                         .SingleOrDefault();
                    if (cat.IsNotNull())
                    {
                        routing = "{0}的下级类目已超数量上限！".FormatWith(cat.CategoryName);
                    }
                }

                MessageDialogView.ShowDialog(SelfView, routing);
                return;
            }
            
            // A duplicate name only raises the flag. The save stops only if HasError is then true.
            if (_repository.SaftyGetProperty(x=>x.CheckIsSameName(_currentInfo)))
            {
                IsSameName = true;
                if (HasError)
                {
                    return;
                }
            }

            // Modify mode loads the stored entity by Id and copies the name, code and level onto
            // it. CurrentInfo then points at that loaded instance, so ParentCatCode comes from the
            // stored entity.
            if (DetailViewModelMode == DetailViewModelMode.Modify)
            {
                var parentInfo = _repository.Get<ProdCategoryInfo>(_currentInfo.Id);
                parentInfo.CategoryName = _currentInfo.CategoryName;
                parentInfo.CatCode = _currentInfo.CatCode;
                parentInfo.Level = _currentInfo.Level;
                CurrentInfo = parentInfo;
            }
            
            // Trimming happens after the duplicate check, so "Tea " is checked as typed but stored
            // as "Tea".
            CurrentInfo.CategoryName = CurrentInfo.CategoryName.Trim();
            // The top-level marker is stored as a null parent code.
            CurrentInfo.ParentCatCode = CurrentInfo.ParentCatCode == "AllManager" ? null : CurrentInfo.ParentCatCode;
			if (SelectedProdCategoryInfo != null)
			{
			    // A category created or edited under a demo category inherits the demo flag.
			    if (SelectedProdCategoryInfo.IsDemo == true)
			    {
			        CurrentInfo.IsDemo = true;
			    }
			}
            // Persist first, then refresh the record and close. The manager's category guide is
            // shown only after this dialog has closed.
            base.Save();
			
			_repository.Refresh(_currentInfo);
            TryClose();
        
			
			IocApp.Get<IContainerProductManagerViewModel>().ShowRefreshCategoryGuide();
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get { return _isLoading; }
        }

        public void ImportCat()
        {
            var importVm = IocApp.Get<INormalProductListManagerViewModel>();
            importVm.Import("物品类目信息", this);
        }
    }
}
