/*
 * Models an inquiry bill for UI binding: every shown property setter stores its value and raises a
 * change notification. Products and suppliers are each held three ways: a service-level list
 * (ProdInfos, SupplierInfos), a UI ObservableCollection that is rebuilt whenever the service list
 * is assigned, and a list of numbers (ProdNos, SupplierNos). The add, remove and replace methods
 * edit only the UI collections and the number lists, and ResetObservableCollection copies the UI
 * contents back into the service lists. New builds an instance whose lists all exist, which those
 * edit methods need. The Copy factories create a fresh instance from another inquiry or from a
 * purchase requisition, and the requisition is kept as the superior bill.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Common;
using Quabevo.Domain.Infrastructure;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 询价单信息类
    /// </summary>
    public class InquireBillInfo : BillInfo
    {
        #region 变量

        private string _billTitle;
        
        /// <summary>
        /// 询价日期
        /// </summary>
        private DateTime? _inquireDate;

        /// <summary>
        /// 是否含税
        /// </summary>
        private bool? _isHaveTax;

        /// <summary>
        /// 供应商信息集合
        /// </summary>
        private IList<SupplierInfoOfInquire> _supplierInfos;

        /// <summary>
        /// 供应商编号集合
        /// </summary>
        private IList<string> _supplierNos;


        /// <summary>
        /// 产品信息集合
        /// </summary>
        private IList<ProdInfoOfInquire> _prodInfos;

        /// <summary>
        /// 是否先生
        /// </summary>
        private bool _isMr;

        /// <summary>
        /// Quote bills under this inquiry; SubordinateInfosCount reads them through the property
        /// and reports 0 when the list is null.
        /// </summary>
        private IList<QuoteBillInfo> _subordinateInfos;

        /// <summary>
        /// Set by Copy(PurchaseRequisitionBillInfo, string) to the requisition the inquiry was made
        /// from.
        /// </summary>
        private LightBillInfo _superiorInfo;

        /// <summary>
        /// 公司名称
        /// </summary>
        private string _companyName;

        /// <summary>
        /// 报价截至日期
        /// </summary>
        private DateTime? _quoteDeadlineDate;

        /// <summary>
        /// 预计交货日期
        /// </summary>
        private DateTime? _expectDeliveryDate;

        /// <summary>
        /// 交货方式
        /// </summary>
        private string _deliveryMode;

        /// <summary>
        /// 付款方式
        /// </summary>
        private string _paymentMode;

        /// <summary>
        /// 付款约定
        /// </summary>
        private string _paymentConvention;

        /// <summary>
        /// 交货地省份编号
        /// </summary>
        private string _deliveryProvinceCode;

        /// <summary>
        /// 交货地省份名称
        /// </summary>
        private string _deliveryProvinceText;

        /// <summary>
        /// 交货地城市编号
        /// </summary>
        private string _deliveryCityCode;

        /// <summary>
        /// 交货地城市名称
        /// </summary>
        private string _deliveryCityText;

        /// <summary>
        /// 是否开票
        /// </summary>
        private bool? _isInvoiced;

        /// <summary>
        /// 票据类型
        /// </summary>
        private string _invoiceType;

        /// <summary>
        /// 税率
        /// </summary>
        private int? _taxRate;

        /// <summary>
        /// 产品信息编号集合
        /// </summary>
        private IList<string> _prodNos;

        /// <summary>
        /// 是否发布
        /// </summary>
        private bool _isPublished;

        #endregion

        #region 属性

        /// <summary>
        /// 获取 下级单据数量
        /// </summary>
        public virtual int SubordinateInfosCount { get { return SubordinateInfos == null ? 0 : SubordinateInfos.Count; } }

        #region 扩展 显示使用

        /// <summary>
        /// 扩展 显示我方联系人名称
        /// </summary>
        public virtual string OurFormatContacterName { get { return OurContacterName + (OurIsMr ? " 先生" : " 女士"); } }

        /// <summary>
        /// 扩展 显示交货地
        /// </summary>
        public virtual string DeliveryFormatAddress { get { return DeliveryProvinceText == DeliveryCityText ? DeliveryCityText != "请选择" ? DeliveryCityText : string.Empty : (DeliveryProvinceText != "请选择" ? DeliveryProvinceText : string.Empty) + (DeliveryCityText != "请选择" ? DeliveryCityText : string.Empty); } }

        /// <summary>
        /// 获取/设置 询价日期
        /// </summary>
        public virtual DateTime? InquireDate
        {
            get { return _inquireDate; }
            set
            {
                _inquireDate = value;
                // Notification is raised on every assignment, even when the new value equals the
                // old one; the other setters in this class follow the same pattern.
                NotifyOfPropertyChange(() => InquireDate);
            }
        }

        /// <summary>
        /// Copy(PurchaseRequisitionBillInfo, string) fills this from the given title, or builds
        /// "采购" plus the first UI product name when no title is given.
        /// </summary>
        public virtual string BillTitle
        {
            get { return _billTitle; }
            set
            {
                _billTitle = value;
                NotifyOfPropertyChange(() => BillTitle);
            }
        }
        #endregion

        /// <summary>
        /// 获取/设置 产品信息编号集合
        /// </summary>
        public virtual IList<string> ProdNos
        {
            // Parallel list of product numbers, kept by the ProdInfo-based add, remove and replace
            // methods; changes to its contents raise no notification, only replacing the whole
            // list does.
            get { return _prodNos; }
            set
            {
                _prodNos = value;
                NotifyOfPropertyChange(() => ProdNos);
            }
        }

        /// <summary>
        /// 添加多个产品信息
        /// </summary>
        /// <param name="prodInfos">要添加的产品信息数组</param>
        public virtual void AddProdInfos(IList<ProdInfo> prodInfos)
        {
            // A null list is ignored; each item goes through the private overload with the default
            // index -1, so all of them are appended in order.
            if (prodInfos == null) return;
            foreach (ProdInfo info in prodInfos) AddProdInfo(info);
        }

        /// <summary>
        /// 添加一个产品信息
        /// </summary>
        /// <param name="prodInfo">要添加的产品信息</param>
        /// <param name="insertIndex">要插入到集合的位置</param>
        private void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            // ProdNos and UIProdInfos must be non-null here; New creates both. The same product
            // can be added twice, which leaves its number twice in ProdNos.
            if (prodInfo == null) return;
            ProdNos.Add(prodInfo.ProdNo);
            // -1 means append; any other index inserts at that position, which ReplaceProdInfo
            // uses. The list gets a ProdInfoOfInquire made by Copy, not the ProdInfo passed in.
            if (insertIndex == -1)
                UIProdInfos.Add(ProdInfoOfInquire.Copy(prodInfo));
            else
                UIProdInfos.Insert(insertIndex, ProdInfoOfInquire.Copy(prodInfo));
        }

        /// <summary>
        /// 添加一个产品信息
        /// </summary>
        /// <param name="currentProdInfo">要添加的产品信息</param>
        public virtual void AddProdInfo(ProdInfoOfInquire currentProdInfo)
        {
            // Unlike the ProdInfo overload, this adds the given object itself to UIProdInfos,
            // checks no null, and adds nothing to ProdNos.
            UIProdInfos.Add(currentProdInfo);
        }

        /// <summary>
        /// 删除单个产品信息
        /// </summary>
        /// <param name="currentProdInfo">要删除的产品信息</param>
        public virtual void RemoveProdInfo(ProdInfoOfInquire currentProdInfo)
        {
            // ProdNos.Remove removes only the first matching number, so with duplicates one entry
            // stays; UIProdInfos.Remove removes the first item equal to the argument.
            if (currentProdInfo == null) return;
            ProdNos.Remove(currentProdInfo.ProdNo);
            UIProdInfos.Remove(currentProdInfo);
        }

        /// <summary>
        /// 替换产品
        /// </summary>
        /// <param name="currentProdInfo">被替换产品</param>
        /// <param name="prodInfo">替换产品</param>
        public virtual void ReplaceProdInfo(ProdInfoOfInquire currentProdInfo, ProdInfo prodInfo)
        {
            if (currentProdInfo == null || prodInfo == null) return;
            // The index is read before removal so the replacement takes the same slot: [A,B,C]
            // replacing B gives index 1, removal leaves [A,C], insertion at 1 gives [A,new,C]. If
            // the item is not in the list, IndexOf returns -1, which AddProdInfo treats as append.
            int prodInfoInsertIndex = UIProdInfos.IndexOf(currentProdInfo);
            RemoveProdInfo(currentProdInfo);
            AddProdInfo(prodInfo, prodInfoInsertIndex);
        }

        /// <summary>
        /// Backs UIProdInfos; its setter raises no notification, so the ProdInfos setter raises it
        /// after rebuilding the collection.
        /// </summary>
        private IList<ProdInfoOfInquire> _uiProdInfos;

        /// <summary>
        /// 产品界面显示信息集合
        /// *同样字段，由于界面级与服务级的实时更新不兼容，所以将其更新频率较低的部分保留在该部分
        /// </summary>
        public virtual IList<ProdInfoOfInquire> UIProdInfos { get => _uiProdInfos; set => _uiProdInfos = value; }

        /// <summary>
        /// 扩展 产品名称摘要（用于显示结果）
        /// </summary>
        public virtual string ProdAbstract
        {
            // Shows only the first UI product's name, or "--" when the UI list is null or empty.
            get { if (UIProdInfos != null && UIProdInfos.Count > 0) { return UIProdInfos[0].ProdName; } else return "--"; }
        }

        /// <summary>
        /// 获取/设置 产品信息集合
        /// </summary>
        public virtual IList<ProdInfoOfInquire> ProdInfos
        {
            get { return _prodInfos; }
            set
            {
                // Notification for ProdInfos is raised before the null check, so it fires even
                // when null is assigned.
                _prodInfos = value;
                NotifyOfPropertyChange(() => ProdInfos);

                // Assigning null leaves UIProdInfos as it was.
                if (_prodInfos == null) return;
                // The new ObservableCollection holds the same item objects as _prodInfos but is a
                // separate list, so later adds and removes on the UI side do not reach ProdInfos
                // until ResetObservableCollection runs.
                UIProdInfos = new ObservableCollection<ProdInfoOfInquire>(_prodInfos);
                NotifyOfPropertyChange(() => UIProdInfos);
            }
        }


        /// <summary>
        /// 获取/设置 报价截至日期
        /// </summary>
        public virtual DateTime? QuoteDeadlineDate
        {
            get { return _quoteDeadlineDate; }
            set
            {
                _quoteDeadlineDate = value;
                NotifyOfPropertyChange(() => QuoteDeadlineDate);
            }
        }

        /// <summary>
        /// 获取/设置 预计交货日期
        /// </summary>
        public virtual DateTime? ExpectDeliveryDate
        {
            get { return _expectDeliveryDate; }
            set
            {
                _expectDeliveryDate = value;
                NotifyOfPropertyChange(() => ExpectDeliveryDate);
            }
        }

        /// <summary>
        /// 获取/设置 交货方式
        /// </summary>
        public virtual string DeliveryMode
        {
            get { return _deliveryMode; }
            set
            {
                _deliveryMode = value;
                NotifyOfPropertyChange(() => DeliveryMode);
            }
        }

        /// <summary>
        /// 获取/设置 交货地省份编号
        /// </summary>
        public virtual string DeliveryProvinceCode
        {
            get { return _deliveryProvinceCode; }
            set
            {
                _deliveryProvinceCode = value;
                NotifyOfPropertyChange(() => DeliveryProvinceCode);
            }
        }

        /// <summary>
        /// 获取/设置 交货地省份名称
        /// </summary>
        public virtual string DeliveryProvinceText
        {
            get { return _deliveryProvinceText; }
            set
            {
                _deliveryProvinceText = value;
                NotifyOfPropertyChange(() => DeliveryProvinceText);
            }
        }

        /// <summary>
        /// 获取/设置 交货地城市编号
        /// </summary>
        public virtual string DeliveryCityCode
        {
            get { return _deliveryCityCode; }
            set
            {
                _deliveryCityCode = value;
                NotifyOfPropertyChange(() => DeliveryCityCode);
            }
        }

        /// <summary>
        /// 获取/设置 交货地城市名称
        /// </summary>
        public virtual string DeliveryCityText
        {
            get { return _deliveryCityText; }
            set
            {
                _deliveryCityText = value;
                NotifyOfPropertyChange(() => DeliveryCityText);
            }
        }

        /// <summary>
        /// 获取/设置 是否开票
        /// </summary>
        public virtual bool? IsInvoiced
        {
            get { return _isInvoiced; }
            set
            {
                _isInvoiced = value;
                NotifyOfPropertyChange(() => IsInvoiced);
            }
        }

        /// <summary>
        /// 获取/设置 票据类型
        /// </summary>
        public virtual string InvoiceType
        {
            get { return _invoiceType; }
            set
            {
                _invoiceType = value;
                NotifyOfPropertyChange(() => InvoiceType);
            }
        }

        /// <summary>
        /// 获取/设置 税率
        /// </summary>
        public virtual int? TaxRate
        {
            get { return _taxRate; }
            set
            {
                _taxRate = value;
                NotifyOfPropertyChange(() => TaxRate);
            }
        }

        /// <summary>
        /// 获取/设置 付款方式
        /// </summary>
        public virtual string PaymentMode
        {
            get { return _paymentMode; }
            set
            {
                _paymentMode = value;
                NotifyOfPropertyChange(() => PaymentMode);
            }
        }

        /// <summary>
        /// 获取/设置 付款约定
        /// </summary>
        public virtual string PaymentConvention
        {
            get { return _paymentConvention; }
            set
            {
                _paymentConvention = value;
                NotifyOfPropertyChange(() => PaymentConvention);
            }
        }

        /// <summary>
        /// 获取/设置 是否先生
        /// </summary>
        public virtual bool IsMr
        {
            get { return _isMr; }
            set
            {
                _isMr = value;
                NotifyOfPropertyChange(() => IsMr);
            }
        }

        /// <summary>
        /// 获取/设置 是否含税（是否发含税报价）
        /// </summary>
        public virtual bool? IsHaveTax
        {
            get { return _isHaveTax; }
            set
            {
                _isHaveTax = value;
                NotifyOfPropertyChange(() => IsHaveTax);
            }
        }

        /// <summary>
        /// 获取/设置 公司名称
        /// </summary>
        public virtual string CompanyName
        {
            get { return _companyName; }
            set
            {
                _companyName = value;
                NotifyOfPropertyChange(() => CompanyName);
            }
        }

        /// <summary>
        /// 获取/设置 供应商信息集合
        /// </summary>
        public virtual IList<SupplierInfoOfInquire> SupplierInfos
        {
            get { return _supplierInfos; }
            set
            {
                // Works like the ProdInfos setter: null leaves UISupplierInfos unchanged, and
                // otherwise a separate ObservableCollection of the same item objects replaces it.
                _supplierInfos = value;
                NotifyOfPropertyChange(() => SupplierInfos);

                if (_supplierInfos == null) return;
                UISupplierInfos = new ObservableCollection<SupplierInfoOfInquire>(_supplierInfos);
                NotifyOfPropertyChange(() => UISupplierInfos);
            }
        }

        /// <summary>
        /// Backs UISupplierInfos; the SupplierInfos setter raises its notification.
        /// </summary>
        private IList<SupplierInfoOfInquire> _uiSupplierInfos;

        /// <summary>
        /// 供应商界面显示信息集合
        /// *同样字段，由于界面级与服务级的实时更新不兼容，所以将其更新频率较低的部分保留在该部分
        /// </summary>
        public virtual IList<SupplierInfoOfInquire> UISupplierInfos { get => _uiSupplierInfos; set => _uiSupplierInfos = value; }

        /// <summary>
        /// 获取/设置 供应商编号集合
        /// </summary>
        public virtual IList<string> SupplierNos
        {
            // Parallel list of supplier numbers kept by the SupplierInfo-based add, remove and
            // replace methods; the parameterless AddSupplierInfo adds nothing here.
            get { return _supplierNos; }
            set
            {
                _supplierNos = value;
                NotifyOfPropertyChange(() => SupplierNos);
            }
        }

        /// <summary>
        /// 重置所有集合对象
        /// </summary>
        public override void ResetObservableCollection()
        {
            // All four lists must be non-null. The existing service lists are cleared and refilled
            // rather than reassigned, so their setters do not run and the UI collections are not
            // rebuilt.
            SupplierInfos.Clear();
            foreach (SupplierInfoOfInquire info in UISupplierInfos)
            {
                // Trimming changes the shared object, so the UI item shows the trimmed email as
                // well; a null email is left null.
                if (info.Email != null)
                    info.Email = info.Email.Trim();
                SupplierInfos.Add(info);
            }
            // Products are copied back in UI order with no changes to the items.
            ProdInfos.Clear();
            foreach (ProdInfoOfInquire info in UIProdInfos)
            {
                ProdInfos.Add(info);
            }
        }

        /// <summary>
        /// 添加一个供应商信息
        /// </summary>
        public virtual void AddSupplierInfo()
        {
            // Appends a blank entry made by SupplierInfoOfInquire.New to the UI list only, with no
            // supplier number.
            UISupplierInfos.Add(SupplierInfoOfInquire.New());
        }

        /// <summary>
        /// 添加一个供应商信息
        /// </summary>
        /// <param name="supplierInfo">要添加的供应商对象</param>
        /// <param name="insertIndex">要插入到集合的位置</param>
        public virtual void AddSupplierInfo(SupplierInfo supplierInfo, int insertIndex = -1)
        {
            // A null supplier is ignored. The number is recorded first, and then a Copy is either
            // appended (-1) or inserted at insertIndex, as for products.
            if (supplierInfo == null) return;
            SupplierNos.Add(supplierInfo.SupplierNo);
            if (insertIndex == -1)
            {
                UISupplierInfos.Add(SupplierInfoOfInquire.Copy(supplierInfo));
            }
            else
            {
                UISupplierInfos.Insert(insertIndex, SupplierInfoOfInquire.Copy(supplierInfo));
            }
        }

        /// <summary>
        /// 删除单个供应商信息
        /// </summary>
        /// <param name="supplierInfoOfInquire">要删除的供应商信息</param>
        public virtual void RemoveSupplierInfo(SupplierInfoOfInquire supplierInfoOfInquire)
        {
            // Only the first matching supplier number is removed from SupplierNos, so duplicates
            // leave one behind.
            if (supplierInfoOfInquire == null) return;
            SupplierNos.Remove(supplierInfoOfInquire.SupplierNo);
            UISupplierInfos.Remove(supplierInfoOfInquire);
        }

        /// <summary>
        /// 替换供应商
        /// </summary>
        /// <param name="supplierInfoOfInquire">被替换供应商</param>
        /// <param name="supplierInfo">替换供应商</param>
        public virtual void ReplaceSupplierInfo(SupplierInfoOfInquire supplierInfoOfInquire, SupplierInfo supplierInfo)
        {
            if (supplierInfoOfInquire == null || supplierInfo == null) return;
            // Same slot-keeping order as ReplaceProdInfo: the index is taken before removal; a
            // supplier not in the list gives -1, so the replacement is appended.
            int supplierInfoOfInquireInsertIndex = UISupplierInfos.IndexOf(supplierInfoOfInquire);
            RemoveSupplierInfo(supplierInfoOfInquire);
            AddSupplierInfo(supplierInfo, supplierInfoOfInquireInsertIndex);
        }


        /// <summary>
        /// 获取 发送状态
        /// </summary>
        public virtual string SendStatus { get { if (SupplierInfos != null && SupplierInfos.Count > 0) { return "已发送"; } else return "未发送"; } }


        /// <summary>
        /// 获取/设置 是否发布
        /// </summary>
        public virtual bool IsPublished
        {
            // Changes raise a notification; no other member here reads this flag.
            get { return _isPublished; }
            set
            {
                _isPublished = value;
                NotifyOfPropertyChange(() => IsPublished);
            }
        }

        /// <summary>
        /// 获取/设置 上级单据
        /// </summary>
        public virtual LightBillInfo SuperiorInfo
        {
            // Holds the source requisition object itself when the inquiry is created by Copy from
            // a requisition.
            get { return _superiorInfo; }
            set
            {
                _superiorInfo = value;
                NotifyOfPropertyChange(() => SuperiorInfo);
            }
        }

        /// <summary>
        /// 获取/设置 下级单据集合
        /// </summary>
        public virtual IList<QuoteBillInfo> SubordinateInfos
        {
            // Assigning a list raises a notification; changes to its contents do not.
            get { return _subordinateInfos; }
            set
            {
                _subordinateInfos = value;
                NotifyOfPropertyChange(() => SubordinateInfos);
            }
        }

        #endregion

        #region 静态方法

        /// <summary>
        /// 根据一个空构造函数产生一个新对象
        /// </summary>
        public static InquireBillInfo New()
        {
            // The initializer goes through the setters, so the ProdInfos and SupplierInfos
            // assignments also create empty UIProdInfos and UISupplierInfos. InquireDate starts as
            // today's date at midnight.
            return new InquireBillInfo { InquireDate = DateTime.Today, SupplierInfos = new List<SupplierInfoOfInquire>(), SupplierNos = new List<string>(), AttachmentInfos = new List<AttachmentInfoOfBill>(), ProdInfos = new List<ProdInfoOfInquire>(), ProdNos = new List<string>() };
        }

        /// <summary>
        /// 复制单据信息（不复制审核信息，状态，因为新记录是草稿）
        /// </summary>
        /// <param name="info">要复制的对象</param>
        /// <param name="dateEnable">是否同时复制日期</param>
        public static InquireBillInfo Copy(InquireBillInfo info, bool dateEnable = false)
        {
            // Starting from New means InquireDate is today rather than the source's date, and
            // suppliers are not carried over: the copy has empty supplier lists.
            InquireBillInfo newInfo = New();
            newInfo.BillTitle = info.BillTitle;
            // With dateEnable false (the default) both dates become null; Copy(x, true) carries
            // the source's QuoteDeadlineDate and ExpectDeliveryDate.
            newInfo.QuoteDeadlineDate = dateEnable ? info.QuoteDeadlineDate : null;
            newInfo.ExpectDeliveryDate = dateEnable ? info.ExpectDeliveryDate : null;
            newInfo.DeliveryProvinceCode = info.DeliveryProvinceCode;
            newInfo.DeliveryProvinceText = info.DeliveryProvinceText;
            newInfo.DeliveryCityCode = info.DeliveryCityCode;
            newInfo.DeliveryCityText = info.DeliveryCityText;
            newInfo.DeliveryMode = info.DeliveryMode;
            newInfo.IsInvoiced = info.IsInvoiced;
            newInfo.InvoiceType = info.InvoiceType;
            newInfo.TaxRate = info.TaxRate;
            newInfo.PaymentMode = info.PaymentMode;
            newInfo.PaymentConvention = info.PaymentConvention;
            newInfo.Remarks = info.Remarks;
            newInfo.OurName = info.OurName;
            newInfo.OurContacterName = info.OurContacterName;
            newInfo.OurIsMr = info.OurIsMr;
            newInfo.OurEmail = info.OurEmail;
            newInfo.OurTelCountryNo = info.OurTelCountryNo;
            newInfo.OurTelNo = info.OurTelNo;
            newInfo.OurMobie = info.OurMobie;
            newInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            newInfo.OurFaxNo = info.OurFaxNo;

            // Attachments are copied item by item into a new list, so edits to the copy do not
            // touch the source's attachment objects.
            if (info.AttachmentInfos != null)
                newInfo.AttachmentInfos = new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));
            if (info.ProdInfos != null)
            {
                // Products come from the source's ProdInfos, not its UIProdInfos, so UI edits not
                // yet pushed by ResetObservableCollection are not copied. The setter rebuilds
                // UIProdInfos from the copied items.
                newInfo.ProdInfos = new List<ProdInfoOfInquire>(info.ProdInfos.ToList().Select(ProdInfoOfInquire.Copy));
                // ProdNos goes into a new list, so adding or removing numbers on the copy leaves
                // the source unchanged.
                if (info.ProdInfos != null) newInfo.ProdNos = new List<string>(info.ProdNos);
            }

            return newInfo;
        }

        /// <summary>
        /// 复制采购申请单信息
        /// </summary>
        /// <param name="info">要复制的对象</param>
        public static InquireBillInfo Copy(PurchaseRequisitionBillInfo info, string title)
        {
            InquireBillInfo newInfo = New();
            // A non-empty title wins. Otherwise, with title "" and a first UI product named "X",
            // the title becomes "采购X". With no UI products, BillTitle stays null.
            if (!string.IsNullOrEmpty(title))

                newInfo.BillTitle = title;

            else if (info.UIProdInfos != null && info.UIProdInfos.Count > 0)
                newInfo.BillTitle = string.Format("采购{0}", info.UIProdInfos[0].ProdName);

            newInfo.Remarks = info.Remarks;

            // Attachments are copied item by item, as in the inquiry Copy.
            if (info.AttachmentInfos != null)
                newInfo.AttachmentInfos = new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));
            if (info.ProdInfos != null)
            {
                // The title reads UIProdInfos, but the copied products come from the requisition's
                // ProdInfos; the ProdInfos setter then builds the new UI list.
                newInfo.ProdInfos = new List<ProdInfoOfInquire>(info.ProdInfos.ToList().Select(ProdInfoOfInquire.Copy));
                if (info.ProdInfos != null) newInfo.ProdNos = new List<string>(info.ProdNos);
            }
            // The requisition's delivery deadline becomes this inquiry's expected delivery date.
            newInfo.ExpectDeliveryDate = info.DeliveryDeadlineDate;
            // Links the new inquiry to its source requisition through SuperiorInfo.
            newInfo.SuperiorInfo = info;
            return newInfo;
        }
        #endregion

        #region 方法

        /// <summary>
        /// 复制 交货地址使用用户常用填写单据的常用地址
        /// </summary>
        public override void Copy(OurInfo info)
        {
            // The base copy runs first, even when info is null. The delivery province and city are
            // then taken from the user's own address, and a null info leaves them unchanged.
            base.Copy(info);
            if (info != null)
            {
                DeliveryProvinceCode = info.OurProvinceCode;
                DeliveryProvinceText = info.OurProvinceText;
                DeliveryCityCode = info.OurCityCode;
                DeliveryCityText = info.OurCityText;
            }
        }

        #endregion
    }
}
