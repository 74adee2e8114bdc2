/*
 * Lists the suppliers in use, optionally narrowed to given supplier numbers. The user can filter
 * them by search text and supplier group, open add, modify and read panels, move them to the
 * recycle list, import them from Excel and export them. LoadData is the single refresh path: it
 * reads every supplier from the service, keeps the wanted numbers, rebuilds the collection view,
 * rebuilds the groups and reapplies the filter, in that order, since groups are built from Infos
 * and the filter uses the selected group. A saved detail, a finished import and the available
 * products view all call InitData to redraw the list this way.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Win32;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.ListImportExport;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface;

namespace Quabevo.View.Supplier.ViewModels
{
	/// <summary>
	/// 供应商列表管理者
	/// The suppliers in use; the selection lists derive from it.
	/// </summary>
	class NormalSupplierListManagerViewModel : ListManagerViewModel<SupplierInfo>, INormalSupplierListManagerViewModel
	{
		protected ISysAdminParamService sysAdminParamService;
		protected ISupplierInfoService supplierInfoService;
		/// <summary>
		/// Supplier numbers to keep, or null for all; the value stays set across later InitData,
		/// RetryLoadData and after-save reloads until InitializeData is called again.
		/// </summary>
		private List<string> _supplierNos;

		public NormalSupplierListManagerViewModel(ISysAdminParamService sysAdminParamService)
		{
			this.sysAdminParamService = sysAdminParamService;
			// The supplier service is resolved from ClassFactory rather than passed in; LoadData,
			// InitGroups and the recycle move all go through it.
			supplierInfoService = ClassFactory.GetInstance<ISupplierInfoService>();
		}

		/// <summary>
		/// 要导出的供应商
		/// </summary>
		public IList<SupplierInfo> ExportSuppliers { get; set; }

		/// <summary>
		/// 导出类别（"abc"：ABC分类）
		/// </summary>
		public string TypeName { get; set; }

		public override IContainerManagerViewModel ContainerViewModel
		{
			// Resolved on every read; the detail, read and message panels of this list all open in
			// or report through this supplier container.
			get { return ClassFactory.GetInstance<IContainerSupplierManagerViewModel>(); }
		}

		/// <summary>
		/// Loads only the suppliers with the given numbers; null loads all.
		/// </summary>
		public void InitializeData(List<string> supplierNos)
		{
			_supplierNos = supplierNos;
			InitData();
		}

		public void InitData()
		{
			// Always page 0 with a view reset; LoadData reads the whole supplier list at once.
			LoadData(0, true);
		}

		public override void RetryLoadData()
		{
			InitData();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			// Loads only on first initialization; when Infos already exists, reopening the screen
			// keeps the current list, search text and group.
			if (Infos == null)
			{
				InitData();
			}
		}

		public virtual void LoadData(int page, bool isResetView = false)
		{
			var infos = supplierInfoService.GetSupplierInfosList();
			// With numbers given, a supplier stays only when its SupplierNo is in the list; e.g.
			// numbers ["S1"] keep S1 and drop every other supplier, and an empty list keeps none.
			if (_supplierNos != null)
				infos = infos.Where(x => _supplierNos.Contains(x.SupplierNo));
			InitInfoCollectionView(new ObservableCollection<SupplierInfo>(infos));
			// Groups are built after the new collection exists because they are filled from Infos,
			// and FilterInfos comes after them so the filter tests the new group members.
			InitGroups();
			FilterInfos();
			LoadDataCompleted();
		}

		/// <summary>
		/// Keeps the suppliers of the selected group whose number, name or contacter holds the search text.
		/// </summary>
		public override void FilterInfos(KeyEventArgs e = null)
		{
			// Key presses other than Return do nothing, so typing filters only on Enter; calls
			// without an event, as from LoadData or the group setter, always filter.
			if (e != null && e.Key != Key.Return)
				return;
			var key = SearchString;
			var group = SelectedGroup;
			// With no search text and no group the filter is null and every supplier shows;
			// otherwise a supplier must match the text and, when a group is chosen, be in that
			// group's Suppliers.
			InfoCollectionViewFilter(key.IsNullOrEmpty() && group == null ? (System.Func<object, bool>)null
				: x => IsMatch(x as SupplierInfo, key) && (group == null || group.Suppliers.Contains(x as SupplierInfo)));
		}

		public static bool IsMatch(SupplierInfo info, string key)
		{
			// A null info never matches and empty text matches any info; otherwise the text must
			// be a case-sensitive substring of the custom number, number, name, contact name or
			// contact phone, null fields skipped, so key "138" matches a phone starting with 138.
			return info != null && (key.IsNullOrEmpty() || new[] { info.SupplierCustomNo, info.SupplierNo, info.SupplierName, info.ContacterName, info.ContacterTelNo }
				.Any(v => v != null && v.Contains(key)));
		}

		#region 分组

		/// <summary>
		/// The supplier groups, each with the listed suppliers in it; a supplier without a group is in "other".
		/// </summary>
		public ObservableCollection<SupplierGroupView> GroupInfos { get; private set; }

		/// <summary>
		/// InitGroups writes this field directly, so rebuilding the groups does not run FilterInfos
		/// through the setter.
		/// </summary>
		private SupplierGroupView _selectedGroup;

		/// <summary>
		/// The group whose suppliers are listed; null lists all.
		/// </summary>
		public SupplierGroupView SelectedGroup
		{
			get { return _selectedGroup; }
			set
			{
				_selectedGroup = value;
				NotifyOfPropertyChange(() => SelectedGroup);
				FilterInfos();
			}
		}

		public void InitGroups()
		{
			var infos = Infos ?? new ObservableCollection<SupplierInfo>();
			// The key is kept because the group views are new objects after the rebuild; the
			// selection is found again by key and becomes null when that group is gone.
			var selectedKey = _selectedGroup == null ? null : _selectedGroup.Key;
			GroupInfos = new ObservableCollection<SupplierGroupView>();
			foreach (var groupInfo in supplierInfoService.GetSupplierGroupInfos())
			{
				var groupView = new SupplierGroupView(groupInfo);
				// A supplier with an empty GROUP_CODE counts as code "other"; a supplier whose
				// code matches none of the service's groups is in no group and shows only when no
				// group is selected.
				foreach (var info in infos.Where(x => (x.GROUP_CODE.IsNullOrEmpty() ? "other" : x.GROUP_CODE) == groupInfo.GroupCode))
					groupView.Suppliers.Add(info);
				GroupInfos.Add(groupView);
			}
			_selectedGroup = GroupInfos.FirstOrDefault(x => x.Key == selectedKey);
			// Both are raised because GroupInfos and the selected group were replaced without
			// going through their setters.
			NotifyOfPropertyChange(() => GroupInfos);
			NotifyOfPropertyChange(() => SelectedGroup);
		}

		public void ClearGroup()
		{
			SelectedGroup = null;
		}

		public void NewGroup()
		{
			// The callback rebuilds the groups, so a new group appears with its suppliers.
			ViewManager.ShowDetailDialog<ISupplierGroupDetailViewModel>(DetailViewModelMode.New, null, x => InitGroups());
		}

		public void ModifyGroup()
		{
			if (SelectedGroup == null)
				return;
			ViewManager.ShowDetailDialog<ISupplierGroupDetailViewModel>(DetailViewModelMode.Modify, SelectedGroup.Info, x => InitGroups());
		}

		#endregion

		[AuthorityAttribute(Module = ModuleAuthority.AddSupplier)]
		public override void New()
		{
			var detailViewModel = ClassFactory.GetInstance<ISupplierDetailViewModel>();
			detailViewModel.DetailViewModelMode = DetailViewModelMode.New;
			detailViewModel.Init(null, DetailClosed);
			var newInfo = detailViewModel.GetCurrentInfo() as SupplierInfo;
			// A new supplier starts in the group being viewed.
			if (newInfo != null && SelectedGroup != null)
				newInfo.GROUP_CODE = SelectedGroup.Info.GroupCode;
			ContainerViewModel.ActivateItem2(detailViewModel);
		}

		[AuthorityAttribute(Module = ModuleAuthority.ModifySupplier)]
		public override void Modify()
		{
			var info = GetCurrentInfo();
			if (!ViewHelper.HasItemSelected(info, ContainerViewModel.MessagePopUpPanel))
				return;
			var detailViewModel = ClassFactory.GetInstance<ISupplierDetailViewModel>();
			detailViewModel.DetailViewModelMode = DetailViewModelMode.Modify;
			detailViewModel.Init(info, DetailClosed);
			ContainerViewModel.ActivateItem2(detailViewModel);
		}

		/// <summary>
		/// Closes the detail panel; after a save the list is read again.
		/// </summary>
		private void DetailClosed(object saved)
		{
			ContainerViewModel.CloseSelectionContentControl();
			// A null argument means the panel closed without saving, so the list is left as it is.
			if (saved != null)
				InitData();
		}

		public override void Read()
		{
			Read(GetCurrentInfo());
		}

		[AuthorityAttribute(Module = ModuleAuthority.ReadSupplier)]
		public override void Read(SupplierInfo info)
		{
			if (info == null)
				return;
			var readViewModel = ClassFactory.GetInstance<IReadSupplierDetailViewModel>();
			readViewModel.DetailViewModelMode = DetailViewModelMode.ReadOnly;
			readViewModel.Init(info, null);
			ContainerViewModel.ActivateItem2(readViewModel);
		}

		/// <summary>
		/// Moves the selected suppliers to the recycle bin (Status.Recycle); the bin restores or removes them.
		/// </summary>
		[AuthorityAttribute(Module = ModuleAuthority.DeleteSupplier)]
		public override void Delete()
		{
			var infos = GetCurrentInfos();
			if (!ViewHelper.HasItemsSelected(infos, ContainerViewModel.MessagePopUpPanel))
				return;
			// Only an explicit Yes goes on.
			if (MessageDialogView.ShowWarning(SelfView, "Message_ConfirmDelete?", MessageDialogButton.YesNo) != MessageDialogResult.Yes)
				return;
			var recycle = ClassFactory.GetInstance<IRecycleSupplierListManagerViewModel>();
			// Each supplier is saved with Recycle status first, then removed from this list and
			// added to the recycle list; the adding is skipped when that view model cannot be
			// resolved.
			foreach (var info in infos)
			{
				MoveToRecycle(supplierInfoService, info);
				RemoveInfo(info);
				if (recycle != null)
					recycle.AddInfo(info);
			}
			ContainerViewModel.MessagePopUpPanel.Show("Message_DeleteSuccessfully");
		}

		/// <summary>
		/// 导入: the supplier import dialog picks an Excel file, which the supplier import request sends;
		/// when rows fail their error file may be downloaded; the list is read again.
		/// </summary>
		[AuthorityAttribute(Module = ModuleAuthority.AddSupplier)]
		public override void Import()
		{
			ViewHelper.IsCheckBillFinished(this, () =>
			{
				var importExcelDialogView = new ImportExcelFilterDialogView(SystemModule.Supplier);
				ViewManager.ApplyBlurEffect();
				var isShowDialog = importExcelDialogView.ShowDialog();
				ViewManager.ResetWindowEffect();
				if (isShowDialog.HasValue && !isShowDialog.Value)
				{
					return;
				}
				var importFilePath = importExcelDialogView.ImportFilePath;
				byte[] bytesImport;
				// The whole file is read before any request; an IOException is logged on a
				// background task and shown as a warning, and nothing is sent.
				try
				{
					bytesImport = FileHelper.GetBytes(importFilePath);
				}
				catch (IOException ioe)
				{
					WpfTask.FactoryStartNew(() => LogHelper.WriteExceptionToLog(ioe, null, "导入导出异常", false));
					MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!");
					return;
				}
				// Only the file name, not the full path, is sent with the bytes.
				this.QuabevoRequest(() => QuabevoSupplierRequestInfo.Import(Path.GetFileName(importFilePath), bytesImport), y =>
				{
					y.SaftyInvoke<QuabevoImportResponse>(quabevoResponse =>
					{
						// Some rows failed: the dialog shows the success and fail counts and
						// offers the error file, fetched by RealFileName and suggested for saving
						// as ShowFileName.
						if (quabevoResponse.FailNum != 0)
						{
							var dialogResult = MessageDialogView.ShowDialog(SelfView, string.Format(ScreenViewModel.GetLanguageValue("ImportPartSupplierSuccessfullyMsg"), quabevoResponse.SuccessNum, quabevoResponse.FailNum), MessageDialogButton.OKCancel, MessageDialogImage.Information, ScreenViewModel.GetLanguageValue("Download"), null, ScreenViewModel.GetLanguageValue("PromptingMessage"), CloseWindowCommand.Cancel);
							if (dialogResult == MessageDialogResult.OK)
							{
								this.QuabevoRequest(() => QuabevoSupplierRequestInfo.DownloadError(quabevoResponse.RealFileName), quabevoResponse1 =>
								{
									quabevoResponse1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse2 =>
									{
										var saveFileDialog = new SaveFileDialog
											{
												Filter = "Excel 2003(*.xls)|*.xls",
												FileName = quabevoResponse.ShowFileName
											};
										var dialogResult2 = saveFileDialog.ShowDialog();
										if (!dialogResult2.HasValue || !dialogResult2.Value)
										{
											return;
										}
										try
										{
											var bytesExport = quabevoResponse2.Data;
											// FileMode.Create overwrites an existing file; the
											// saved file is then opened, and an IOException while
											// writing or opening only shows a warning.
											using (FileStream file = new FileStream(saveFileDialog.FileName, FileMode.Create))
											{
												file.Write(bytesExport, 0, bytesExport.Length);
											}
											ExcelHelper.OpenExcel(saveFileDialog.FileName);
										}
										catch (IOException)
										{
											MessageDialogView.ShowWarning(SelfView, "DownloadImportErrorMsg");
										}
									});
								});
							}
						}
						else
						{
							ContainerViewModel.MessagePopUpPanel.Show(string.Format(ScreenViewModel.GetLanguageValue("ImportCustomerSuccessfullyMsg"), quabevoResponse.SuccessNum));
						}

						// Unless every row failed, the list is read again.
						if (quabevoResponse.FailNum != quabevoResponse.TotalNum)
						{
							// ClearSearchOptions runs before InitData so the reload's FilterInfos
							// works on the cleared options.
							ClearSearchOptions();
							InitData();
						}
					});
				});
			});
		}

		/// <summary>
		/// 导出: the suppliers the ABC tool hands in (ExportSuppliers), else the selected ones, through the supplier
		/// export request; the server's file is saved where the user picks and opened (as the customer list exports).
		/// </summary>
		public override void Export()
		{
			// Taken now: the ABC tool clears ExportSuppliers when Export returns, before the request runs.
			var infos = ExportSuppliers ?? GetCurrentInfos();
			// The empty check applies only to the selection: with nothing selected the user is
			// asked, and OK goes on to export.
			if (ExportSuppliers == null && (infos == null || !infos.Any())
				&& MessageDialogEx.ShowWarning(SelfView, "NoSelectedTip", MessageBoxButton.OKCancel, "确定", "取消", "DefaultMessageDialogExStyle") != MessageBoxResult.OK)
			{
				return;
			}
			this.QuabevoRequest(() => QuabevoSupplierRequestInfo.Export(infos), x1 =>
			{
				x1.SaftyInvoke<QuabevoDownloadResponse>(quabevoResponse1 => ViewHelper.SaveExportedExcel(this, quabevoResponse1));
			});
		}

		/// <summary>
		/// 可供物品: the products the supplier offers, in a child window over the list.
		/// </summary>
		public void OpenAvailableProds(SupplierInfo info)
		{
			if (info == null)
				return;
			// The available products view model is used only through its selected-products
			// interface; when it does not implement it, nothing opens.
			var availableProds = ClassFactory.GetInstance<Interface.Product.IAvailableProdListManagerViewModel>() as Interface.Product.IHasSelectedProdListManagerViewModel<SupplierInfo>;
			if (availableProds == null)
				return;
			// InitData is handed in as the callback, so that view can have this list read again.
			availableProds.GetHasSelectedProds(info, InitData);
			ActivateItem(availableProds);
			OpenChildView();
		}

		public static void MoveToRecycle(ISupplierInfoService service, SupplierInfo info)
		{
			// GetMirror gives the stored copy, or null, in which case the passed info itself is
			// saved; the status is set on both so the object moved to the recycle list shows
			// Recycle too.
			var stored = service.GetMirror(info, false) ?? info;
			stored.Status = info.Status = Status.Recycle;
			service.Save(stored);
		}
	}
}
