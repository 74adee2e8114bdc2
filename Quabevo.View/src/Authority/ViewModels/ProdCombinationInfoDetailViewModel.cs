/*
 * Edits one product combination: a main product plus the part rows held in
 * CurrentInfo.UIProdInfos. The load methods fetch the record and turn its header fields into a
 * ProdInfo placed in MainProds, whose first entry the rest of the class reads as the main product;
 * an empty ProdInfo stands for "none chosen". OnBeforeValidate stores its verdict in
 * _isValidatePassed, which OnAfterValidate returns and Save checks first, so validation must run
 * before Save. Save copies the main product back into the header fields and sends either SaveNew
 * or SaveEdit. The selection child views and RemoveMainProdInfos change the main product by
 * replacing the contents of MainProds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.Data.Entity.ProductInfo;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Bill.Base.Authority;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Authority;

namespace Quabevo.View.Authority.ViewModels
{
    public class ProdCombinationInfoDetailViewModel : BillDetailViewModel<ProdCombinationInfo, ProdInfoOfCombination>,
        IProdCombinationInfoDetailViewModel
    {
        /// <summary>
        /// A collection rather than a single property, so the main product can be bound like a list
        /// row; MainProds.First() is read as the main product.
        /// </summary>
        private ObservableCollection<ProdInfo> _mainProds = new ObservableCollection<ProdInfo>();
        /// <summary>
        /// Main product number as it was loaded in modify mode; SaveEdit receives it alongside the
        /// edited CurrentInfo, so the request carries both the loaded number and the current one.
        /// </summary>
        private string _oldMainProdNoStrForModify;
        /// <summary>
        /// Starts false, so Save returns early until OnBeforeValidate has run and every check has
        /// passed.
        /// </summary>
        private bool _isValidatePassed;

        public override string DisplayName { get { return GetLanguageValue("VipProdCombinationDetail"); } }

        public ObservableCollection<ProdInfo> MainProds
        {
            get { return _mainProds; }
            set { _mainProds = value; NotifyOfPropertyChange(() => MainProds); }
        }

        public override void LoadNewInfo()
        {
            base.LoadNewInfo();

            // With no source record, start from an empty combination; the blank ProdInfo keeps
            // MainProds.First() valid for validation and Save.
            if (AnotherInfo == null)
            {
                MainProds.Add(new ProdInfo());

                CurrentInfo = ProdCombinationInfo.New();
                AddDefalutCountProd();
            }
            else if (AnotherInfo is ProdCombinationInfo)
            {
                // Given an existing combination, its full record is fetched by ProdNo and becomes
                // the starting data for the new entry.
                this.QuabevoRequest(() => QuabevoProdCombinationRequestInfo.GetDetail((AnotherInfo as ProdCombinationInfo).ProdNo), (x) =>
                {
                    x.SaftyInvoke<QuabevoProdCombinationInfoDetailResponse>(quabevoResponse =>
                    {
                        CurrentInfo = quabevoResponse.Info;
                        // The main product is shown as a ProdInfo built from CurrentInfo's header
                        // fields; ToCurrentInfo copies them back on save.
                        var mainProd = ToMainProd();
                        MainProds.Add(mainProd);

                        // CurrentInfo is replaced inside an async callback, so bindings are told
                        // explicitly that it changed.
                        NotifyCurrentChanged();
                    });
                });
            }
        }

        public override void LoadModifyInfo()
        {
            base.LoadModifyInfo();

            // Without a current record there is no ProdNo to request.
            if (CurrentInfo == null)
            {
                return;
            }

            this.QuabevoRequest(() => QuabevoProdCombinationRequestInfo.GetDetail(CurrentInfo.ProdNo), (x) =>
            {
                x.SaftyInvoke<QuabevoProdCombinationInfoDetailResponse>(quabevoResponse =>
                {
                    CurrentInfo = quabevoResponse.Info;
                    var mainProd = ToMainProd();
                    // Captured before the user can change the main product, so SaveEdit still gets
                    // the number as loaded.
                    _oldMainProdNoStrForModify = mainProd.UsingProdNo;
                    MainProds.Add(mainProd);

                    NotifyCurrentChanged();
                });
            });
        }

        protected override void OnBeforeValidate()
        {
            // Reset on each run; each failing check below clears it and returns, so only the first
            // failing message is shown.
            _isValidatePassed = true;
            bool isMainProdNoNull = string.IsNullOrWhiteSpace(MainProds.First().UsingProdNo);
            // True when every part row is blank, and also when there are no part rows, since All
            // on an empty sequence returns true.
            bool isProdNoNull = CurrentInfo.UIProdInfos.All(r => string.IsNullOrWhiteSpace(r.UsingProdNo));

            if (isMainProdNoNull)
            {
                // When both the main product and all parts are blank, one combined message is
                // shown instead of two separate ones.
                if (isProdNoNull)
                {
                    MessageDialogEx.ShowWarning(SelfView, "SelectCombinationAndPartMsg", MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                    _isValidatePassed = false;
                    return;
                }
            }

            if (isMainProdNoNull)
            {
                MessageDialogEx.ShowWarning(SelfView, "SelectCombinationMsg", MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                _isValidatePassed = false;
                return;
            }

            if (isProdNoNull)
            {
                MessageDialogEx.ShowWarning(SelfView, "SelectPartMsg", MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                _isValidatePassed = false;
                return;
            }

            // The main product may not also be one of its own parts: main P1 with parts P1 and P2
            // gives ReSelectMsg.
            if (CurrentInfo.UIProdInfos.Any(r => r.UsingProdNo == MainProds.First().UsingProdNo))
            {
                MessageDialogEx.ShowWarning(SelfView, "ReSelectMsg", MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                _isValidatePassed = false;
                return;
            }

            // Only rows marked IsInputted are counted; two such rows both holding P2 form a group
            // of 2 and give PartRepeatReSelectMsg.
            if (CurrentInfo.UIProdInfos.Where(r => r.IsInputted).GroupBy(r => r.UsingProdNo).Any(r => r.Count() > 1))
            {
                MessageDialogEx.ShowWarning(SelfView, "PartRepeatReSelectMsg", MessageBoxButton.OK, "确定", "取消", "DefaultMessageDialogExStyle");
                _isValidatePassed = false;
                return;
            }
        }

        protected override bool OnAfterValidate(RoutedEventArgs e)
        {
            // Hands the result of the checks in OnBeforeValidate back to the base validation flow.
            return _isValidatePassed;
        }

        public override void Save()
        {
            if (!_isValidatePassed)
            {
                return;
            }

            base.Save();

            var mainProd = MainProds.First();
            // The header fields must hold the chosen main product before the request serializes
            // CurrentInfo.
            ToCurrentInfo(mainProd);

            this.QuabevoRequest(() =>
            {
                if (DetailViewModelMode == DetailViewModelMode.New)
                {
                    return QuabevoProdCombinationRequestInfo.SaveNew(CurrentInfo);
                }
                else if (DetailViewModelMode == DetailViewModelMode.Modify)
                {
                    return QuabevoProdCombinationRequestInfo.SaveEdit(_oldMainProdNoStrForModify, CurrentInfo);
                }

                // Modes other than New and Modify produce no request.
                return null;
            }, (x) =>
            {
                // Both success flags are set only in the success callback; failures use the
                // StaySelf error type instead of closing.
                _savedSuccess = true;
                CurrentInfo.IsSaveSuccess = true;

                TryClose();
            }, ScreenViewModelExtension.RequestErrorType.StaySelf);
        }

        [Authority(Module = ModuleAuthority.ProductBase)]
        public virtual void OpenProductSingleSelectionChildView()
        {
            var productSelectionViewListManagerViewModel = ClassFactory.GetInstance<IProductSingleSelectionListManagerViewModel>();

            productSelectionViewListManagerViewModel.FilterCombinationOuter = "none";
            productSelectionViewListManagerViewModel.IsShowOperation = false;
            // Each page of results marks the product already chosen as main, so the picker shows
            // it as selected.
            productSelectionViewListManagerViewModel.PageChanged = infos =>
            {
                foreach (ProdInfo info in infos)
                {
                    if (MainProds.Any(x => x.UsingProdNo == info.UsingProdNo))
                    {
                        info.IsSelected = true;
                    }
                }
            };

            // Selecting a product replaces the main product; deselecting the current one puts back
            // the blank placeholder so MainProds.First() still works.
            productSelectionViewListManagerViewModel.SelectedAction = (prodinfo, _) =>
            {
                if (prodinfo.IsSelected)
                {
                    MainProds.Clear();
                    MainProds.Add(prodinfo);
                }
                else
                {
                    var item = MainProds.FirstOrDefault(c => c.UsingProdNo == prodinfo.UsingProdNo);
                    if (item != null)
                    {
                        MainProds.RemoveByCode(item);
                        MainProds.Add(new ProdInfo());
                    }
                }
            };

            // Seeds the picker's selection with the current main product numbers; the placeholder
            // contributes a blank number.
            productSelectionViewListManagerViewModel.InitDefaultSelectStates(MainProds == null ? new List<string>() : MainProds.Select(c => c.UsingProdNo).ToList());

            this.ContainerViewModel.ActivateItem2(productSelectionViewListManagerViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        [Authority(Module = ModuleAuthority.ProductBase)]
        public virtual void OpenProductMultiSelectionChildView()
        {
            // A null result means no picker was created, so nothing is activated.
            var productSelectionViewListManagerViewModel = InitProductSelectionChildView<IProductMultiSelectionListManagerViewModel>(null, "none|sub");
            if (productSelectionViewListManagerViewModel == null)
            {
                return;
            }
            productSelectionViewListManagerViewModel.IsShowOperation = false;

            this.ContainerViewModel.ActivateItem2(productSelectionViewListManagerViewModel);
            ContainerViewModel.OpenSelectionContentControl();
        }

        /// <summary>
        /// Clears the main product but keeps the blank placeholder that validation and Save read
        /// through First().
        /// </summary>
        public void RemoveMainProdInfos()
        {
            MainProds.Clear();
            MainProds.Add(new ProdInfo());
        }

        protected override void SumAggregateAmount()
        {
        }

        /// <summary>
        /// Counterpart of ToMainProd: UsingProdNo maps to ProdNo, and the other fields copy across
        /// by name.
        /// </summary>
        private void ToCurrentInfo(ProdInfo mainProd)
        {
            CurrentInfo.ProdNo = mainProd.UsingProdNo;
            CurrentInfo.ProdCustomNo = mainProd.ProdCustomNo;
            CurrentInfo.ProdName = mainProd.ProdName;
            CurrentInfo.DescItem = mainProd.DescItem;
            CurrentInfo.Unit = mainProd.Unit;
        }

        private ProdInfo ToMainProd()
        {
            return new ProdInfo()
            {
                UsingProdNo = CurrentInfo.ProdNo,
                ProdCustomNo = CurrentInfo.ProdCustomNo,
                ProdName = CurrentInfo.ProdName,
                DescItem = CurrentInfo.DescItem,
                Unit = CurrentInfo.Unit,
            };
        }
    }
}
