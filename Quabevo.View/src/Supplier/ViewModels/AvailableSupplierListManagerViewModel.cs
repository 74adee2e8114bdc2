/*
 * Keeps the list of suppliers that can supply one product and lets the user add or remove them.
 * GetAvailableSuppliers stores the product and a parent refresh callback, then
 * RefreshCollectionView fetches the server list and binds it. A background task then builds extra
 * on-mic supplier entries from a name-based query and appends them on the UI thread. AddNew opens
 * a multi-select supplier picker whose callbacks call AddRelations, RemoveRelation or batch add
 * and delete requests; each success handler reloads the list and then runs the stored callback.
 * GetAvailableSuppliers has to run first, because the other methods read CurrentProdInfo and the
 * callback.
 */
namespace Quabevo.View.Supplier.ViewModels
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using Quabevo.Core.ViewModelComponent;
    using Quabevo.Core.ViewModelComponent.Interfaces;
    using Quabevo.Data.Entity;
    using Quabevo.View.Interface;
    using Quabevo.View.Interface.Supplier;
    using System.Collections.Generic;
    using Quabevo.Shell.Interface.ViewModels;
    using Quabevo.Core.Common.SOACaller;
    using Quabevo.Data.Entity.QuabevoInfo;
    using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
    using Quabevo.Core.Infrastructure.Extensions;
    using Quabevo.Core.Container;
    using Quabevo.Core.WPF.Common.Threads;
    using System.Collections.ObjectModel;
    using Quabevo.Module.Bill.Base.Authority;
    using Quabevo.View.Interface.SupplierResource;
    using QuabevoRequestInfo = Quabevo.Data.Entity.QuabevoRequestInfo;

    /// <summary>
    /// 可供应此货的供应商视图理器ViewModel
    /// </summary>
    internal class AvailableSupplierListManagerViewModel : ListManagerViewModel<SupplierInfo>, IAvailableSupplierListManagerViewModel
    {
        /// <summary>
        /// Product whose suppliers are shown; GetAvailableSuppliers sets it through CurrentProdInfo
        /// so bindings are notified.
        /// </summary>
        private ProdInfo _currentProdInfo;
        /// <summary>
        /// Callback from the parent list, stored by GetAvailableSuppliers and run after each
        /// completed add or delete request.
        /// </summary>
        private Action _refreshAction;

        public AvailableSupplierListManagerViewModel()
        {
        }

        public override IContainerManagerViewModel ContainerViewModel
        {
            get
            {
                // Resolved from the class factory on every read rather than cached, so AddNew uses
                // whatever instance the factory returns at that moment.
                return ClassFactory.GetInstance<IContainerProductManagerViewModel>();
            }
        }

        public ProdInfo CurrentProdInfo
        {
            get { return this._currentProdInfo; }
            set 
            { 
                this._currentProdInfo = value;
                NotifyOfPropertyChange(() => this.CurrentProdInfo);
            }
        }

        /// <summary>
        /// 根据联系名称获取供应商信息的执行体
        /// </summary>
        public Func<IList<SupplierInfo>> LoadSuppliersOnMicAction { get; set; }

        /// <summary>
        /// 用于重新刷新控件数据的的执行体。
        /// </summary>
        public Action ReloadChildView { get; set; }

        /// <summary>
        /// 加载指定对象的可供应供应商
        /// </summary>
        /// <param name="prodInfo"></param>
        /// <param name="refreshAction"></param>
        public void GetAvailableSuppliers(ProdInfo prodInfo, Action refreshAction)
        {
            // The product and callback are stored before the refresh, because the refresh reads
            // CurrentProdInfo and later add or delete handlers invoke the callback.
            this.CurrentProdInfo = prodInfo;
            this._refreshAction = refreshAction;
            this.RefreshCollectionView();
        }

        /// <summary>
        /// 刷新列表框内容项的状态
        /// </summary>
        private void RefreshCollectionView()
        {
            // Without a product there is nothing to query, so the current list is left unchanged.
            if (CurrentProdInfo == null) return;

            // Created fresh on each refresh and filled by the background task below, so entries
            // from an earlier refresh are not carried over.
            List<SupplierInfo> infosOnMic = new List<SupplierInfo>();
            //此货全部供应商
            this.QuabevoRequest(() =>
            {
                // Queries by UsingProdNo; the on-mic query below matches by ProdName instead.
                return QuabevoRequestInfo.QuabevoProductRequestInfo.GetAvailableSupplier(CurrentProdInfo.UsingProdNo);
            }, x =>
            {
                x.SaftyInvoke<QuabevoProductAvailableSupplierResponse>(ar =>
                {
                    // A null Infos becomes an empty collection, so the view is still rebuilt and
                    // stale rows disappear. The collection is kept in serverInfos so that on-mic
                    // entries can later be added to the same instance passed to
                    // InitInfoCollectionView.
                    var serverInfos = new ObservableCollection<SupplierInfo>(ar.Infos == null ? new List<SupplierInfo>() : ar.Infos);
                    InitInfoCollectionView(serverInfos);
                    NotifyOfPropertyChange(() => this.InfoCollectionView);
                    // A non-null LoadSuppliersOnMicAction only switches the lookup below on; the
                    // lookup itself does not call the delegate.
                    if (LoadSuppliersOnMicAction != null)
                    {
                        // Runs as a separate task so the name-based request does not hold up the
                        // server list, which is already bound.
                        WpfTask.FactoryStartNew(() =>
                        {
                            try
                            {
                                var retInfo = QuabevoAvailableSupplierRequestInfo.New(CurrentProdInfo.ProdName).Request<QuabevoSupplierResult>();
                                retInfo.Infos.Foreach(s => 
                                {
                                    // Null entries in the result are skipped.
                                    if (s == null) return;
                                    // Each result becomes a new SupplierInfo flagged IsOnMic;
                                    // SupplierNo is not set on these entries, while the add and
                                    // remove code matches rows by SupplierNo.
                                    var newinfo = new SupplierInfo(){IsOnMic = true, UserName = s.UserName, SupplierName = s.SupplierName, ContacterName = s.SupplierContacterName, ContacterTelNo = s.SupplierContacterPhone };
                                    infosOnMic.Add(newinfo);
                                });
                                // When nothing came back, the UI is not touched and
                                // ReloadChildView is not called.
                                if (infosOnMic.Count > 0)
                                {
                                    UIThread.BeginInvoke(() =>
                                    {
                                        // The bound collection is changed only inside the
                                        // UI-thread callback, since WPF bindings expect changes
                                        // from the dispatcher thread.
                                        infosOnMic.Foreach(info => serverInfos.Add(info));
                                        
                                        NotifyOfPropertyChange(() => this.InfoCollectionView);
                                        if (this.ReloadChildView != null)
                                        {
                                            // Called only after on-mic entries were appended, so
                                            // the host reloads its child view with the merged
                                            // list.
                                            this.ReloadChildView();
                                        }
                                    });
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        });
                       
                    }
                });
            });

            
        }

        /// <summary>
        /// 添加选中供应商（对应选择多个）
        /// </summary>
        /// <param name="supplierInfo"></param>
        private void AddRelations(SupplierInfo supplierInfo)
        {
            // Sends a request that links one supplier to the current product by UsingProdNo and
            // SupplierNo.
            this.QuabevoRequest(() =>
            {
                return QuabevoRequestInfo.QuabevoProductRequestInfo.AddAvailableSupplier(
                    new List<string>() {CurrentProdInfo.UsingProdNo},
                    new List<string>() {supplierInfo.SupplierNo});
            }, x =>
            {
                // Reloads from the server rather than inserting locally, so the list shows the
                // server's result plus the on-mic merge.
                RefreshCollectionView();
                //父列表里的供应商计数重新计算
                this._refreshAction.Invoke();
            });
        }

        /// <summary>
        /// 移除选中项供应商
        /// </summary>
        /// <param name="supplierInfo"></param>
        [Authority(Module = ModuleAuthority.Supplier)]
        public void RemoveRelation(SupplierInfo supplierInfo)
        {
            // Cleared before the request is sent, so it stays cleared whatever the server answers.
            supplierInfo.IsBillSelected = false;
            this.QuabevoRequest(() =>
            {
                // Deletes by SupplierNo for the current UsingProdNo; AddNew's single-item handler
                // also ends up here when a picker row is unchecked.
                return QuabevoRequestInfo.QuabevoProductRequestInfo.DeleteAvailableSupplier(
                    new List<string>() {CurrentProdInfo.UsingProdNo},
                    new List<string>() {supplierInfo.SupplierNo});
            }, x =>
            {
                RefreshCollectionView();
                //父列表里的供应商计数重新计算
                this._refreshAction.Invoke();
            });
        }

       
        /// <summary>
        /// 批量添加或移除供应商
        /// </summary>
        [Authority(Module = ModuleAuthority.Supplier)]
        public void AddNew()
        {
            // The picker is driven entirely by the callbacks assigned below, and they are all set
            // before it is activated and shown at the end of this method.
            var supplierSel = ClassFactory.GetInstance<ISupplierMultiSelectionListManagerViewModel>();

            /* 设置选择状态 */
            supplierSel.PageChanged = infos =>
            {
                // Snapshot of the current list. A picker row is pre-checked when its SupplierNo is
                // already in it: if the list holds S1 and S2 and the page shows S2 and S3, only S2
                // is checked.
                var curInfos = InfoCollectionView.SourceCollection.Cast<SupplierInfo>().ToList();
                foreach (var info in infos)
                {
                    if (curInfos.Any(x => x.SupplierNo == info.SupplierNo))
                    {
                        info.IsSelected = true;
                    }
                }

                // True only when every row on the page ended up checked; an empty page gives true,
                // as All does on an empty sequence.
                this.IsAllSelected = infos.All(x => x.IsSelected);
            };

            //处理单个操作
            supplierSel.SelectedAction = (info, checkedInfos) =>
                {
                    if (info == null) return;
                    var existedInfo = this.InfoCollectionView.SourceCollection.Cast<SupplierInfo>().ToList();
                    // A row that is checked and not yet in the list is added; anything else,
                    // whether unchecked or checked but already present, goes to RemoveRelation.
                    if (info.IsSelected && existedInfo.All(x => x.SupplierNo != info.SupplierNo))
                    {
                        AddRelations(info);
                    }
                    else
                    {
                        RemoveRelation(info);
                    }
                };

            //处理多个操作
            supplierSel.AllSelectedAction = (selectedInfos, isAdd) =>
                {
                    // A null or empty batch returns here, so no request is sent.
                    if (selectedInfos == null || !selectedInfos.Any()) return;
                    var infos = selectedInfos;
                    if (isAdd)
                    {
                        var canAvailable = false;
                        this.QuabevoRequest(() =>
                        {

                            var existedInfo = this.InfoCollectionView.SourceCollection.Cast<SupplierInfo>().ToList();
                            QuabevoResponseInfoBase retInfo = null;
                            var selectedNos = new List<string>();
                            foreach (var info in infos)
                            {
                                // Only suppliers not already in the list are sent: selecting S1
                                // and S2 while S1 is present sends just S2.
                                if (existedInfo.All(x => x.SupplierNo != info.SupplierNo))
                                {
                                    selectedNos.Add(info.SupplierNo);
                                    canAvailable = true;
                                }
                            }
                            // One request adds every collected supplier number to the current
                            // product; selectedNos is empty when all the chosen suppliers were
                            // already present.
                            retInfo = QuabevoRequestInfo.QuabevoProductRequestInfo.AddAvailableSupplier(new List<string>() {CurrentProdInfo.UsingProdNo}, selectedNos);
                            return retInfo;
                        }, x =>
                        {
                            RefreshCollectionView();
                            //父列表里的供应商计数重新计算
                            this._refreshAction.Invoke();
                        });
                    }
                    else
                    {
                        // For removal, the picker's items are replaced by the matching objects
                        // from this.Infos, so later steps work on this list's own entries and
                        // picker rows with no match drop out.
                        var selectedNos = infos.Select(x => x.SupplierNo).ToList();
                        infos = this.Infos.Where(x => selectedNos.Contains(x.SupplierNo)).ToList();

                        var canAvailable = false;
                        this.QuabevoRequest(() =>
                        {
                            var existedInfo = this.InfoCollectionView.SourceCollection.Cast<SupplierInfo>().ToList();
                            QuabevoResponseInfoBase retInfo = null;
                            var ss = new List<string>();
                            foreach (var info in infos)
                            {
                                // Only suppliers that are still in the source collection go into
                                // the delete list.
                                if (existedInfo.Any(x => x.SupplierNo == info.SupplierNo))
                                {
                                    ss.Add(info.SupplierNo);
                                    canAvailable = true;
                                }
                            }
                            // One request deletes all the collected supplier numbers for the
                            // current product.
                            retInfo = QuabevoRequestInfo.QuabevoProductRequestInfo.DeleteAvailableSupplier(new List<string>() { CurrentProdInfo.UsingProdNo }, ss);
                            return retInfo;
                        }, x =>
                        {
                            RefreshCollectionView();
                            //父列表里的供应商计数重新计算
                            this._refreshAction.Invoke();
                        });
                    }


                };

            //初始化设置选择状态
            supplierSel.InitDefaultSelectStates(this.Infos.Select(r => r.SupplierNo).ToList());
            // The picker is activated in the product container and then the selection control is
            // opened; its pre-checked states come from the SupplierNo values in this.Infos.
            this.ContainerViewModel.ActivateItem(supplierSel);
            //显示供应商查看器容器
            this.ContainerViewModel.OpenSelectionContentControl();

        }
        /// <summary>
        /// 供应商资料查看器
        /// </summary>
        public void OpenSupplierResource()
        {
            // The current supplier is read once here and captured by the loaded callback below.
            SupplierInfo curSupplier = GetCurrentInfo();
            var containSupplier = Core.Container.ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>();
            var supplierResource = Core.Container.ClassFactory.GetInstance<IWebInteractionView>();
            // The mark switch and the navigation run when the web view invokes its loaded action,
            // not during this call.
            supplierResource.SetLoadedAction(() =>
            {
                containSupplier.SelectMarkName = "AllManager";//切换到图片保存列表
                string userName = curSupplier.UserName;
                //资料查看器加载URL，参数userName=用户名，backFlag=1，加载完成对应的BoxBorder选中
                string url = string.Format("{0}/showroom/abizclient/company.do?userName={1}&backFlag=1", QuabevoWebApiUrl.TradeVOHostSite ,userName);
                // The query string carries the captured supplier's UserName.
                supplierResource.webBrowser.Navigate(url);
            });
            containSupplier.ActivateItem(supplierResource);
            // The web view sits inside the supplier resource container, and that container is what
            // the shell shows.
            Core.Container.ClassFactory.GetInstance<Shell.Interface.ViewModels.IShellViewModel>().ShowScreenInMe(containSupplier);
        }
    }
}
