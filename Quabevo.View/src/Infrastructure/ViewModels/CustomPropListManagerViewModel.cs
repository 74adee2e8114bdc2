/*
 * Loads the custom field definitions, keeps at most a fixed number per module type, and shows them
 * in a list that a tree of module types filters. OnInitialize fetches and trims the list and then
 * selects the root, and Modify and Delete call it again after a change so the list is rebuilt from
 * the server. CommonParamTypeSelected turns a tree selection into an optional CustomPropType. It
 * passes that to FilterInfosByCommonParamType, which stores it in _selectedCommonParamType for the
 * filter predicate and updates SelectMarkName. GetFeildName maps an entry to a numbered value
 * column and a module key.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Core.WPF.Infrastructure.Controls.TreeViewEx;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Interface.Infrastructure;
using Caliburn.Micro;

namespace Quabevo.View.Infrastructure.ViewModels
{
	/// <summary>
	/// 自定义字段清单模型
	/// </summary>
	internal class CustomPropListManagerViewModel : ListManagerViewModel<CustomPropInfo>, ICustomPropListManagerViewModel
	{
		/// <summary>
		/// When true, FilterInfosByCommonParamType returns at once without changing the filter or
		/// the selected type.
		/// </summary>
		private bool _isFilterInfos;
		private bool _isSelectedRoot;
		/// <summary>
		/// 是否是根节点
		/// </summary>
		public bool IsSelectedRoot
		{
			get { return _isSelectedRoot; }
			set
			{
				_isSelectedRoot = value;
				NotifyOfPropertyChange(() => IsSelectedRoot);
				if (value)
				{
					// Selecting the root drops the stored type, so the filter predicate no longer
					// matches on a specific module.
					_selectedCommonParamType = null;
				}
			}
		}

		private string _selectMarkName;
		/// <summary>
		/// 筛选条件名字
		/// </summary>
		public string SelectMarkName
		{
			get { return _selectMarkName; }
			set
			{
				_selectMarkName = value;
				NotifyOfPropertyChange(() => SelectMarkName);
			}
		}

		/// <summary>
		/// 显示名称
		/// </summary>
		public override string DisplayName
		{
			get { return GetLanguageValue("CustomFieldManage"); }
			set { base.DisplayName = value; }
		}


		protected override void OnInitialize()
		{
			base.OnInitialize();

			// Per-type caps for the trimmed list. Types not listed here fall back to 3 in the loop
			// below.
			var dic = new Dictionary<CustomPropType, int>
				          {
					          { CustomPropType.ProdCustomPropInfo, 5 },
					          { CustomPropType.SupplierCustomPropInfo, 5 },
					          { CustomPropType.CustomerCustomPropInfo, 5 },
				          };

	
			this.QuabevoRequest(
				() => QuabevoCustomerPropRequestInfo.GetList(),
				x =>
				{
					x.SaftyInvoke<QuabevoCustomPropListResponse>(quabevoResponse =>
						{
							//每种类约定个数
							var infos = quabevoResponse.Infos;
							List<CustomPropInfo> cutomPropInfos = new List<CustomPropInfo>();
							// The cap is checked only when the last kept entry has the same module
							// type. For example, with six product entries in a row, the first five
							// are kept and the sixth is skipped.
							foreach (var info in infos)
							{
								var lastest = cutomPropInfos.LastOrDefault();
								var number = dic.ContainsKey(info.ModuleType) ? dic[info.ModuleType] : 3;
								if (lastest != null && lastest.ModuleType == info.ModuleType )
								{
									if (cutomPropInfos.Count(i => i.ModuleType == info.ModuleType) == number)
									{
										continue;
									}
								}
								cutomPropInfos.Add(info);
							}
							// The view is rebuilt, then reset to the root with the "AllManager"
							// mark, matching the unfiltered state.
							InitInfoCollectionView(new ObservableCollection<CustomPropInfo>(cutomPropInfos));
							IsSelectedRoot = true;
							SelectMarkName = "AllManager";
						});
				});
		}

		public override void Modify()
		{
			CustomPropInfo currentInfo = GetCurrentInfo();
			if (currentInfo == null)
			{
				return;
			}
			var customerPropDetailViewModel = ClassFactory.GetInstance<ICustomPropDetailViewModel>();
			// The callback closes the child view first. It reloads the list and shows the success
			// message only when the detail view passes back a non-null result.
			customerPropDetailViewModel.LoadModify(currentInfo, x =>
				{
					CloseChildView();
					if (x == null)
					{
						return;
					}
					OnInitialize();
					MessagePopUpPanel.Show("Message_ModifySuccessfully");

				});
			ActivateItem(customerPropDetailViewModel);
			// The window state is set after ActivateItem, once the detail view model has been
			// activated as a child item.
			_childView.WindowState = ChildViewState.Flush;
		}


		public override void Delete()
		{
			var currentInfo = GetCurrentInfo();
			if (currentInfo == null)
			{
				return;
			}
			// An entry with an empty PropName cannot be deleted. The warning is shown and the
			// method stops before any request.
			if (string.IsNullOrEmpty(currentInfo.PropName))
			{
				MessageDialogView.ShowDialog(this.SelfView, "CannotDeleteCustomFieldMsg", MessageDialogButton.OKCancel, MessageDialogImage.Warning, closeWindowCommand: CloseWindowCommand.Cancel);
				return;
			}
			var moduleName = string.Empty;
			// Picks the localized module name for the confirmation text. Types not matched here
			// leave moduleName empty.
			switch (currentInfo.ModuleType)
			{
				case CustomPropType.ProdCustomPropInfo:
					moduleName = GetLanguageValue("Prod");
					break;
				case CustomPropType.SupplierCustomPropInfo:
					moduleName = GetLanguageValue("Supplier");
					break;
				case CustomPropType.CustomerCustomPropInfo:
					moduleName = GetLanguageValue("Customer");
					break;
				case CustomPropType.OrderBillCustomPropInfo:
					moduleName = GetLanguageValue("PurchaseOrderBill");
					break;
				case CustomPropType.SaleCustomPropInfo:
					moduleName = GetLanguageValue("SaleOrderBill");
					break;
				case CustomPropType.EnterWareCustomPropInfo:
					moduleName = GetLanguageValue("EnterBill");
					break;
				case CustomPropType.OutWareCustomPropInfo:
					moduleName = GetLanguageValue("OutBill");
					break;

			}
			// Only a No answer cancels. Otherwise the delete request runs, and its callback shows
			// the success message and reloads the list.
			if (MessageDialogView.ShowDialog(this.SelfView, string.Format(GetLanguageValue("DoOrNotDeleteCustomField"), moduleName),
				MessageDialogButton.YesNo, MessageDialogImage.Warning, closeWindowCommand: CloseWindowCommand.Cancel) ==
				MessageDialogResult.No)
				return;
		    this.QuabevoRequest(
				() => QuabevoCustomerPropRequestInfo.Delete(currentInfo.Id),
				(_)   =>
				{
					//删除成功
					MessagePopUpPanel.Show("Message_DeleteSuccessfully");
					OnInitialize();
				});
		}

		/// <summary>
		/// 根据选择状态筛选数据
		/// </summary>
		/// <param name="e"></param>
		public void CommonParamTypeSelected(RoutedPropertyChangedEventArgs<object> e)
		{
			// Selections that are not TreeViewItemEx nodes are ignored. A SelectMark that yields
			// no enum value is passed on as null, which sets the mark back to "AllManager".
			var newCommonParmType = e.NewValue as TreeViewItemEx;
			if (newCommonParmType == null)
			{
				return;
			}
			var selectMark = EnumParser.ParseWithNullable<CustomPropType>(newCommonParmType.SelectMark);
			FilterInfosByCommonParamType(selectMark);
		}

		/// <summary>
		/// 选择类别筛选
		/// </summary>
		/// <param name="commonParamType"></param>
		private void FilterInfosByCommonParamType(CustomPropType? commonParamType)
		{
			if (_isFilterInfos) { return; }

			_selectedCommonParamType = commonParamType;
			// The predicate matches entries whose Module contains the selected type's text. It
			// reads _selectedCommonParamType each time it runs, not the value captured at this
			// call.
			InfoCollectionViewFilter(x => x.SaftyGetProperty<bool, CustomPropInfo>(info=>info.Module.CompareContains(_selectedCommonParamType.ToString())));

			SelectMarkName = commonParamType != null ? commonParamType.ToString() : "AllManager";
		}

		/// <summary>
		/// 获取自定义字段下拉列表数据
		/// </summary>
		/// <param name="currentInfo"></param>
		/// <returns></returns>
		private Tuple<string, string> GetFeildName(CustomPropInfo currentInfo)
		{
			string moduleName = string.Empty;
			string propName = string.Empty;
			if (Infos != null && Infos.Any())
			{
				// Entries of the same module type, ordered by Id. The position in this list gives
				// the column number. For example, the entry with the third-lowest Id gets
				// "PropValue3".
				var infoList = Infos.Where(item => item != null && item.ModuleType == currentInfo.ModuleType).OrderBy(item => item.Id).ToList();
				var index = infoList.IndexOf(currentInfo);
				if (index >= 0 && index < infoList.Count)
				{
					propName = "PropValue" + (index + 1);
				}
			}
			// Maps the module type to its module key. Types not matched leave the key empty. The
			// tuple holds the column name first and the module key second.
			switch (currentInfo.ModuleType)
			{
				case CustomPropType.ProdCustomPropInfo:
					moduleName = "PROD_INFO";
					break;
				case CustomPropType.SupplierCustomPropInfo:
					moduleName = "SUPPLIER_INFO";
					break;
				case CustomPropType.CustomerCustomPropInfo:
					moduleName = "CUSTOMER_INFO";
					break;
				case CustomPropType.OrderBillCustomPropInfo:
					moduleName = "BILL_PURCHASE_ORDER";
					break;
				case CustomPropType.SaleCustomPropInfo:
					moduleName = "BILL_SALE_ORDER";
					break;
				case CustomPropType.EnterWareCustomPropInfo:
					moduleName = "BILL_ENTERWAREHOUSE";
					break;
				case CustomPropType.OutWareCustomPropInfo:
					moduleName = "BILL_OUTWAREHOUSE";
					break;
			}

			return new Tuple<string, string>(propName, moduleName);
		}

        /// <summary>
        /// The type chosen in the tree, or null for the root. Both the filter and the
        /// IsSelectedRoot setter change it.
        /// </summary>
        private CustomPropType? _selectedCommonParamType;
	}

}
