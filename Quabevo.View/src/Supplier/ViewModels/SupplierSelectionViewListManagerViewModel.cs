/*
 * Base for supplier picker lists whose subclasses decide how rows show as selected. A caller sets
 * SelectMode, SelectedAction and PageChanged, and passes preselected supplier numbers through
 * InitDefaultSelectStates. After each load, the loaded suppliers go to PageChanged, and the stored
 * numbers go to SetDefaultSelectStates before the base completion runs. Select toggles one
 * supplier in SelectedInfos and reports the result through SelectedAction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;
using Quabevo.Core.Common;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.View.Interface;
using Quabevo.Core.ViewModelComponent.Interfaces;

namespace Quabevo.View.Supplier.ViewModels
{
	abstract class SupplierSelectionViewListManagerViewModel : NormalSupplierListManagerViewModel, ISupplierSelectionListManagerViewModel, ISelectListManagerViewModel
	{
		protected SupplierSelectionViewListManagerViewModel(ISysAdminParamService sysAdminParamService)
			: base(sysAdminParamService)
		{
		}

		public override string DisplayName
		{
			get
			{
				return ScreenViewModel.GetLanguageValue("PleaseSelectSupplier");
			}
		}

		public SelectionMode SelectMode { get; set; }

		public Action<SupplierInfo, ObservableCollection<SupplierInfo>> SelectedAction { get; set; }

		protected Func<object, bool> CurrentFilter { get; set; }

		private IList<string> _tempList;

		public Action<IList<SupplierInfo>> PageChanged { get; set; }

		public override void LoadDataCompleted()
		{
			if (this.PageChanged != null && this.InfoCollectionView != null)
			{
				// SourceCollection is the underlying collection, so the list holds every item
				// whether or not a filter is applied.
				this.PageChanged(this.InfoCollectionView.SourceCollection.Cast<SupplierInfo>().ToList());
			}

			// Gets null if InitDefaultSelectStates was never called.
			this.SetDefaultSelectStates(this._tempList);
			base.LoadDataCompleted();
		}

		public abstract void SetDefaultSelectStates(IList<string> selectedNos);

		public virtual void InitDefaultSelectStates(IList<string> list)
		{
			this._tempList = list;
		}

		public void Select(SupplierInfo info)
		{
			// Matching is by SupplierNo, so a different object with an equal number still counts
			// as already selected and is removed.
			SupplierInfo currentInfo = this.SelectedInfos.FirstOrDefault(x => x.SupplierNo == info.SupplierNo);

			if (currentInfo == null)
			{
				currentInfo = info;

				// In Single mode at most one entry remains; picking that same supplier again
				// removes it and leaves none.
				if (this.SelectMode == SelectionMode.Single)
				{
					this.SelectedInfos.Clear();
				}

				this.SelectedInfos.Add(currentInfo);
			}
			else
			{
				this.SelectedInfos.Remove(currentInfo);
			}

			// Runs in both branches; SelectedAction must be assigned before Select is called.
			this.SelectedAction(currentInfo, this.SelectedInfos);
		}

		public void InitInfoCollectionView(Func<ObservableCollection<SupplierInfo>> queryInfosAction, params Tuple<string, ListSortDirection>[] infosSortDescs)
		{
			// A null factory leaves the current view unchanged.
			if (queryInfosAction == null)
			{
				return;
			}

			ObservableCollection<SupplierInfo> infoList = queryInfosAction();

			// GetDefaultView returns the default view shared by every binding to this collection,
			// so the sort descriptions added below reach all of them.
			this.InfoCollectionView = CollectionViewSource.GetDefaultView(infoList);

			if (this.InfoCollectionView == null)
			{
				return;
			}

			if (infosSortDescs != null)
			{
				foreach (var desc in infosSortDescs)
				{
					this.InfoCollectionView.SortDescriptions.Add(new SortDescription(desc.Item1, desc.Item2));
				}
			}

			// When Infos has items, the current position is cleared so that no row starts as
			// current, and the view is re-evaluated.
			if (this.Infos.Any())
			{
				this.InfoCollectionView.MoveCurrentTo(null);
				this.InfoCollectionView.Refresh();
			}
		}

		public override void InfoCollectionViewFilter(Func<object, bool> func)
		{
			base.InfoCollectionViewFilter(func);
			// Recorded after the base applies it, so CurrentFilter holds the last filter passed
			// in.
			this.CurrentFilter = func;
		}

		public void Cancel()
		{
			this.TryClose();
		}

		public void ButtonDoubleClick(RoutedEventArgs e)
		{
			// Marking the routed event handled stops it from reaching further handlers.
			e.Handled = true;
		}
	}
}
