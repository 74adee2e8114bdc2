/*
 * Collects a custom report request, prefilled with the company's contact details, and posts it to
 * a remote service. Edits to the request raise CanSubmit change notifications so that submitting
 * re-checks its required fields. Submit sets Submitting, posts on a worker thread and returns to
 * the UI thread to clear Submitting. It then either shows success and closes or flags a network
 * error.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Login;
using Quabevo.Domain.Modules.QuabevoInfo;
using Quabevo.Domain.Modules.Login;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Report;
using Quabevo.Module.Home.Specific;
using Quabevo.Module.Interface.Infrastructure.Repositories;
using Quabevo.Module.Interface.Report.ViewModels;
using Quabevo.Module.Repository.Interface;
using Quabevo.Special.Theme.Views;
using GrapeCity.ActiveReports;
using GrapeCity.ActiveReports.SectionReportModel;
using Quabevo.Core.Container;

namespace Quabevo.Module.Report.ViewModels
{
    public class SendCustomReportViewModel : DetailViewModel<CustomReport>, ISendCustomReportViewModel
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();
            CurrentInfo = new CustomReport();
            this.DisplayName = "提交定制报表";
            // Only this instance is watched, so CanSubmit notifications follow edits only while
            // CurrentInfo stays this object.
            CurrentInfo.PropertyChanged += CurrentInfo_PropertyChanged;
            var ourInfoRes = IocApp.Get<IOurInfoRepository>().Query<OurInfo>();
            // SingleOrDefault throws if more than one row exists; with no row the contact fields
            // stay empty.
            var ourInfo = ourInfoRes.SingleOrDefault();
            if (ourInfo != null)
            {
                CurrentInfo.Contactname = ourInfo.OurContacterName;
                CurrentInfo.ContactAreacode = ourInfo.OurTelCountryNo;
                CurrentInfo.ContactTelephone = ourInfo.OurTelNo;
                CurrentInfo.ContactMobilephone = ourInfo.OurMobie;
                CurrentInfo.CompanyName = ourInfo.OurName;
                CurrentInfo.CompanyEmail = ourInfo.OurEmail;
            }
        }
        void CurrentInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange("CanSubmit");
        }

        [Quabevo.Module.Home.Specific.LoginAuthorAttribute]
        public void Submit()
        {
            Submitting = true;
            var infoToReport = QuabevoCustomReport.Convert(_currentInfo);
            // MemberId is attached only when a login record exists; otherwise the request goes out
            // without it.
            var loginInfo = IocApp.Get<IOurInfoRepository>().Query<LoginInfo>().SingleOrDefault();
            if (loginInfo != null)
                infoToReport.MemberId = loginInfo.MemberId;
            WpfTask.ThreadStart(() =>
            {
                var msg = SOAHelper.PostQuabevoCustomReportInfo<QuabevoCustomReport>(infoToReport);
                UIThread.Invoke(() =>
                {
                    Submitting = false;
                    // The reply's text must parse to 1 for success. Any other number, or a reply
                    // that fails to parse and so becomes 0, takes the network-error branch.
                    int res;
                    try
                    {
                        res = int.Parse(msg.ToString());
                    }
                    catch
                    {
                        res = 0;
                    }
                    switch (res)
                    {
                        case 1:
                            MessageDialogView.ShowSuccess(SelfView, "提交成功！\r\n我们将尽快与您联系。诚邀您加入用户QQ交流群（群号：10000001）。", null);
                            TryClose();
                            break;
                        default:
                            LoginStoring.SetNetWorkError();
                            break;
                    }
                });
            });
            
        }

        public bool CanSubmit
        {
            get
            {
                // Contact name, company name and content are all required, plus at least one
                // phone: name, company, content and only a mobile number gives true.
                if (!string.IsNullOrEmpty(CurrentInfo.Contactname) &&
                    (!string.IsNullOrEmpty(CurrentInfo.ContactTelephone) || !string.IsNullOrEmpty(CurrentInfo.ContactMobilephone)) &&
                    !string.IsNullOrEmpty(CurrentInfo.CompanyName) &&
                    !string.IsNullOrEmpty(CurrentInfo.Content))
                    return true;
                return false;
            }
        }

        private bool _submitting;

        /// <summary>
        /// Set true before posting and false on the UI thread once the reply arrives, whatever its
        /// result.
        /// </summary>
        public bool Submitting
        {
            get
            {
                return _submitting;
            }
            set
            {
                _submitting = value;
                NotifyOfPropertyChange("Submitting");
            }
        }
    }
}
