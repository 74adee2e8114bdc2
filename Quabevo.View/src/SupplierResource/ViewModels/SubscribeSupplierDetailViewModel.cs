/*
 * Edits a buyer's list of supplier subscriptions in a WPF screen and saves it to a trade service.
 * On activation the rows are reloaded from the service and the change tracker is reset. Rows are
 * then added, removed or filled through child pickers for products, regions and categories; any
 * row or collection change sets HasChanged. Removed rows that already have a RecId are kept in
 * DelSubscriptionInfos so that Submit can send them, marked for deletion, together with the
 * current rows. Submit then applies a 20-row limit and a region-length limit before saving.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.LanguageEx;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using QuabevoInfo = Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.SupplierResource.Views;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Infrastructure.ControlViewModels;
using Caliburn.Micro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.View.SupplierResource.ViewModels
{
    /// <summary>
    /// 订阅供应商
    /// </summary>
    public class SubscribeSupplierDetailViewModel : ScreenViewModel, ISubscribeSupplierDetailViewModel
    {
        /// <summary>
        /// 采购方订阅供应商信息（含增、删、改）
        /// </summary>
        public ObservableCollection<SuppSubscriptionInfo> SuppSubscriptionInfos { get; set; }

        /// <summary>
        /// 采购方订阅供应商删除的信息
        /// </summary>
        private List<SuppSubscriptionInfo> DelSubscriptionInfos { get; set; }

        /// <summary>
        /// 是否有推荐数据
        /// </summary>
        public bool HasRecommendData
        {
            // Asks TradeHttpHelper on every read, so each binding refresh or IsReturn evaluation
            // makes a fresh check.
            get
            {
                return TradeHttpHelper.JudgeSubscriptioninfo();
            }
        }

        /// <summary>
        /// 判断是否有订阅
        /// </summary>
        public bool HasSubscription
        {
            // Without a refresh this only filters the in-memory rows to the non-empty ones. It
            // reaches the service only while SuppSubscriptionInfos is still null, before
            // OnInitialize.
            get
            {
                return GetSuppSubscriptionInfos().Any();
            }
        }

        public string BackModuleName { get; set; }

        /// <summary>
        /// 返回按钮 是否显示
        /// </summary>
        public bool IsReturn
        {
            get
            {
                // The non-short-circuit | evaluates both properties on every read, so the
                // recommendation check runs even when subscriptions exist.
                return HasRecommendData | HasSubscription;
            }
        }

        /// <summary>
        /// 添加按钮 是否显示
        /// </summary>
        public string IsHideAddBtn
        {
            // Returns a Visibility name as a string for binding: 19 rows gives "Visible" and 20
            // rows gives "Collapsed", which matches the 20-row cap enforced when adding and
            // submitting.
            get
            {
                if (SuppSubscriptionInfos.Count() < 20)
                {
                    return "Visible";
                }
                return "Collapsed";
            }
        }

        /// <summary>
        /// 是否启用验证
        /// </summary>
        public bool IsEnableValidate { get; set; }

        public bool DoUpdateSource { get; set; }

        public List<DependencyObject> ErrorControlList { get; set; }

        public virtual void Validate(RoutedEventArgs e)
        {
            // Marks the routed event handled when validation fails, which stops it from travelling
            // further.
            e.Handled = HasError;
        }

        public bool HasError
        {
            // Reading this property has side effects: it switches validation on and clears
            // ErrorControlList. It then raises DoUpdateSource so that bound controls push their
            // values. Only controls added to ErrorControlList by handlers of that notification,
            // before the Any check runs, count as errors; if none are added, the result is false.
            get
            {
                if (!IsEnableValidate)
                {
                    IsEnableValidate = true;
                    NotifyOfPropertyChange(() => IsEnableValidate);
                }
                ErrorControlList.Clear();
                DoUpdateSource = true;
                NotifyOfPropertyChange(() => DoUpdateSource);
                if (ErrorControlList.Any())
                {
                    if (ErrorPopUpPanel != null)
                    {
                        ErrorPopUpPanel.Show("Validation_InfoIsWrong");
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 采购方生意模式
        /// </summary>
        public List<SysAdminParam> BusinessModes { get; set; }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                return ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>();
            }
        }

        /// <summary>
        /// Creates all collections here so the later lifecycle methods and commands can use them
        /// without null checks.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            _prodCats = new Dictionary<string, IList<long>>();
            DelSubscriptionInfos = new List<SuppSubscriptionInfo>();
            ErrorControlList = new List<DependencyObject>();
            SuppSubscriptionInfos = new ObservableCollection<SuppSubscriptionInfo>();
        }

        protected override void OnActivate()
        {
            base.OnActivate();

            // Reloads from the service each time the screen is activated, so unsaved edits from an
            // earlier visit are dropped.
            InitData();

            // Turns validation off again so the freshly loaded rows do not show errors until the
            // next HasError read.
            if (IsEnableValidate)
            {
                IsEnableValidate = false;
                NotifyOfPropertyChange(() => IsEnableValidate);
            }
            ErrorControlList.Clear();
            NotifyOfPropertyChange(() => IsHideAddBtn);
            // Reset after InitData so that any change flag raised by InitData's own clearing and
            // refilling does not count as a user edit.
            HasChanged = false;
        }

        private bool hasChanged;
        /// <summary>
        /// Dirty flag read by CanLeaveWithClose to decide whether to ask before leaving. Submit
        /// clears it after a successful save.
        /// </summary>
        public bool HasChanged
        {
            get 
            {
                return this.hasChanged; 
            }
            set 
            { 
                this.hasChanged = value;
                NotifyOfPropertyChange(() => HasChanged);
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Adding or removing any row marks the screen as changed. Once it is set, later
            // notifications skip the redundant assignment and property-changed event.
            SuppSubscriptionInfos.SubscribeCollectionNotify((obj, args) =>
            {
                if (HasChanged)
                {
                    return;
                }
                HasChanged = true;
            }, this);
        }

        public void InitData()
        {
            // Both lists are cleared together, so deletions queued but not submitted are discarded
            // when data is reloaded.
            SuppSubscriptionInfos.Clear();
            DelSubscriptionInfos.Clear();
            foreach (var item in GetSuppSubscriptionInfos(true))
            {
                SuppSubscriptionInfos.Add(item);
            }

            // The title depends on whether the server returned any rows: "管理订阅" when it did,
            // "订阅供应商" when it did not.
            DisplayName = SuppSubscriptionInfos.Any() ? "管理订阅" : "订阅供应商";
            if (!SuppSubscriptionInfos.Any())
            {
                // A blank row is added when there are no subscriptions so the user always has a
                // row to fill in. Submit and GetSuppSubscriptionInfos treat rows where IsEmpty()
                // is true as absent.
                SuppSubscriptionInfos.Add(SuppSubscriptionInfo.New());
            }
            else
            {
                foreach (var item in SuppSubscriptionInfos)
                {
                    item.IsExpanded = true;
                }
            }

            // Every row, including the blank placeholder, gets a property-change hook that sets
            // HasChanged. Rows added later through AddSubscriptionRow get the same hook.
            foreach (var item in SuppSubscriptionInfos)
            {
                item.SubscribeNotify((obj, args) =>
                {
                    if (HasChanged)
                    {
                        return;
                    }
                    HasChanged = true;
                }, this);
            }
        }

        /// <summary>
        /// 检查是否有订阅
        /// </summary>
        /// <returns>是否有订阅记录</returns>
        public bool? ChkSuppSubscriptionInfos()
        {
            // isNull 判断网络异常 或者 无权限
            var tradeSuppSubscriptionInfos = TradeHttpHelper.GetSubscription<TradeSuppSubscriptionInfo>();
            // Null means the service call gave no list, which the comment above attributes to a
            // network error or missing permission. The nullable result lets callers tell that case
            // apart from an empty list, which returns false.
            if (tradeSuppSubscriptionInfos == null)
            {
                return null;
            }

            return tradeSuppSubscriptionInfos.Any();
        }

        /// <summary>
        /// 获取采购方订阅供应商信息
        /// </summary>
        /// <returns>采购方订阅供应商实体类</returns>
        public ObservableCollection<SuppSubscriptionInfo> GetSuppSubscriptionInfos(bool isRefresh = false)
        {
            // With isRefresh, or before initialization, rows are fetched and decorated from the
            // service. Otherwise a filtered copy of the current rows is returned, and the caller
            // gets a new collection rather than the bound one.
            if (SuppSubscriptionInfos == null || isRefresh)
            {
                var tradeSuppSubscriptionInfos = TradeHttpHelper.GetSubscription<TradeSuppSubscriptionInfo>();
                if (tradeSuppSubscriptionInfos == null)
                {
                    // A failed fetch gives an empty collection, so InitData then shows a single
                    // blank row as if the user had no subscriptions.
                    return new ObservableCollection<SuppSubscriptionInfo>();
                }
                var suppSubscriptionInfos = new ObservableCollection<SuppSubscriptionInfo>(tradeSuppSubscriptionInfos.Select(x => x.ConvertToTrade()));

                // Flattens the province/city tree into its child entries so a city code can be
                // looked up without walking provinces.
                var provincesCitiesExclude = ClassFactory.GetInstance<ISysAdminParamService>().LoadProvincesCitiesExclude().
                    SelectMany(p => p.Children, (p, c) => c);


                foreach (var suppSubscriptionInfo in suppSubscriptionInfos)
                {
                    // A null CatCode is parsed as 0. The category text is empty when the code is
                    // unknown or rejected by ConvertQuabevoCoreCategoryTypeCnText.
                    suppSubscriptionInfo.CatCnFullText = ConvertQuabevoCoreCategoryTypeCnText(long.Parse(suppSubscriptionInfo.CatCode ?? "0"));
                    suppSubscriptionInfo.AddressCities = string.Empty;
                    if (!string.IsNullOrEmpty(suppSubscriptionInfo.ComCity))
                    {
                        // ComCity holds city keys separated by ASCII commas. Each known key
                        // contributes its display value followed by a full-width comma; unknown or
                        // blank keys are skipped. For example, keys "K1,K2" with values V1 and V2
                        // give "V1，V2" after the trailing comma is trimmed.
                        foreach (var cityCode in suppSubscriptionInfo.ComCity.Split(','))
                        {
                            if (!string.IsNullOrEmpty(cityCode))
                            {
                                var addressInfo = provincesCitiesExclude.FirstOrDefault(x => x.PARAMETER_KEY == cityCode);
                                if (addressInfo != null)
                                {
                                    suppSubscriptionInfo.AddressCities += string.Format("{0}，", addressInfo.PARAMETER_VALUE);
                                }
                            }
                        }
                    }
                    suppSubscriptionInfo.AddressCities = suppSubscriptionInfo.AddressCities.TrimEnd('，');
                }

                return suppSubscriptionInfos;
            }
            else
            {
                // Blank placeholder rows are excluded, so HasSubscription is false when only the
                // empty starter row exists.
                return new ObservableCollection<SuppSubscriptionInfo>(SuppSubscriptionInfos.Where(x => !x.IsEmpty()).ToList());
            }
        }

        public void LoadBusinessModes()
        {
            var sysAdminParamService = ClassFactory.GetInstance<ISysAdminParamService>();
            // Replaces the list and raises a change so that bindings pick up the new BusinessModes
            // instance.
            BusinessModes = sysAdminParamService.LoadParamNewBusinessMode().ToList();
            NotifyOfPropertyChange(() => BusinessModes);
        }

        /// <summary>
        /// 供应的物品
        /// </summary>
        public void OpenProductMultiSelectionChildView()
        {
            var viewModel = ClassFactory.GetInstance<IProductMultiSelectionListManagerViewModel>();
            viewModel.DisplayName = "请选择物品";
            viewModel.IsShowOperation = true;
            // Runs on a bulk select or bulk deselect in the product picker. Blank rows are removed
            // first so they do not count toward the cap. On an add, the whole batch is refused if
            // it would exceed 20 rows: 18 existing plus 3 selected is 21, so a warning is shown
            // and nothing is added.
            viewModel.AllSelectedAction = new Action<IList<ProdInfo>, bool>((selectProdInfos, isAdd) =>
                {
                    if (selectProdInfos == null || !selectProdInfos.Any())
                    {
                        return;
                    }
                    foreach (var subscriptionInfo in SuppSubscriptionInfos.Where(c => c.IsEmpty()).ToList())
                    {
                        RemoveSubscription(subscriptionInfo);
                    }

                    if (isAdd)
                    {
                        if (SuppSubscriptionInfos.Count + selectProdInfos.Count > 20)
                        {
                            MessageDialogView.ShowWarning(viewModel.SelfView, "您选中的物品已超过订阅记录最多20条上限，请删除一些信息", MessageDialogButton.OK);
                            return;
                        }
                        foreach (var prodInfo in selectProdInfos)
                        {
                            var subscriptionInfo = SuppSubscriptionInfo.New();
                            subscriptionInfo.Keyword = prodInfo.ProdName;
                            subscriptionInfo.ProdNo = prodInfo.UsingProdNo;
                            // Fills the category from the product name by keyword matching before
                            // the row is shown.
                            MatchQuabevoCat(subscriptionInfo);
                            SuppSubscriptionInfos.Add(subscriptionInfo);
                        }
                    }
                    else
                    {
                        foreach (var prodInfo in selectProdInfos)
                        {
                            RemoveLocalProd(prodInfo);
                        }
                    }

                    // Keeps at least one editable row after a bulk removal has emptied the list.
                    if (!SuppSubscriptionInfos.Any())
                    {
                        SuppSubscriptionInfos.Add(SuppSubscriptionInfo.New());
                    }
                    NotifyOfPropertyChange(() => IsHideAddBtn);
                });
            // Runs for a single check or uncheck in the picker. On uncheck it also removes the
            // product from the picker's checked list, so the picker's own state matches the rows.
            viewModel.SelectedAction = new Action<ProdInfo, ObservableCollection<ProdInfo>>((prodinfo, checkedInfos) =>
                {
                    if (prodinfo.IsSelected)
                    {
                        AddLocalProd(prodinfo);
                    }
                    else
                    {
                        RemoveLocalProd(prodinfo);
                        var cinfo = checkedInfos.FirstOrDefault(c => c.UsingProdNo == prodinfo.UsingProdNo);
                        if (cinfo != null)
                        {
                            checkedInfos.Remove(cinfo);
                        }
                        if (!SuppSubscriptionInfos.Any())
                        {
                            SuppSubscriptionInfos.Add(SuppSubscriptionInfo.New());
                        }
                    }
                });
            // Pre-checks the products that already have rows, matched by ProdNo, so the picker
            // opens showing the current selection.
            viewModel.InitDefaultSelectStates(SuppSubscriptionInfos.Select(x => x.ProdNo).ToList());
            ContainerViewModel.ActivateItem2(EnsureItem(viewModel));
        }

        private IList<string> GetSelectedProdNos()
        {
            // Collects the Keyword values, not product numbers, of rows whose keyword is not
            // blank.
            return SuppSubscriptionInfos.Where(c => !string.IsNullOrWhiteSpace(c.Keyword)).Select(c => c.Keyword).ToList();
        }

        private void AddLocalProd(ProdInfo prodInfo)
        {
            if (prodInfo == null)
            {
                return;
            }
            // Clears blank rows before the count check, so a lone placeholder does not block the
            // first real addition.
            foreach (var subscriptionInfo in SuppSubscriptionInfos.Where(c => c.IsEmpty()).ToList())
            {
                RemoveSubscription(subscriptionInfo);
            }
            // Adds one row at a time; at 20 existing rows the warning is shown and the product is
            // not added.
            if (SuppSubscriptionInfos.Count + 1 > 20)
            {
                MessageDialogView.ShowWarning(this.SelfView, "您选中的物品已超过订阅记录最多20条上限，请删除一些信息", MessageDialogButton.OK);
                return;
            }
            var info = SuppSubscriptionInfo.New();
            info.Keyword = prodInfo.ProdName;
            info.ProdNo = prodInfo.UsingProdNo;
            MatchQuabevoCat(info);
            SuppSubscriptionInfos.Add(info);
            if (!SuppSubscriptionInfos.Any())
            {
                SuppSubscriptionInfos.Add(SuppSubscriptionInfo.New());
            }
            NotifyOfPropertyChange(() => IsHideAddBtn);
        }

        private void RemoveLocalProd(ProdInfo prodInfo)
        {
            if (prodInfo == null)
            {
                return;
            }
            // Removes every row tied to this product number. Rows from the server go through
            // RemoveSubscription, which queues them for deletion.
            foreach (var suppSubscriptionInfo in SuppSubscriptionInfos.Where(c => c.ProdNo == prodInfo.UsingProdNo).ToList())
            {
                RemoveSubscription(suppSubscriptionInfo);
            }
        }

        public void OpenRegionMultiSelectionChildView(SuppSubscriptionInfo info)
        {
            var viewModel = ClassFactory.GetInstance<IAddressSelectionControlViewModel>();
            // The first delegate supplies the initial selection from AddressCities, split on the
            // full-width comma. Only display values are set, with no keys or parents. A null
            // AddressCities gives null.
            viewModel.InitInfoCollectionView(() =>
                {
                    if (info.AddressCities == null)
                    {
                        return null;
                    }
                    var re = new ObservableCollection<SysAdminParam>();

                    foreach (var city in info.AddressCities.Split('，'))
                    {
                        re.Add(new SysAdminParam { PARAMETER_VALUE = city });
                    }

                    return re;
                }, (x) =>
                    {
                        // The child view is closed for every outcome, including cancel or a result
                        // of an unexpected type. Only a list result reaches the code that clears
                        // and rebuilds the address fields.
                        CloseChildView();
                        if (x == null)
                        {
                            return;
                        }
                        var selecteds = x as IList<SysAdminParam>;
                        if (selecteds == null)
                        {
                            return;
                        }
                        // The three fields are cleared before the empty check, so confirming an
                        // empty selection removes all regions from the row.
                        info.ComProvince = string.Empty;
                        info.ComCity = string.Empty;
                        info.AddressCities = string.Empty;
                        if (!selecteds.Any())
                        {
                            return;
                        }
                        foreach (var selected in selecteds)
                        {
                            // ComProvince gets the key of each selected city's parent when it has
                            // one. It is not deduplicated: two cities in the same province add
                            // that province key twice.
                            if (selected.Parent != null)
                            {
                                info.ComProvince += string.Format("{0},", selected.Parent.PARAMETER_KEY);
                            }
                            info.ComCity += string.Format("{0},", selected.PARAMETER_KEY);
                            info.AddressCities += string.Format("{0}，", selected.PARAMETER_VALUE);
                        }
                        info.ComProvince = info.ComProvince.TrimEnd(',');
                        info.ComCity = info.ComCity.TrimEnd(',');
                        info.AddressCities = info.AddressCities.TrimEnd('，');

                    }, null);
            ActivateItem(viewModel);
            // Opens the picker in the small child-window state; the picker's callback closes it.
            _childView.WindowState = ChildViewState.Small;
        }

        /// <summary>
        /// 增加行
        /// </summary>
        public void AddSubscriptionRow()
        {
            var suppSubscriptionInfo = SuppSubscriptionInfo.New();

            // The new row gets the same change hook that InitData adds, so edits to it mark the
            // screen as changed.
            suppSubscriptionInfo.SubscribeNotify((obj, args) =>
            {
                if (HasChanged)
                {
                    return;
                }
                HasChanged = true;
            }, this);

            SuppSubscriptionInfos.Add(suppSubscriptionInfo);

            NotifyOfPropertyChange(() => IsHideAddBtn);
        }

        /// <summary>
        /// 删除行
        /// </summary>
        public void DeleteSubscription(SuppSubscriptionInfo info)
        {
            RemoveSubscription(info);
            // Refreshes the add button, since the row count may have dropped back below 20.
            NotifyOfPropertyChange(() => IsHideAddBtn);
        }

        private void RemoveSubscription(SuppSubscriptionInfo info)
        {
            // Only rows that already exist on the server are queued, and only once per RecId. New
            // rows with no RecId are simply dropped, because there is nothing on the server to
            // delete.
            if (!string.IsNullOrEmpty(info.RecId) && DelSubscriptionInfos.All(x => x.RecId != info.RecId))
            {
                info.SaveFlag = (int)SaveFlag.Del;
                DelSubscriptionInfos.Add(info);
            }
            SuppSubscriptionInfos.Remove(info);
        }

        /// <summary>
        /// 订阅数据提交
        /// </summary>
        public void Submit()
        {
            // Blank rows are removed before saving. A blank row with a RecId is therefore sent as
            // a deletion.
            foreach (var subscriptionInfo in SuppSubscriptionInfos.Where(x => x.IsEmpty()).ToList())
            {
                RemoveSubscription(subscriptionInfo);
            }

            // With no rows left and nothing to delete there is nothing to send. Validation is
            // switched off so that no error markers remain.
            if (!SuppSubscriptionInfos.Any() && !DelSubscriptionInfos.Any())
            {
                IsEnableValidate = false;
                NotifyOfPropertyChange(() => IsEnableValidate);
                return;
            }

            var model = ClassFactory.GetInstance<IHomeViewModel>();
            // ChkData shows its own warning and returns true when the data must not be sent.
            if (ChkData(model))
            {
                return;
            }

            // Deletions come first, followed by the remaining rows, each converted to the trade
            // format with its current SaveFlag.
            var saveInfos = DelSubscriptionInfos.Concat(SuppSubscriptionInfos).ToList();
            var re = TradeHttpHelper.SaveSubscription(saveInfos.Select(x => x.ConvertToTrade()).ToList());

            if (re)
            {
                // IsReturn is refreshed when every remaining row is new or edited.
                if (SuppSubscriptionInfos.All(x => x.SaveFlag == (int)SaveFlag.AddOrEdit))
                {
                    NotifyOfPropertyChange(() => IsReturn);
                }
                foreach (var item in SuppSubscriptionInfos)
                {
                    // After a successful save every row is marked Saved. ChkData and
                    // CanLeaveWithClose then treat them as already on the server.
                    item.SaveFlag = (int)SaveFlag.Saved;
                }
                HasChanged = false;

                //添加提交成功，显示友好提示
                new MessageDialogToCnView(this.SelfView).ShowDialog();

                DelSubscriptionInfos.Clear();

                var viewModel = ClassFactory.GetInstance<IRecommendSupplierViewModel>();
                viewModel.IsHadRemind = true;
                // After saving, the screen switches to the recommended-supplier view inside the
                // same container.
                ContainerViewModel.ShowScreenInMe(viewModel);

                // HasRecommendData queries the service again here, so this reflects the state
                // after the save.
                if (!HasRecommendData && SuppSubscriptionInfos.Count > 0)
                {
                    //数据提交成功后：如果平台目前没有符合采购方的需求的供应商，应该立即给出提示：
                    //尚未匹配到符合您采购需求的供应商，请在“管理订阅”列表中优化您的订阅需求!
                    MessageDialogView.ShowWarning(this.SelfView, "尚未匹配到符合您采购需求的供应商，请在“管理订阅”列表中优化您的订阅需求!", MessageDialogButton.OK);
                }
            }
            else
            {
                MessageDialogView.ShowWarning(this.SelfView, "提交失败！", MessageDialogButton.OK);
            }
        }

        private bool ChkData(IHomeViewModel model)
        {
            #region 判断是否超过20条

            // The count for the limit is the union of saved local rows and server rows that are
            // not being deleted, deduplicated by RecId, plus local rows still marked AddOrEdit.
            // For example, 15 distinct saved ids plus 6 new rows makes 21, which is rejected.
            var ids = SuppSubscriptionInfos.Where(x => x.SaveFlag == (int)SaveFlag.Saved).Select(x => x.RecId).ToList();
            var tradeSuppSubscriptionInfos = TradeHttpHelper.GetSubscription<TradeSuppSubscriptionInfo>();
            if (tradeSuppSubscriptionInfos != null)
            {
                var subscriptionInfos = new ObservableCollection<SuppSubscriptionInfo>(tradeSuppSubscriptionInfos.Select(x => x.ConvertToTrade()));
                // Server rows whose RecId is queued for deletion are left out, so deletions free
                // up room under the limit.
                ids.AddRange(subscriptionInfos.Select(x => x.RecId).Where(y => !DelSubscriptionInfos.Select(c => c.RecId).Contains(y)));
            }
            if (ids.Distinct().Count() + SuppSubscriptionInfos.Count(x => x.SaveFlag == (int)SaveFlag.AddOrEdit) > 20)
            {
                MessageDialogView.ShowWarning(model.SelfView, "提交失败！最多可订阅20条数据，已超限。", MessageDialogButton.OK);
                //刷新数据
                InitData();
                return true;
            }

            #endregion

            #region 判断地区是否超过limit

            StringBuilder sbProdContent = new StringBuilder();
            foreach (var info in SuppSubscriptionInfos)
            {
                // The check is on the raw length of the ComCity key string, over 500 characters,
                // not on the number of cities. Each offending row's keyword is collected and
                // joined with '、' for one warning.
                if (!string.IsNullOrEmpty(info.ComCity) && info.ComCity.Length > 500)
                {
                    sbProdContent.Append(string.Format("{0}、", info.Keyword));
                }
            }
            if (!string.IsNullOrEmpty(sbProdContent.ToString()))
            {
                MessageDialogView.ShowWarning(model.SelfView, string.Format("关键字“{0}”的地区选择过多", sbProdContent.ToString().TrimEnd(new char[] { '、' })), MessageDialogButton.OK);
                return true;
            }
            #endregion
            return false;
        }

        public void Back()
        {
            // Leaving is cancelled when the user declines the unsaved-changes prompt.
            if (!CanLeaveWithClose())
            {
                return;
            }
            // 都是从主界面进来的（推荐页，第一次新增也是） ， 点击返回一般都回到推荐页
            // 但是有一个特殊的case， 如果上次打开的是订阅页， 是点击的“返回首页”，也不是从推荐页进来点击的添加按钮。那应该是关闭应用程序
            if (BackModuleName != null && BackModuleName == "Home")     // 如果从主界面进来的时候是第一次，也跳回推荐界面
            {
                // BackModuleName is cleared on both branches, so the special Home route applies
                // only to the next Back after it was set.
                BackModuleName = null;
                ViewManager.ShowContainer<IContainerHomeManagerViewModel>();
            }
            else
            {
                BackModuleName = null;
                var viewModel = ClassFactory.GetInstance<IRecommendSupplierViewModel>();
                viewModel.IsHadRemind = true;
                ContainerViewModel.ShowScreenInMe(viewModel);
            }
        }

        public bool CanLeave()
        {
            // Same test as CanLeaveWithClose, exposed under the name the interface uses.
            return CanLeaveWithClose();
        }

        public bool CanLeaveWithClose()
        {
            if (HasChanged)
            {
                // The prompt appears only when a non-blank row is new or edited. Pending deletions
                // or edits to blank rows alone let the user leave without asking.
                if (SuppSubscriptionInfos.Any(x=>x.SaveFlag == (int)SaveFlag.AddOrEdit && !x.IsEmpty()))
                {
                    var message = LanguageReader.GetValue("Message_ConfirmLeave?");
                    var result = MessageDialogView.ShowWarning(SelfView, message, MessageDialogButton.OKCancel);
                    return result == MessageDialogResult.OK;
                }
            }
            return true;
        }

        /// <summary>
        /// Cache of keyword to matched category codes, shared by MatchQuabevoCat and the category
        /// picker, so each keyword is requested from the service only once per screen instance.
        /// </summary>
        private IDictionary<string, IList<long>> _prodCats;
        /// <summary>
        /// Created on first use by ConvertQuabevoCoreCategoryTypeCnText.
        /// </summary>
        private ICoreCategoryCnService _categoryCnService;

        /// <summary>
        /// 匹配品类
        /// </summary>
        /// <param name="info"></param>
        public void MatchQuabevoCat(SuppSubscriptionInfo info)
        {
            IList<long> matchQuabevoProdCatCodes;
            if (_prodCats.ContainsKey(info.Keyword))
            {
                matchQuabevoProdCatCodes = _prodCats[info.Keyword];
            }
            else
            {
                // A null service reply is cached as an empty list, so a keyword with no match is
                // not requested again.
                matchQuabevoProdCatCodes = QuabevoInfo.QuabevoMatchQuabevoProdCatCodeRequestInfo.New(LoginStoring.LoginName, info.Keyword, LoginStoring.MemberId, LoginStoring.UserId).Request<IList<long>>() ?? new List<long>();
                _prodCats.Add(info.Keyword, matchQuabevoProdCatCodes);
            }

            if (matchQuabevoProdCatCodes.Count <= 0)
            {
                return;
            }

            // The first matched code that yields display text is taken. Codes rejected by
            // ConvertQuabevoCoreCategoryTypeCnText are skipped, and if none qualify the row's
            // category stays unchanged.
            foreach (var t in matchQuabevoProdCatCodes)
            {
                var catCodeText = this.ConvertQuabevoCoreCategoryTypeCnText(t);
                if (!string.IsNullOrEmpty(catCodeText))
                {
                    info.CatCnFullText = catCodeText;
                    info.CatCode = t.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// 根据类目代码获取类目全路径
        /// </summary>
        /// <param name="catCode"></param>
        /// <returns></returns>
        private string ConvertQuabevoCoreCategoryTypeCnText(long catCode)
        {
            // The service is resolved only when first needed, then reused.
            if (_categoryCnService == null)
            {
                _categoryCnService = ClassFactory.GetInstance<ICoreCategoryCnService>();
            }

            if (!_categoryCnService.CoreCategoryCnLevelCodeTextBuilderPair.ContainsKey(catCode))
            {
                return string.Empty;
            }
            var cat = _categoryCnService.CoreCategoryCnLevelCodeTextBuilderPair[catCode].Second;
            // Level-1 categories and level-2 categories with children give empty text, so only
            // level-2 leaves or deeper levels are accepted as a subscription category. The text
            // returned is the First value of the pair stored for the code.
            if (cat.CAT_LEVEL == 1)
            {
                return string.Empty;
            }
            if (cat.CAT_LEVEL == 2 && cat.Children != null && cat.Children.Any())
            {
                return string.Empty;
            }
            return _categoryCnService.CoreCategoryCnLevelCodeTextBuilderPair[catCode].First;
        }

        public void OpenCoreCategorySelectionControlView(SuppSubscriptionInfo info)
        {
            // The picker needs a keyword to search with, so rows without one do nothing.
            if (string.IsNullOrEmpty(info.Keyword))
            {
                return;
            }
            IList<long> matchQuabevoProdCatCodes;
            if (!_prodCats.ContainsKey(info.Keyword))
            {
                matchQuabevoProdCatCodes = QuabevoInfo.QuabevoMatchQuabevoProdCatCodeRequestInfo.New(LoginStoring.LoginName, info.Keyword, LoginStoring.MemberId, LoginStoring.UserId).Request<IList<long>>() ?? new List<long>();
                _prodCats.Add(info.Keyword, matchQuabevoProdCatCodes);
            }
            var viewModel = ClassFactory.GetInstance<ICoreCategorySelectionControlViewModel>();
            // The picker receives the keyword, the current code (0 when unset) and the cached
            // candidate codes for that keyword.
            viewModel.InitCoreCategorySelectionsView(info.Keyword, long.Parse(info.CatCode ?? "0"), _prodCats[info.Keyword],
                (catCnfullName, catCode, _) =>
                {
                    if (catCnfullName != null)
                    {
                        info.CatCode = catCode.ToString();
                        info.CatCnFullText = catCnfullName;
                        // A manually chosen code is stored as a candidate only when matching had
                        // found none, so it is offered the next time that keyword is opened.
                        if (_prodCats[info.Keyword].Count == 0)
                        {
                            _prodCats[info.Keyword].Add(catCode);
                        }
                    }
                    // The child window is minimized whether or not a category was chosen.
                    _childView.WindowState = ChildViewState.Min;
                });

            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Small;
        }





        public DetailViewModelMode DetailViewModelMode
        {
            get;
            set;
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public object GetCurrentInfo()
        {
            return null;
        }

        public void Init(object info, Action<object> action)
        {
        }

        public void Save()
        {
        }

        public void Cancel()
        {
        }

        public void Modify()
        {
        }

        public void ShowSuccess(string msg)
        {
        }

        /// <summary>
        /// Interface property kept as a plain auto-property; nothing in this class reads it.
        /// </summary>
        public bool IsNotBackPrev
        {
            get;
            set;
        }

        public void RefreshPropInfos()
        {
        }
    }
}
