/*
 * Shows one supplier read-only and lets the user switch into editing it. InitRead keeps its
 * argument, returns at once if a supplier is already loaded, and otherwise picks the list whose
 * collection view this screen shares. For a SupplierInfo argument that is the normal supplier list
 * from the container; for anything else it is the container's active item. Modify hosts a separate
 * modify-mode detail view model inside this screen. BackListManager returns to the previous model
 * if there is one, else to the list chosen in InitRead.
 */
using System.Windows.Controls;
using Quabevo.Core.Container;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.View.Base.Specific;
using Quabevo.View.Interface;
using Quabevo.View.Supplier.Views;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Caliburn.Micro;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Supplier.ViewModels
{
	class ReadSupplierDetailViewModel : SupplierDetailViewModel, IReadSupplierDetailViewModel
	{
		public ReadSupplierDetailViewModel(ISysAdminParamService SysAdminParamRepository) : base(SysAdminParamRepository)
		{
			this.DetailViewModelMode = DetailViewModelMode.ReadOnly;
		}

		public ReadSupplierDetailViewModel(ISupplierInfoService supplierRepository, ISysAdminParamService SysAdminParamRepository, ICommonParamService _commonParamService)
			: base(supplierRepository, SysAdminParamRepository, _commonParamService)
		{
			this.DetailViewModelMode = DetailViewModelMode.ReadOnly;
		}

		IListManagerViewModel _containerActiveItem;

		private object _obj;

		public override void InitRead(object obj)
		{
			// Stored before the early return so RetryLoadData can replay InitRead with the same
			// argument.
			this._obj = obj;

			// Once CurrentInfo is set, later calls skip the list lookup and the base load
			// entirely.
			if (this.CurrentInfo != null)
			{
				return;
			}

			if (obj is SupplierInfo)
			{
				this._containerActiveItem = ClassFactory.GetInstance<INormalSupplierListManagerViewModel>();
			}
			else
			{
				this._containerActiveItem = this.ContainerViewModel.GetActiveItem() as IListManagerViewModel;
			}

			// The container's active item may not be a list manager, and then the cast gives null;
			// in that case InfoCollectionView is left as it was.
			if (this._containerActiveItem != null)
			{
				this.InfoCollectionView= this._containerActiveItem.InfoCollectionView;
			}

			base.InitRead(obj);
		}

		public override void RetryLoadData()
		{
			base.RetryLoadData();
			// If the base retry has already set CurrentInfo, this replay returns at its early
			// check.
			this.InitRead(this._obj);
		}

		[SkipWhenContentExists]
		[AuthorityAttribute(Module = ModuleAuthority.供應商)]
		public override void Modify()
		{
			// A fresh instance is taken from the container for each edit, and its callback calls
			// NotifyCurrentChanged on this read screen.
			ISupplierDetailViewModel viewModel = ClassFactory.GetInstance<ISupplierDetailViewModel>();
			viewModel.DetailViewModelMode = DetailViewModelMode.Modify;
			viewModel.Init(this.CurrentInfo, o => this.NotifyCurrentChanged());
			this.ActivateItem(viewModel);
		}

		public override void BackListManager()
		{
			var prview = ContainerViewModel.GetPrevioseModel();

			if (prview != null)
			{
				ViewManager.ShellViewModel.ShowScreenInMe(prview);
			}
			else
			{
				// _containerActiveItem is null here if InitRead never reached the list lookup.
				this.TryClose();
				ContainerViewModel.ShowScreenInMe(this._containerActiveItem);
			}
		}

		public override ContentControl ActiveItemControl
		{
			get
			{
				// Gives null until a ReadSupplierDetailView is attached.
				var view = this.GetView() as ReadSupplierDetailView;

				if (view != null)
				{
					return view.ActiveItem;
				}

				return null;
			}
		}

		protected override void ChangeActiveItem(IScreenViewModel newItem, bool closePrevious)
		{
			base.ChangeActiveItem(newItem, closePrevious);

			// The same 500 is passed to both animations; the slider expands when closed and
			// collapses when open.
			if (!this._isSliderOpen)
			{
				this.BeginExpandAnimation(500);
			}
			else
			{
				this.BeginCollapseAnimation(500);
			}
		}

		private string _selectedAuthoritySettingText;

		public string SelectedAuthoritySettingText
		{
			get
			{
				return this._selectedAuthoritySettingText;
			}
			set
			{
				this._selectedAuthoritySettingText = value;
				this.NotifyOfPropertyChange(() => this.SelectedAuthoritySettingText);
			}
		}
	}
}
