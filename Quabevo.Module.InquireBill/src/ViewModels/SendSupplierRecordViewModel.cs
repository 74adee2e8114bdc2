/*
 * Adds or updates a send record on an inquiry bill, meaning the suppliers attached to the bill and
 * their contact details. In modify mode the bill is fetched from the inquiry repository before
 * base initialization runs, and a successful save closes the dialog. A supplier row is added as a
 * new supplier and then replaced by picking one in a maximized selection child view; the callback
 * closes that view first. Picking a contact requires the row's SupplierNo, which is used to look
 * the supplier up again and copy one contact's fields onto the row.
 */
using System;
using System.Linq;
using System.Windows;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Infrastructure;
using Quabevo.Core.WPF.Common;
using Quabevo.Domain.Infrastructure.SecurityManagement.ViewModels;
using Quabevo.Domain.Modules.Purchase;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Base.Repositories;
using Quabevo.Module.Interface.Base.ViewModels;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.Interface.Supplier.Repositories;
using Quabevo.Module.Interface.Supplier.ViewModels;
using Quabevo.Special.Theme.Views;
using Autofac;
using NHibernate.Criterion;
using ExpressionType = System.Linq.Expressions.ExpressionType;
using Quabevo.Core.Container;
using System.Linq.Expressions;
using Caliburn.Micro;

namespace Quabevo.Module.InquireBill.ViewModels
{
    internal partial class SendSupplierRecordViewModel : BillDetailViewModel<InquireBillInfo>, ISendSupplierRecordViewModel
    {
        public SendSupplierRecordViewModel()
        {
            // The inquiry repository is resolved from the container once here and reused by
            // LoadModifyInfo.
            _repository = IocApp.Get<IInquireBillRepository>();

            _newDiaplayName = "添加发送记录";
            _modifyDiaplayName = "更新发送记录";
        }

        public override void Save()
        {
            base.Save();

            // Closing comes after the base save, so if saving throws, the dialog stays open.
            TryClose();
        }


        protected override void OnInitialize()
        {

            // Loading happens before base.OnInitialize, so base initialization already works on
            // the loaded bill in CurrentInfo.
            if(DetailViewModelMode == DetailViewModelMode.Modify)
            {
                LoadModifyInfo();
            }

            base.OnInitialize();
        }

        public override void LoadModifyInfo()
        {
            // With no stored reference nothing is loaded, and CurrentInfo keeps whatever value it
            // had.
            if (_anotherInfo != null)
            {
                CurrentInfo = _repository.Get<InquireBillInfo>(_anotherInfo);
                _repository.Refresh(CurrentInfo);
            }
        }

        /// <summary>
        /// 增加供应商
        /// </summary> 
        public void AddSupplier()
        {
            // The new row is a fresh SupplierInfo; OpenSupplierChildView later swaps it for the
            // supplier the user selects.
            _currentInfo.AddSupplierInfo(SupplierInfo.New());
        }
        /// <summary>
        /// 移除供应商
        /// </summary>
        public void RemoveSupplier(SupplierInfoOfInquire info)
        {
            _currentInfo.RemoveSupplierInfo(info);
        }
        public void OpenSupplierChildView(SupplierInfoOfInquire supplier)
        {

            var vm = IocApp.Get<ISupplierInfoSelectionListManagerViewModel>();

            // The list is filled by LoadSupplierInfos and keyed by "SupplierNo". The callback
            // receives either the chosen item or null.
            vm.InitInfoCollectionView(LoadSupplierInfos,
                "SupplierNo", resultAction: x =>
                {
                    // The child view is closed before the null check, so cancelling also dismisses
                    // it.
                    CloseChildView();

                    if (x == null)
                        return;

                    var item = (SupplierInfo)x;

                    // The whole row is replaced by the selected supplier, whereas the contact
                    // picker copies single fields onto the existing row.
                    _currentInfo.ReplaceSupplierInfo(supplier, item);
                });

            ActivateItem(vm);

            _childView.WindowState = ChildViewState.Max;
        }
        public void OpenSupplierContactChildView(SupplierInfoOfInquire sioi)
        {
            // Contacts are looked up by supplier number, so a null row or a row without a
            // SupplierNo gets a warning and no picker opens.
            if (sioi == null || string.IsNullOrEmpty(sioi.SupplierNo))
            {
                MessageDialogView.ShowWarning(SelfView, "请先选择供应商！");
                return;
            }

            var vm = IocApp.Get<IContacterSelectionListManagerViewModel>();

            vm.InitInfoCollectionView(() =>
            {
                // The supplier repository is resolved on first use and cached in the field for
                // later calls.
                _supplierRepository = _supplierRepository ?? IocApp.Get<ISupplierRepository>();
                // SingleOrDefault yields null when no supplier has this number and throws if more
                // than one does.
                var supplierInfo = _supplierRepository.Query<SupplierInfo>(x => x.SupplierNo == sioi.SupplierNo).SingleOrDefault();
                // Contacts come back sorted by ContacterName; an unknown supplier gives null
                // rather than an empty list.
                return supplierInfo != null
                    ? supplierInfo.ContacterInfos.OrderBy(x => x.ContacterName).ToList()
                    : null;
            },
            resultAction: x =>
            {
                CloseChildView();

                if (x == null)
                    return;

                var item = (ContacterInfo)x;

                // Only these contact fields are copied onto the row. The row's supplier and its
                // other fields keep their values.
                sioi.ContacterName = item.ContacterName;
                sioi.Email = item.Email;
                sioi.FaxCountryNo = item.FaxCountryNo;
                sioi.FaxNationalNo = item.FaxNationalNo;
                sioi.FaxNo = item.FaxNo;
                sioi.Mobie = item.Mobie;
                sioi.TelCountryNo = item.TelCountryNo;
                sioi.TelNationalNo = item.TelNationalNo;
                sioi.TelNo = item.TelNo;
            });

            ActivateItem(vm);

            _childView.WindowState = ChildViewState.Max;
        }

        #region BillDetailViewModel

        public override string InfoNo
        {
            get { throw new NotImplementedException(); }
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { throw new NotImplementedException(); }
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            throw new NotImplementedException(); ;
        }

        public override void CopyFromSuperiorBill()
        {
            throw new NotImplementedException();
        }

        protected override void SumAggregateAmount()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
