/*
 * Contract bill entity. On top of BillInfoWithProd it carries contract dates, payment and delivery
 * terms, attachments and a product list, and each setter raises a change notification. Products
 * are added through AddProdInfo into UIProdInfos, while ProdNos keeps a comma-joined string of
 * their numbers; ResetObservableCollection later rebuilds ProdInfos from UIProdInfos. New builds
 * an empty contract with non-null lists. Copy starts from New and carries over terms, contacts,
 * attachments and products, but not the validity period. CustomContractInfoMapper binds the scalar
 * properties to BILL_CONTRACT; the attachment and product lists have no column there.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quabevo.Core.WPF.Common;
using DapperExtensions;
using DapperExtensions.Mapper;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity
{
    public class ContractInfo : BillInfoWithProd<ProdInfoOfContract>
    {
        /// <summary>
        /// Own backing field for the overridden attachment list. New and Copy always set it to a
        /// list, but a ContractInfo built with the constructor has null here.
        /// </summary>
        private IList<AttachmentInfoOfBill> _attachmentInfos;
        /// <summary>
        /// 附件
        /// </summary>
        public override IList<AttachmentInfoOfBill> AttachmentInfos
        {
            get { return _attachmentInfos; }
            set
            {
                _attachmentInfos = value;
                NotifyOfPropertyChange(() => AttachmentInfos);
            }
        }

        #region 字段

        /// <summary>
        /// Nullable dates. A contract from New or Copy has no start or end date until one is set,
        /// which makes IsValid false and ContractValidity return "--".
        /// </summary>
        private DateTime? _contractStartDate;
        private DateTime? _contractEndDate;
        private DateTime? _contractDate;
        private string _paymentMode;
        private string _paymentConvention;
        private string _deliveryMode;
        private string _prodNo;

        private IList<ProdInfoOfContract> _prodInfos;
        private string _customNo;
        private string _remarks;
        private bool _isIgnoreRemind;
        private string _supplierCustomNo;


        #endregion

        #region 属性

        /// <summary>
        /// 客户编号（采购编号）
        /// </summary>
        public virtual string CustomNo
        {
            get { return _customNo; }
            set
            {
                _customNo = value;
                this.NotifyOfPropertyChange(() => CustomNo);
            }
        }

        /// <summary>
        /// 交货方式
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
        /// 付款方式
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
        /// 付款约定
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
        /// 供应商自定义编号
        /// </summary>
        public override string SupplierCustomNo
        {
            get { return _supplierCustomNo; }
            set
            {
                _supplierCustomNo = value;
                NotifyOfPropertyChange(() => SupplierCustomNo);
            }
        }
        /// <summary>
        /// 合同日期
        /// </summary>
        public virtual DateTime? ContractDate
        {
            get { return _contractDate; }
            set
            {
                _contractDate = value;
                this.NotifyOfPropertyChange(() => ContractDate);
            }
        }
        /// <summary>
        /// 合同起始日期
        /// </summary>
        public virtual DateTime? ContractStartDate
        {
            get { return _contractStartDate; }
            set
            {
                _contractStartDate = value;
                this.NotifyOfPropertyChange(() => ContractStartDate);
            }
        }
        /// <summary>
        /// 合同截止日期
        /// </summary>
        public virtual DateTime? ContractEndDate
        {
            get { return _contractEndDate; }
            set
            {
                _contractEndDate = value;
                this.NotifyOfPropertyChange(() => ContractEndDate);
            }
        }

        /// <summary>
        /// 当前合同是否在有效期内
        /// </summary>
        public virtual bool IsValid
        {
            // Both ends are inclusive and are compared against today's midnight. Comparing with a
            // null date yields false, so a missing start or end date makes the contract invalid
            // rather than open-ended.
            get {
                return DateTime.Now.Date >= ContractStartDate && DateTime.Now.Date <= ContractEndDate;
            }
        }


        /// <summary>
        /// 获取合同有效期
        /// </summary>
        public virtual string ContractValidity
        {
            get {
                // If either date is missing the result is "--". Otherwise both dates are formatted
                // yyyy-MM-dd and joined with " 至 ".
                if (ContractStartDate==null||ContractEndDate==null)
                {
                    return "--";
                }

                return ContractStartDate.Value.ToString("yyyy-MM-dd") + " 至 " + ContractEndDate.Value.ToString("yyyy-MM-dd");
            }
        }


        /// <summary>
        /// 添加商品信息
        /// </summary>
        /// <param name="prodInfo"></param>
        public override void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            // A null product is ignored: neither ProdNos nor UIProdInfos changes.
            if (prodInfo == null)
            {
                return;
            }

            // ProdNos grows as a comma-joined string. Adding P1 to an empty ProdNos gives "P1",
            // and adding P2 then gives "P1,P2". Nothing checks for repeats, so adding the same
            // product twice lists its number twice.
            if (!string.IsNullOrEmpty(ProdNos))
            {
                ProdNos = ProdNos + "," + prodInfo.ProdNo;
            }
            else
            {
                ProdNos = prodInfo.ProdNo;
            }
            // The default of -1 appends; any other value is passed to Insert as the position. The
            // list receives the result of ProdInfoOfContract.Copy rather than prodInfo itself, and
            // ProdInfos stays untouched until ResetObservableCollection runs.
            if (insertIndex == -1)
            {
                UIProdInfos.Add(ProdInfoOfContract.Copy(prodInfo));
            }
            else
            {
                UIProdInfos.Insert(insertIndex, ProdInfoOfContract.Copy(prodInfo));
            }
        }

        /// <summary>
        /// 是否忽略提醒信息
        /// </summary>
        public virtual bool IsIgnoreRemind
        {
            get { return _isIgnoreRemind; }
            set
            {
                _isIgnoreRemind = value;
                this.NotifyOfPropertyChange(() => IsIgnoreRemind);
            }
        }



        /// <summary>
        /// 摘要，通过排序规则生成的字段
        /// </summary>
        public virtual string ProdAbstract
        {
            get
            {
                // A null or empty ProdInfos gives an empty string. Otherwise the first item's
                // string form is followed by "等 " and the count, so three items give "<first>等
                // 3项". It reads ProdInfos, not UIProdInfos, so products added since the last
                // ResetObservableCollection are not counted.
                if (ProdInfos == null)
                {
                    return string.Empty;
                }
                if (ProdInfos.Count == 0)
                {
                    return string.Empty;
                }
                return ProdInfos[0] + "等 " + ProdInfos.Count + "项";
            }
        }

        #endregion

        #region 静态方法

       
        public override void ResetObservableCollection()
        {
            // Replaces the contents of ProdInfos with UIProdInfos, keeping their order. ProdInfos
            // must already be non-null, as New and Copy ensure.
            ProdInfos.Clear();
            foreach (var prodInfo in UIProdInfos)
            {
                ProdInfos.Add(prodInfo);
            }
        }

        public static ContractInfo New()
        {
            // ContractDate takes the current date and time. Both lists start empty, and ProdNos
            // starts as an empty string so the first AddProdInfo stores the bare number.
            return new ContractInfo
            {
                ContractDate = DateTime.Now,
                SupplierInfo = Data.Entity.SupplierInfo.New(),
                AttachmentInfos = new List<AttachmentInfoOfBill>(),
                ProdInfos = new List<ProdInfoOfContract>(),
                ProdNos = string.Empty
            };
        }
        /// <summary>
        /// 复制合同信息
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static ContractInfo Copy(ContractInfo info)
        {
            // Starting from New gives the copy a fresh ContractDate and empty lists, so a null
            // AttachmentInfos or ProdInfos on the source leaves them empty rather than null. Id,
            // BillNo, CustomNo, ContractDate and IsIgnoreRemind are not taken from the source.
            var retInfo = New();
            // SupplierInfo is assigned as is and not passed through a Copy method; the flat
            // supplier fields below are carried over one by one.
            retInfo.SupplierInfo = info.SupplierInfo;
            retInfo.SupplierName = info.SupplierName;
            retInfo.SupplierContacterName = info.SupplierContacterName;
            retInfo.SupplierMobie = info.SupplierMobie;
            retInfo.SupplierTelCountryNo = info.SupplierTelCountryNo;
            retInfo.SupplierTelNo = info.SupplierTelNo;
            retInfo.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            retInfo.SupplierFaxNo = info.SupplierFaxNo;
           
            retInfo.SupplierEmail = info.SupplierEmail;
            retInfo.DeliveryMode = info.DeliveryMode;
            // The validity period is cleared, so the copy needs its own start and end dates, and
            // IsValid stays false until they are set.
            retInfo.ContractStartDate = null;
            retInfo.ContractEndDate = null;
            retInfo.PaymentMode = info.PaymentMode;
            retInfo.PaymentConvention = info.PaymentConvention;
            retInfo.Remarks = info.Remarks;
            retInfo.OurName = info.OurName;
            retInfo.OurContacterName = info.OurContacterName;
            retInfo.OurIsMr = info.OurIsMr;
            retInfo.OurEmail = info.OurEmail;
            retInfo.OurTelCountryNo = info.OurTelCountryNo;
            retInfo.OurTelNo = info.OurTelNo;
            retInfo.OurMobie = info.OurMobie;
            retInfo.OurFaxCountryNo = info.OurFaxCountryNo;
            retInfo.OurFaxNo = info.OurFaxNo;

            if (info.AttachmentInfos != null)
            {
                // Each attachment goes through AttachmentInfoOfBill.Copy, which keeps name, path
                // and type but leaves Id and the bill foreign key unset.
                retInfo.AttachmentInfos = new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));
            }

            if (info.ProdInfos != null)
            {
                // Products are copied into ProdInfos, and ProdNos is carried over with them so the
                // number string matches the copied list.
                retInfo.ProdInfos = new List<ProdInfoOfContract>(info.ProdInfos.ToList().Select(ProdInfoOfContract.Copy));
                if (info.ProdInfos!=null)
                {
                    retInfo.ProdNos = info.ProdNos;
                }

            }
            return retInfo;
        }
        #endregion


        /// <summary>
        /// ProdName, ProdCustomNo and SupplierNo are plain auto-properties. They raise no change
        /// notification and have no column in CustomContractInfoMapper.
        /// </summary>
        public string ProdName { get; set; }

       
        public string ProdCustomNo { get; set; }

       
        public string SupplierNo { get; set; }

       
    }

    public class CustomContractInfoMapper : ClassMapper<ContractInfo>
    {
        /// <summary>
        /// Id is an identity key assigned by the database. Products are represented in this table
        /// only by the ProdNos string, and AttachmentInfos and ProdInfos are not part of it.
        /// </summary>
        public CustomContractInfoMapper()
        {
            Table("BILL_CONTRACT");

            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.BillNo).Column("BillNo");
            Map(f => f.CustomNo).Column("CustomNo");
            Map(f => f.IsIgnoreRemind).Column("IsIgnoreRemind");
            Map(f => f.ContractDate).Column("ContractDate");
            Map(f => f.ContractStartDate).Column("ContractStartDate");
            Map(f => f.ContractEndDate).Column("ContractEndDate");
            Map(f => f.FK_SUPPLIER_NO).Column("FK_SUPPLIER_NO");
            Map(f => f.SupplierName).Column("SupplierName");
            Map(f => f.SupplierContacterName).Column("SupplierContacterName");
            Map(f => f.SupplierMobie).Column("SupplierMobie");
            Map(f => f.SupplierEmail).Column("SupplierEmail");
            Map(f => f.SupplierTelCountryNo).Column("SupplierTelCountryNo");
            Map(f => f.SupplierTelNo).Column("SupplierTelNo");
            Map(f => f.SupplierFaxCountryNo).Column("SupplierFaxCountryNo");
            Map(f => f.SupplierFaxNo).Column("SupplierFaxNo");
            Map(f => f.OurName).Column("OurName");
            Map(f => f.OurContacterName).Column("OurContacterName");
            Map(f => f.OurTelCountryNo).Column("OurTelCountryNo");
            Map(f => f.OurTelNo).Column("OurTelNo");
            Map(f => f.OurMobie).Column("OurMobie");
            Map(f => f.OurFaxCountryNo).Column("OurFaxCountryNo");
            Map(f => f.OurFaxNo).Column("OurFaxNo");
            Map(f => f.OurEmail).Column("OurEmail");

            Map(f => f.PaymentMode).Column("PaymentMode");
            Map(f => f.PaymentConvention).Column("PaymentConvention");
            Map(f => f.DeliveryMode).Column("DeliveryMode");
            Map(f => f.ProdNos).Column("ProdNos");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.IsDemo).Column("IsDemo");

        }
    }
}
