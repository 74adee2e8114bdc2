/*
 * Shows one inquiry read-only and fills its view state from the inquiry service's mirror call.
 * LoadRelativeEntity fetches the mirror, sets or clears a shared network-error flag, and turns the
 * mirror's string flags into InviteFlag and ConnectionFlag. It then pairs supplier names with mail
 * addresses and fills each product's category text before assigning CurrentInfo. BackListManager
 * and OpenQuotations move between this screen, the inquiry list and the quotation list.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent.Interfaces;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Data.Service.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.InquiryAndQuotation;
using Caliburn.Micro;
using Quabevo.Data.Service.Interface.InquiryAndQuotation;

namespace Quabevo.View.InquiryAndQuotation.ViewModels
{
    internal class ReadInquiryDetailViewModel
        : InquiryDetailViewModel, IReadInquiryDetailViewModel
    {
        public ReadInquiryDetailViewModel(IInquiryInfoService inquiryInfoService)
            : base(inquiryInfoService)
        {
            DetailViewModelMode = DetailViewModelMode.ReadOnly;
        }

        public override void LoadReadOnlyInfo(object info)
        {
            // The list manager's collection view is copied in before the base load runs, so that
            // load already works against the shared inquiry list.
            InfoCollectionView = ClassFactory.GetInstance<IInquiryListManagerViewModel>().
                InfoCollectionView;

            base.LoadReadOnlyInfo(info);
        }

        protected override void OnViewLoaded(object view)
        {
            // CurrentInfo is assigned only at the end of a successful LoadRelativeEntity, so base
            // view handling waits until an inquiry is actually present.
            if (CurrentInfo == null)
            {
                return;
            }
            base.OnViewLoaded(view);
        }

        public override void LoadRelativeEntity(object obj, System.Action requestCompleted = null)
        {
            IsReadOnly = true;

            var info = _inquiryInfoService.GetMirror(obj as Data.Entity.InquiryAndQuotation.InquiryInfo,
                out var mirrorResult);

            // On any error message, only the network-error flag is set and the method returns,
            // leaving CurrentInfo and all other flags as they were; a success clears that flag
            // again.
            if (mirrorResult.ErrMsg.IsNotNullOrEmpty())
            {
                //显示网络错误
                ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError
                    = true;
                return;
            }
            else
            {
                ClassFactory.GetInstance<IContainerSupplierResourceManagerViewModel>().IsNetWorkError
                    = false;
            }

            // InviteFlag "0" gives 0. Any other number is refined by PublicInquiryFlag: "1" gives
            // 1 and "0" gives 2, so InviteFlag "3" with PublicInquiryFlag "0" gives 2. Other
            // values leave the previous InviteFlag unchanged, and an unparseable InviteFlag also
            // skips the change notification.
            if (int.TryParse(mirrorResult.InviteFlag, out var intValue))
            {
                if (intValue == 0)
                {
                    InviteFlag = 0;
                }
                else
                {
                    if (int.TryParse(mirrorResult.PublicInquiryFlag, out var intValue2))
                    {
                        if (intValue2 == 1)
                        {
                            InviteFlag = 1;
                        }
                        else if (intValue2 == 0)
                        {
                            InviteFlag = 2;
                        }
                    }
                }
                NotifyOfPropertyChange(() => InviteFlag);
            }

            // The check can see a value left from an earlier load when the flags above failed to
            // parse.
            if (InviteFlag != 0)
            {
                List<string> suppNames = null;
                if (!string.IsNullOrWhiteSpace(mirrorResult.SuppliersNameList))
                {
                    suppNames = mirrorResult.SuppliersNameList.Split(',').ToList();
                }

                List<string> suppMails = null;
                if (!string.IsNullOrWhiteSpace(mirrorResult.SuppliersEmailList))
                {
                    suppMails = mirrorResult.SuppliersEmailList.Split(',').ToList();
                }

                // Names and addresses are paired by position: "A,B" with "a@x,b@y" adds A with a@x
                // and B with b@y. Lists of unequal length add nothing. SupplierMails is appended
                // to and is not cleared here.
                if (suppNames != null && suppMails != null && (suppNames.Count == suppMails.Count))
                {
                    for (var i = 0; i < suppNames.Count; i++)
                    {
                        var item = new SupplierMail
                        {
                            SupplierName = suppNames[i],
                            SupplierMailAddress = suppMails[i]
                        };
                        SupplierMails.Add(item);
                    }
                }
            }
            {
                // ConnectionFlag keeps its old value when the mirror's contact flag is not a
                // number.
                if (int.TryParse(mirrorResult.ContactInfoFlag, out var intValue3))
                {
                    ConnectionFlag = intValue3;
                    NotifyOfPropertyChange(() => ConnectionFlag);
                }
            }
            //查看询盘详情-品类类型
            foreach (var spInfo in info.UIProdInfos)
            {
                spInfo.CatCnFullText =
                    ConvertQuabevoCoreCategoryTypeCnText(System.Convert.ToInt64(spInfo.QuabevoCategoryId));
            }

            // Assigned last, so the inquiry becomes current only after all flags and supplier
            // mails are set.
            CurrentInfo = info;
        }

        public override void BackListManager()
        {
            // A remembered previous screen takes priority. Otherwise this screen closes, and the
            // inquiry list is shown unless it is already the active item.
            var previousVm = ContainerViewModel.GetPrevioseModel();
            if (previousVm != null)
            {
                ViewManager.ShellViewModel.ShowScreenInMe(previousVm);
                return;
            }

            TryClose();

            if (ContainerViewModel.ActiveItem1 is IInquiryListManagerViewModel)
            {
                return;
            }

            var vm = ClassFactory.GetInstance<IInquiryListManagerViewModel>();
            ContainerViewModel.ShowScreenInMe(vm);
        }

        public void OpenQuotations()
        {
            var quotationListManagerViewModel = ClassFactory.GetInstance<IQuotationListManagerViewModel>();
            // The current inquiry is handed over before activation, so the quotation list opens
            // scoped to it.
            quotationListManagerViewModel.SetSuperiorInfo(CurrentInfo);
            ActivateItem(quotationListManagerViewModel);
            OpenChildView();
        }
    }
}
