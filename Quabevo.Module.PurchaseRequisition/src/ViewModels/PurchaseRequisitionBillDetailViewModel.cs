/*
 * Drives the create and edit screen for a purchase requisition bill. LoadNewInfo builds a fresh
 * bill (one blank product row, contact details from the main employee, a "QG-" bill number) or
 * copies another requisition, and Save checks dates and follow-on orders before saving
 * attachments, the bill, common parameters and the contact person. Product rows come from single-
 * and multi-selection child views that also fill in reference prices, and removing rows leaves at
 * least one row behind. Excel import checks a fixed template layout before overwriting the bill,
 * export writes the bill into a template that grows past ten product rows, and handlers subscribed
 * in OnViewLoaded mark the bill as changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Quabevo.Core.Common.Helpers;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Factories;
using Quabevo.Core.ViewModelComponent.Presenters;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Common.messages;
using Quabevo.Core.WPF.Common.Popups;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Common;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.DocTemplates;
using Quabevo.Domain.Modules.Files;
using Quabevo.Domain.Modules.Infrastructure.Documents;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.PurchaseCompletions;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.PurchaseRequisition.Repositories;
using Quabevo.Module.Interface.PurchaseRequisition.ViewModels;
using Quabevo.Special.Theme.Views;
using NHibernate.Criterion;
using NPOI.SS.UserModel;
using Caliburn.Micro;
using Quabevo.Module.Repository.Interface;
using Quabevo.Domain.Modules.Infrastructure.Bills;

namespace Quabevo.Module.PurchaseRequisition.ViewModels
{
    partial class PurchaseRequisitionBillDetailViewModel : BillDetailViewModel<PurchaseRequisitionBillInfo>,
        IPurchaseRequisitionBillDetailViewModel
    {
        /// <summary>
        /// Cached contact list filled by LoadEmployeeList; when the bill already has a department
        /// in OurName, it holds only that department's employees.
        /// </summary>
        IList<Employee> _employees;

        private IProductRepository _productRepository;
        /// <summary>
        /// Resolved lazily from the container by LoadEmployeeList or SaveEmployee;
        /// EmployeeSeelctionChanged uses it without resolving, so one of those two must have run
        /// first.
        /// </summary>
        private IEmployeeRepository _employeeRepository;

        #region 请购单产品明细相关
        /// <summary>
        /// Each read returns a new, empty requisition product row, so ImportFromExcel gets a
        /// separate object for every imported line.
        /// </summary>
        protected override ProdInfoOfBill NewProdInfo
        {
            get
            {
                return ProdInfoOfPurchaseRequisition.New();
            }
        } 
        #endregion 请购单产品明细相关

        #region 父容器，请购单相关
        /// <summary>
        /// Resolved from the container on every read rather than stored in a field.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerPurchaseRequisitionBillManagerViewModel>(); }
        } 
        #endregion 父容器，请购单相关

        /// <summary>
        /// Stores the requisition repository and sets the window titles used for the new, modify
        /// and read modes.
        /// </summary>
        public PurchaseRequisitionBillDetailViewModel(IPurchaseRequisitionBillRepository purchaseRequisitionbillRepository)
        {
            _repository = purchaseRequisitionbillRepository;
            _newDiaplayName = "新建请购单";
            _modifyDiaplayName = "修改请购单";
            _readDiaplayName = "查看请购单详情";
        }

        /// <summary>
        /// Picks one of three sources for the bill, then gives it a new number in every case, so
        /// even a copied bill never keeps its source's number.
        /// </summary>
        public override void LoadNewInfo()
        {
            // No source bill: start an empty requisition with one blank product row, then prefill
            // our contact from the employee flagged as main.
            if (_anotherInfo == null)
            {
                CurrentInfo = PurchaseRequisitionBillInfo.New();
                _currentInfo.AddProdInfo(ProdInfoOfPurchaseRequisition.New());

                // Loaded right after the empty bill is created, so the department filter in
                // LoadEmployeeList only applies if OurName already holds a value.
                LoadEmployeeList();
                if (Employees.Any())
                {
                    var mainContactor = Employees.FirstOrDefault(tt => tt.IsMain);
                    if (mainContactor != null)
                    {
                        CurrentInfo.OurContacterName = mainContactor.EmployeeName;
                        CurrentInfo.OurEmail = mainContactor.Email;
                        _currentInfo.ExtNumber = mainContactor.ExtNumber;
                        CurrentInfo.OurTelCountryNo = mainContactor.TelCountryNo;
                        CurrentInfo.OurTelNo = mainContactor.TelNo;
                        CurrentInfo.OurMobie = mainContactor.Mobie;
                        CurrentInfo.OurName = mainContactor.Department;
                    }
                }
                  
            }
            else if(_anotherInfo is PurchaseRequisitionBillInfo)
            {
                // The source is another requisition, so its data is copied into a new bill.
                CurrentInfo = PurchaseRequisitionBillInfo.Copy(_anotherInfo as PurchaseRequisitionBillInfo);
            }
            else
            {
                // The source is some other bill type, so CurrentInfo is left as it is and only
                // this flag changes.
                _isNotRelated = false;
            }
            // The number is "QG-", today's date as yyyyMMdd, a dash, then the result of
            // GenerateSerialNo with a width argument of 4 and the same moment.
            CurrentInfo.BillNo = string.Format("QG-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), GenerateSerialNo(4, DateTime.Now));
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
        }

        /// <summary>
        /// After the base view setup, every existing product row and the row collection itself are
        /// hooked so that any edit or add/remove sets HasChanged.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            if (CurrentInfo.UIProdInfos != null)
            {
                CurrentInfo.UIProdInfos.Foreach(item => item.SubscribeNotify(Item_PropertyChanged));
                CurrentInfo.UIProdInfos.SubscribeCollectionNotify(IList_CollectionChanged);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and each one returns early with a warning: dates, then
        /// follow-on orders, then attachments. Only after all of them pass is the bill saved and
        /// the side data stored.
        /// </summary>
        public override void Save()
        {
            var nowDate = CurrentInfo.DeliveryDeadlineDate;
            // The check only runs when both dates are set; if either is null the date order is not
            // enforced.
            if (nowDate != null && CurrentInfo.PurchaseRequisitionDate != null && nowDate < CurrentInfo.PurchaseRequisitionDate)
            {
                MessageDialogView.ShowWarning(SelfView, "期望交货日期应晚于请购日期！", MessageDialogButton.OK);

                return;
            }

            if (_currentInfo != null)
            {
                // 请购单后续单据后，提示请购单不能修改
                if (_currentInfo.PurchaseOrderBillInfos.IsHavingItems())
                {
                    MessageDialogView.ShowWarning(SelfView, "该请购单已经发生了订购业务，不能进行修改！您可以查看相关单据！", MessageDialogButton.OK);

                    return;
                }
            }

            // Attachments are saved to the document path before the bill; if that fails, nothing
            // else is saved.
            if (!base.SaveAttachment(UrlHelper.DocumentPath))
            {
                return;
            }
            base.Save();

            // After the bill is saved, each row's unit and the bill's department are stored as
            // common parameters so they can be suggested later.
            foreach (var info in _currentInfo.UIProdInfos)
            {
                SaveCommonParam(info.Unit, CommonParamType.Unit);
            }
            SaveCommonParam(_currentInfo.OurName, CommonParamType.Department);
            SaveEmployee();
            // Moves to the read-only view, with a "new" or "modified" success text chosen by the
            // mode the screen was opened in.
            NavigateReadView<IReadPurchaseRequisitionBillDetailViewModel>(LanguageReader.GetValue(this.DetailViewModelMode == DetailViewModelMode.New
                                                                                                      ? "Message_NewSuccessfully"
                                                                                                      : "Message_ModifySuccessfully"));
        }

        #region IDetailViewModel接口方法实现
        /// <summary>
        /// Only the Department parameter is applied, and it goes into OurName. A null parameter or
        /// any other type is ignored.
        /// </summary>
        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            if (param == null)
            {
                return;
            }

            switch (paramType)
            {
                case CommonParamType.Department:
                    _currentInfo.OurName = param.ParamName;
                    break; 
                default:
                    break;
            }
        }

        #endregion IDetailViewModel接口方法实现

        /// <summary>
        /// 经办人列表
        /// </summary>
        public IList<Employee> Employees
        {
            get
            {
                return _employees;
            }
        }

        /// <summary>
        /// 加载经办人列表
        /// </summary>
        public void LoadEmployeeList()
        {
            _employeeRepository = _employeeRepository ?? IocApp.Get<IEmployeeRepository>();
            _employees = _employeeRepository.Query<Employee>(null, true).List();
            if (_currentInfo.OurName.IsNotNullOrEmpty())
            {
                _employees = Employees.Where(employee => employee.Department != null && employee.Department == _currentInfo.OurName).ToList();
            }
        }

        /// <summary>
        /// 打开经办人子界面
        /// </summary>
        public void OpenEmployeeChildView()
        {
            var viewModel = IocApp.Get<IEmployeeDetailViewModel>();
            viewModel.Init(null, info =>
            {
                if (info != null)
                {
                    var employee = (info as Employee);
                    _currentInfo.OurContacterName = employee.EmployeeName;
                    _currentInfo.OurEmail = employee.Email;
                    _currentInfo.ExtNumber = employee.ExtNumber;
                    _currentInfo.OurTelCountryNo = employee.TelCountryNo;
                    _currentInfo.OurTelNo = employee.TelNo;
                    _currentInfo.OurMobie = employee.Mobie;
                    _currentInfo.OurName = employee.Department;
                }
                CloseChildView();
            });
            ActivateItem(viewModel);
            // Set after ActivateItem so the newly opened child window is shown in normal size.
            _childView.WindowState = ChildViewState.Normal;
        }


        /// <summary>
        /// 保存经办人
        /// </summary>
        public void SaveEmployee()
        {
            _employeeRepository = _employeeRepository ?? IocApp.Get<IEmployeeRepository>();
            if (_currentInfo.OurContacterName.IsNullOrEmpty())
            {
                return;
            }
            var newEmployee = Employee.New();
            newEmployee.EmployeeName = _currentInfo.OurContacterName;
            newEmployee.Department = _currentInfo.OurName;
            // Only a row count is needed here; any count above zero means the name and department
            // pair is already stored, so no duplicate is saved.
            var employee = _employeeRepository.Query<Employee>(x => x.Department != null && x.EmployeeName == _currentInfo.OurContacterName && x.Department == _currentInfo.OurName, true).RowCount();
            if (employee > 0)
            {
                return;
            }
            _employeeRepository.Save(newEmployee, true);
        }


        /// <summary>
        /// Recomputes the bill total as the sum of the row amounts; an empty row list gives 0.
        /// </summary>
        protected override void SumAggregateAmount()
        {
            _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => x.Amount);
        }

        /// <summary>
        /// Replaces the given row with the product picked in the single-selection list, then fills
        /// its unit price from the product's reference price. The last delegate activates the child
        /// window and is handed to InitInfoCollectionView to call.
        /// </summary>
        public void OpenProductSelectionChildView(ProdInfoOfPurchaseRequisition currentProdInfo)
        {
            var viewModel = IocApp.Get<IProductSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(GetProductSelectionSource, null, resultFromChildView =>
            {
                // The child view is closed before the result is checked, so cancelling (a null
                // result) still closes it.
                CloseChildView();
                if (resultFromChildView ==null)
                {
                    return;
                }
                var info = (ProdInfo)resultFromChildView;
                _currentInfo.ReplaceProdInfo(currentProdInfo, info);

				AddReferencePrice();
            }, () =>
            {
                ActivateItem(viewModel);
                _childView.WindowState = ChildViewState.Normal;
            });
        }

        /// <summary>
        /// Adds every product picked in the multi-selection list as new rows. A cancelled or empty
        /// selection changes nothing.
        /// </summary>
        public void OpenProductMultiSelectionChildView()
        {
            var viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
            viewModel.InitInfoCollectionView(GetProductMultiSelectionSource, null, resultFromChildView =>
            {
                CloseChildView();
                if (resultFromChildView == null)
                {
                    return;
                }
                var resultInfos = resultFromChildView as IList<ProdInfo>;
                if (resultInfos==null || !resultInfos.Any())
                {
                    return;
                }
                //如果是空的产品明细，就减少空白。
                if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1 && _currentInfo.UIProdInfos[0].ProdName.IsNullOrEmpty())
                {
                    _currentInfo.UIProdInfos.Clear();
                }
                _currentInfo.AddProdInfos(resultInfos);

				// Runs over all rows, but only fills prices that are still null, so prices the
				// user has already entered stay as they are.
				AddReferencePrice();
            }, () =>
            {
                ActivateItem(viewModel);
                _childView.WindowState = ChildViewState.Normal;
            });
        }

        /// <summary>
        /// A null argument removes every row marked IsSelected; otherwise only the given row is
        /// removed. A blank row is then added if none remain, and the total is recalculated.
        /// </summary>
        public void RemoveProdInfos(ProdInfoOfPurchaseRequisition currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                // The rows are copied to a list before filtering and again before the loop, so
                // removing rows does not change the sequence being enumerated.
                var selectedInfos = _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
                foreach (var selectedInfo  in selectedInfos.ToList())
                {
                    _currentInfo.RemoveProdInfo(selectedInfo);
                }
            }
            else
            {
                _currentInfo.RemoveProdInfo(currentProdInfo);
            }
            if (_currentInfo.UIProdInfos.Count == 0)
            {
                _currentInfo.UIProdInfos.Add(ProdInfoOfPurchaseRequisition.New());
            }
            SumAggregateAmount();
        }

		/// <summary>
		/// 加载时，自动带入当前记录的参考价到单价中
		/// </summary>
		private void AddReferencePrice()
		{
			var service = IocApp.Get<IProductRepository>();
			foreach (var info in _currentInfo.UIProdInfos)
			{
				{
					if (info.UnitPrice == null)
					{
						var matchedProd = service.Query<ProdInfo>(prod => prod.ProdNo == info.ProdNo, false).SingleOrDefault();
						if (matchedProd != null)
						{
							info.UnitPrice = matchedProd.ReferencePrice;
						}
					}
				}
			}
		}

        /// <summary>
        /// Copies the picked employee's email and phone details onto the bill; the name and
        /// department are not changed here. An id of 0 is treated as no usable selection.
        /// </summary>
        public void EmployeeSeelctionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var employeeId = e.AddedItems[0].SaftyGetProperty<long, Employee>(info => info.Id);
                if (employeeId == 0)
                {
                    return;
                }

                // The employee is fetched again by id instead of using the selected object, so the
                // copied values are those stored in the repository.
                var employee = _employeeRepository.Query<Employee>(p => p.Id == employeeId, false).SingleOrDefault();
                if (employee != null)
                {
                    _currentInfo.OurEmail = employee.Email;
                    _currentInfo.ExtNumber = employee.ExtNumber;
                    _currentInfo.OurTelCountryNo = employee.TelCountryNo;
                    _currentInfo.OurTelNo = employee.TelNo;
                    _currentInfo.OurMobie = employee.Mobie;
                }
            }
        }

        /// <summary>
        /// Hands the import off to the requisition list manager, passing this screen as the target.
        /// </summary>
        public void ReqBillImport(string importType)
        {
            IocApp.Get<IPurchaseRequisitionBillListManagerViewModel>().Import(importType, this);
        }

        /// <summary>
        /// 返回值，用来判断是否能进行导入
        /// </summary>
        public bool CanImport
        {
            // Import is offered only while a new bill is being created, never in modify or read
            // mode.
            get { return DetailViewModelMode == DetailViewModelMode.New; }
        }

        public override string ImportExcelTemplatePath
        {
            // Only a file name is returned here, while the export path below adds
            // ExcelHelper.TemplatePath.
            get { return "请购单导入模板.xls"; }
        }

        /// <summary>
        /// Works in two passes over the second sheet. The first pass collects the indexes of rows
        /// with invalid cells; if there are any, a warning lists them and the bill is left
        /// untouched. The second pass overwrites the header fields and replaces all product rows.
        /// Any exception along the way ends in the same generic warning.
        /// </summary>
        public override void ImportFromExcel(IWorkbook template)
        {
            try
            {
                var detailSheet = template.GetSheetAt(1);
                var wrongCellIndexList = new List<int>(); 
                //单据信息
                string companyNameDetail = detailSheet.GetRow(1).Cells[4].CellType == 0 ? detailSheet.GetRow(1).Cells[4].NumericCellValue.ToString() : detailSheet.GetRow(1).Cells[4].StringCellValue;
                if (companyNameDetail.Length > 10)
                {
                    wrongCellIndexList.Add(1);
                }
                string ourContactDetail = detailSheet.GetRow(23).Cells[2].CellType == 0 ? detailSheet.GetRow(23).Cells[2].NumericCellValue.ToString() : detailSheet.GetRow(23).Cells[2].StringCellValue;
                if (ourContactDetail.Length > 10)
                {
                    wrongCellIndexList.Add(23);
                }
                // The bill remarks may be blank; when present, more than 2000 characters flags row
                // index 21.
                if (detailSheet.GetRow(21).Cells[1].CellType != CellType.Blank)
                {
                    string remarkDetail = detailSheet.GetRow(21).Cells[1].CellType == 0 ? detailSheet.GetRow(21).Cells[1].NumericCellValue.ToString() : detailSheet.GetRow(21).Cells[1].StringCellValue;
                    if (remarkDetail.Length > 2000)
                    {
                        wrongCellIndexList.Add(21);
                    }
                }
                
                //商品信息
                for (int i = 0; i < 15; i ++)
                {
                    if (detailSheet.GetRow(i + 4).Cells[2].CellType != CellType.Blank)
                    {
                        string prodName = detailSheet.GetRow(i + 4).Cells[2].CellType == 0 ? detailSheet.GetRow(i + 4).Cells[2].NumericCellValue.ToString() : detailSheet.GetRow(i + 4).Cells[2].StringCellValue;
                        if (prodName.Length > 30)
                        {
                            // The Contains checks keep each row index at most once, so a row with
                            // several bad cells is reported once.
                            if (!wrongCellIndexList.Contains(i + 4))
                            {
                                wrongCellIndexList.Add(i + 4);
                            }
                        }
                        if (detailSheet.GetRow(i + 4).Cells[5].CellType != CellType.Blank)
                        {
                            string descItem = detailSheet.GetRow(i + 4).Cells[5].CellType == 0 ? detailSheet.GetRow(i + 4).Cells[5].NumericCellValue.ToString() : detailSheet.GetRow(i + 4).Cells[5].StringCellValue;
                            if (descItem.Length > 2000)
                            {
                                if (!wrongCellIndexList.Contains(i + 4))
                                {
                                    wrongCellIndexList.Add(i + 4);
                                }
                            }
                        }                        
	                    //数量
                        if (detailSheet.GetRow(i + 4).Cells[6].CellType != CellType.Numeric || detailSheet.GetRow(i + 4).Cells[6].NumericCellValue <= 0
                            || !Regex.IsMatch(detailSheet.GetRow(i + 4).Cells[6].NumericCellValue.ToString(), @"^(\d{1,10})(?:\.\d{1,3})?$")
                            )
                        {
                            if (!wrongCellIndexList.Contains(i + 4))
                            {
                                wrongCellIndexList.Add(i + 4);
                            }
                        }
                        //单位
                        if (detailSheet.GetRow(i + 4).Cells[7].CellType != CellType.String || detailSheet.GetRow(i + 4).Cells[7].StringCellValue.Length > 10)
                        {
                            if (!wrongCellIndexList.Contains(i + 4))
                            {
                                wrongCellIndexList.Add(i + 4);
                            }
                        }
                        if (detailSheet.GetRow(i + 4).Cells[11].CellType != CellType.Blank)
                        {
                            string remark = detailSheet.GetRow(i + 4).Cells[11].CellType == 0 ? detailSheet.GetRow(i + 4).Cells[11].NumericCellValue.ToString() : detailSheet.GetRow(i + 4).Cells[11].StringCellValue;
                            if (remark.Length > 2000)
                            {
                                if (!wrongCellIndexList.Contains(i + 4))
                                {
                                    wrongCellIndexList.Add(i + 4);
                                }
                            }
                        }                        
                    }
                }
                if (wrongCellIndexList.Count > 0)
                {
                    string strMessage = "对不起，您的Excel中某些单元格不符合字段规则，请修改后再重新导入！";
                    foreach (var index in wrongCellIndexList)
                    {
                        // Row indexes are zero-based, so each is reported plus one. For wrong
                        // indexes [1, 6] the message ends with "例如2行，7行": the first entry gets the
                        // "例如" prefix and later ones a comma.
                        strMessage += wrongCellIndexList.IndexOf(index) == 0 ? string.Format("例如{0}行", index + 1) : string.Format("，{0}行", index + 1);
                    }
                    MessageDialogView.ShowWarning(SelfView, strMessage, MessageDialogButton.OK);

                    return;
                }

                // Past validation: the header fields are now overwritten. The delivery date and
                // requisition date are only set when their cells are not blank.
                CurrentInfo.OurName = detailSheet.GetRow(1).Cells[4].StringCellValue;
                if (detailSheet.GetRow(1).Cells[11].CellType != CellType.Blank)
                {
                    CurrentInfo.DeliveryDeadlineDate = detailSheet.GetRow(1).Cells[11].DateCellValue;
                }                
                CurrentInfo.Remarks = detailSheet.GetRow(21).Cells[1].StringCellValue;
                CurrentInfo.OurContacterName = detailSheet.GetRow(23).Cells[3].StringCellValue;
                if (detailSheet.GetRow(24).Cells[3].CellType != CellType.Blank)
                {
                    CurrentInfo.PurchaseRequisitionDate = detailSheet.GetRow(24).Cells[3].DateCellValue;
                }                
                // All existing product rows are removed before import, so the Excel lines replace
                // the bill's products rather than add to them.
                _currentInfo.UIProdInfos.Clear();
                for (int i = 0; i < 15; i++)
                {     
                    // A row is imported when its name cell is numeric or holds non-empty text.
                    if (detailSheet.GetRow(i + 4).Cells[2].CellType == 0 || !String.IsNullOrEmpty(detailSheet.GetRow(i + 4).Cells[2].StringCellValue))
                    {
                        var item = NewProdInfo as ProdInfoOfPurchaseRequisition;
                        item.ProdName = detailSheet.GetRow(i + 4).Cells[2].CellType == 0 ? detailSheet.GetRow(i + 4).Cells[2].NumericCellValue.ToString() : detailSheet.GetRow(i + 4).Cells[2].StringCellValue;
                        item.DescItem = detailSheet.GetRow(i + 4).Cells[5].CellType == 0 ? detailSheet.GetRow(i + 4).Cells[5].NumericCellValue.ToString() : detailSheet.GetRow(i + 4).Cells[5].StringCellValue;  
                        item.Quantity = detailSheet.GetRow(i + 4).Cells[6].NumericCellValue;
                        item.Unit = detailSheet.GetRow(i + 4).Cells[7].CellType == 0 ? detailSheet.GetRow(i + 4).Cells[7].NumericCellValue.ToString() : detailSheet.GetRow(i + 4).Cells[7].StringCellValue;
	                    // Unit price and amount are read as numbers and cast to decimal, and
	                    // SumAmount then runs for each imported row.
	                    item.UnitPrice = (decimal)detailSheet.GetRow(i + 4).Cells[8].NumericCellValue;
	                    item.Amount =(decimal)detailSheet.GetRow(i + 4).Cells[9].NumericCellValue;
	                    item.Purpose =  detailSheet.GetRow(i + 4).Cells[10].CellType == 0 ? detailSheet.GetRow(i + 4).Cells[10].NumericCellValue.ToString() : detailSheet.GetRow(i + 4).Cells[10].StringCellValue;
	                    item.Remarks = detailSheet.GetRow(i + 4).Cells[11].CellType == 0 ? detailSheet.GetRow(i + 4).Cells[11].NumericCellValue.ToString() : detailSheet.GetRow(i + 4).Cells[11].StringCellValue;
                        _currentInfo.UIProdInfos.Add(item);
                        SumAmount(item, true);
                    }
                }
                //加载成功提示
                MessagePopUpPanel.Show("已成功导入。");
            }
            catch
            {
                MessageDialogView.ShowWarning(SelfView, "对不起，您的Excel中某些单元格不符合字段规则，请修改后再重新导入！", MessageDialogButton.OK);               
            }
        }

        public override string ExportExcelTemplatePath
        {
            get
            {
                // The export template is looked up in ExcelHelper.TemplatePath.
                return string.Format(@"{0}\请购单导出模板.xls",ExcelHelper.TemplatePath);
            }
        }

        public override string ExportExcelDefaultName
        {
            // The file name is the bill number followed by today's date in yyyyMMdd form.
            get { return string.Format("请购单-{0}-{1}", _currentInfo.BillNo, DateTime.Now.ToString("yyyyMMdd")); }
        }

        /// <summary>
        /// Writes the bill into the first sheet of the template, which is renamed to the bill
        /// number. The header goes into fixed cells, the product rows start at row index 8, and the
        /// total and footer rows shift down when there are more than ten products.
        /// </summary>
        public override void ExportToExcel(IWorkbook template)
        {
            template.SetSheetName(0, _currentInfo.BillNo);
            var contentSheet = template.GetSheetAt(0);
            //单据顶部信息
            contentSheet.GetRow(0).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue(_currentInfo.BillNo);
            contentSheet.GetRow(1).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.PurchaseRequisitionDate));
            //申请方
            contentSheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.OurName);
            contentSheet.GetRow(3).GetCell(ExcelHelper.GetColIndexByLetter("X")).SetCellValue(_currentInfo.OurContacterName);
            contentSheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(ExcelHelper.FormatFaxTelephone(_currentInfo.OurTelNo, string.Empty, _currentInfo.OurTelCountryNo));
            contentSheet.GetRow(4).GetCell(ExcelHelper.GetColIndexByLetter("X")).SetCellValue(_currentInfo.OurMobie);
            contentSheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("F")).SetCellValue(_currentInfo.ExtNumber);
            contentSheet.GetRow(5).GetCell(ExcelHelper.GetColIndexByLetter("X")).SetCellValue(_currentInfo.OurEmail);

            // Running total of row amounts, written in both Chinese upper-case currency words and
            // as a number.
            decimal totalAmount = 0;
            //商品信息
            int firstRow = 8;
            for (int i = 0; i < _currentInfo.UIProdInfos.Count; i++)
            {
                //模板最多容纳产品数量10个，超出10个时，复制第10行新增行
                if (i > 9)
                {
                    // From the eleventh product on (i above 9), row index 9 is copied to row 8 + i
                    // and its height set to 400. With 12 products, rows 18 and 19 are created this
                    // way.
                    contentSheet.GetRow(9).CopyRowTo(i + firstRow);
                    contentSheet.GetRow(firstRow + i).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                    contentSheet.GetRow(firstRow + i).Height = 400;

                }
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(i + 1);
                //商品组名称
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("D")).SetCellValue(_currentInfo.UIProdInfos[i].ProdName);
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("J")).SetCellValue(_currentInfo.UIProdInfos[i].DescItem);
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("P")).SetCellValue(_currentInfo.UIProdInfos[i].Unit);
                // Null quantities and unit prices are written as 0 so every cell gets a numeric
                // value.
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("R")).SetCellValue(_currentInfo.UIProdInfos[i].Quantity ?? 0);
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("V")).SetCellValue((double)(_currentInfo.UIProdInfos[i].UnitPrice ?? 0));
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("Z")).SetCellValue((double)_currentInfo.UIProdInfos[i].Amount);
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue(_currentInfo.UIProdInfos[i].Purpose);
                contentSheet.GetRow(i + firstRow).GetCell(ExcelHelper.GetColIndexByLetter("AH")).SetCellValue(_currentInfo.UIProdInfos[i].Remarks);
                //预计总金额
                totalAmount += _currentInfo.UIProdInfos[i].Amount;
            }
            // With 3 products count is 10, so the total row is 8 + 10 = 18. With 12 products count
            // is 12 and the total moves to row 20. The footer rows follow at +1 to +3.
            int count = _currentInfo.UIProdInfos.Count > 10 ? _currentInfo.UIProdInfos.Count : 10;//产品数量未超过10个时，预计总金额位于第10行，超出10个时，位于第 10+超出数量 行
            firstRow = firstRow + count;
            //预计总金额            
            contentSheet.GetRow(firstRow).GetCell(ExcelHelper.GetColIndexByLetter("B")).SetCellValue(string.Format("预计总金额：{0}", ExcelHelper.CurrencyToChineseUpper(totalAmount)));
            contentSheet.GetRow(firstRow).GetCell(ExcelHelper.GetColIndexByLetter("AD")).SetCellValue((double)totalAmount);
            contentSheet.GetRow(firstRow).Height = 400;
            //期望交货日期等尾部信息
            contentSheet.GetRow(firstRow + 1).Height = 100;
            // The delivery date and remarks go two and three rows below the total. Row heights are
            // set so the footer layout stays the same wherever it ends up.
            contentSheet.GetRow(firstRow + 2).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(ExcelHelper.FormatDateTime(_currentInfo.DeliveryDeadlineDate));
            contentSheet.GetRow(firstRow + 2).Height = 600;
            contentSheet.GetRow(firstRow + 3).GetCell(ExcelHelper.GetColIndexByLetter("H")).SetCellValue(_currentInfo.Remarks);            
            contentSheet.GetRow(firstRow + 3).Height = 1800;
        }


        #region 私有方法
        /// <summary>
        /// Marks the bill as changed on any property edit of a subscribed product row. Once
        /// HasChanged is true, later events leave it alone.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (HasChanged)
            {
                return;
            }
            HasChanged = true;
        }

        /// <summary>
        /// Same as above for rows being added to or removed from the product collection.
        /// </summary>
        private void IList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (HasChanged)
            {
                return;
            }
            HasChanged = true;
        }
        #endregion 私有方法
    }
}
