/*
 * View model for creating and editing a stock-check bill. It fetches units, storeroom service
 * status and the storeroom list before it builds or reloads the bill. LoadNewInfo and
 * LoadModifyInfo both go through LoadWillNew, and their callbacks set CurrentInfo and the selected
 * storeroom once those lists exist. Save stores a draft, while FinishCheck first checks permission
 * and asks for confirmation; both then open the read view and refresh the bill list. The storeroom
 * combo writes its name into the bill, is locked once a product line is picked and is unlocked
 * when every line is blank again.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.Special;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Special.Theme.Views;
using Quabevo.Core.Container;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Quabevo.Module.Bill.Base;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Authority;
using Quabevo.View.WarehouseBill.Specific;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.WarehouseBill.ViewModels
{
   internal partial class CheckWarehouseBillDetailViewModel : BillDetailViewModel<CheckWarehouseBillInfo, ProdInfoOfCheckWarehouse>, ICheckWarehouseBillDetailViewModel
    {
        /// <summary>
        /// Two binding flags for validating the actual quantity; EnableValidateActualQuantity and
        /// DisableValidateActualQuantity set them together.
        /// </summary>
        private bool _isValidateActualQuantity;

        private bool _isValidateActualQuantityLength;
        private bool _isChecking;
        private bool _isStoreRoomReadOnly;
        /// <summary>
        /// The selected storeroom; its setter copies the storeroom name into CurrentInfo.StoreRoom.
        /// </summary>
        private StoreRoomInfo _storeRoomInfosSelected;
        private ObservableCollection<StoreRoomInfo> _storeRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>();
        /// <summary>
        /// Storeroom service status, filled by each LoadWillNew response. Until that response
        /// arrives it is null, and the checks below treat null as not open or expired.
        /// </summary>
        private StoreRoomVipInfo _storeRoomVipInfo;

        /// <summary>
        /// Sets the window titles for the new, modify and read modes and turns off the base class's
        /// similar-product validation.
        /// </summary>
        public CheckWarehouseBillDetailViewModel()
        {
            _newDiaplayName = "新建盘点单";
            _modifyDiaplayName = "录入实盘数量";
            _readDiaplayName = "查看盘点单详情";
            EnableSimilarPordValidateBussiness = false;
        }
        /// <summary>
        /// Raises a change notification on every set; within this class only LoadNewInfo sets it,
        /// to false.
        /// </summary>
        public bool IsChecking
        {
            get { return _isChecking; }
            set
            {
                _isChecking = value;
                NotifyOfPropertyChange(() => IsChecking);
            }
        }

        #region 业务重写
        /// <summary>
        /// Declares no custom product property module for this bill type.
        /// </summary>
        protected override CustomPropType CustomPropModuleType
        {
            get { return CustomPropType.None; }
        }

        /// <summary>
        /// Resolved from the container on every get rather than cached.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return ClassFactory.GetInstance<IContainerWarehouseBillManagerViewModel>(); }
        }
        /// <summary>
        /// The bill is built inside the LoadWillNew callback because the storeroom list it picks
        /// from is filled only by that response.
        /// </summary>
        public override void LoadNewInfo()
        {
            base.LoadNewInfo();
            IsChecking = false;

            LoadWillNew(quabevoResponse =>
            {
                //初始化
                if (AnotherInfo == null)
                {
                    CurrentInfo = CheckWarehouseBillInfo.New();
                    // A blank bill gets its default line. The storeroom then goes to the main
                    // storeroom, else the first one, else null when the list is empty.
                    AddDefalutCountProd();

                    //仓库下拉控件默认设置为默认仓库
                    StoreRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain) ?? StoreRoomInfoDataSource.FirstOrDefault();

                }
                else
                {
                    //set current info
                    if (AnotherInfo is CheckWarehouseBillInfo)
                    {
                        // For a copy, the storeroom is forced to the main one only when the
                        // service is not open or is expired and nothing is selected yet. The
                        // setter then overwrites the copied StoreRoom with the main name, and
                        // LoadSelectedStoreRoom reselects it by that name. With the service open,
                        // the copied bill's own storeroom is looked up instead.
                        CurrentInfo = CheckWarehouseBillInfo.Copy(AnotherInfo as CheckWarehouseBillInfo);

                        //仓库
                        //已开ABIZ_IS服务，仓库为默认仓，仓库add复制不能更改

                        if (_storeRoomVipInfo == null || !_storeRoomVipInfo.IsOpen || _storeRoomVipInfo.IsExpired)
                        {
                            if (StoreRoomInfosSelected == null)
                            {
                                StoreRoomInfosSelected = StoreRoomInfoDataSource.FirstOrDefault(s => s.IsMain);
                            }
                        }
                        LoadSelectedStoreRoom();
                    }
                }

                // Remarks and contact name from the response overwrite whatever the blank or
                // copied bill held.
                if (quabevoResponse.Info != null)
                {
                    CurrentInfo.Remarks = quabevoResponse.Info.Remarks;
                    CurrentInfo.OurContacterName = quabevoResponse.Info.OurContacterName;
                }

                //订阅
                AddSubscribeNotify();
            });

        }

        /// <summary>
        /// Sends the WillNew request. The response replaces the unit list, the service status and
        /// the storeroom list with new collections before the optional callback runs, so callers
        /// can rely on all three being set. A response of another type is skipped by SaftyInvoke,
        /// and then the callback never runs.
        /// </summary>
        private void LoadWillNew(Action<QuabevoCheckWarehouseWillNewResponse> requestCompleted)
        {
            //获取数据
            this.QuabevoRequest(QuabevoCheckWarehouseRequestInfo.WillNew, x => x.SaftyInvoke<QuabevoCheckWarehouseWillNewResponse>(quabevoResponse =>
            {
                UnitParams = new ObservableCollection<CommonParam>(quabevoResponse.UnitInfos);
                _storeRoomVipInfo = quabevoResponse.StoreRoomVipInfo;
                StoreRoomInfoDataSource = new ObservableCollection<StoreRoomInfo>(quabevoResponse.StoreRoomInfos);

                if (requestCompleted != null)
                {
                    requestCompleted(quabevoResponse);
                }
            }));
        }

        /// <summary>
        /// The storeroom is locked straight away, before the WillNew response, because an existing
        /// bill keeps its storeroom.
        /// </summary>
        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();
            //获取数据
            LoadWillNew(AfterLoadModifyWillNew);

            IsStoreRoomReadOnly = true;
        }

        /// <summary>
        /// 编辑时仓库列表载入后，选中单据的仓库并订阅修改通知
        /// </summary>
        private void AfterLoadModifyWillNew(QuabevoCheckWarehouseWillNewResponse quabevoResponse)
        {
            // The bill is reloaded with its lines (the list row has none) before its storeroom is selected.
            LoadRelativeEntity(CurrentInfo, AddSubscribeNotify);
        }

        #region 支持详细和编辑从其他界面调用

        /// <summary>
        /// Only a call made with a callback fetches in Modify mode. The request lambda reads
        /// CurrentInfo.BillNo after the cast, so obj must be a CheckWarehouseBillInfo with a bill
        /// number.
        /// </summary>
        public override void LoadRelativeEntity(object obj, Action requestCompleted = null)
        {
            // Modify fetches the detail once, in LoadModifyInfo, subscribing when it answers: base.LoadModifyInfo's bare call fetches nothing.
            if (requestCompleted == null && DetailViewModelMode == DetailViewModelMode.Modify)
            {
                return;
            }
            CurrentInfo = obj as CheckWarehouseBillInfo;

            this.QuabevoRequest(() => QuabevoCheckWarehouseRequestInfo.GetDetail(CurrentInfo.BillNo),
                                            x => x.SaftyInvoke<QuabevoCheckWarehouseDetailResponse>((QuabevoCheckWarehouseDetailResponse quabevoResponse) =>
                                            {
                                                // The fetched detail replaces CurrentInfo as a
                                                // whole. LoadSelectedStoreRoom runs afterwards so
                                                // the combo matches the reloaded bill's storeroom
                                                // name.
                                                CurrentInfo = quabevoResponse.Info;
                                                NotifyCurrentChanged();

                                                LoadSelectedStoreRoom();
                                                if (requestCompleted != null)
                                                {
                                                    requestCompleted();
                                                }
                                            }));
        }
        #endregion

        #endregion

        #region 其他事件
        public bool IsValidateActualQuantity
        {
            get { return _isValidateActualQuantity; }
            set
            {
                _isValidateActualQuantity = value;
                NotifyOfPropertyChange(() => IsValidateActualQuantity);
            }
        }

        public bool IsValidateActualQuantityLength
        {
            get { return _isValidateActualQuantityLength; }
            set
            {
                _isValidateActualQuantityLength = value;
                NotifyOfPropertyChange(() => IsValidateActualQuantityLength);
            }
        }

        /// <summary>
        /// Both methods leave the length flag true; they differ only in the quantity flag.
        /// </summary>
        public void EnableValidateActualQuantity()
        {
            IsValidateActualQuantity = true;
            IsValidateActualQuantityLength = true;
        }

        public void DisableValidateActualQuantity()
        {

            IsValidateActualQuantity = false;
            IsValidateActualQuantityLength = true;

        }

        /// <summary>
        /// 暂存
        /// </summary>
        public override void Save()
        {
            // The limit counts every UI row, blank ones included, because pruning happens later.
            // For example, 1001 rows with one blank row are refused.
            if (CurrentInfo.UIProdInfos != null && CurrentInfo.UIProdInfos.Count > 1000)
            {
                MessageDialogView.ShowWarning(SelfView, "CheckBillProdOverLimitMsg");
                return;
            }

            // The base save runs first, and then rows with no input are removed, so the request
            // carries only entered lines.
            base.Save();

            CurrentInfo.RemoveNoInputtedProdInfos();

            //save request
            this.QuabevoRequest(() =>
            {
                // Any mode other than New or Modify yields a null request.
                switch (DetailViewModelMode)
                {
                    case DetailViewModelMode.New:
                        return QuabevoCheckWarehouseRequestInfo.SaveNew(CurrentInfo);
                    case DetailViewModelMode.Modify:
                        return QuabevoCheckWarehouseRequestInfo.SaveEdit(CurrentInfo);
                }
                return null;
            }, obj =>
            {
                // A false IsLessLimit shows the membership limit window and stops; a null value
                // means no limit information, and saving goes on.
                if (obj.IsLessLimit != null && !obj.IsLessLimit.Value)
                {
                    VipLimitView.Show();
                    return;
                }
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    // A new bill takes its server-assigned number from the result before the read
                    // view opens.
                    CurrentInfo.BillNo = obj.SaftyGetProperty<String, QuabevoDataResultResponse>((ar) => ar.Result.SafelyConvertTo<String>());
                }
                NavigateReadView<IReadCheckWarehouseBillDetailViewModel>(GetLanguageValue("SaveTemporarySuccessfullyMsg"));

                // The list is refreshed only when the container's list manager implements the
                // check-bill list interface.
                ContainerViewModel.ListManagerViewModel.SaftyInvoke<ICheckWarehouseBillListManagerViewModel>(viewModel =>
                {
                    viewModel.RetryLoadData();
                });
            }, ScreenViewModelExtension.RequestErrorType.Operation);
        }

        /// <summary>
        /// 完成盘点
        /// </summary>
        public void FinishCheck()
        {
            //权限验证
            AuthorityAttribute authority = new AuthorityAttribute { Module = CurrentInfo.Id == 0 ? ModuleAuthority.CheckWarehouseCheck : ModuleAuthority.CheckWarehouseEdit };
            // An unsaved bill (Id 0) needs the check permission, and a saved one needs the edit
            // permission. Failing either sets IsNoAuthority and returns before any dialog.
            if (!authority.Execute())
            {
                IsNoAuthority = true;
                return;
            }

            // The dialog returns true only on confirmation; false, or null from closing it,
            // cancels.
            var finishCheckWarnView = new FinishCheckWarnView { Owner = SelfView };

            if (finishCheckWarnView.ShowDialog() != true)
            {
                return;
            }

            // Unlike Save, this path applies neither the 1000-row limit nor the removal of rows
            // with no input before the request.
            base.Save();
            AddPrice();
            //Finish request
            this.QuabevoRequest(() =>
            {
                // A bill with a number is finished by that number; an unsaved bill is finished in
                // one request without a number.
                return CurrentInfo.BillNo.IsNotNullOrEmpty() ? QuabevoCheckWarehouseRequestInfo.EndChecked(CurrentInfo.BillNo, CurrentInfo) : QuabevoCheckWarehouseRequestInfo.EndCheckedWithoutCode(CurrentInfo);
            }, obj =>
            {
                // Same limit handling and bill-number capture as in Save.
                if (obj.IsLessLimit != null && !obj.IsLessLimit.Value)
                {
                    VipLimitView.Show();
                    return;
                }
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    CurrentInfo.BillNo = obj.SaftyGetProperty<String, QuabevoDataResultResponse>((ar) => ar.Result.SafelyConvertTo<String>());
                }

                // The bill list and the product list are both refreshed before the read view
                // opens.
                ContainerViewModel.ListManagerViewModel.SaftyInvoke<ICheckWarehouseBillListManagerViewModel>(viewModel =>
                {
                    viewModel.RetryLoadData();
                });

                //同时刷新商品列表（自选商品）
                ClassFactory.GetInstance<INormalProductListManagerViewModel>().RetryLoadData();

                NavigateReadView<IReadCheckWarehouseBillDetailViewModel>(GetLanguageValue("FinishCheckWarehouseMsg"));
            }, ScreenViewModelExtension.RequestErrorType.Operation);
        }

        /// <summary>
        /// Null arguments do nothing. The storeroom is locked as soon as a product is picked, even
        /// before the lookup answers. The lookup asks for an exact product-number match within the
        /// selected storeroom, or with no storeroom when none is selected. Loading and errors are
        /// ignored, so a failed lookup leaves the line as it was.
        /// </summary>
        protected override void AfterSelectedProd(ProdInfo selectedProdInfo, ProdInfoOfCheckWarehouse currentProdInfo)
        {
            if (currentProdInfo == null || selectedProdInfo == null) return;

            IsStoreRoomReadOnly = true;

            this.QuabevoRequestIgnoreLoadingAndException(() => QuabevoProductRequestInfo.GetSearchTipInOthers(QuabevoProdSearchField.ProdNo, selectedProdInfo.UsingProdNo, QuabevoProdSearchType.Equal, StoreRoomInfosSelected == null ? null : StoreRoomInfosSelected.StoreRoomName), x => x.SaftyInvoke<QuabevoProductListResponse>((QuabevoProductListResponse quabevoResponse) =>
            {
                if (quabevoResponse.Infos != null)
                {
                    var prodInfo = quabevoResponse.Infos.FirstOrDefault();
                    if (prodInfo != null)
                    {
                        // The base handler gets the server's product, not the selected one.
                        // SystemQuantity then takes its current stock (0 when null), and
                        // ActualQuantity is cleared so the user has to enter it.
                        base.AfterSelectedProd(prodInfo, currentProdInfo);

                        //现盘数量
                        currentProdInfo.SystemQuantity = prodInfo.NowQuantity ?? 0;
                        currentProdInfo.ActualQuantity = null;
                    }
                }
            }));
        }

        /// <summary>
        /// 删除明细条码
        /// </summary>
        /// <param name="currentProdInfo"></param>
        public override void RemoveProdInfos(ProdInfoOfCheckWarehouse currentProdInfo)
        {
            // The storeroom is unlocked only when no line has a product number. With one blank row
            // and one filled row it stays locked.
            base.RemoveProdInfos(currentProdInfo);
            if (CurrentInfo.UIProdInfos == null || CurrentInfo.UIProdInfos.Count == 0 || CurrentInfo.UIProdInfos.All(x => x.UsingProdNo.IsNullOrEmpty()))
            {
                IsStoreRoomReadOnly = false;
            }
        }

        private void AddPrice()
        {
            foreach (var info in CurrentInfo.UIProdInfos.Where(r => r.IsInputted == true))
            {
            }
        }
        /// <summary>
        /// The viewer is expected to expose BillViewer.ScrollViewer through dynamic binding. Any
        /// failure is caught and ignored, so the call then does nothing. The default step is 30.
        /// </summary>
        public override void HandleScrollViewer(object viewer, int addoffset = 30)
        {
            try
            {
                dynamic datagrid1 = (viewer as dynamic).BillViewer.ScrollViewer as dynamic;
                datagrid1.ScrollToVerticalOffset(datagrid1.VerticalOffset + addoffset);
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// 现盘数量不要求合计
        /// </summary>
        protected override void SumAggregateAmount()
        {
        }
        #endregion

        #region 仓库相关

        /// <summary>
        /// Bound by the view to lock or unlock the storeroom combo.
        /// </summary>
        public bool IsStoreRoomReadOnly
        {
            get { return _isStoreRoomReadOnly; }
            set
            {
                _isStoreRoomReadOnly = value;
                NotifyOfPropertyChange(() => IsStoreRoomReadOnly);
            }
        }

        /// <summary>
        /// LoadWillNew replaces this collection on each call, so an earlier selection may not be an
        /// item of the new list.
        /// </summary>
        public ObservableCollection<StoreRoomInfo> StoreRoomInfoDataSource
        {
            get { return _storeRoomInfoDataSource; }
            set
            {
                _storeRoomInfoDataSource = value;
                NotifyOfPropertyChange(() => StoreRoomInfoDataSource);
            }
        }

        /// <summary>
        /// A change notification is raised even for null. The name is written only when both the
        /// value and the bill are non-null, so clearing the selection leaves CurrentInfo.StoreRoom
        /// unchanged.
        /// </summary>
        public StoreRoomInfo StoreRoomInfosSelected
        {
            get { return _storeRoomInfosSelected; }
            set
            {
                _storeRoomInfosSelected = value;
                NotifyOfPropertyChange(() => StoreRoomInfosSelected);
                if (value == null || CurrentInfo == null) return;
                CurrentInfo.StoreRoom = value.StoreRoomName;
            }
        }

        /// <summary>
        /// Matches the bill's storeroom by exact name. An empty name or no match clears the
        /// selection, and the bill's name stays as it was.
        /// </summary>
        private void LoadSelectedStoreRoom()
        {
            if (CurrentInfo == null)
            {
                return;
            }
            StoreRoomInfo selectedInfo = null;
            if (CurrentInfo.StoreRoom.IsNotNullOrEmpty())
            {
                selectedInfo = StoreRoomInfoDataSource.FirstOrDefault(x => x.StoreRoomName == CurrentInfo.StoreRoom);
            }
            StoreRoomInfosSelected = selectedInfo;
        }

        /// <summary>
        /// Runs before the combo handles the mouse press. When the service status is null or
        /// expired, a renewal prompt is shown. Choosing OK opens a fixed address through
        /// Process.Start, and failures there are ignored. Handled is set in finally, so the press
        /// never reaches the combo. A service that is not open but not expired is not blocked here.
        /// </summary>
        public void PreviewChangeStoreRoom(MouseButtonEventArgs e)
        {
            //仓库
            //已开ABIZ_IS服务，仓库为默认仓，仓库add复制不能更改

            if (_storeRoomVipInfo == null || _storeRoomVipInfo.IsExpired)
            {
                var result = MessageDialogView.ShowDialogEx(SelfView, $"主账号：{LoginStoring.MainLoginName}{GetLanguageValue("ValueAddedExpiredMsg")}", MessageDialogButton.OK, MessageDialogImage.Warning, GetLanguageValue("RenewNow"), null, GetLanguageValue("PromptingMessage"));
                string url = "http://wpa.qq.com/msgrd?v=3&uin=123456789&site=qq&menu=yes";
                try
                {
                    if (result == MessageDialogResultEx.OK)
                    {
                        Process.Start(url);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// CheckVipAction decides whether the callback runs at all. The detail view model gets a
        /// fresh storeroom and a completion callback. That callback closes the child view and, for
        /// a StoreRoomInfo result, adds it to the list and selects it, which writes its name into
        /// the bill.
        /// </summary>
        public void NewStoreRoom()
        {
            IStoreRoomInfoListManagerViewModel listManagerViewModel = ClassFactory.GetInstance<IStoreRoomInfoListManagerViewModel>();
            //进入编辑界面前检查

            listManagerViewModel.CheckVipAction(() =>
            {
                var detailViewModel = ClassFactory.GetInstance<IStoreRoomInfoDetailViewModel>();

                StoreRoomInfo newRoom = StoreRoomInfo.New();

                detailViewModel.Init(newRoom, x =>
                {
                    CloseChildView();
                    StoreRoomInfo item = x as StoreRoomInfo;
                    if (item == null) return;
                    StoreRoomInfoDataSource.Add(item);
                    StoreRoomInfosSelected = item;
                });

                // The detail view model is activated before the child view opens.
                ActivateItem(detailViewModel);

                OpenChildView();
            });
        }
        #endregion

        #region 仓库有货引导图控制

        /// <summary>
        /// Loads the settings and looks up a public property by exact name through reflection, then
        /// sets it to true and saves. An unknown name returns without saving. The notification is
        /// always for the storeroom guide: for example, "AvailableStoreRoomGuideKnown" sets that
        /// flag, so IsShowAvailableStoreRoomGuideKnown becomes false.
        /// </summary>
        public virtual void GuideKnown(string guideType)
        {
            AppSetting setting = AppSetting.LoadData();
            PropertyInfo property = setting.GetType().GetProperties().ToList().FirstOrDefault(x => x.Name == guideType);
            if (property == null)
            {
                return;
            }
            property.SetValue(setting, true, BindingFlags.Public, null, null, null);

            setting.SaveData();
            NotifyOfPropertyChange(() => IsShowAvailableStoreRoomGuideKnown);
        }

        /// <summary>
        /// Reloads the settings on every get, so it reflects the last SaveData.
        /// </summary>
        public bool IsShowAvailableStoreRoomGuideKnown
        {
            get
            {
                var setting = AppSetting.LoadData();
                return !setting.AvailableStoreRoomGuideKnown;
            }
        }
        #endregion
    }
}
