/*
 * Represents a return bill whose properties raise change notifications. AddProdInfo records each
 * added product's number in the comma-joined ProdNos and places a copied line in UIProdInfos.
 * ResetObservableCollection then rebuilds ProdInfos from UIProdInfos. Copy(object) creates a
 * return either from another return or from a receiver bill. Both paths share New(BillInfo), which
 * carries over supplier, project, our-side contact details and attachments. Only the receiver path
 * links the new return back to its source bill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity.Returned
{
    public partial class ReturnedBillInfo : BillInfoWithProd<ProdInfoOfReturnedBillInfo>
    {
        private string _supplierCustomNo;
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

        #region 特有属性

        private string _returnedReason;
        private string _returnedMode;

        private string _returnedDescription;
        private DateTime? _returnedDate;
        private IList<ProdInfoOfReturnedBillInfo> _prodInfos;

        private LightBillInfo _superiorInfo;

        /// <summary>
        /// 退货原因
        /// </summary>
        public virtual string ReturnedReason
        {
            get { return _returnedReason; }
            set
            {
                _returnedReason = value;
                NotifyOfPropertyChange(() => ReturnedReason);
            }
        }

        /// <summary>
        /// 退货方式
        /// </summary>
        public virtual string ReturnedMode
        {
            get { return _returnedMode; }
            set
            {
                _returnedMode = value;
                NotifyOfPropertyChange(() => ReturnedMode);
            }
        }

        /// <summary>
        /// 其他说明
        /// </summary>
        public virtual string ReturnedDescription
        {
            get { return _returnedDescription; }
            set
            {
                _returnedDescription = value;
                NotifyOfPropertyChange(() => ReturnedDescription);
            }
        }

      

        #endregion


        #region 基础信息

        public override decimal BillType
        {
            // The value is fixed for every return bill, and the property has no setter.
            get { return 7; }
        }

        public override void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            // A null product is ignored: ProdNos and UIProdInfos stay unchanged.
            if (prodInfo == null)
            {
                return;
            }
            // ProdNos grows as a comma-joined list. For example, "A1" plus product B2 becomes
            // "A1,B2", and a null or empty value becomes just "B2". Numbers are not de-duplicated,
            // so adding A1 twice gives "A1,A1".
            if (!string.IsNullOrEmpty(ProdNos))
            {
                ProdNos = ProdNos + "," + prodInfo.ProdNo;
            }

            else
            {
                ProdNos = prodInfo.ProdNo;
            }

            // An index of -1 appends the line, and any other index inserts at that position. Only
            // Copy(object) is visible from this class, so the product's runtime type chooses which
            // fields the new line gets.
            if (insertIndex == -1)
            {
                UIProdInfos.Add(ProdInfoOfReturnedBillInfo.Copy(prodInfo));
            }
            else
            {
                UIProdInfos.Insert(insertIndex, ProdInfoOfReturnedBillInfo.Copy(prodInfo));
            }
        }

        //订单摘要为订单内第一个产品的名称
        public virtual string ProdAbstract
        {
            get
            {
                // A null or empty product list gives an empty summary; otherwise the summary is
                // the first line's ToString(), which is its ProdName.
                if(ProdInfos==null)
                {return string.Empty;}
                if(ProdInfos.Count==0)
                {return string.Empty;}
                return ProdInfos[0].ToString();
            }
        }

        #endregion

        /// <summary>
        /// 重设可查询的产品信息
        /// </summary>
        public override void ResetObservableCollection()
        {
            // ProdInfos is cleared before it is refilled, so afterwards it holds the same line
            // objects as UIProdInfos in the same order. Without the Clear, lines would be
            // duplicated on each call.
            ProdInfos.Clear();
            foreach (var prod in UIProdInfos)
            {
                ProdInfos.Add(prod);
            }
        }

        /// <summary>
        /// 退货时间
        /// </summary>
        public virtual DateTime? ReturnedDate
        {
            get { return _returnedDate; }
            set { _returnedDate = value;
            NotifyOfPropertyChange(() => ReturnedDate);
            }
        }

        private string _operator;
        /// <summary>
        /// 经办人
        /// </summary>
        public virtual string Operator
        {
            get { return _operator; }
            set { _operator = value;
            NotifyOfPropertyChange(() => Operator);
            }
        }

        private string _fkReceiverBillNo;
        /// <summary>
        /// 对应的客户订单号
        /// </summary>
        public string FK_RECEIVER_BILL_NO
        {
            get { return _fkReceiverBillNo; }
            set { _fkReceiverBillNo = value;
            NotifyOfPropertyChange(() => FK_RECEIVER_BILL_NO);
            }
        }

        public virtual LightBillInfo SuperiorInfo
        {
            get { return _superiorInfo; }
            set { _superiorInfo = value;
            NotifyOfPropertyChange(() => SuperiorInfo);
            }
        }

        private string _fkSupplierNo;

        /// <summary>
        /// ProdCustomNo and ProdName are plain properties: they raise no change notification and
        /// have no column in ReturnedMapper.
        /// </summary>
        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

        public static ReturnedBillInfo New()
        {
            // ReturnedDate starts at the current local time. The lists start empty, and ProdNos
            // starts as an empty string, so the first AddProdInfo call takes the branch that sets
            // ProdNos to just that product's number.
            ReturnedBillInfo orderInfo = new ReturnedBillInfo
                                             {
                ReturnedDate=DateTime.Now,
                                                 SupplierInfo=SupplierInfo.New(),
                                                 ProdInfos=new List<ProdInfoOfReturnedBillInfo>(){ },
                                                 ProdNos=string.Empty,
                                                 AttachmentInfos=new List<AttachmentInfoOfBill>()
                                             };
            return orderInfo;
        }
        


        public static ReturnedBillInfo Copy(object obj)
        {
            // Another return is checked before a receiver bill; null or any other type gives a
            // fresh New() bill.
            if(obj is ReturnedBillInfo)
            {
                return Copy(obj as ReturnedBillInfo);
            }
            if(obj is ReceiverBillInfo)
            {
                return Copy(obj as ReceiverBillInfo);
            }
            return New();
        }

        /// <summary>
        /// A new return with the supplier, project, our contact and attachments of the bill it is made from.
        /// </summary>
        private static ReturnedBillInfo New(BillInfo info)
        {
            // If the source has no attachments, the empty list from New() is kept. Otherwise each
            // attachment is copied one by one with AttachmentInfoOfBill.Copy.
            var item = New();
            item.SupplierInfo = info.SupplierInfo;
            item.FK_SUPPLIER_NO = info.FK_SUPPLIER_NO;
            item.SupplierCustomNo = info.SupplierCustomNo;
            item.SupplierName = info.SupplierName;
            item.SupplierContacterName = info.SupplierContacterName;
            item.SupplierMobie = info.SupplierMobie;
            item.SupplierTelCountryNo = info.SupplierTelCountryNo;
            item.SupplierTelNo = info.SupplierTelNo;
            item.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            item.SupplierFaxNo = info.SupplierFaxNo;
            item.SupplierEmail = info.SupplierEmail;
            item.ProjectName = info.ProjectName;
            item.OurName = info.OurName;
            item.OurContacterName = info.OurContacterName;
            item.OurIsMr = info.OurIsMr;
            item.OurEmail = info.OurEmail;
            item.OurTelCountryNo = info.OurTelCountryNo;
            item.OurTelNo = info.OurTelNo;
            item.OurMobie = info.OurMobie;
            item.OurFaxCountryNo = info.OurFaxCountryNo;
            item.OurFaxNo = info.OurFaxNo;
            if (info.AttachmentInfos != null)
                item.AttachmentInfos = info.AttachmentInfos.ToList().Select(x => AttachmentInfoOfBill.Copy(x)).ToList();
            return item;
        }

        /// <summary>
        /// 复制退货单
        /// </summary>
        private static ReturnedBillInfo Copy(ReturnedBillInfo info)
        {
            // BillNo, ReturnedDate, the receiver link and SuperiorInfo are not taken from the
            // source, so the copy gets today's date and no link. ProdNos is copied only when the
            // source has a product list; otherwise it stays an empty string.
            var item = New(info);
            item.ReturnedReason = info.ReturnedReason;
            item.ReturnedMode = info.ReturnedMode;
            item.ReturnedDescription = info.ReturnedDescription;
            item.Remarks = info.Remarks;
            item.AggregateAmount = info.AggregateAmount;
            if (info.ProdInfos != null)
            {
                item.ProdInfos = info.ProdInfos.ToList().Select(x => ProdInfoOfReturnedBillInfo.Copy(x)).ToList();
                item.ProdNos = info.ProdNos;
            }
            return item;
        }

        /// <summary>
        /// 由收货单生成退货单：退货原因、方式、说明、备注和金额留空，并链接到该收货单
        /// </summary>
        private static ReturnedBillInfo Copy(ReceiverBillInfo info)
        {
            // Return reason, mode, description, remarks and amount start empty. Each receiver line
            // goes through ProdInfoOfReturnedBillInfo.Copy, so the new lines carry unit prices but
            // not quantities.
            var item = New(info);
            if (info.ProdInfos != null)
            {
                item.ProdInfos = info.ProdInfos.ToList().Select(x => ProdInfoOfReturnedBillInfo.Copy(x)).ToList();
                item.ProdNos = info.ProdNos;
            }
            // 添加引用，链路
            item.FK_RECEIVER_BILL_NO = info.BillNo;
            // FK_RECEIVER_BILL_NO stores the receiver's bill number, and ReturnedMapper maps it to
            // a column. SuperiorInfo holds the receiver bill in memory and has no column in that
            // map.
            item.SuperiorInfo = info;
            return item;
        }
    }
}
