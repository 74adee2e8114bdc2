/*
 * Drives the window for creating, copying, editing and saving an inquiry bill, and for picking its
 * suppliers, contacts, products and categories. A new bill is built empty or copied from the
 * source bill in _anotherInfo, given an "XJ-" bill number and the main delivery address. Each
 * picker is resolved from IocApp and activated as a child view, and its callback closes that view
 * before writing the choice into _currentInfo. Save checks the quote deadline and existing
 * subordinate records, saves attachments and the bill, records common parameters and switches to
 * the read view. The field defaultTitle lets GenerateAutoTitle rewrite the title until the user
 * edits it, and SaveAndPublish reads _isSaved, which Save sets, to decide whether to publish.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Core.WPF.Common;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Domain.Modules.QuabevoInfo;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Home.Specific;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Infrastructure.ViewModels.ControlViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Module.Bill.Base;
using NHibernate;

namespace Quabevo.Module.InquireBill.ViewModels
{
	internal class InquireBillDetailViewModel : BillDetailViewModel<InquireBillInfo>, IInquireBillDetailViewModel
	{
		/// <summary>
		/// Set to false at the start of Save and to true only once every save step has run;
		/// SaveAndPublish reads it right after calling Save.
		/// </summary>
		private bool _isSaved;
		/// <summary>
		/// The last title that was loaded or generated; GenerateAutoTitle overwrites BillTitle only
		/// while it still equals this value, so a title typed by the user is kept.
		/// </summary>
		private string defaultTitle;
		/// <summary>
		/// Set for the length of the portal legality check so a second Publish call made meanwhile
		/// returns at once; it is cleared again before the check's result is handled.
		/// </summary>
		private bool _isPublish;

		public IList<SysAdminParam> ProvinceList
		{
			get;
			private set;
		}

		public DateTime QuoteDeadlineStartDate
		{
			get;
			set;
		}

		public DateTime QuoteDeadlineEndDate
		{
			get;
			set;
		}

		/// <summary>
		/// 初始化容器详情
		/// </summary>
		public override Core.ViewModelComponent.ViewModels.IContainerManagerViewModel ContainerViewModel
		{
			get
			{
				// Resolved from the container on every read rather than cached.
				return IocApp.Get<IContainerInquireBillManagerViewModel>();
			}
		}

		/// <summary>
		/// Starts true and is set to false only in LoadNewInfo when the new bill is copied from
		/// another bill.
		/// </summary>
		private bool _canCopyFrom = true; ///是否允许复制
		public bool CanCopyFrom
		{
			get
			{
				return _canCopyFrom;
			}
		}

		private bool _canEditProd = true;	///是否允许编辑物料列表
		public bool CanEditProd
		{
			get
			{
				return _canEditProd;
			}
		}

		private bool _canEditSupplier = true;	///是否允许编辑供应商列表
		public bool CanEditSupplier
		{
			get
			{
				return _canEditSupplier;
			}
		}

		public override InquireBillInfo CurrentInfo
		{
			get
			{
				return base.CurrentInfo;
			}
			set
			{
				base.CurrentInfo = value;

				if (_currentInfo == null)
				{
					defaultTitle = string.Empty;
					return;
				}

				//切换省份时重置城市
				_currentInfo.SubscribeNotify((s, e) =>
				{
					switch (e.PropertyName)
					{
						case "DeliveryProvinceCode":
							_currentInfo.DeliveryCityCode = "-1";
							break;
					}
				});

				// Seeding defaultTitle with the loaded title lets GenerateAutoTitle treat it as
				// not yet edited by the user.
				defaultTitle = _currentInfo.BillTitle;
			}
		}

		public InquireBillDetailViewModel(IInquireBillRepository repository)
		{
			_repository = repository;

			_newDiaplayName = "新建询价单";
			_modifyDiaplayName = "修改询价单";
			_readDiaplayName = "查看询价单详情";
		}

		///初始化待保存信息
		public override void LoadNewInfo()
		{
			// With no source bill a blank bill gets one empty product row; otherwise it is a copy
			// of the source bill.
			if (_anotherInfo == null)
			{
				CurrentInfo = InquireBillInfo.New();
				_currentInfo.AddProdInfo(ProdInfoOfInquire.New()); //初创建表单时默认添加一项物料信息
			}
			else //此时按钮为复制
			{
				_canCopyFrom = false;

				//如果是询价单，则复制内容
				if (_anotherInfo is InquireBillInfo)
				{
					CurrentInfo = InquireBillInfo.Copy(_anotherInfo as InquireBillInfo, false);
				}
				else
				{
					// A purchase requisition is copied with the current title, or null on the
					// first load, and because the setter stores that title in defaultTitle,
					// GenerateAutoTitle then rebuilds it from the product rows unless the mode is
					// Modify.
					CurrentInfo = InquireBillInfo.Copy(_anotherInfo as PurchaseRequisitionBillInfo, _currentInfo?.BillTitle);

					GenerateAutoTitle();
				}
			}

			//剩余信息
			CurrentInfo.BillNo = string.Format("XJ-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), GenerateSerialNo(4, DateTime.Now));

			// The main delivery address is applied after the base call, so its province and city
			// are the values that remain.
			base.LoadNewInfo();

			// SingleOrDefault gives null when no address is marked main, and throws when more than
			// one is.
			var defaultAddress = IocApp.Get<IDeliveryAddressRepository>().Query<DeliveryAddress>(tr => tr.IsMain).SingleOrDefault();
			if (defaultAddress != null)
			{
				// Province before city, because setting the province resets the city through the
				// handler in the CurrentInfo setter.
				CurrentInfo.DeliveryProvinceCode = defaultAddress.ReceiverProvinceCode;
				CurrentInfo.DeliveryCityCode = defaultAddress.ReceiverCityCode;
			}
		}

		protected override ProdInfoOfBill NewProdInfo
		{
			get
			{
				return ProdInfoOfInquire.New();
			}
		}

		/// <summary>将最新的公共参数设置到单据中
		/// </summary>
		/// <param name="paramType">公共参数类型</param>
		/// <param name="param">公共参数</param>
		protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
		{
			// A null parameter leaves the bill unchanged; parameter types not listed in the switch
			// are ignored.
			if (param == null)
				return;

			switch (paramType)
			{
				case CommonParamType.交付方式:
					_currentInfo.DeliveryMode = param.ParamName;
					break;

				case CommonParamType.发票类型:
					_currentInfo.InvoiceType = param.ParamName;
					break;

				case CommonParamType.付款方式:
					_currentInfo.PaymentMode = param.ParamName;
					break;

				case CommonParamType.付款约定:
					_currentInfo.PaymentConvention = param.ParamName;
					break;
			}
		}

		public override void SetOurInfoBeforeSave(OurInfo ourInfo)
		{
			base.SetOurInfoBeforeSave(ourInfo);

			// Set after the base call, so these four fields hold the bill's delivery region
			// whatever the base set.
			ourInfo.OurProvinceCode = CurrentInfo.DeliveryProvinceCode;
			ourInfo.OurProvinceText = CurrentInfo.DeliveryProvinceText;
			ourInfo.OurCityCode = CurrentInfo.DeliveryCityCode;
			ourInfo.OurCityText = CurrentInfo.DeliveryCityText;
		}

		///保存询价单据信息
		public override void Save()
		{
			// Cleared first so any early return below leaves SaveAndPublish seeing an unsaved
			// bill.
			_isSaved = false;

			// The deadline must fall strictly after the inquiry date and at most 180 days after
			// it: with inquiry day D, a deadline of D is rejected, D+180 passes and D+181 is
			// rejected by the next check.
			if(CurrentInfo.QuoteDeadlineDate <= CurrentInfo.InquireDate)
			{
				MessageDialogView.ShowWarning(SelfView, "报价截止日期需是询价日期（不含）之后180天内的日期！", MessageDialogButton.OK);
				return;
			}

			if(CurrentInfo.QuoteDeadlineDate > CurrentInfo.InquireDate.Value.AddDays(180))
			{
				MessageDialogView.ShowWarning(SelfView, "报价截止日期需是询价日期（不含）之后180天内的日期！", MessageDialogButton.OK);
				return;
			}

			//修改之前检查一下现有的数据库目标询价单是否已经进行过报价
			//如果已经进行过报价时直接返回
			if (DetailViewModelMode != Core.ViewModelComponent.ViewModels.DetailViewModelMode.New)
			{
				// For an existing bill the stored copy is reloaded, and saving is refused if it
				// already has any subordinate records, which the message describes as quotations.
				var currentRecord = _repository.GetMirror<InquireBillInfo>(CurrentInfo);

				if (currentRecord.SubordinateInfos != null && currentRecord.SubordinateInfos.Count > 0)
				{
					MessageDialogView.ShowWarning(SelfView, "该询价单已经发生了报价业务，不能进行修改！", MessageDialogButton.OK);
					return;
				}
			}

			// The superior reference is dropped when the purchase requisition it points to is
			// flagged deleted, so the bill is not saved linked to it.
			if(_currentInfo.SuperiorInfo != null)	///移除已删除的上级单据
			{
				var repos = IocApp.Get<Interface.PurchaseRequisition.Repositories.IPurchaseRequisitionBillRepository>();

				var pr = repos.GetMirror<PurchaseRequisitionBillInfo>(_currentInfo.SuperiorInfo);

				if(pr.IsDeleted)
				{
					_currentInfo.SuperiorInfo = null;
				}
			}

			// Attachments go to the document folder before the bill is saved; if that fails the
			// save stops and _isSaved stays false.
			if (!SaveAttachment(UrlHelper.DocumentPath))
				return;

			// Common parameters and the delivery address are stored only after the base save
			// returns.
			base.Save();

			//保存参数信息
			_currentInfo.UIProdInfos.Foreach(x => SaveCommonParam(x.Unit, CommonParamType.单位));
			SaveCommonParam(_currentInfo.DeliveryMode, CommonParamType.交付方式);
			SaveCommonParam(_currentInfo.PaymentMode, CommonParamType.付款方式);
			SaveCommonParam(_currentInfo.PaymentConvention, CommonParamType.付款约定);
			SaveCommonParam(_currentInfo.InvoiceType, CommonParamType.发票类型);
			SaveDeliveryAddresss();

			_isSaved = true;

			//切换回只读界面
			this.NavigateReadView<IReadInquireBillDetailViewModel>(LanguageEx.LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New ? "Message_NewSuccessfully" : "Message_ModifySuccessfully"));
		}

		/// <summary>
		/// For a new bill the list manager's filter is switched to "AllInquireManager", where the
		/// newly saved bill can be found.
		/// </summary>
		protected override void SelectedManagerWhenNewSaved()
		{
			//如果是新增则进入所有询价子窗口并定位最新询价
			if (DetailViewModelMode == DetailViewModelMode.New)
			{
				(ContainerViewModel as IContainerInquireBillManagerViewModel).ListManagerViewModel.FilterSelectedItemChanged(
				new System.Windows.RoutedPropertyChangedEventArgs<object>(null, "AllInquireManager"));
			}
		}

		/// 自动填充收货地区信息
		protected override void LoadAddressInfo(DeliveryAddress selectedAddress)
		{
			// Province is set before city for the same reason as in LoadNewInfo.
			CurrentInfo.DeliveryProvinceCode = selectedAddress.ReceiverProvinceCode;
			CurrentInfo.DeliveryProvinceText = selectedAddress.ReceiverProvinceText;
			CurrentInfo.DeliveryCityCode = selectedAddress.ReceiverCityCode;
			CurrentInfo.DeliveryCityText = selectedAddress.ReceiverCityText;
		}
		///复制上级采购申请单
		public override void CopyFromSuperiorBill()
		{
			// Lists purchase requisitions by BillNo descending; on a pick it stores the
			// requisition in _anotherInfo, opens that requisition's read view, calls Inquire on it
			// and closes this view.
			var viewModel = IocApp.Get<Interface.PurchaseRequisition.ViewModels.IPurchaseRequisitionBillSelectionListManagerViewModel>();
			viewModel.InitInfoCollectionView(() =>
			{
				var repository = IocApp.Get<Interface.PurchaseRequisition.Repositories.IPurchaseRequisitionBillRepository>();
				return repository.Query<PurchaseRequisitionBillInfo>(null, true).List();
			}, "BillNo", ListSortDirection.Descending, (x) =>
			{
				// The child view is closed before the null check, so a cancelled pick also closes
				// it.
				CloseChildView();
				if (x == null)
					return;

				_anotherInfo = x as PurchaseRequisitionBillInfo;

				var readViewModel = IocApp.Get<Interface.PurchaseRequisition.ViewModels.IReadPurchaseRequisitionBillDetailViewModel>();
				readViewModel.InitRead(_anotherInfo);
				readViewModel.Inquire();

				this.TryClose();
			});

			ActivateItem(viewModel);
			_childView.WindowState = ChildViewState.Middle;
		}

		protected override void OnViewLoaded(object view)
		{
			base.OnViewLoaded(view);

			//物料行Notify事件
			if (_currentInfo.UIProdInfos != null)
			{
				_currentInfo.UIProdInfos.Foreach(item => item.SubscribeNotify(ParentHasChanged));
				_currentInfo.UIProdInfos.SubscribeCollectionNotify(CollectionHasChanged);
			}
		}

		#region Supplier Methods
		/// 新增一行供应商行
		public void AddSupplier()
		{
			// Adds a blank supplier row for the user to fill.
			_currentInfo.AddSupplierInfo(SupplierInfo.New());
		}

		public void OpenSupplierChildView(SupplierInfoOfInquire supplier)
		{
			var viewModel = IocApp.Get<ISupplierInfoSelectionListManagerViewModel>();
			viewModel.InitInfoCollectionView(() =>
			{
				var repository = IocApp.Get<ISupplierRepository>();
				var result = repository.Query<SupplierInfo>();
				return result.List();
			}, "SupplierNo", ListSortDirection.Descending, (x) =>
			{
				CloseChildView();
				if (x == null)
					return;

				var supplierInfo = (SupplierInfo)x;
				// The chosen supplier takes the place of the row the picker was opened from.
				_currentInfo.ReplaceSupplierInfo(supplier, supplierInfo);
			});

			ActivateItem(viewModel);
			_childView.WindowState = ChildViewState.Middle;
		}

		/// 打开多选供应商列表
		public void OpenMultiSelectionSupplierChildView()
		{
			var viewModel = IocApp.Get<ISupplierInfoMultiSelectionListManagerViewModel>();
			viewModel.InitInfoCollectionView(() =>
			{
				var repository = IocApp.Get<ISupplierRepository>();
				var result = repository.Query<SupplierInfo>();
				return result.List();
			}, "SupplierNo", ListSortDirection.Descending, (x) =>
			{
				CloseChildView();
				if (x == null)
					return;

				var compInfos = x as IList<SupplierInfo>;
				// A result that is not a supplier list, or an empty one, changes nothing.
				if (compInfos == null || !compInfos.Any())
					return;

				//如果当前仅有一行，则先移除该行
				if (CurrentInfo.UISupplierInfos != null &&
					CurrentInfo.UISupplierInfos.Count == 1)
					_currentInfo.RemoveSupplierInfo(CurrentInfo.UISupplierInfos[0]);

				//新增
				foreach (var comp in compInfos)
				{
					_currentInfo.AddSupplierInfo(comp);
				}
			});
			ActivateItem(viewModel);
			_childView.WindowState = ChildViewState.Middle;
		}

		/// 删除当前供应商行
		public virtual void RemoveSupplier()
		{
			// The selected rows are copied into a list first so the collection is not changed
			// while it is enumerated.
			var tobeRemoved = CurrentInfo.UISupplierInfos.Where(x => x.IsSelected).ToList();

			tobeRemoved.ForEach(x =>
			{
				_currentInfo.RemoveSupplierInfo(x);
			});

			// The list is never left empty; removing every row adds one blank row.
			if (_currentInfo.UISupplierInfos.Count == 0)
				_currentInfo.AddSupplierInfo(SupplierInfo.New());
		}

		#endregion

		#region SupplierContact Methods
		/// 打开供应商联系人子窗口
		public void OpenSupplierContactChildView(SupplierInfoOfInquire sioi)
		{
			// Contacts can only be listed once the row has a supplier number.
			if (sioi == null || string.IsNullOrEmpty(sioi.SupplierNo))
			{
				MessageDialogView.ShowWarning(SelfView, "请先选择供应商！", MessageDialogButton.OK);
				return;
			}

			var viewModel = IocApp.Get<IContacterSelectionListManagerViewModel>();
			viewModel.InitInfoCollectionView(() =>
			{
				// The supplier repository is resolved on first use and reused afterwards.
				_supplierRepository = _supplierRepository ?? IocApp.Get<ISupplierRepository>();
				// Returns the supplier's contacts sorted by name, or null when no supplier has
				// that number.
				var supplier = _supplierRepository.Query<SupplierInfo>(p => p.SupplierNo == sioi.SupplierNo).SingleOrDefault();
				if (supplier != null)
					return supplier.ContacterInfos.OrderBy(x => x.ContacterName).ToList();

				return null;
			}, null, ListSortDirection.Descending, (x) =>
			{
				CloseChildView();
				if (x == null)
					return;

				var contacterInfo = (ContacterInfo)x;
				// Only the contact's name, email, fax and phone fields are copied into the
				// supplier row.
				sioi.ContacterName = contacterInfo.ContacterName;
				sioi.Email = contacterInfo.Email;
				sioi.FaxCountryNo = contacterInfo.FaxCountryNo;
				sioi.FaxNationalNo = contacterInfo.FaxNationalNo;
				sioi.FaxNo = contacterInfo.FaxNo;
				sioi.Mobie = contacterInfo.Mobie;
				sioi.TelCountryNo = contacterInfo.TelCountryNo;
				sioi.TelNationalNo = contacterInfo.TelNationalNo;
				sioi.TelNo = contacterInfo.TelNo;
			});
			ActivateItem(viewModel);
			_childView.WindowState = ChildViewState.Middle;
		}
		#endregion

		#region Category Methods

		/// 打开核心品类选择界面
		public void OpenCategoryChildView(ProdInfoOfInquire prodInfo)
		{
			var viewModel = IocApp.Get<ICoreCategorySelectionControlViewModel>();
			viewModel.InitCoreCategorySelectionsView(prodInfo.ProdName, prodInfo.CatCode, null, (text, catCode, catLevel) =>
			{
				CloseChildView();
				// A null text means the picker was cancelled and the row keeps its category.
				if (text == null)
					return;

				prodInfo.CatCode = catCode;
				prodInfo.CatLevel = catLevel;
				prodInfo.CoreCategoryTypeCnText = text;
			});

			ActivateItem(viewModel);
			_childView.WindowState = ChildViewState.Middle;
		}

		#endregion

		#region Old Code

		public void Checked()
		{
			// False stays false, null becomes false and true is left unchanged.
			if (_currentInfo.IsInvoiced == false)
				return;

			if (!_currentInfo.IsInvoiced.HasValue)
				_currentInfo.IsInvoiced = false;
		}

		///读取供应商详细信息
		public void ReadSupplier(SupplierInfoOfInquire currentInfo)
		{
			// The read-only dialog opens only if a supplier with that number exists, and it is
			// passed the supplier row, not the loaded supplier.
			var supplier = _repository.Query<SupplierInfo>(p => p.SupplierNo == currentInfo.SupplierNo).SingleOrDefault();
			if (supplier != null)
				ViewManager.ShowDetailDialog<IOnlyReadSupplierDetailViewModel>(DetailViewModelMode.Read, currentInfo);
		}

		protected override void SumAggregateAmount()
		{
			// The total is the sum of the row amounts, for example rows of 100 and 50 give 150.
			_currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => x.Amount);
		}

		/// 打开物料选择界面
		public void OpenProductSelectionChildView(ProdInfoOfInquire currentProdInfo)
		{
			var viewModel = IocApp.Get<IProductSelectionListManagerViewModel>();
			// The picker receives a factory for its loader, and activation of the child view is
			// done in the last callback rather than here.
			viewModel.InitInfoCollectionView(x => (() =>
			{
				var repository = IocApp.Get<Interface.Product.Repositories.IProductRepository>();

				return repository.Query<ProdInfo>(null, false).List();
			}), null, (x) =>
			{
				CloseChildView();
				if (x == null)
					return;

				var prodInfo = (ProdInfo)x;
				_currentInfo.ReplaceProdInfo(currentProdInfo, prodInfo);

				// Picking a product for a row can change the automatic title.
				GenerateAutoTitle();
			}, () =>
			{
				ActivateItem(viewModel);
				_childView.WindowState = ChildViewState.Middle;
			});
		}

		/// 打开多选物料选择界面
		public void OpenProductMultiSelectionChildView()
		{
			var viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
			viewModel.InitInfoCollectionView(x => (() =>
			{
				var repository = IocApp.Get<Interface.Product.Repositories.IProductRepository>();

				return repository.Query<ProdInfo>(null, false).List();
			}), null, (x) =>
			{
				CloseChildView();
				if (x == null)
					return;

				var prodInfo = x as IList<ProdInfo>;
				if (prodInfo == null || !prodInfo.Any())
					return;

				// A single row with no product name is a placeholder and is cleared before adding;
				// a single named row is kept.
				if (CurrentInfo.UIProdInfos != null &&
					CurrentInfo.UIProdInfos.Count == 1 && CurrentInfo.UIProdInfos[0].ProdName.IsNullOrEmpty())
				{
					CurrentInfo.UIProdInfos.Clear();
				}

				_currentInfo.AddProdInfos(prodInfo);
				GenerateAutoTitle();
			}, () =>
			{
				ActivateItem(viewModel);
				_childView.WindowState = ChildViewState.Middle;
			});
		}

		/// 删除物料行
		public void RemoveProdInfos(ProdInfoOfInquire currentProdInfo)
		{
			if (currentProdInfo == null)
			{
				// A null argument removes every selected row; otherwise only the given row is
				// removed.
				var tobeRemoved = CurrentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
				foreach (var prod in tobeRemoved.ToList())
				{
					_currentInfo.RemoveProdInfo(prod);
				}
			}
			else
			{
				_currentInfo.RemoveProdInfo(currentProdInfo);
			}

			// At least one row is kept, and the total and title are recomputed after every
			// removal.
			if (_currentInfo.UIProdInfos.Count == 0)
				_currentInfo.UIProdInfos.Add(ProdInfoOfInquire.New());

			//汇总金额
			SumAggregateAmount();

			GenerateAutoTitle();
		}

		/// 生成名称
		private void GenerateAutoTitle()
		{
			// Runs outside Modify mode and only while the title still equals defaultTitle. Rows
			// "Bolt" and "Nut" give "采购Bolt等", a single row "Bolt" gives "采购Bolt", and First
			// requires at least one row.
			if (DetailViewModelMode != DetailViewModelMode.Modify && CurrentInfo.BillTitle == defaultTitle)
			{
				CurrentInfo.BillTitle = (string.IsNullOrEmpty(CurrentInfo.UIProdInfos.First().ProdName) ? string.Empty : "采购") +
											CurrentInfo.UIProdInfos.First().ProdName +
											(CurrentInfo.UIProdInfos.Count > 1 ? "等" : string.Empty);
				// Keeping defaultTitle in step lets later product changes keep regenerating the
				// title until the user edits it.
				defaultTitle = CurrentInfo.BillTitle;
			}
		}

		///添加附件
		public override void AddAttachment()
		{
			// One file at a time; the existing attachments are cleared before it is added, so a
			// new pick replaces the old one.
			var dialog = new Microsoft.Win32.OpenFileDialog
			{
				Multiselect = false,
				Filter = "Support Files|*.gif;*.jpg;*.jpeg;*.png;*.bmp;*.doc;*.docx;*.xls;*.xlsx;*.txt;*.zip;*.rar;*.pdf" +
				"|Image Files(*.gif;*.jpg;*.jpeg;*.png;*.bmp)|*.gif;*.jpg;*.jpeg;*.png;*.bmp" +
				"|Office Files(*.doc;*.docx;*.xls;*.xlsx)|*.doc;*.docx;*.xls;*.xlsx" +
				"|Txt Files(*.txt)|*.txt" +
				"|Zip Files(*.zip;*.rar)|*.zip;*.rar" +
				"|Pdf Files(*.pdf)|*.pdf"
			};

			if (!dialog.ShowDialog().Value)
				return;

			AttachmentInfos.Clear();
			foreach (var fullName in dialog.FileNames)
			{
				if(AttachmentInfos.Count > 1)
					return;

				var fileInfo = new System.IO.FileInfo(fullName);

				// The limit is 5*1024*1024 = 5,242,880 bytes; a larger file is rejected.
				if(fileInfo.Length > 5*1024*1024)
				{
					MessageDialogView.ShowWarning(SelfView, "单个附件的大小≤5M。", MessageDialogButton.OK);
					return;
				}

				// The extension is looked up in the filter string without regard to case, so
				// ".PDF" matches "*.pdf".
				if(dialog.Filter.IndexOf(fileInfo.Extension, 0, dialog.Filter.Length, StringComparison.OrdinalIgnoreCase) <= -1)
				{
					MessageDialogView.ShowWarning(SelfView, "无法支持此种文件格式！", MessageDialogButton.OK);
					return;
				}
				if (!fileInfo.Exists)
				{
					MessageDialogView.ShowWarning(SelfView, "文件不存在！", MessageDialogButton.OK);
					return;
				}
				var attachmentInfo = new AttachmentInfoOfBill
				{
					AddedTime = DateTime.Now,
					InfoName = fileInfo.Name,
					InfoPath = fileInfo.FullName,
					InfoType = fileInfo.Extension
				};

				// If copying to the temp folder throws an IOException, a warning is shown and the
				// file is not added.
				try
				{
					SaveFileToTemp(attachmentInfo, UrlHelper.TempDocumentPath);
					AttachmentInfos.Add(attachmentInfo);
				}
				catch (System.IO.IOException)
				{
					MessageDialogView.ShowWarning(SelfView, "Message_FileReferenced!", MessageDialogButton.OK);
				}
			}
		}

		public void Publish()
		{
			//检查门户登录状态
			if (!LoginStoring.IsLoginSuccess && !ViewManager.ShowDialog<Interface.Home.ViewModels.ILoginViewModel>().ToBool())
			{
				return;
			}

			if (_isPublish)	///如果已经处于发布状态则返回
				return;

			_isPublish = true;

			// The bill is converted for the portal, given the current login name when it has none
			// and the client id, and then checked before the publish dialog opens.
			var quabevo = QuabevoInquireBillInfo.Convert(_currentInfo);

			if(quabevo.LoginName.IsNullOrEmpty())
				quabevo.LoginName = LoginStoring.LoginName;

			quabevo.ClientId = SOAHelper.ClientId;

			var legalResult = SOAHelper.CheckInquireLegally<QuabevoInquireBillInfo, QuabevoEntity>(LoginStoring.LoginName, quabevo);

			_isPublish = false;

			// When UpdateComStatus returns true the publish dialog is not opened.
			if (LoginStoring.UpdateComStatus(this, legalResult))
				return;

			var viewModel = IocApp.Get<Interface.InquireBill.ViewModels.IInquireBillPublishQuabevoDetailViewModel>();
			viewModel.Init(_currentInfo, x => { });
			// The publish dialog is shown only when ProdCatSyn returns true.
			if (viewModel.ProdCatSyn())
				ViewManager.ShowDialog(viewModel);
		}

		public void SaveAndPublish()
		{
			Save();

			// Only a save that ran to the end leads on to closing this view, opening the read view
			// of the same bill and publishing it.
			if (_isSaved)
			{
				this.TryClose();

				ViewManager.ShowDetail<IReadInquireBillDetailViewModel>(DetailViewModelMode.Read, _currentInfo);

				Publish();
			}
		}

		/// <summary>
		/// 当物料集合变化时，标记单据已修改
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CollectionHasChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Once the bill is marked changed, later row changes skip the assignment.
			if (this.HasChanged)
				return;

			HasChanged = true;
		}

		/// <summary>
		/// 当物料行属性变化时，标记单据已修改
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ParentHasChanged(object sender, PropertyChangedEventArgs e)
		{
			// Same rule as CollectionHasChanged, for property changes on single product rows.
			if (this.HasChanged)
				return;

			HasChanged = true;
		}
		#endregion
	}
}
