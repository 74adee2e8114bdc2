/*
 * Edits the supplier rows of an inquire bill in a detail window opened in New or Modify mode. In
 * Modify, OnInitialize first sets CurrentInfo to the mirror that the inquire service returns for
 * the bill in _anotherInfo, and only then runs the base initialization. Rows are added and removed
 * on CurrentInfo, and two child pickers put a chosen supplier or contacter into a row. Save
 * refuses once the stored bill has subordinate records; otherwise it runs the base save, writes
 * the supplier list and closes the window.
 */
using System;
using System.Linq;
using Quabevo.Data.Service;
using Quabevo.Data.Entity;
using Caliburn.Micro;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.InquireBill;
using System.ComponentModel;
using Quabevo.Core.WPF.Common.Extensions;

namespace Quabevo.View.InquireBill.ViewModels
{
    /// <summary>
    /// The product, common-param and aggregate overrides of the base throw NotSupportedException,
    /// so any base path that reaches them fails.
    /// </summary>
    class SendSupplierRecordViewModel:BillDetailViewModel<InquireBillInfo>,ISendSupplierRecordViewModel
    {
        private IInquireService _inquireService;
        private ISupplierInfoService _supplierInfoService;

        public SendSupplierRecordViewModel(IInquireService inquireService,ISupplierInfoService supplierInfoService)
        {
            this._inquireService=inquireService;
            this._supplierInfoService=supplierInfoService;
            // Window titles for New and Modify mode: "add send record" and "update send record".
            _newDiaplayName = "添加发送记录";
            _modifyDiaplayName = "更新发送记录";
        }

        public override void Save()
        {
            if(DetailViewModelMode!=DetailViewModelMode.New)
            {
                var mirror = _inquireService.GetMirror(CurrentInfo, true);
                // A count above zero means dependent records exist; the warning says quotations
                // have already been made. Returning before base.Save writes nothing and keeps the
                // window open.
                if (mirror.SubordinateInfosCount > 0)
                {
                    Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(this.SelfView, "该询价单已经发生了报价业务，不能进行修改！", Special.Theme.Views.MessageDialogButton.OK);
                    return;
                }
            }
            base.Save();
            // The supplier list is written after the base save, then the window closes; a throw
            // here leaves the window open. The rows edited on screen are in UISupplierInfos.
            CurrentInfo.ResetObservableCollection();
            _inquireService.ModifySupplierInfoOfInquire(CurrentInfo);
            this.TryClose();
        }

        protected override void OnInitialize()
        {
            // Only Modify loads data, and it does so before base.OnInitialize, so the base runs
            // with the loaded CurrentInfo.
            switch (DetailViewModelMode)
            {
                case DetailViewModelMode.Modify:
                   
                    this.LoadModifyInfo();
                    break;
                default:
                    break;
            }
            base.OnInitialize();
        }

        public override void LoadModifyInfo()
        {
            if (this._anotherInfo != null)
                this.CurrentInfo = _inquireService.GetMirror(this._anotherInfo as InquireBillInfo, true);
        }

        public void AddSupplier()
        {
            // Adds a blank row; OpenSupplierChildView later replaces it with a real supplier.
            this.CurrentInfo.AddSupplierInfo(SupplierInfo.New(), -1);
        }

        public void RemoveSupplier(SupplierInfoOfInquire info)
        {
            this.CurrentInfo.RemoveSupplierInfo(info);
        }

        public void OpenSupplierChildView(SupplierInfoOfInquire supplier)
        {
            var vm = Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.ISupplierInfoSelectionListManagerViewModel>();
            vm.InitInfoCollectionView(() =>
                {
                    // Only suppliers with Status.Normal are offered, sorted by SupplierNo in
                    // descending order.
                    var infoes = ListDataFactory.GetInstance().OtherModelLoadSupplierInfos();
                    return infoes.FindAll(x => x.Status == Status.Normal);
                }, "SupplierNo", ListSortDirection.Descending,
                x =>
                {
                    this.CloseChildView();
                    // The child view is closed first. A null result means nothing was chosen, and
                    // the row stays as it is.
                    if (x == null)
                        return;
                    var supp = (SupplierInfo)x;
                    this.CurrentInfo.ReplaceSupplierInfo(supplier, supp);
                });

            this.ActivateItem(vm);
            this._childView.WindowState = Core.WPF.Infrastructure.Controls.ChildViewState.Show;
        }

        public void OpenSupplierContactChildView(SupplierInfoOfInquire sioi)
        {
            // Contacters are loaded through the supplier found by this SupplierNo, so a row
            // without one only gets a warning.
            if (sioi == null || string.IsNullOrEmpty(sioi.SupplierNo))
            {
                Quabevo.Special.Theme.Views.MessageDialogView.ShowWarning(this.SelfView, "请先选择供应商！",Special.Theme.Views.MessageDialogButton.OK);
                return;
            }
            var vm = Core.Container.ClassFactory.GetInstance<Quabevo.View.Interface.Supplier.IContacterSelectionListManagerViewModel>();
            vm.InitInfoCollectionView(() =>
                {
                    var supp = _supplierInfoService.GetSupplierBySupplierNo(sioi.SupplierNo);
                    // Main contacters are sorted by name here; the picker gets no sort key of its
                    // own (null).
                    return _supplierInfoService.getMainContacterInfos(supp.Id, false).OrderBy(x => x.ContacterName).ToObservableCollection();
                }, null, ListSortDirection.Descending,
                x =>
                {
                    this.CloseChildView();
                    if (x == null)
                        return;
                    // The chosen contacter is copied into the existing row; no row is added or
                    // replaced.
                    sioi.Copy((ContacterInfo)x);
                });

            this.ActivateItem(vm);
            this._childView.WindowState = Core.WPF.Infrastructure.Controls.ChildViewState.Show;
        }

        protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
        {
            throw new NotSupportedException();
        }

        protected override ProdInfoOfBill NewProdInfo
        {
            get { throw new NotSupportedException(); }
        }

        protected override void SumAggregateAmount()
        {
            throw new NotSupportedException();
        }
    }
}
