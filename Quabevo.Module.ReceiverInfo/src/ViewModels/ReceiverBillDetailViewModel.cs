/*
 * Drives the detail screen for a receiving bill: it builds a new bill, loads one for editing, and
 * saves it along with follow-up records. A new bill starts blank with the company's location, or
 * is copied from another receiving bill or from a purchase order. When copied from an order, each
 * row's received quantity is the order's outstanding quantity. Save checks that the bill can still
 * change and that some quantity is non-zero. After saving it remembers the chosen parameters,
 * refreshes the order's received quantities, links the supplier to the products and may create a
 * warehouse entry bill from the receipt.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Quabevo.Core.Common;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Interface;
using Quabevo.Core.NH;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Domain.Helper;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.Inventory;
using Quabevo.Domain.Infrastructure.ParamsManagement;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Domain.Modules.CustomerServicing;
using Quabevo.Domain.Modules.Invoices;
using Quabevo.Domain.Modules.Members;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Infrastructure.ViewModels;
using Quabevo.Module.Interface.PurchaseOrder.Repositories;
using Quabevo.Module.Interface.PurchaseOrder.ViewModels;
using Quabevo.Module.Interface.Product.Repositories;
using Quabevo.Module.Interface.Product.ViewModels;
using Quabevo.Module.Interface.ReceiverInfo.Repositories;
using Quabevo.Module.Interface.ReceiverInfo.ViewModels;
using Quabevo.Module.Interface.WarehouseBill.ViewModels;
using Quabevo.Special.Theme.Views;

namespace Quabevo.Module.ReceiverInfo.ViewModels
{
  internal class ReceiverBillDetailViewModel :
    Bill.Base.BillDetailViewModel<ReceiverBillInfo>,
    IReceiverBillDetailViewModel
  {
    /// <summary>
    /// Whether saving also creates a warehouse entry bill; LoadNewInfo reads it from the stored
    /// settings and SaveSetting writes it back.
    /// </summary>
    private bool _isEnterWarehouse;

    public IList<SysAdminParam> ProvinceList { get; private set; }

    protected override ProdInfoOfBill NewProdInfo => ProdInfoOfReceiverBillInfo.New();

    public override IContainerManagerViewModel ContainerViewModel => IocApp.Get<IContainerReceiverBillManagerViewModel>();

    /// <summary>
    /// True only when the copy-from-order guide has not been dismissed in the settings. It is false
    /// when the bill already has a superior bill or copying is disabled (&amp;&amp; binds before
    /// ||).
    /// </summary>
    public bool IsShowCopyOrderInReceiveGuideKnown
    {
      get
      {
        if(_currentInfo != null && _currentInfo.SuperiorInfo != null || !CanCopyFrom) return false;

        var setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
        return !setting.CopyOrderInReceiveGuideKnown;
      }
    }

    /// <summary>
    /// Each time a non-null bill is assigned, a handler is attached that resets ReceiverCityCode to
    /// "-1" whenever ReceiverProvinceCode changes. Code that fills both must therefore set the
    /// province first and the city after it.
    /// </summary>
    public override ReceiverBillInfo CurrentInfo
    {
      get { return base.CurrentInfo; }
      set
      {
        base.CurrentInfo = value;

        if (_currentInfo == null) return;

        _currentInfo.SubscribeNotify((s, e) =>
        {
          switch (e.PropertyName)
          {
            case "ReceiverProvinceCode":
              _currentInfo.ReceiverCityCode = "-1";
              break;
          }
        });
      }
    }

    public ReceiverBillDetailViewModel(IReceiverBillRepository repository)
    {
      _repository = repository;
      _newDiaplayName = "新建收货单";
      _modifyDiaplayName = "修改收货单";
      _readDiaplayName = "查看收货单详情";
    }

    /// <summary>
    /// Builds the new bill in one of three ways: blank with one empty product row, copied from
    /// another receiving bill, or copied from a purchase order. The bill number, the base
    /// initialisation, the warehouse setting and the main delivery address are then applied in that
    /// order.
    /// </summary>
    public override void LoadNewInfo()
    {
      if (_anotherInfo == null)//新建
      {
        CurrentInfo = ReceiverBillInfo.New();
        _currentInfo.AddProdInfo(ProdInfoOfReceiverBillInfo.New());

        // Defaults the receiving location to the company's own stored location, using the first
        // OurInfo record if there is one.
        var ourInfo = IocApp.Get<IOurInfoRepository>().Query<OurInfo>()
          .List().FirstOrDefault();
        if (ourInfo != null)
        {
          CurrentInfo.ReceiverProvinceCode = ourInfo.OurProvinceCode;
          CurrentInfo.ReceiverProvinceText = ourInfo.OurProvinceText;
          CurrentInfo.ReceiverCityCode = ourInfo.OurCityCode;
          CurrentInfo.ReceiverCityText = ourInfo.OurCityText;
            CurrentInfo.DeliveryAddress = ourInfo.OurAddress;
        }
      }
      else
      {
        CanCopyFrom = false;
        //来自收货指南中的采购订单（排除其它来源，如上级收货单）
        if (_anotherInfo is ReceiverBillInfo)
        {
          CurrentInfo = ReceiverBillInfo.Copy(_anotherInfo as ReceiverBillInfo);
        }
        else
        {
          // Reloads the purchase order through the repository and refreshes it, so the outstanding
          // quantities below use current stored values.
          _anotherInfo = _repository.Get<PurchaseOrderBillInfo>(_anotherInfo);
          _repository.Refresh(_anotherInfo);
          var purchaseOrderInfo = _anotherInfo as PurchaseOrderBillInfo;
          IocApp.Get<IPurchaseOrderBillDetailViewModel>().SetSex(purchaseOrderInfo);

          CurrentInfo = ReceiverBillInfo.Copy(purchaseOrderInfo );

          //为ProdInfos._actualReceivedQuantity字段赋值采购订单的待收货数量
          for (var i = 0; i < CurrentInfo.ProdInfos.Count; i++)
          {
            var prodInfo = CurrentInfo.ProdInfos[i];
            // Received quantity is the ordered quantity minus the quantity already received, with
            // nulls counted as 0. Example: ordered 10 and received 4 gives 6, while ordered 10 and
            // received 12 gives -2, which the next line turns into 0.
            prodInfo.ActualReceivedQuantity = ((_anotherInfo as PurchaseOrderBillInfo).ProdInfos[i].Quantity ?? 0) -
              ((_anotherInfo as PurchaseOrderBillInfo).ProdInfos[i].ReceiverQuantity ?? 0);
            //当实收数量为0或小于0的的时候设为0
            CurrentInfo.ProdInfos[i].ActualReceivedQuantity = CurrentInfo.ProdInfos[i].ActualReceivedQuantity > 0 && CurrentInfo.ProdInfos[i].ActualReceivedQuantity
              != null ? CurrentInfo.ProdInfos[i].ActualReceivedQuantity : 0;
            this.SumProductCount(CurrentInfo.ProdInfos[i]);
            // The overload with isManual computes the amount even while HasChanged is still false.
            SumAmount(_currentInfo.ProdInfos[i], true);
          }
          _isNotRelated = false;
          // Rows copied from an order are locked, and OpenProductSelectionChildView refuses to
          // replace them.
          CanEditProd = false;
        }
      }

      // Produces "SH-" followed by today's date as yyyyMMdd and a four-digit serial from
      // GenerateSerialNo.
      CurrentInfo.BillNo = string.Format("SH-{0}-{1}", DateTime.Now.ToString("yyyyMMdd"), this.GenerateSerialNo(4, DateTime.Now));

      base.LoadNewInfo();

      var setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
      _isEnterWarehouse = setting.ReceiverNeedEnterWarehouse;

      // A main delivery address overrides the company location set above. SingleOrDefault throws
      // if more than one address is marked as main.
      var address = IocApp.Get<IDeliveryAddressRepository>().Query<DeliveryAddress>(tr => tr.IsMain).SingleOrDefault();
      if (address != null)
      {
        CurrentInfo.DeliveryAddress = address.ReceiverAddress;
        CurrentInfo.ReceiverProvinceCode = address.ReceiverProvinceCode;
        CurrentInfo.ReceiverProvinceText = address.ReceiverProvinceText;
        CurrentInfo.ReceiverCityCode = address.ReceiverCityCode;
        CurrentInfo.ReceiverCityText = address.ReceiverCityText;
      }
    }

    /// <summary>
    /// Editing never allows copying from an order. Product rows are locked when the bill came from
    /// a superior bill or the view is read-only.
    /// </summary>
    public override void LoadModifyInfo()
    {
      base.LoadModifyInfo();

      CanCopyFrom = false;
      if (CurrentInfo.SuperiorInfo != null || DetailViewModelMode == DetailViewModelMode.OnlyRead)
      {
        CanEditProd = false;
      }
    }

    /// <summary>
    /// Builds a new bill from the given source through LoadNewInfo, marks it as quick-created,
    /// takes the order's delivery deadline as the receive date and saves it. It calls base.Save, so
    /// the checks and follow-up steps in this class's Save do not run.
    /// </summary>
    public override void SaveFromAnotherBill(object info)
    {
      _anotherInfo = info;

      LoadNewInfo();
      CurrentInfo.IsQuickNew = true;
      if (_anotherInfo is PurchaseOrderBillInfo)
      {
        CurrentInfo.ReceiverDate = (_anotherInfo as PurchaseOrderBillInfo).DeliveryDeadlineDate;
      }

      base.Save();
    }

    /// <summary>
    /// Any later change to a product row's properties, or any add or remove in the row collection,
    /// marks the bill as changed. Rows that exist when the view loads are subscribed individually.
    /// </summary>
    protected override void OnViewLoaded(object view)
    {
      base.OnViewLoaded(view);

      //订阅物品属性及物品集合的变化
      if (_currentInfo.UIProdInfos != null)
      {
        _currentInfo.UIProdInfos.Foreach(SubscribeProdInfo);
        _currentInfo.UIProdInfos.SubscribeCollectionNotify(OnProdInfosCollectionChanged);
      }
    }

    private void SubscribeProdInfo(ProdInfoOfReceiverBillInfo item)
    {
      item.SubscribeNotify(OnProdInfoPropertyChanged);
    }

    /// <summary>
    /// Only the first change matters: once HasChanged is true, the handler does nothing.
    /// </summary>
    private void OnProdInfosCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (HasChanged) return;
      HasChanged = true;
    }

    private void OnProdInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (HasChanged) return;
      HasChanged = true;
    }

    /// <summary>
    /// Saves the bill's receiving location as the company's own location, which LoadNewInfo later
    /// reads as the default for a new bill.
    /// </summary>
    public override void SetOurInfoBeforeSave(OurInfo ourInfo)
    {
      base.SetOurInfoBeforeSave(ourInfo);

      ourInfo.OurProvinceCode = CurrentInfo.ReceiverProvinceCode;
      ourInfo.OurProvinceText = CurrentInfo.ReceiverProvinceText;
      ourInfo.OurCityCode = CurrentInfo.ReceiverCityCode;
      ourInfo.OurCityText = CurrentInfo.ReceiverCityText;
      ourInfo.OurAddress = CurrentInfo.DeliveryAddress;
    }

    /// <summary>
    /// Loads the whole settings file and writes it back, so other settings keep their values and
    /// only the warehouse flag changes.
    /// </summary>
    public void SaveSetting()
    {
      var setting = AppSetting.LoadData(UnitOfWork.AppSettingPath);
      setting.ReceiverNeedEnterWarehouse = IsEnterWarehouse;
      setting.SaveData(UnitOfWork.AppSettingPath);
    }

    /// <summary>
    /// Order matters. The blocking checks come first and then attachments; only after base.Save do
    /// the dependent records get updated, so a refused save leaves nothing half-written.
    /// </summary>
    public override void Save()
    {
      #region 顺带会解决一些数据同步的问题

      if (DetailViewModelMode != DetailViewModelMode.New)
      {
        // A bill that already has subordinate bills in storage is refused, judged by the stored
        // copy and not by the edited one.
        var mirror = _repository.GetMirror(_currentInfo);
        if (mirror.SubordinateInfos != null && mirror.SubordinateInfos.Count > 0)
        {
          MessageDialogView.ShowWarning(SelfView, "该收货单已经发生了业务，不能进行修改！");
          return;
        }
      }

      // The save is rejected when every row's received quantity is null or zero.
      if (IsAllQuantityZero())
      {
        MessageDialogView.ShowWarning(SelfView, "物品实收数量不能全部为0！");
        return;
      }

      if (_currentInfo.SuperiorInfo != null)
      {
        //解除忽略状态
        IocApp.Get<IPurchaseOrderBillDetailViewModel>().SetIgnoreOff(CurrentInfo.SuperiorInfo);

        //如果返回的上级单据被标记为删除状态或已验收状态，则清空上级单据
        var _purchaseRepository = IocApp.Get<IPurchaseOrderBillRepository>();
        // A deleted or closed purchase order is unlinked before saving, so the order's received
        // quantity is not recalculated through this receipt.
        var purchaseInfo = _purchaseRepository.GetMirror(_currentInfo.SuperiorInfo);
        if (purchaseInfo.IsDeleted || purchaseInfo.Status == PurchaseOrderBillInfo.OrderStatus.Closed)
        {
          _currentInfo.SuperiorInfo = null;
        }
      }

      #endregion

      // If the attachments fail to save, the bill itself is not saved.
      if (!SaveAttachment(SOACaller.UrlHelper.DocumentPath))
        return;

      base.Save();
      // The enter-warehouse choice is stored when a new receipt is saved, so it becomes the default
      // for the next new receipt.
      if (DetailViewModelMode == DetailViewModelMode.New)
        SaveSetting();

      //保存默认参数
      foreach (var prodInfo in _currentInfo.UIProdInfos)
      {
        // Each row's unit, then the bill's other chosen texts, are stored as common parameters for
        // later suggestions.
        SaveCommonParam(prodInfo.Unit, CommonParamType.Unit);
      }
      SaveCommonParam(_currentInfo.DeliveryMode, CommonParamType.DeliveryMode);
      SaveCommonParam(_currentInfo.PaymentMode, CommonParamType.PaymentMode);
      SaveCommonParam(_currentInfo.PaymentConvention, CommonParamType.PaymentConvention);
      SaveCommonParam(_currentInfo.InvoiceType, CommonParamType.InvoiceType);
      SaveCommonParam(_currentInfo.ProjectName, CommonParamType.ProjectName);

      //再而计算--刷新采购订单单据中的实收数量
      IocApp.Get<IPurchaseOrderBillListManagerViewModel>().CalculateReceiverQuantity(_currentInfo.SuperiorInfo);

      //收货单新增或修改完成后，将新增的供应商带入物品中的提供供应商集合中保存
      {
        var prodRepository = IocApp.Get<IProductRepository>();
        foreach (var prodInfo in CurrentInfo.UIProdInfos)
        {
          //通过单据中的物品编号条件查询对应的物品
          var existProdInfo = prodRepository.Query<ProdInfo>(x => x.ProdNo == prodInfo.ProdNo).List()
            .FirstOrDefault();
          if (existProdInfo == null)
            continue;

          // The bill's supplier is added to each matching product only when the product does not
          // already list it, so repeated saves add no duplicates.
          if (existProdInfo.SupplierNos.Any(x => x == _currentInfo.SupplierInfo.SupplierNo))
          {
            continue;
          }

          existProdInfo.SupplierNos.Add(_currentInfo.SupplierInfo.SupplierNo);
          prodRepository.Save(existProdInfo, true);
        }
        
        SaveDeliveryAddresss();

        var saveMessage = LanguageReader.GetValue(DetailViewModelMode == DetailViewModelMode.New
          ? "Message_NewSuccessfully"
          : "Message_ModifySuccessfully");

        // Uses the value loaded with the bill and does not re-read the settings file.
        if (_isEnterWarehouse)
        {
          var enterViewModel = IocApp.Get<IEnterWarehouseBillDetailViewModel>();
          enterViewModel.SaveFromAnotherBill(CurrentInfo);
          saveMessage = "已成功新建收货单，同时成功新建一条采购入库单";
        }

        this.NavigateReadView<IReadReceiverBillDetailViewModel>(saveMessage);
      }
    }

    /// <summary>
    /// After a new bill is saved, the list manager is switched to its "AllReceiverManager" filter.
    /// The call uses dynamic, so it is resolved only at run time.
    /// </summary>
    protected override void SelectedManagerWhenNewSaved()
    {
      //数据保存后，回到明细，默认选中全部收货单
      if (DetailViewModelMode == DetailViewModelMode.New)
      {
        dynamic manager = ContainerViewModel.ListManagerViewModel;
        manager.FilterSelectedItemChanged(
          null,
          new System.Windows.RoutedPropertyChangedEventArgs<object>(null, "AllReceiverManager")
          );
      }
    }

    private void TestRefreshParentBills()
    {
      //对采购订单进行刷新
      var parentBill = _currentInfo.SuperiorInfo;//上级单据
      if (parentBill is PurchaseOrderBillInfo)
      {
        var _purchaseRepository = IocApp.Get<IPurchaseOrderBillRepository>();
        var revealedBill = _purchaseRepository.Get<PurchaseOrderBillInfo>(parentBill);
        _purchaseRepository.Refresh(revealedBill);
      }
    }

    /// <summary>
    /// A null parameter is ignored. Only five parameter types are applied to the bill, and any
    /// other type, including Unit, has no effect here.
    /// </summary>
    protected override void LoadNewestCommonParam(CommonParamType paramType, CommonParam param)
    {
      if (param == null) return;
      switch (paramType)
      {
        case CommonParamType.DeliveryMode:
          _currentInfo.DeliveryMode = param.ParamName;
          break;
        case CommonParamType.InvoiceType:
          _currentInfo.InvoiceType = param.ParamName;
          break;
        case CommonParamType.PaymentMode:
          _currentInfo.PaymentMode = param.ParamName;
          break;
        case CommonParamType.PaymentConvention:
          _currentInfo.PaymentConvention = param.ParamName;
          break;
        case CommonParamType.ProjectName:
          _currentInfo.ProjectName = param.ParamName;
          break;
      }
    }

    /// <summary>
    /// Opens a picker for purchase orders sorted by bill number, newest first. The picked order is
    /// stored as the source, the order's read view model is asked to Receive it, and this view is
    /// closed.
    /// </summary>
    public override void CopyFromSuperiorBill()
    {
      var viewModel = IocApp.Get<IPurchaseOrderBillSelectionListManagerViewModel>();
      viewModel.InitInfoCollectionView(() => IocApp.Get<IPurchaseOrderBillRepository>().Query<PurchaseOrderBillInfo>(null, true).List(),
        "BillNo",
        System.ComponentModel.ListSortDirection.Descending,
        info =>
        {
          if (info == null) return;

          var purchaseOrderInfo = info as PurchaseOrderBillInfo;
          if (purchaseOrderInfo == null) return;
          _anotherInfo = purchaseOrderInfo;

          var readViewModel = IocApp.Get<IReadPurchaseOrderBillDetailViewModel>();
          readViewModel.InitRead(purchaseOrderInfo);
          readViewModel.Receive();

          TryClose();
        });
      ActivateItem(viewModel);
      _childView.WindowState = ChildViewState.Show;
    }

    protected override void LoadAddressInfo(DeliveryAddress selectedAddress)
    {
      CurrentInfo.ReceiverProvinceCode = selectedAddress.ReceiverProvinceCode;
      CurrentInfo.ReceiverProvinceText = selectedAddress.ReceiverProvinceText;
      CurrentInfo.ReceiverCityCode = selectedAddress.ReceiverCityCode;
      CurrentInfo.ReceiverCityText = selectedAddress.ReceiverCityText;
      CurrentInfo.DeliveryAddress = selectedAddress.ReceiverAddress;
    }

    public bool CanCopyFrom { get; private set; } = true;

    public bool CanSave { get; private set; } = true;

    public bool CanEditProd { get; private set; } = true;

    public bool IsEnterWarehouse { get { return _isEnterWarehouse; } }

    /// <summary>
    /// A bill with no rows also counts as all-zero, because All returns true on an empty sequence.
    /// </summary>
    public bool IsAllQuantityZero()
    {
      return
        _currentInfo.UIProdInfos.All(
          x => x.ActualReceivedQuantity.IsNullOrZero());
    }

    /// <summary>
    /// Amount equals received quantity times unit price minus deduction, with nulls counted as 0;
    /// for example, 6 × 2.5 − 1 = 14. This overload does nothing until the bill has been marked as
    /// changed.
    /// </summary>
    public override void SumAmount(ProdInfoOfBill prodInfo)
    {
      if (HasChanged == false) return;

      prodInfo.Amount = (decimal)((prodInfo as ProdInfoOfReceiverBillInfo).ActualReceivedQuantity ?? 0) * (prodInfo.UnitPrice ?? 0) - (prodInfo.DeductAmount ?? 0);
      SumAggregateAmount();
    }

    public override void SumAmount(ProdInfoOfBill prodInfo, bool isManual)
    {
      prodInfo.Amount = (decimal)((prodInfo as ProdInfoOfReceiverBillInfo).ActualReceivedQuantity ?? 0) * (prodInfo.UnitPrice ?? 0) - (prodInfo.DeductAmount ?? 0);
      SumAggregateAmount();
    }

    protected override void SumAggregateAmount()
    {
      // The bill total is the sum of row amounts from UIProdInfos.
      _currentInfo.AggregateAmount = _currentInfo.UIProdInfos.Sum(x => x.Amount);
    }

    /// <summary>
    /// Replaces one row with the picked product and fills in reference prices. When the bill has a
    /// supplier number, only products that list that supplier are offered; when it has none, no
    /// filter is used.
    /// </summary>
    public void OpenProductSelectionChildView(ProdInfoOfReceiverBillInfo currentProdInfo)
    {
      if (!CanEditProd) return;
      var viewModel = IocApp.Get<IProductSelectionListManagerViewModel>();
      viewModel.InitInfoCollectionView(
        null,
        _currentInfo.SupplierInfo.SupplierNo == null ? null : (Func<object, bool>)(
        p => p.SaftyGetProperty<bool, ProdInfo>(
          info =>
            _currentInfo.SupplierInfo.SupplierNo == null ||
            info.SupplierNos.Any(x => x == _currentInfo.SupplierInfo.SupplierNo)
          )),
        x =>
        {
          CloseChildView();
          if (x == null) return;
          var prodInfo = (ProdInfo)x;
          _currentInfo.ReplaceProdInfo(currentProdInfo, prodInfo);
          AddReferencePrice();
        },
        () =>
        {
          ActivateItem(viewModel);
          _childView.WindowState = ChildViewState.Show;
        });
    }

    public void OpenProductMultiSelectionChildView()
    {
      var viewModel = IocApp.Get<IProductMultiSelectionListManagerViewModel>();
      viewModel.InitInfoCollectionView(
        null,
        _currentInfo.SupplierInfo.SupplierNo == null ? null : (Func<object, bool>)(p =>
          p.SaftyGetProperty<bool, ProdInfo>(
            info => _currentInfo.SupplierInfo.SupplierNo == null ||
                    info.SupplierNos.Any(x => x == _currentInfo.SupplierInfo.SupplierNo)
          )),
        x =>
        {
          CloseChildView();
          if (x == null) return;

          //判断：
          //（1）如果物品列表的数量是1条，且名称为空，则视之为首新建页面的默认物品行
          //（2）此情形需要先做清空操作
          //（3）否则不进行此操作
          var prodInfos = x as IList<ProdInfo>;
          if (prodInfos == null || !prodInfos.Any()) return;

          // A single row with an empty name is treated as the placeholder row a new bill starts
          // with, so it is removed before the picked products are added.
          if (_currentInfo.UIProdInfos != null && _currentInfo.UIProdInfos.Count == 1
              && _currentInfo.UIProdInfos[0].ProdName.IsNullOrEmpty())
          {
            _currentInfo.UIProdInfos.Clear();
          }

          _currentInfo.AddProdInfos((IList<ProdInfo>)x);
          AddReferencePrice();
        },
        () =>
        {
          ActivateItem(viewModel);
          _childView.WindowState = ChildViewState.Show;
        });
    }

    /// <summary>
    /// A null argument removes every selected row; otherwise only the given row is removed. ToList
    /// takes a copy first so that removal does not change the sequence being looped over.
    /// </summary>
    public void RemoveProdInfos(ProdInfoOfReceiverBillInfo currentProdInfo)
    {
      if (currentProdInfo == null)
      {
        var prodInfos =
          _currentInfo.UIProdInfos.ToList().Where(p => p.IsSelected);
        foreach (var item in prodInfos.ToList())
        {
          _currentInfo.RemoveProdInfo(item);
        }
      }
      else
      {
        _currentInfo.RemoveProdInfo(currentProdInfo);
      }
      // At least one row is always kept; an empty blank row is added back when none remain, which
      // FuncSupFilter relies on when it reads row 0.
      if (_currentInfo.UIProdInfos.Count == 0)
      {
        _currentInfo.UIProdInfos.Add(ProdInfoOfReceiverBillInfo.New());
      }

      SumAggregateAmount();
    }

    /// <summary>
    /// 为物品单价列添加一个参考价格功能
    /// </summary>
    private void AddReferencePrice()
    {
      var repository = IocApp.Get<IProductRepository>();
      foreach (var info in _currentInfo.UIProdInfos)
      {
        // Only empty prices are filled; a price the user entered stays. SingleOrDefault expects
        // one product per number and throws on duplicates; a row without a match is skipped.
        if (info.UnitPrice != null) continue;

        var refProd = repository.Query<ProdInfo>(prod => prod.ProdNo == info.ProdNo).SingleOrDefault();
        if (refProd != null)
          info.UnitPrice = refProd.ReferencePrice;
      }
    }

    /// <summary>
    /// No supplier filter applies while the first row has no product number. Otherwise it collects
    /// the distinct, non-empty supplier numbers of every product matching a row into
    /// ProdSupplierNos. For example, row products A {S1,S2} and B {S2,""} give {S1,S2}. It returns
    /// a filter that tests each supplier with CheckRelation.
    /// </summary>
    public override Func<object, bool> FuncSupFilter()
    {
      if (_currentInfo.UIProdInfos[0].ProdNo.IsNullOrEmpty()) return null;

      var repository = IocApp.Get<IProductRepository>();
      ProdSupplierNos = (from c in CurrentInfo.UIProdInfos
                         from p in repository.Query<ProdInfo>().List()
                         from s in p.SupplierNos
                         where c.ProdNo == p.ProdNo
                         select s).Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();

      return p => p.SaftyGetProperty<bool, SupplierInfo>(CheckRelation);
    }
  }
}
