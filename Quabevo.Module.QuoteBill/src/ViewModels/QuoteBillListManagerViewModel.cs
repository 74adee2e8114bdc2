/*
 * Lists quote bills, filters them, and on a timer downloads quotes that suppliers sent on the
 * online platform for the user's inquiries. ResetDownloadInterval starts or reschedules a Timer
 * whose callback runs DownLoadQuabevo on a thread-pool thread. That method reads the user's
 * platform inquiries and quotes, counts the stored quotes per inquiry into _dicBillNo, and calls
 * SOAHelper.DownloadQuotes. It turns each result into a saved QuoteBillInfo through
 * ConvertToQuoteBillInfo, which fetches attachments via SaveFileToTemp and SaveAttachment. UI work
 * such as list refreshes and the tray balloon is pushed through UIThread.Invoke. RefreshData
 * rebuilds the list, the inquiry filter source and the search choices that FilterItem reads.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Extensions;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Infrastructure.DomainEvents;
using Quabevo.Domain.Modules.QuabevoInfo;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Module.Bill.Base;
using Quabevo.Module.Home.Specific;
using Quabevo.Module.Interface.Home.ViewModels;
using Quabevo.Module.Interface.InquireBill.Repositories;
using Quabevo.Module.Interface.InquireBill.ViewModels;
using Quabevo.Module.Interface.QuoteBill.Repositories;
using Quabevo.Module.Interface.QuoteBill.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.Module.Repository.Interface;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Data;
using NHibernate.Criterion;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Quabevo.Domain.Modules.Suppliers;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Module.Interface.Product;
using Quabevo.Core.NH;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Module.QuoteBill.Specific;


namespace Quabevo.Module.QuoteBill.ViewModels
{
    public class QuoteBillListManagerViewModel : BillListManagerViewModel<QuoteBillInfo, IQuoteBillDetailViewModel>,
                                                 IQuoteBillListManagerViewModel
    {

        #region 采购网相关

        /// <summary>
        /// Created once by ResetDownloadInterval and later only rescheduled with Change. Its
        /// callback runs on a thread-pool thread, which is why DownLoadQuabevo sends every UI step
        /// through UIThread.Invoke.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Holds the results of the last download that returned any quotes. The notify balloon's
        /// DataContext is this view model, so this list can be reached from it.
        /// </summary>
        private IList<QuabevoQuoteBillInfoResult> _quabevoQuoteBillInfos;

        public IList<QuabevoQuoteBillInfoResult> QuabevoQuoteBillInfos
        {
            get { return _quabevoQuoteBillInfos; }
            set { _quabevoQuoteBillInfos = value; }
        }

        private IInquireBillRepository _inquireBillRepository;
        /// <summary>
        /// Maps an inquiry BillNo to the number of quotes already stored for it. It is rebuilt at
        /// the start of each download and incremented by ConvertToQuoteBillInfo once per new quote,
        /// so the numbering state is shared between the two methods.
        /// </summary>
        private Dictionary<string, long> _dicBillNo;
        /// <summary>
        /// Set for the length of one timer callback, so a tick that arrives while a download is
        /// still running returns at once instead of starting a second download.
        /// </summary>
        private bool _isDownloading;

        /// <summary>
        /// Called from the timer callback with the timer state, which is null here. Nothing happens
        /// unless a login has succeeded.
        /// </summary>
        public void DownLoadQuabevo(object obj)
        {
            if (!LoginStoring.IsLoginSuccess)
            {
                return;
            }

            _inquireBillRepository = IocApp.Get<IInquireBillRepository>();
            // Only inquiries with a non-zero platform id that belong to the logged-in user are
            // loaded. Their platform ids go to the service, and the same list is later used to
            // match results back to local inquiries.
            var inquireBillInfos =
                _repository.Query<InquireBillInfo>(x => x.QuabevoBillId != 0 && x.QuabevoUserId == LoginStoring.UserId).List();
            _dicBillNo = new Dictionary<string, long>();
            foreach (var inquireBillInfo in inquireBillInfos)
            {
                // The count comes from raw SQL on the quote table, keyed by the inquiry's bill
                // number. It seeds the running suffix used for new quote numbers, so quotes saved
                // earlier are never renumbered.
                var countOfQuote = _repository
                    .CreateSQLQuery("select count(*) from BILL_QUOTE where FK_INQUIRE_BILL_NO=:inquireBillNo")
                    .SetString("inquireBillNo", inquireBillInfo.BillNo)
                    .UniqueResult<long>();
                _dicBillNo[inquireBillInfo.BillNo] = countOfQuote;
            }

            // Quotes of this user that are already stored with a platform id. Their platform ids
            // are passed to the service together with the inquiry ids.
            var quoteBillInfos = _repository
                .QueryAll<QuoteBillInfo>(x => x.QuabevoBillId != 0 && x.QuabevoUserId == LoginStoring.UserId).List();
            var quabevoInquiryIds = inquireBillInfos.Select(x => x.QuabevoBillId).ToList();
            var quabevoQuotationIds = quoteBillInfos.Select(x => x.QuabevoBillId).ToList();
            var quabevoQuoteResult =
                SOAHelper.DownloadQuotes<QuabevoQuoteResult>(LoginStoring.LoginName,
                                                          quabevoInquiryIds, quabevoQuotationIds);
            var isReturn = false;
            // UpdateComStatus runs on the UI thread with the service result. If it returns true,
            // or if the login was lost while the call ran, isReturn is set and the method stops
            // before anything is saved.
            UIThread.Invoke(() =>
                                {
                                    if (!LoginStoring.IsLoginSuccess || LoginStoring.UpdateComStatus(this, quabevoQuoteResult))
                                        isReturn = true;
                                });
            // A null result, a null list or an empty list ends the download with nothing saved and
            // no notification.
            if (isReturn || quabevoQuoteResult == null ||
                quabevoQuoteResult.QuabevoQuoteBillInfoResults == null ||
                quabevoQuoteResult.QuabevoQuoteBillInfoResults.Count == 0)
            {
                return;
            }
         
            QuabevoQuoteBillInfos = quabevoQuoteResult.QuabevoQuoteBillInfoResults;
            // Each result is converted and saved one at a time. Conversion increments _dicBillNo,
            // so two quotes for the same inquiry in one batch get consecutive numbers, for example
            // "-04" and "-05".
            foreach (var quabevoQuoteBillInfoResult in QuabevoQuoteBillInfos)
            {
                //接收了采购网传过来的详询单ID
                var quoteBillInfo = ConvertToQuoteBillInfo(quabevoQuoteBillInfoResult, inquireBillInfos);
                _repository.Save(quoteBillInfo);
            }

            // InquiryId arrives as a string and is parsed to long to match QuabevoBillId. Distinct
            // makes sure an inquiry that received several quotes is fetched and refreshed only
            // once.
            var quabevoInquiryIdsOfResult = QuabevoQuoteBillInfos.Select(x => x.InquiryId).Distinct();
            foreach (var inquiryIdString in quabevoInquiryIdsOfResult)
            {
                var inquiryId = long.Parse(inquiryIdString);
                var inquireBillInfoOfDownload =
                    inquireBillInfos.FirstOrDefault(x => x.QuabevoBillId == inquiryId);
                // The inquiry is found among the loaded inquiries by its platform id, then fetched
                // and refreshed through the inquiry repository.
                var inquireBillInfoInRepository = _inquireBillRepository.Get<InquireBillInfo>(inquireBillInfoOfDownload);

                _inquireBillRepository.Refresh(inquireBillInfoInRepository);
                //推送给详询单管理界面，让这个界面刷新
            }
            if (QuabevoQuoteBillInfos.Count > 0)
            {
                TaskbarIcon tray = null;
                QuoteNotifyBalloon _quoteNotifyBalloon = null;
                // The tray lookup, the balloon construction, the reload of this list, the inquiry
                // list refresh and the message-center count all run on the UI thread. The balloon
                // is shown after Invoke returns, using the objects set inside it.
                UIThread.Invoke(() =>
                                    {
                                        tray =
                                            (Application.Current.MainWindow).
                                                FindVisualChild<TaskbarIcon>();
                                        _quoteNotifyBalloon = new QuoteNotifyBalloon();
                                        _quoteNotifyBalloon.DataContext = this;
    
                                        RefreshData();
                                        var inquireViewModel = IocApp.Get<IInquireBillListManagerViewModel>();
                                        if (inquireViewModel.InfoCollectionView != null)
                                        {
                                            inquireViewModel.InfoCollectionView.Refresh();
                                        }
                                        IocApp.Get<IHomeViewModel>().MessageCenterCount();
                                    });
                //报价气泡提示框
                tray.ShowCustomBalloon(_quoteNotifyBalloon, PopupAnimation.Slide, 10000);
            }
        }

        /// <summary>
        /// Builds a new quote by copying the inquiry that the platform result points to. It then
        /// overwrites the supplier fields with platform data, prices each product line, assigns the
        /// bill number and stores any attachments. The result's InquiryId must parse as a long and
        /// match an inquiry in inquireBills.
        /// </summary>
        private QuoteBillInfo ConvertToQuoteBillInfo(QuabevoQuoteBillInfoResult quabevoQuoteBillInfo, IList<InquireBillInfo> inquireBills)
        {
            var inquiryId = long.Parse(quabevoQuoteBillInfo.InquiryId);
            var inquireBillInfo =
                    inquireBills.FirstOrDefault(x => x.QuabevoBillId == inquiryId);
            var newQuoteBillInfo = QuoteBillInfo.Copy(inquireBillInfo, null);
            newQuoteBillInfo.QuabevoBillId = quabevoQuoteBillInfo.QuotationId;
            newQuoteBillInfo.SupplierName = quabevoQuoteBillInfo.ComName;
            newQuoteBillInfo.SupplierContacterName = quabevoQuoteBillInfo.UserName;
            // Gender is parsed to int and then to bool, so "0" gives false and any other number
            // gives true; for example "1" sets SupplierIsMr to true.
            newQuoteBillInfo.SupplierIsMr = Convert.ToBoolean(int.Parse(quabevoQuoteBillInfo.Gender));
            newQuoteBillInfo.SupplierEmail = quabevoQuoteBillInfo.Email;
            newQuoteBillInfo.QuoteDate = quabevoQuoteBillInfo.AddedTime;
            newQuoteBillInfo.SupplierTelCountryNo = quabevoQuoteBillInfo.TelCountryNo;
            newQuoteBillInfo.SupplierTelNo = quabevoQuoteBillInfo.ComTel;
            newQuoteBillInfo.SupplierMobie = quabevoQuoteBillInfo.Mobile;
            newQuoteBillInfo.QuabevoUserId = LoginStoring.UserId;
            newQuoteBillInfo.QuoteDesc = quabevoQuoteBillInfo.QuotationDesc;
            foreach (var quabevoProd in quabevoQuoteBillInfo.ProdInfos)
            {
                var prodInfoInInquireBill =
                    inquireBillInfo.ProdInfos.FirstOrDefault(
                        x => x.QuabevoProdId == quabevoProd.QuabevoProdId);
                // The platform identifies the product by QuabevoProdId. Its position in the
                // inquiry gives the matching line in the copied quote.
                var prodIndex = inquireBillInfo.ProdInfos.IndexOf(prodInfoInInquireBill);
                // The copy's ProdInfos must be in the same order as the inquiry's, because the
                // inquiry index is used to pick the copy's line.
                var prodInfo = newQuoteBillInfo.ProdInfos[prodIndex];
                prodInfo.UnitPrice = Convert.ToDecimal(quabevoProd.UnitPrice);
                // The line amount is quantity times unit price minus deduction, with a null
                // counting as 0. For example, quantity 5 at 12.50 with a deduction of 2 gives
                // 60.50, which is then added to AggregateAmount.
                prodInfo.Amount = decimal.Multiply((decimal)(prodInfo.Quantity ?? 0), (prodInfo.UnitPrice ?? 0)) - (prodInfo.DeductAmount ?? 0);
                newQuoteBillInfo.AggregateAmount += prodInfo.Amount;
            }
            // Price expiry and delivery days are taken from the product only when the quote has
            // exactly one product. With several products these fields keep whatever the copy
            // holds.
            if (quabevoQuoteBillInfo.ProdInfos.Count == 1)
            {
                newQuoteBillInfo.PriceExpiryDate = quabevoQuoteBillInfo.ProdInfos[0].EffectiveTime;
                newQuoteBillInfo.DeliveryDays = quabevoQuoteBillInfo.ProdInfos[0].ShipDate;

            }
            // The number is the inquiry number plus a two-digit running count of quotes for that
            // inquiry, seeded from the database count. For example, inquiry "XJ001" with 3 saved
            // quotes gets "XJ001-04" for the next one. The key must come from the inquiries loaded
            // in DownLoadQuabevo, or the dictionary lookup throws.
            newQuoteBillInfo.BillNo = string.Format("{0}-{1}", newQuoteBillInfo.SuperiorInfo.BillNo, (++_dicBillNo[newQuoteBillInfo.SuperiorInfo.BillNo]).ToString("D2"));
            // Attachment ids and names are comma-separated lists paired by position. If either
            // list is null, or the two lists have different counts, no attachment is stored.
            if (quabevoQuoteBillInfo.QuabevoAttIds != null && quabevoQuoteBillInfo.QuabevoAttNames != null)
            {
                var atts = quabevoQuoteBillInfo.QuabevoAttNames.Split(',');
                var quabevoAtts = quabevoQuoteBillInfo.QuabevoAttIds.Split(',');
                if (quabevoAtts.Count() == atts.Count())
                {
                    //首先是把附件保存到临时文件夹，更改附件的路径，然后保存到正式文件夹
                    for (int i = 0; i < quabevoAtts.Count(); i++)
                    {
                        // The name is kept as InfoName, and the type is the text from the last dot
                        // onward. For example "spec.pdf" gives ".pdf", while "readme" gives an
                        // empty type.
                        var fileByte = SOACaller20.DownloadFile(LoginStoring.UserId, quabevoAtts[i], "att");
                        AttachmentInfoOfBill attachmentInfo = new AttachmentInfoOfBill()
                        {
                            AddedTime = DateTime.Now,
                            InfoName = atts[i],
                            InfoPath = atts[i],
                            InfoType = atts[i].LastIndexOf(".") >= 0 ? atts[i].Substring(atts[i].LastIndexOf(".")) : string.Empty
                        };
                        // BillNo has to be set before this step because it names the temp folder.
                        // That is why the numbering comes before the attachment block.
                        SaveFileToTemp(fileByte, attachmentInfo, UrlHelper.TempDocumentPath, newQuoteBillInfo.BillNo);
                        newQuoteBillInfo.AttachmentInfos.Add(attachmentInfo);
                    }
                    // Copies every attachment from its temp file into the permanent document
                    // folder and points InfoPath at the new location.
                    SaveAttachment(UrlHelper.DocumentPath, newQuoteBillInfo);
                }
            }
            return newQuoteBillInfo;
        }

        /// <summary>
        /// Opens the message center in the home view on its unread-quote page.
        /// </summary>
        public void ShowQuoteNotifyBalloon()
        {
            IocApp.Get<IShellViewModel>().OpenMessageCenterInHomeView("UnReadQuote");
        }

        /// <summary>
        /// m is the period in minutes, and the due time is zero, so a download starts at once. For
        /// example m = 5 runs now and then every 5 minutes. A later call reschedules the same
        /// timer, which also triggers an immediate run.
        /// </summary>
        public void ResetDownloadInterval(double m)
        {
            if (_timer == null)
            {
                _timer = new Timer(x =>
                                       {
                                           // Skips this tick while an earlier download is still
                                           // running, so downloads never overlap through this
                                           // timer.
                                           if (_isDownloading)
                                           {
                                               return;
                                           }
                                           try
                                           {
                                               _isDownloading = true;
                                               DownLoadQuabevo(x);
                                           }
                                           catch (Exception exception)
                                           {
                                           }
                                           finally
                                           {
                                               _isDownloading = false;
                                           }
                                       }, null, TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(m));
            }
            else
            {
                _timer.Change(TimeSpan.FromMinutes(0), TimeSpan.FromMinutes(m));
            }
        }

        /// <summary>
        /// 附件保存到临时目录
        /// </summary>
        /// <param name="fileBytes"></param>
        /// <param name="info"></param>
        /// <param name="tempDocumentPath"></param>
        private static void SaveFileToTemp(byte[] fileBytes, AttachmentInfoOfBill info, string tempDocumentPath,
                                           string billNo)
        {
            // InfoPath is first the folder: tempDocumentPath + a new GUID + "\" + billNo. Since no
            // separator is added after tempDocumentPath, it has to end with one; for example
            // "C:\Temp\" gives "C:\Temp\<guid>\XJ001-04".
            info.InfoPath = string.Format("{0}{1}\\{2}", tempDocumentPath, UrlHelper.GetGuid(), billNo);
            // The file name is another GUID plus the extension, so the original name survives only
            // in InfoName.
            var path = string.Format("{0}\\{1}{2}", info.InfoPath, UrlHelper.GetGuid(), info.InfoType);
            if (!Directory.Exists(info.InfoPath))
            {
                Directory.CreateDirectory(info.InfoPath);
            }
            // FileMode.CreateNew throws an IOException if the file already exists. The fresh GUID
            // in the name keeps each path new.
            var fs = new FileStream(path, FileMode.CreateNew);
            var w = new BinaryWriter(fs);
            w.Write(fileBytes);
            w.Close();
            fs.Close();
            // InfoPath ends as the full temp file path, which is the value SaveAttachment reads.
            info.InfoPath = path;
        }

        /// <summary>
        /// Returns true when there are no attachments or when every copy succeeds. It stops at the
        /// first IOException or UnauthorizedAccessException and returns false.
        /// </summary>
        public bool SaveAttachment(string path, QuoteBillInfo quoteBillInfo)
        {
            if (quoteBillInfo.AttachmentInfos.Count > 0)
            {
                // Attachments are placed under <path>QuabevoData\Files\Atts\<bill no>, keeping
                // the GUID file name from the temp path.
                var basePath = string.Format("{0}QuabevoData\\Files\\Atts\\{1}", path, quoteBillInfo.BillNo);
                foreach (var item in quoteBillInfo.AttachmentInfos)
                {
                    var tempPath = item.InfoPath;
                    // The part after the last backslash is the GUID file name. For example,
                    // "...\<guid>\XJ001-04\<g2>.pdf" becomes "<basePath>\<g2>.pdf".
                    item.InfoPath = string.Format("{0}\\{1}", basePath,
                                                  tempPath.Remove(0, tempPath.LastIndexOf("\\") + 1));
                    try
                    {
                        // The copy is skipped when the attachment already sits at its target path.
                        // File.Copy overwrites an existing file at the target.
                        if (tempPath != item.InfoPath)
                        {
                            if (!Directory.Exists(basePath))
                            {
                                Directory.CreateDirectory(basePath);
                            }
                            File.Copy(tempPath, item.InfoPath, true);
                        }
                    }
                    catch (IOException)
                    {
                        return false;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion


        /// <summary>
        /// The container is the inquiry-bill container view model; FilterInfos passes this
        /// manager's filter key to it.
        /// </summary>
        public override IContainerManagerViewModel ContainerViewModel
        {
            get { return IocApp.Get<IContainerInquireBillManagerViewModel>(); }
        }

        /// <summary>
        /// _repository is the base-class field used by every query in this view model.
        /// </summary>
        public QuoteBillListManagerViewModel(IQuoteBillRepository repository)
        {
            _repository = repository;
            DisplayName = "报价单管理";
        }

        #region 搜索属性
        private Dictionary<string, string> _billComeFroms;

        public Dictionary<string, string> BillComeFroms
        {
            get { return _billComeFroms; }
            private set { _billComeFroms = value; }
        }


        private ICollectionView _inquireBillInfos;

        /// <summary>
        /// 详询单集合 用于筛选使用
        /// </summary>
        public ICollectionView InquireBillInfos
        {
            get { return _inquireBillInfos; }
            private set { _inquireBillInfos = value; }
        }

        /// <summary>
        /// After the base refresh, the list shows non-deleted quotes sorted by BillNo in descending
        /// order. The inquiry view backs the title filter, and both search choices are reset to
        /// empty, the value paired with the first entry of each dictionary.
        /// </summary>
        public override void RefreshData()
        {
            base.RefreshData();
            //初始化显示列表
            InitInfoCollectionView(() => _repository.Query<QuoteBillInfo>(x => x.IsDeleted == false).List(), "BillNo",
                                   ListSortDirection.Descending, null);
            InquireBillInfos =
                CollectionViewSource.GetDefaultView(
                    _repository.Query<InquireBillInfo>(bill => bill.IsDeleted == false).List());//详询单查询条件的数据源
            InquireBillInfos.Refresh();
            // Each key is the text shown in the list and each value is what gets stored in the
            // search value. An empty value means that criterion is not applied in FilterItem.
            BillStatuses = new Dictionary<string, string>()
                               {
                                   {"全部", ""},
                                   {"未订购", "未订购"},
                                   {"已订购", "已订购"},
                               };
            BillComeFroms = new Dictionary<string, string>()
                                {
                                    {"全部", ""},
                                    {"本地", "本地"},
                                    {"在线平台", "在线平台"}
                                };
            SetSearchValue("BillStatus", "");
            SetSearchValue("BillComeFrom", "");
            NotifyAll();
            InfoCollectionView.MoveCurrentToFirst();
            InfoCollectionView.Refresh();
            this.IsClearFilter = true;
        }

        #endregion

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Sets up the same non-deleted quote query and BillNo key that RefreshData uses, so
            // the first load and later refreshes show the same rows.
            InitForViewCollection(infos => () => _repository.Query<QuoteBillInfo>(x => x.IsDeleted == false).List(), "BillNo");
        }

        public override void Read()
        {
            ViewManager.ShowReadDetail<IReadQuoteBillDetailViewModel>();
        }

        public override void Modify()
        {
            // Works on a mirror of the selected quote. A quote that already has subordinate bills
            // cannot be opened for editing, and a warning is shown instead.
            var info = _repository.GetMirror<QuoteBillInfo>(GetCurrentInfo());
            if (info == null)
            {
                return;
            }
            else if (info.SubordinateInfos != null && info.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该报价单已经发生了订购业务，不能进行修改！",
                                              MessageDialogButton.OK);
                return;
            }
            ViewManager.ShowDetail<IQuoteBillDetailViewModel>
                (DetailViewModelMode.Modify, info);
        }

        public override void New()
        {
            ViewManager.ShowDetail<IQuoteBillDetailViewModel>
                (DetailViewModelMode.New, null);
        }

        /// <summary>
        /// 根据筛选用的时间维度返回时间的方法
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected override DateTime FilterCompareDate(QuoteBillInfo info)
        {
            // A quote without a date is compared as DateTime.MinValue.
            return info.QuoteDate ?? new DateTime();
        }

        public override void Delete()
        {
            // Follows the same subordinate-bill rule as Modify. The base delete runs only after
            // the user confirms with OK.
            QuoteBillInfo info = _repository.GetMirror<QuoteBillInfo>(base.GetCurrentInfo());
            if (info == null)
            {
                return;
            }
            else if (info.SubordinateInfos != null && info.SubordinateInfos.Count > 0)
            {
                MessageDialogView.ShowWarning(SelfView, "该报价单已经发生了订购业务，不能删除！您可以查看相关单据！",
                                              MessageDialogButton.OK);
                return;
            }
            if (MessageDialogView.ShowWarning(SelfView, "确定要删除吗？删除之后不能再恢复！",
                                              MessageDialogButton.OKCancel) == MessageDialogResult.OK)
            {
                base.Delete();
                MessagePopUpPanel.Show("Message_DeleteSuccessfully");
            }
        }

        public override void ReadSupplier(QuoteBillInfo currentInfo)
        {
            // The base supplier view opens only after ReadSupplierCheck passes.
            if (!ReadSupplierCheck(currentInfo))
            {
                return;
            }
            base.ReadSupplier(currentInfo);
        }

        /// <summary>
        /// Needs a selected quote and a passed supplier check. A read detail view model is then
        /// initialised with the quote and places the order.
        /// </summary>
        public void Order()
        {
            var info = GetCurrentInfo();
            if (info == null)
            {
                return;
            }
            if (!ReadSupplierCheck(info))
            {
                return;
            }

            var indquireViewModel = IocApp.Get<IReadQuoteBillDetailViewModel>();
            indquireViewModel.InitRead(info);
            indquireViewModel.Order();
        }

        /// <summary>
        /// 查看供应商前的逻辑判断 满足条件返回true
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool ReadSupplierCheck(QuoteBillInfo info)
        {
            if (!info.IsSupplierSaved)
            {
                var indquireViewModel = IocApp.Get<IReadQuoteBillDetailViewModel>();
                indquireViewModel.InitRead(info);
                if (indquireViewModel.CanSupplierSave)
                {
                    if (MessageDialogView.ShowDialog(SelfView, "该供应商还未保存到供应商库，建议您先对供应商进行入库，否则无法生成订购单，现在立即入库？",
                                                     MessageDialogButton.OKCancel, MessageDialogImage.Attention, null, null, null, CloseWindowCommand.Cancel) ==
                        MessageDialogResult.Cancel)
                    {
                        return false;
                    }
                    indquireViewModel.SaveSupplierInfo();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Every active criterion can reject the bill, and the bill is kept only when all pass. The
        /// title search matches the parent inquiry's title or number, and a supplier-name search
        /// falls back to the supplier's custom number.
        /// </summary>
        public override bool FilterItem(BillInfo info)
        {
            var quoteBillInfo = info as QuoteBillInfo;
            if (GetUsingSearchValue("BillTitle").IsNotNullOrEmpty())
            {
                var inquireBillInfo = quoteBillInfo.SuperiorInfo as InquireBillInfo;

                if ((inquireBillInfo == null)
                    || (!inquireBillInfo.BillTitle.CompareContains(SearchList["BillTitle"])
                        && !inquireBillInfo.BillNo.CompareContains(SearchList["BillTitle"])))
                {
                    return false;
                }
            }

            if (GetUsingSearchValue("SupplierName").IsNotNullOrEmpty()
                && !quoteBillInfo.SupplierName.CompareContains(SearchList["SupplierName"]))
            {
                //用供应商编号去筛选
                if ((quoteBillInfo.SupplierInfo == null)
                    || (!quoteBillInfo.SupplierInfo.SupplierCustomNo.CompareContains(SearchList["SupplierName"])))
                {
                    return false;
                }
            }

            //供应单状态
            if (GetUsingSearchValue("BillStatus").IsNotNullOrEmpty()
                && "全部" != SearchList["BillStatus"]
                && quoteBillInfo.Status != SearchList["BillStatus"])
            {
                return false;
            }

            //单据来源
            if (GetUsingSearchValue("BillComeFrom").IsNotNullOrEmpty())
            {
                // Source is decided by QuabevoBillId: 0 means a local bill, and non-zero means it
                // was downloaded from the platform.
                if (SearchList["BillComeFrom"] == "本地" && quoteBillInfo.QuabevoBillId != 0)
                    return false;
                if (SearchList["BillComeFrom"] == "在线平台" && quoteBillInfo.QuabevoBillId == 0)
                    return false;
            }

            // Bills without a quote date pass both date criteria. The range is inclusive and
            // compares dates only, with the search text parsed by DateTime.Parse.
            if (quoteBillInfo.QuoteDate.HasValue)
            {
                if (GetUsingSearchValue("DateStart").IsNotNullOrEmpty()
                    && quoteBillInfo.QuoteDate.Value.Date < DateTime.Parse(SearchList["DateStart"]).Date)
                {
                    return false;
                }
                if (GetUsingSearchValue("DateEnd").IsNotNullOrEmpty()
                    && quoteBillInfo.QuoteDate.Value.Date > DateTime.Parse(SearchList["DateEnd"]).Date)
                {
                    return false;
                }
            }

            // A product search keeps the bill when any line's name or custom number contains the
            // text.
            if (GetUsingSearchValue("ProdName").IsNotNullOrEmpty()
                && !quoteBillInfo.ProdInfos.Any(x => x.ProdName.CompareContains(GetUsingSearchValue("ProdName")))
                && !quoteBillInfo.ProdInfos.Any(x => x.ProdCustomNo.CompareContains(GetUsingSearchValue("ProdName"))))
            {
                return false;
            }
            return true;
        }

        public override void FilterInfos(KeyEventArgs e = null)
        {
            // After filtering, the container is told to mark and select this manager's filter key.
            base.FilterInfos(e);
            ContainerViewModel.SelectMarkName = this.FilterAllManagerKeyEn;
            ContainerViewModel.SetLeftFilterKey(this.FilterAllManagerKeyEn);
        }

        public long OrderedQuoteCount
        {
            get
            {
                // The value is read through the repository's CountOrderedQuote on each access.
                return _repository.SaftyGetProperty<long, IQuoteBillRepository>(x => x.CountOrderedQuote());
            }
        }

        #region 获取记录数状态 用于总览页使用

        public override long? InfosCount
        {
            get
            {
                // Counts every quote row with no deleted-flag condition. The setter only passes
                // values on to the base property, which this getter does not read.
                return _repository.Query<QuoteBillInfo>().RowCount();
            }
            set
            {
                base.InfosCount = value;
            }
        }



        #endregion

        #region 筛选用的字符关键字

        /// <summary>
        /// FilterAllManagerKeyEn is the key handed to the container in FilterInfos. The other keys
        /// name this manager's all, month and today filters for the base class.
        /// </summary>
        protected override string FilterAllManagerKeyEn { get { return "AllQuoteManager"; } }

        protected override string FilterAllKeyEn { get { return "AllQuote"; } }

        protected override string FilterMonthKeyEn { get { return "MonthQuote"; } }

        protected override string FilterTodayKeyEn { get { return "TodayQuote"; } }
        #endregion

    }
}
