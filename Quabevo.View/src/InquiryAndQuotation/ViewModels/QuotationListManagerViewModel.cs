using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.ViewModelComponent;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Data.Entity.InquiryAndQuotation;
using Quabevo.Data.Entity.QuabevoRequestInfo;
using Quabevo.View.Interface.InquiryAndQuotation;

namespace Quabevo.View.InquiryAndQuotation.ViewModels
{
    /// <summary>
    /// 报价列表
    /// The quotations the platform holds for one inquiry, newest first. The list is fetched again
    /// when the inquiry is set and then every download interval.
    /// </summary>
    internal class QuotationListManagerViewModel : ListManagerViewModel<QuotationInfo>, IQuotationListManagerViewModel
    {
        private InquiryInfo _superiorInfo;
        private Timer _timer;

        public QuotationListManagerViewModel()
        {
            DisplayName = "报价列表";
        }

        /// <summary>
        /// Compares the selected quotations (or the current one) in the quotation detail screen.
        /// </summary>
        public override void Read()
        {
            IList<QuotationInfo> infos = GetCurrentInfos();
            if (infos.Count == 0)
            {
                var current = GetCurrentInfo();
                if (current == null)
                {
                    return;
                }
                infos = new List<QuotationInfo> { current };
            }
            ViewManager.ShowDetail<IQuotationDetailViewModel>(DetailViewModelMode.New, infos);
        }

        /// <summary>
        /// Shows the quotations of the given inquiry.
        /// </summary>
        public void SetSuperiorInfo(InquiryInfo info)
        {
            _superiorInfo = info;
            LoadQuotations();
        }

        /// <summary>
        /// Fetches the quotations again every m minutes, starting now.
        /// </summary>
        public void ResetDownloadInterval(double m)
        {
            var period = TimeSpan.FromMinutes(m);
            if (_timer == null)
            {
                _timer = new Timer(x => LoadQuotations(), null, TimeSpan.Zero, period);
            }
            else
            {
                _timer.Change(TimeSpan.Zero, period);
            }
        }

        private void LoadQuotations()
        {
            if (_superiorInfo == null || _superiorInfo.InquiryId == 0)
            {
                return;
            }
            var inquiryId = _superiorInfo.InquiryId;
            var response = QuabevoQuotationRequestInfo.GetList(inquiryId);
            if (response == null || response.ErrMsg.IsNotNullOrEmpty() || response.Infos == null)
            {
                return;
            }
            var infos = response.Infos.Select(QuotationInfo.Copy).ToObservableCollection();
            // A list row does not name its inquiry; the quotation comparison finds it by this id.
            infos.Foreach(x => x.SuperiorInquiryId = inquiryId);
            // The list is fetched off the UI thread by the timer, so the view is built on the UI thread.
            UIThread.Invoke(() =>
            {
                _superiorInfo.SubordinateInfos = infos;
                InitInfoCollectionView(infos, "QuoteDate", ListSortDirection.Descending);
            });
        }
    }
}
