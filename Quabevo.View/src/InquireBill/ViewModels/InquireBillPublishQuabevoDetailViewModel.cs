/*
 * Drives the publish-settings dialog for one inquiry bill. It matches each product to a platform
 * category, collects invited suppliers and their mail addresses, uploads product photos and bill
 * attachments, then posts the bill to the remote service. ProdCatSyn fills _prodCats from the
 * server, and OpenCoreCategorySelectionControlView reads it by product name, so ProdCatSyn has to
 * run before any category picker opens. Publish and the split path (Split, PublishSplitedBill,
 * Upload) both use QuabevoBillSetting to copy the invite mode, deadline and supplier lists into
 * the request. Both write the returned ids back to the local bill before saving it. The category
 * and supplier pickers share one _childView, which ChildViewLoaded sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Core.Container;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.Infrastructure.Helpers;
using Quabevo.Core.ViewModelComponent.ViewModels;
using Quabevo.Core.WPF.Common.Threads;
using Quabevo.Core.WPF.Infrastructure.Controls;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Service;
using Quabevo.Data.Service.Interface;
using Quabevo.Shell.Interface.ViewModels;
using Quabevo.Special.Theme.Views;
using Quabevo.View.Home.Specific;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Infrastructure.ControlViewModels;
using Quabevo.View.Interface.InquireBill;
using Caliburn.Micro;
using LoginStoring = Quabevo.Data.Service.LoginStoring;
using ComStatus = Quabevo.Data.Entity.QuabevoInfo.ComStatus;

namespace Quabevo.View.InquireBill.ViewModels
{
    /// <summary>
    /// CurrentInfo and _currentInfo are not declared here, so they come from the DetailViewModel
    /// base. They hold the bill being published, and every publish step reads or writes it.
    /// </summary>
    internal class InquireBillPublishQuabevoDetailViewModel : DetailViewModel<InquireBillInfo>, IInquireBillPublishQuabevoDetailViewModel
    {

        #region  构造区

        /// <summary>
        /// Only ConvertQuabevoCoreCategoryTypeCnText reads _categoryCnService, and only
        /// OpenMultiSelectionSupplierChildView reads _supplierService; the inquiry and product
        /// services serve both publish paths.
        /// </summary>
        private readonly ICoreCategoryCnService _categoryCnService;
        private readonly ISupplierInfoService _supplierService;
        private readonly IInquireService _inquireService;
        private readonly IProdInfoService _prodInfoService;

        public InquireBillPublishQuabevoDetailViewModel(ICoreCategoryCnService categoryCnService, ISupplierInfoService supplierService,
            IInquireService inquireService, IProdInfoService prodInfoService)
        {
            _categoryCnService = categoryCnService;
            _supplierService = supplierService;
            _inquireService = inquireService;
            _prodInfoService = prodInfoService;
        }

        #endregion

        #region  属性区
        private int _inviteFlag;//邀请标识
        public int InviteFlag
        {
            get { return _inviteFlag; }
            // Setting the mode to 0 empties both supplier lists, because a whole-network publish
            // sends no invite list. The null check skips the clearing while no view exists yet.
            // SetSplitBtnVisibility runs on every set because mode 2 hides the split button.
            set
            {
                SupplierChooseTextBlock = false;
                _inviteFlag = value;
                if (SupplierMailsView != null && value == 0)
                {
                    SupplierMails.Clear();
                    SelectedSuppliers.Clear();
                    ViewRefresh();
                }
                SetSplitBtnVisibility();
            }
        }
        public int ConnectionFlag { get; set; }//联系人标识

        private bool _deadlineFlag; //报价截止时间已过
        public bool DeadlineFlag
        {
            get { return _deadlineFlag; }
            set
            {
                _deadlineFlag = value;
                NotifyOfPropertyChange(() => DeadlineFlag);
            }
        }
        /// <summary>
        /// Compares calendar dates only, so the time of day does not count. For example, a deadline
        /// on the 5th seen on the 2nd gives 3 days, which is true; a deadline on the 1st gives a
        /// negative span, which is false. It has no setter, so the QuoteDeadlineDate setter raises
        /// its change.
        /// </summary>
        public bool WillDeadlineFlag //报价截止日期小于等于3天
        {
            get
            {
                TimeSpan timeSpan = QuoteDeadlineDate.Date - DateTime.Now.Date;
                return timeSpan <= TimeSpan.FromDays(3) && timeSpan >= TimeSpan.FromDays(0);
            }
        }
        //报价截止日期控件可见属性，最初要求报价截止日期小于当前时间或者等于时间可选择，现在改为报价截止日期小于等于3天，报价截止日期控件可选择。
        private bool _noticeFlag;
        private bool _datePickerVisibility;
        public bool IsVisibleDeadlineDatePicker
        {
            get { return _datePickerVisibility; }
            set
            {
                _datePickerVisibility = value;
                NotifyOfPropertyChange(() => IsVisibleDeadlineDatePicker);
            }
        }


        /// <summary>
        /// OnInitialize sets both bounds: the start is the stored deadline and the end is 180 days
        /// after it.
        /// </summary>
        public DateTime QuoteDeadlineStartDate { get; set; }//报价截止时间开始时间
        public DateTime QuoteDeadlineEndDate { get; set; }//报价截止时间结束时间
        private DateTime _quoteDeadlineDate;//报价日期
        public DateTime QuoteDeadlineDate
        {
            get { return _quoteDeadlineDate; }
            set
            {
                _quoteDeadlineDate = value;
                NotifyOfPropertyChange(() => QuoteDeadlineDate);
                NotifyOfPropertyChange(() => WillDeadlineFlag);
            }
        }

        /// <summary>
        /// ProdCatSyn replaces this list, and the supplier picker callback replaces it again when
        /// it re-sorts by name. A replaced list needs ViewRefresh so that SupplierMailsView points
        /// at the new instance.
        /// </summary>
        public List<SupplierMail> SupplierMails { get; set; }//供应商邮箱
        private ICollectionView _supplierMailsView;
        public ICollectionView SupplierMailsView
        {
            get { return _supplierMailsView; }
            set
            {
                _supplierMailsView = value;
                NotifyOfPropertyChange(() => SupplierMailsView);
            }
        }

        /// <summary>
        /// Kept in step with SupplierMails by supplier name. The supplier picker uses the Ids in
        /// this list to hide suppliers that are already chosen.
        /// </summary>
        private List<SupplierInfo> _selectedSuppliers;

        public List<SupplierInfo> SelectedSuppliers
        {
            get { return _selectedSuppliers; }
            set
            {
                _selectedSuppliers = value;
                NotifyOfPropertyChange(() => SelectedSuppliers);
            }
        }

        private bool _supplierChooseTextBlock;

        public bool SupplierChooseTextBlock
        {
            get { return _supplierChooseTextBlock; }
            set { _supplierChooseTextBlock = value; NotifyOfPropertyChange(() => SupplierChooseTextBlock); }
        }

        /// <summary>
        /// Holds the server candidate codes for each product name. A name that appears twice keeps
        /// the list from its first query. The category picker callback may add the picked code to
        /// an empty list.
        /// </summary>
        private IDictionary<string, IList<long>> _prodCats;//key:产品名称  value:QuabevoCode
        /// <summary>
        /// Set from the split dialog's result just before PublishSplitedBill is called with it.
        /// </summary>
        private List<InquireBillSplitInfo> billListForPublish;
        private bool _splitBtnHide;
        public bool SplitBtnHide
        {
            get { return _splitBtnHide; }
            set { _splitBtnHide = value; NotifyOfPropertyChange(() => SplitBtnHide); }
        }
        #endregion
        #region  方法区
        /// <summary>
        /// CurrentInfo.QuoteDeadlineDate.Value throws if the bill has no deadline, so a bill must
        /// carry one before this view opens. SelectedSuppliers is created here because
        /// RemoveSupplier and the supplier picker read it.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            SelectedSuppliers = new List<SupplierInfo>();
            QuoteDeadlineDate = CurrentInfo.QuoteDeadlineDate.Value;
            QuoteDeadlineStartDate = QuoteDeadlineDate;
            QuoteDeadlineEndDate = QuoteDeadlineStartDate.AddDays(180);
            // This comparison includes the time of day. A deadline of yesterday sets DeadlineFlag
            // and shows the picker. A deadline two days ahead shows only the picker. A deadline a
            // week ahead leaves both false.
            if (QuoteDeadlineDate < DateTime.Now)
            {
                DeadlineFlag = true;
                IsVisibleDeadlineDatePicker = true;
            }
            else if (DateTime.Now.AddDays(3) > QuoteDeadlineDate)
            {
                IsVisibleDeadlineDatePicker = true;
            }
            ViewRefresh();
        }
        /// <summary>
        /// Hides the split button in mode 2 or when every product shares one category code. For
        /// example, two products with code 7 give one distinct code, so the button is hidden, while
        /// codes 7 and 0 give two, so it shows. An empty product list gives zero distinct codes, so
        /// it shows.
        /// </summary>
        private void SetSplitBtnVisibility()
        {
            SplitBtnHide = InviteFlag == 2 || _currentInfo.ProdInfos.Select(x => x.QuabevoCatCode).Distinct().Count() == 1;
        }


        /// <summary>
        /// 将本次询价产品进行分类后产生的关键词建立与分类关系：
        /// 1.先从本地关键词中找 FindProductCategory
        /// 2.本地没有再从服务器取
        /// 取的方式 SOAHelper.MatchQuabevoProdCatCode(LoginStoring.LoginName, prodName);
        /// </summary>
        public bool ProdCatSyn()
        {
            //产品名称不变情况下，同一个产品类别只查询一次
            _prodCats = new Dictionary<string, IList<long>>();
            // The bill comes from _anotherInfo through an as cast. The mail list and its view are
            // rebuilt here, so calling this again discards any suppliers chosen earlier.
            CurrentInfo = _anotherInfo as InquireBillInfo;
            SupplierMails = new List<SupplierMail>();
            SupplierMailsView = CollectionViewSource.GetDefaultView(SupplierMails);
            SupplierMailsView.SortDescriptions.Clear();
            foreach (var prodInfo in CurrentInfo.ProdInfos)
            {
                // The category found by any earlier run is cleared first, so a product whose new
                // codes are all unusable ends with code 0 and no text.
                prodInfo.QuabevoCatCnFullText = null;
                prodInfo.QuabevoCatCode = 0;
                // A null server reply is treated as an empty candidate list, so the loop below
                // simply finds nothing.
                var catCodes = QuabevoMatchQuabevoProdCatCodeRequestInfo.New(LoginStoring.LoginName, prodInfo.ProdName, LoginStoring.MemberId,
                    LoginStoring.UserId).Request<IList<long>>() ?? new List<long>();//向服务器查找模糊匹配结果
                //存储本次查询结果
                if (!_prodCats.ContainsKey(prodInfo.ProdName))
                {
                    _prodCats.Add(prodInfo.ProdName, catCodes);
                }
                if (catCodes.Count > 0)
                {
                    // The first code that yields text wins, because later codes are skipped once
                    // the text is set. For example, if codes A, B and C come back and A is level
                    // 1, B is chosen and C is ignored.
                    foreach (var catCode in catCodes)
                    {
                        var tempCategory = ConvertQuabevoCoreCategoryTypeCnText(catCode);
                        //如果产品分类不为空，选取第一个可用为结果，匹配结果为空的时候选择第一个可用类别
                        if (tempCategory.IsNotNullOrEmpty() && prodInfo.QuabevoCatCnFullText.IsNullOrEmpty())
                        {
                            prodInfo.QuabevoCatCnFullText = tempCategory;
                            prodInfo.QuabevoCatCode = catCode;
                        }
                    }
                }
            }
            ViewRefresh();
            // Always returns true once the loop finishes.
            return true;
        }

        /// <summary>
        /// Returns the full category text only for codes the local category table knows and that
        /// are usable. Unknown codes, level 1 codes and level 2 codes that have children all give
        /// an empty string, which ProdCatSyn treats as no match.
        /// </summary>
        private string ConvertQuabevoCoreCategoryTypeCnText(long catCode)
        {
            if (!_categoryCnService.CoreCategoryCnLevelCodeTextBuilderPair.ContainsKey(catCode))
            {
                return string.Empty;
            }
            var cate = _categoryCnService.CoreCategoryCnLevelCodeTextBuilderPair[catCode].Second;
            //一级类别、有子项的二级类别不可用
            if (cate.CAT_LEVEL == 1)
                return string.Empty;
            if (cate.CAT_LEVEL == 2 && cate.Children != null && cate.Children.Any())
                return string.Empty;
            return _categoryCnService.CoreCategoryCnLevelCodeTextBuilderPair[catCode].First;
        }



        /// <summary>
        /// Needs ProdCatSyn to have filled _prodCats for this product name and ChildViewLoaded to
        /// have set _childView; otherwise the dictionary lookup or the window access fails.
        /// </summary>
        public void OpenCoreCategorySelectionControlView(ProdInfoOfInquire prodInfo)
        {

            //询价单产品类别候选项绑定
            var viewModel = ClassFactory.GetInstance<ICoreCategorySelectionControlViewModel>();
            viewModel.InitCoreCategorySelectionsView(prodInfo.ProdName, prodInfo.QuabevoCatCode, _prodCats[prodInfo.ProdName], (catCnfullName, catCode, _) =>
            {
                // A null name means the picker closed without a choice, so the product keeps its
                // category. A picked code is added to the candidate list only when that list was
                // empty, so the next picker for that name offers it.
                if (catCnfullName != null)
                {
                    prodInfo.QuabevoCatCode = catCode;
                    prodInfo.QuabevoCatCnFullText = catCnfullName;
                    if (_prodCats[prodInfo.ProdName].Count == 0)
                    {
                        _prodCats[prodInfo.ProdName].Add(catCode);
                    }
                }
                _childView.WindowState = ChildViewState.Collapsed;
                SetSplitBtnVisibility();
            });
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Expanded;
        }

        /// <summary>
        /// Also drops the first selected supplier with the same name. When no such supplier exists,
        /// Remove gets null and nothing changes. ViewRefresh runs even when the mail was not in the
        /// list.
        /// </summary>
        public void RemoveSupplier(SupplierMail info)
        {
            if (SupplierMails.Contains(info))
            {
                SupplierMails.Remove(info);
                SelectedSuppliers.Remove(SelectedSuppliers.FirstOrDefault(x => x.SupplierName == info.SupplierName));
            }

            ViewRefresh();
        }
        /// <summary>
        /// 发布询价单
        /// </summary>
        [LoginAuthor]
        public void Publish()
        {
            //先看选中的指定供应商
            if (InviteFlag != 0)
            {
                // Invite modes 1 and 2 need at least one supplier. Setting SupplierChooseTextBlock
                // shows the prompt next to the supplier field, and the picker callback clears it
                // again.
                if (SupplierMails.Count == 0)
                {
                    ErrorPopUpPanel.Show("信息不符合规则，请修改！");
                    SupplierChooseTextBlock = true;
                    return;
                }
            }
            // Convert builds the request from the local bill. The loop below indexes its ProdInfos
            // by position, so they must follow the same order as UIProdInfos and be at least as
            // many.
            var quabevoInquireBillInfo = QuabevoInquireBillInfo.Convert(_currentInfo);

            //先平台添加附件（在设置附件属性之前）.产品图片也要添加到询价单中
            QuabevoBillSetting(quabevoInquireBillInfo);
            // i is the position shared by UIProdInfos and the request's ProdInfos. It moves on
            // once per product, even when a product has no photos.
            var i = 0;
            foreach (var prodInfoOfInquire in _currentInfo.UIProdInfos)//第一步：首先把图片上传到中心        
            {
                //再把产品供应要求里的图片添加进abizInquireBillInfo中。主要原因是：采购平台通过询价单创建产品时，产品供应声明的图片是从询价单查出并新建到产品供应声明中
                var photos = _prodInfoService.GetPhotoInfoOfProd(prodInfoOfInquire.ProdNo);
                foreach (var photoInfo in photos)
                {
                    // A photo whose file no longer exists on disk has its path cleared and is
                    // skipped instead of failing the publish.
                    if (photoInfo.InfoPath != null && !File.Exists(photoInfo.InfoPath))
                    {
                        photoInfo.InfoPath = null;
                    }
                    if (photoInfo.InfoPath != null)
                    {
                        long id = SOACaller20.UploadFile(photoInfo.InfoPath);//第二步：SOACaller调用上传图片的方法
                        // One failed upload ends Publish before anything is sent or saved locally.
                        // Files already uploaded in this run are not withdrawn.
                        if (id == 0)//上传失败
                        {
                            LoginHelper.SetNetError();
                            return;
                        }
                        quabevoInquireBillInfo.ProdInfos[i].AddTempPhotoId(id);//第三步：赋值图片在中心的id                          
                    }
                }
                quabevoInquireBillInfo.ProdInfos[i].CatCode = prodInfoOfInquire.QuabevoCatCode;//分类code赋值
                i++;
            }
            foreach (var attachmentInfoOfBill in _currentInfo.AttachmentInfos)//第一步：首先把附件上传到中心        
            {
                if (attachmentInfoOfBill.InfoPath != null && !File.Exists(attachmentInfoOfBill.InfoPath))
                {
                    attachmentInfoOfBill.InfoPath = null;
                }
                if (attachmentInfoOfBill.InfoPath != null)
                {
                    long id = SOACaller20.UploadFile(attachmentInfoOfBill.InfoPath, attachmentInfoOfBill.InfoName);//第二步：SOACaller调用上传附件的方法
                    if (id == 0)//上传失败
                    {
                        LoginHelper.SetNetError();
                        return;
                    }
                    quabevoInquireBillInfo.AddTempAttId(id);//第三步：赋值附件在中心的id                          
                }
            }
            //第四步：图片已上传中心成功。生成询价单
            var quoteInput = QuabevoPublishInquireRequestInfo.New(LoginStoring.LoginName, quabevoInquireBillInfo).Request<QuabevoInquireBillInfoResult>();
            // A true result means the error check has already handled the response, so no dialog
            // or local save follows.
            if (QuabevoEntityErrorChecker.HasError(quoteInput, SelfView))
            {
                return;
            }

            // The dialog depends on the account status held in LoginStoring. Any other status
            // shows no dialog, but the bill is still saved and the view closes.
            switch (LoginStoring.ComStatus)
            {
                case ComStatus.Rejected:
                    ShowDialogError();
                    break;
                case ComStatus.New:
                    if (quoteInput.ComInfoFullStatus == "0")
                    {
                        ShowDialogError();
                    }
                    else
                    {
                        ShowDialogAudit();
                    }
                    break;
                case ComStatus.Rejected_Revised:
                    ShowDialogAudit();
                    break;
                case ComStatus.Approved:
                    ShowDialogSuccess();
                    break;
                case ComStatus.Approved_Revised:
                    ShowDialogSuccess();
                    break;
            }
            //保存Id对应关系，保存register信息
            CurrentInfo.QuabevoBillId = quoteInput.InquiryId;
            // Marking the bill published lets CanClose skip its confirmation when TryClose runs
            // below.
            CurrentInfo.IsPublished = true;
            CurrentInfo.QuabevoLoginName = LoginStoring.LoginName;
            CurrentInfo.QuabevoUserId = LoginStoring.UserId;
            CurrentInfo.QuabevoMemberId = LoginStoring.MemberId;
            var ids = quoteInput.InquiryProdIds.Split(',');
            // The server returns product ids as a comma-separated list in the same order as
            // ProdInfos, e.g. "11,12" for two products. Ids are written back only when the counts
            // match, so a partial list leaves every QuabevoProdId untouched.
            if (ids.Length == _currentInfo.ProdInfos.Count)
            {
                for (int j = 0; j < _currentInfo.ProdInfos.Count; j++)
                {
                    // Each id is parsed in order, so the product at position j gets the j-th id,
                    // for example 11 and then 12.
                    _currentInfo.ProdInfos[j].QuabevoProdId = long.Parse(ids[j]);
                }
            }

            // Saving comes before the list refresh so that the list reads the stored ids and the
            // published flag.
            _inquireService.Save(_currentInfo);
            ListDataFactory.GetInstance().RefreshInquire(_currentInfo);

            TryClose();
        }
        /// <summary>
        /// 向中心转换询价单
        /// </summary>
        /// <param name="quabevoInquireBillInfo"></param>
        private void QuabevoBillSetting(QuabevoInquireBillInfo quabevoInquireBillInfo)
        {
            // A login name already on the converted bill is kept; only an empty one is filled from
            // the current session.
            if (quabevoInquireBillInfo.LoginName.IsNullOrEmpty())
                quabevoInquireBillInfo.LoginName = LoginStoring.LoginName;
            quabevoInquireBillInfo.ClientId = SOAHelper.ClientId;//SOA参数：平台ID.平台标识，要求与ps发布账号的平台ID一致。
            quabevoInquireBillInfo.EffectiveTime = QuoteDeadlineDate;
            // Mode 1 is a public invitation and mode 2 a private one; both send invite flag "1"
            // and differ only in PublicInquiryFlag. Any other value leaves both flags as Convert
            // set them.
            switch (InviteFlag)
            {
                case 0:
                    quabevoInquireBillInfo.InviteFlag = "0";//全网发布
                    break;
                case 1:
                    quabevoInquireBillInfo.InviteFlag = "1";
                    quabevoInquireBillInfo.PublicInquiryFlag = "1";
                    break;
                case 2:
                    quabevoInquireBillInfo.InviteFlag = "1";
                    quabevoInquireBillInfo.PublicInquiryFlag = "0";
                    break;
            }
            quabevoInquireBillInfo.ContactInfoFlag = ConnectionFlag.ToString();//联系人标识（是否公开 0不公开，1公开）
            // Builds matching comma-joined name and mail lists. Suppliers A and B give "A,B". A
            // supplier with no mail adds an empty slot, so the positions still line up. The first
            // entry is detected by an empty name list.
            foreach (SupplierMail supplierMail in SupplierMails)
            {
                if (quabevoInquireBillInfo.SuppliersNameList.IsNullOrEmpty())
                {
                    quabevoInquireBillInfo.SuppliersEmailList = supplierMail.SupplierMailAddress;
                    quabevoInquireBillInfo.SuppliersNameList = supplierMail.SupplierName;
                }
                else
                {
                    quabevoInquireBillInfo.SuppliersEmailList = quabevoInquireBillInfo.SuppliersEmailList + "," + supplierMail.SupplierMailAddress;
                    quabevoInquireBillInfo.SuppliersNameList = quabevoInquireBillInfo.SuppliersNameList + "," + supplierMail.SupplierName;
                }
            }

        }

        /// <summary>
        /// 分单
        /// </summary>
        public void Split()
        {
            // The split dialog hands back its result through the callback. A null result means
            // cancelled; otherwise the split bills are kept and published straight away.
            var vm = ClassFactory.GetInstance<IInquireBillSplitDetailViewModel>();
            vm.Init(_currentInfo, x =>
            {
                if (x == null)
                    return;
                billListForPublish = x as List<InquireBillSplitInfo>;
                PublishSplitedBill(billListForPublish);
            });
            ViewManager.ShowDialog(vm);
        }

        private void ShowDialogError()
        {
            // Choosing OK opens the company account page through a logon-carrying URL so that the
            // user can complete the account details.
            var result = MessageDialogView.ShowDialog(SelfView, "信息已提交，由于贵司帐号未通过审核，该询价单无法公开展示或定向发出，请立即完善帐号信息。",
                        MessageDialogButton.OKCancel, MessageDialogImage.None, "立即完善", null, "提示信息");
            if (result == MessageDialogResult.OK)
            {
                HttpHelper.OpenUrl(LoginStoring.CreateUrlWithLogon("http://www.purchase-portal.example/vo/company"));
            }
        }

        private void ShowDialogAudit()
        {
            // Mode 2 goes only to the invited suppliers, so its message speaks of suppliers
            // receiving the inquiry rather than of public display.
            if (InviteFlag != 2)
            {
                MessageDialogView.ShowSuccess(SelfView, "信息已提交，待贵司帐号通过审核后，该询价单即可公开展示或定向发出，请耐心等待。", null);
            }
            else
            {
                MessageDialogView.ShowSuccess(SelfView, "贵司账号信息正在审核中，请耐心等待，审核通过后，供应商可收到您的询价信息。", null);
            }
        }


        private void ShowDialogSuccess()
        {
            // As in ShowDialogAudit, mode 2 gets the message about the chosen suppliers, and modes
            // 0 and 1 get the public-listing message.
            if (InviteFlag != 2)
            {
                MessageDialogView.ShowSuccess(SelfView, "恭喜您，询价单已成功发布到优采采购网。建议您保持登录状态查收后续报价。", null);
            }
            else
            {
                MessageDialogView.ShowSuccess(SelfView, "恭喜您，询价单已向指定供应商成功发出！", null);
            }
        }
        #endregion
        #region  IMainDetailViewModel接口实现区

        /// <summary>
        /// The getter always returns the fixed title; a value set here goes only to the base.
        /// </summary>
        public override string DisplayName { get { return "发布设置"; } set { base.DisplayName = value; } }
        #endregion
        #region  IChildView接口实现区
        /// <summary>
        /// Set by ChildViewLoaded. Every method that expands or collapses a child window reads it,
        /// so the window has to be loaded first.
        /// </summary>
        protected ChildWindow _childView;

        public virtual void ChildViewLoaded(ChildWindow childWindow)
        {
            _childView = childWindow;
        }
        public virtual void CloseChildView()
        {
            _childView.WindowState = ChildViewState.Collapsed;
        }

        public void OpenMultiSelectionSupplierChildView()
        {
            var viewModel = ClassFactory.GetInstance<ISupplierInfoMultiSelectionListManagerViewModel>();
            // The loader hides suppliers whose status is not Normal and those already selected, so
            // the same supplier is not added twice through the picker. The list is sorted by
            // SupplierNo, descending.
            viewModel.InitInfoCollectionView(() => ListDataFactory.GetInstance().OtherModelLoadSupplierInfos()
                    .Where(x => x.Status == Status.Normal && !_selectedSuppliers.Select(c => c.Id).Contains(x.Id)).ToList(),
                "SupplierNo", ListSortDirection.Descending, s =>
                    {
                        // The child window closes first, so a cancelled pick (null or not a
                        // supplier list) still closes it.
                        CloseChildView();
                        if (s == null)
                            return;
                        var list = s as IList<SupplierInfo>;
                        if (list == null)
                            return;

                        // A new concatenated list is assigned instead of adding in place, so that
                        // the setter raises the change.
                        SelectedSuppliers = _selectedSuppliers.Concat(list).ToList();

                        foreach (var info in list)
                        {
                            // Uses the supplier's main contact. Without one, the mail address
                            // stays null and QuabevoBillSetting sends an empty slot for it.
                            var contacter = _supplierService.getMainContacterInfos(info.Id, false).FirstOrDefault(c => c.IsMain);
                            if (contacter != null)
                                SupplierMails.Add(new SupplierMail { SupplierName = info.SupplierName, SupplierMailAddress = contacter.Email });
                            else
                                SupplierMails.Add(new SupplierMail { SupplierName = info.SupplierName, SupplierMailAddress = null });

                        }
                        // Re-sorting by name replaces the list instance, which ViewRefresh then
                        // rebinds.
                        SupplierMails = SupplierMails.OrderBy(sp => sp.SupplierName).ToList();
                        if (SupplierMails.Count > 0)
                            SupplierChooseTextBlock = false;
                        ViewRefresh();
                    }
                    );
            ActivateItem(viewModel);
            _childView.WindowState = ChildViewState.Expanded;
        }

        /// <summary>
        /// GetDefaultView is fetched again because SupplierMails may be a new instance. Refresh is
        /// needed because List&lt;T&gt; raises no change events of its own, so adds and removes
        /// would otherwise stay invisible.
        /// </summary>
        public void ViewRefresh()
        {
            NotifyOfPropertyChange(() => SupplierMails);
            NotifyOfPropertyChange(() => CurrentInfo);
            SupplierMailsView = CollectionViewSource.GetDefaultView(SupplierMails);
            SupplierMailsView.Refresh();
        }

        #endregion

        #region IGuardClose接口实现区

        /// <summary>
        /// While a split publish is running, the callback is never invoked, so the close does not
        /// go ahead. For an unpublished bill, choosing Cancel in the prompt also leaves the
        /// callback uncalled.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
            if (IsLoading)
                return;
            if (!_currentInfo.IsPublished)
            {
                var str = "信息没有提交，是否确定退出？";
                var result = MessageDialogView.ShowWarning(SelfView, str,
                    MessageDialogButton.OKCancel);
                var r = result == MessageDialogResult.OK;

                if (r)
                {
                    base.CanClose(callback);
                }
            }
            else
            {
                base.CanClose(callback);
            }
        }

        #endregion

        #region 分单专用

        /// <summary>
        /// quabevoEntity holds the latest Upload response, which PublishSplitedBill reads after
        /// each bill and for the final status dialog. unKnownErrorMsg keeps the first unknown error
        /// text; later errors do not replace it.
        /// </summary>
        private QuabevoInquireBillInfoResult quabevoEntity;
        private string _loadingMsg;
        private bool _isLoading;
        private string unKnownErrorMsg;
        /// <summary>
        /// Takes only the inquiry and product services.
        /// </summary>
        public InquireBillPublishQuabevoDetailViewModel(IInquireService inquireService, IProdInfoService prodInfoService)
        {
            _inquireService = inquireService;
            _prodInfoService = prodInfoService;
        }

        /// <summary>
        /// 发布分单采购表
        /// </summary>
        /// <param name="billList"></param>
        public void PublishSplitedBill(List<InquireBillSplitInfo> billList)
        {
            // The loading flag is set before the background task starts, so CanClose refuses to
            // close while bills are being sent.
            LoadingMsg = "系统正在努力发布中，请稍候...";
            IsLoading = true;
            WpfTask.FactoryStartNew(() =>
            {
                QuabevoInquireBillInfo quabevoInquireBillInfo;

                foreach (var bill in billList)
                {
                    // Bills that are already published are skipped, so a retry after a network
                    // error carries on from the first unsent bill.
                    if (bill.IsPublished)
                        continue;
                    quabevoInquireBillInfo = QuabevoInquireBillInfo.Convert(bill.BillInfo);
                    QuabevoBillSetting(quabevoInquireBillInfo);

                    var result = Upload(quabevoInquireBillInfo, bill.BillInfo, bill.Prods);
                    // An unknown error leaves this bill unsent and moves on to the next one. A
                    // network error offers a retry, which restarts this method, or logs out and
                    // closes. An account error logs out and closes. Reaching the limit offers the
                    // membership page and closes without logging out.
                    switch (result)
                    {
                        case PulishSplitResult.UnknownError:
                            continue;
                        case PulishSplitResult.NetWorkError:
                            // The counts come from the bills' IsPublished flags. For example, with
                            // 5 bills and a failure on the third, the message reports 2 sent and 3
                            // left.
                            var temp = MessageDialogView.ShowDialog(SelfView,
                                $"抱歉，网络/服务器异常，请检查网络连接后重新发布！\r\n当前已成功发布{billList.Count(b => b.IsPublished)}条，还剩{billList.Count(b => !b.IsPublished)}条未发布。",
                             MessageDialogButton.OKCancel, MessageDialogImage.None, "重试", "确定");
                            if (temp == MessageDialogResult.OK)
                            {
                                PublishSplitedBill(billList);
                            }
                            else
                            {
                                TryClose(true);
                            }
                            return;
                        case PulishSplitResult.AccountError:
                            MessageDialogView.ShowWarning(SelfView, $"登录失败，该账号已被删除/停用。"
                                , MessageDialogButton.OK);
                            TryClose(true);
                            return;
                        case PulishSplitResult.BeyondLimit:
                            var temp1 = MessageDialogView.ShowDialog(SelfView,
                                $"抱歉，您在优采采购网发布的询价单已经达到上限，您可以免费申请百购通会员提升发布上限。\r\n当前已成功发布{billList.Count(b => b.IsPublished)}条，还剩{billList.Count(b => !b.IsPublished)}条未发布。",
                                 MessageDialogButton.OKCancel, MessageDialogImage.None, "立即申请", null);
                            if (temp1 == MessageDialogResult.OK)
                            {
                                HttpHelper.OpenUrl(LoginStoring.CreateUrlWithLogon("http://www.purchase-portal.example/baigoutong/"));
                            }
                            TryClose(false);
                            return;
                    }
                    // quabevoEntity is the field that Upload() set for this bill just before.
                    bill.BillInfo.QuabevoBillId = quabevoEntity.InquiryId;
                    bill.BillInfo.IsPublished = true;
                    bill.BillInfo.QuabevoLoginName = LoginStoring.LoginName;
                    bill.BillInfo.QuabevoUserId = LoginStoring.UserId;
                    bill.BillInfo.QuabevoMemberId = LoginStoring.MemberId;
                    // Ids are written back the same way as in Publish: only when their count
                    // equals the bill's product count.
                    var ids = quabevoEntity.InquiryProdIds.Split(',');
                    if (ids.Length == bill.BillInfo.ProdInfos.Count)
                    {
                        for (int j = 0; j < bill.BillInfo.ProdInfos.Count; j++)
                        {
                            bill.BillInfo.ProdInfos[j].QuabevoProdId = long.Parse(ids[j]);
                        }
                    }

                    _inquireService.Save(bill.BillInfo);
                    // The split entry is marked only after its bill is saved, so a failure before
                    // this point keeps it in line for a retry.
                    bill.IsPublished = true;
                }
                // The status dialog appears only when no bill failed with an unknown error;
                // otherwise a warning shows the first error and the sent and remaining counts.
                if (string.IsNullOrEmpty(unKnownErrorMsg))
                {
                    switch (LoginStoring.ComStatus)
                    {
                        case ComStatus.Rejected:
                            ShowDialogError();
                            break;
                        case ComStatus.New:
                            if (quabevoEntity.ComInfoFullStatus == "0")
                            {
                                ShowDialogError();
                            }
                            else
                            {
                                ShowDialogAudit();
                            }
                            break;
                        case ComStatus.Rejected_Revised:
                            ShowDialogAudit();
                            break;
                        case ComStatus.Approved:
                            ShowDialogSuccess();
                            break;
                        case ComStatus.Approved_Revised:
                            ShowDialogSuccess();
                            break;
                    }
                }
                else
                {
                    MessageDialogView.ShowWarning(SelfView,
                              $"{unKnownErrorMsg}\r\n当前已成功发布{billList.Count(bill => bill.IsPublished)}条，还剩{billList.Count(bill => !bill.IsPublished)}条未发布。", MessageDialogButton.OK);
                }
                TryClose(false);
                // Refreshes the inquiry list on the UI thread, because this code runs inside the
                // background task.
                UIThread.Invoke(() => ClassFactory.GetInstance<IInquireBillListManagerViewModel>().RefreshData());
            });
        }

        /// <summary>
        /// Uploads the photos and attachments of one split bill, then publishes it. It stores the
        /// response in quabevoEntity and maps it to a result: a null response or a failed upload
        /// means a network error, business flag "0" or a deleted or frozen status means an account
        /// error, and "上限" in the business error means the limit was reached.
        /// </summary>
        private PulishSplitResult Upload(QuabevoInquireBillInfo quabevoInquireBillInfo, InquireBillInfo billInfo,
            IList<ProdOfBillSplited> prodOfBillSpliteds)
        {
            // i indexes the request's ProdInfos and prodOfBillSpliteds by the position of each
            // product in UIProdInfos, so all three must share the same order.
            var i = 0;
            ProdInfo prodInfo;
            foreach (var prodInfoOfInquire in billInfo.UIProdInfos)//第一步：首先把图片上传到中心        
            {
                // GetMirror loads the product with its photo records, and the loop below reads
                // their paths.
                prodInfo =
                    _prodInfoService.GetMirror(new ProdInfo {ProdNo = prodInfoOfInquire.ProdNo}, true);
                //再把产品供应要求里的图片添加进abizInquireBillInfo中。主要原因是：采购平台通过询价单创建产品时，产品供应声明的图片是从询价单查出并新建到产品供应声明中
                foreach (var photoInfo in prodInfo.Photos)
                {
                    if (photoInfo.InfoPath != null && !File.Exists(photoInfo.InfoPath))
                    {
                        photoInfo.InfoPath = null;
                    }
                    if (photoInfo.InfoPath != null)
                    {
                        long id = SOACaller20.UploadFile(photoInfo.InfoPath);//第二步：SOACaller调用上传图片的方法
                        if (id == 0)//上传失败
                        {
                            return PulishSplitResult.NetWorkError;
                        }
                        quabevoInquireBillInfo.ProdInfos[i].AddTempPhotoId(id);//第三步：赋值图片在中心的id                          
                    }
                }
                // The category comes from the split product at the same position, not from the
                // bill's own product.
                quabevoInquireBillInfo.ProdInfos[i].CatCode = prodOfBillSpliteds[i].QuabevoCatCode;//分类code赋值
                i++;
            }
            foreach (var attachmentInfoOfBill in billInfo.AttachmentInfos)//第一步：首先把附件上传到中心        
            {
                if (attachmentInfoOfBill.InfoPath != null && !File.Exists(attachmentInfoOfBill.InfoPath))
                {
                    attachmentInfoOfBill.InfoPath = null;
                }
                if (attachmentInfoOfBill.InfoPath != null)
                {
                    long id = SOACaller20.UploadFile(attachmentInfoOfBill.InfoPath, attachmentInfoOfBill.InfoName);//第二步：SOACaller调用上传附件的方法
                    if (id == 0)//上传失败
                    {
                        return PulishSplitResult.NetWorkError;

                    }
                    quabevoInquireBillInfo.AddTempAttId(id);//第三步：赋值附件在中心的id                          
                }
            }
            //第四步：图片已上传中心成功。生成询价单
            quabevoEntity = QuabevoPublishInquireRequestInfo.New(LoginStoring.LoginName, quabevoInquireBillInfo).Request<QuabevoInquireBillInfoResult>();
            if (quabevoEntity == null)
            {
                return PulishSplitResult.NetWorkError;

            }
            // The checks run in a fixed order: a null reply, then business flag "0", then account
            // status, then general errors, then business errors. The first match decides the
            // result.
            if (quabevoEntity.BusinessFlag == "0")//返回企业帐号异常的
            {
                return PulishSplitResult.AccountError;
            }

            if (quabevoEntity.ComStatus != null)
            {
                ComStatus bcom;
                // If parsing fails, bcom is left at ComStatus's default value. It is stored in
                // LoginStoring in any case, and the final status dialog reads that value.
                Enum.TryParse(quabevoEntity.ComStatus, out bcom);
                LoginStoring.ComStatus = bcom;
                if (bcom == ComStatus.Deleted || bcom == ComStatus.Frozen)
                {
                    return PulishSplitResult.AccountError;
                }
            }

            if (quabevoEntity.Errors.IsNotNullOrEmpty())
            {
                // The first error text is kept for the end-of-run warning.
                unKnownErrorMsg = string.IsNullOrEmpty(unKnownErrorMsg) ? quabevoEntity.Errors : unKnownErrorMsg;
                return PulishSplitResult.UnknownError;
            }

            if (quabevoEntity.BusinessError.IsNotNullOrEmpty())
            {
                // A business error that mentions the limit is reported as BeyondLimit. Any other
                // business error is handled like an unknown error.
                if (quabevoEntity.BusinessError.Contains("上限"))
                {
                    return PulishSplitResult.BeyondLimit;
                }
                unKnownErrorMsg = string.IsNullOrEmpty(unKnownErrorMsg) ? quabevoEntity.BusinessError : unKnownErrorMsg;
                return PulishSplitResult.UnknownError;
            }
            return PulishSplitResult.Doen;

        }

        public string LoadingMsg
        {
            get { return _loadingMsg; }
            set
            {
                _loadingMsg = value;
                NotifyOfPropertyChange(() => LoadingMsg);
            }
        }

        /// <summary>
        /// IsLoading blocks CanClose while it is true, and TryClose(bool) resets it.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
            }
        }

        /// <summary>
        /// A logout comes first when asked for. IsPublished is set to true only for the duration of
        /// the close, so CanClose skips its prompt, and is reset to false afterwards.
        /// </summary>
        private void TryClose(bool logout)
        {
            if (logout)
                LoginStoring.Logout();
            IsLoading = false;
            _currentInfo.IsPublished = true;
            TryClose();
            _currentInfo.IsPublished = false;
        }
        #endregion

    }
}
