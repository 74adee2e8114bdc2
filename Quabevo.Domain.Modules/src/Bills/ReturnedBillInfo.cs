/*
 * Holds a product-return bill as a bindable model: the return details, a link to the bill it was
 * made from, and two parallel views of its product lines. ProdInfos is the stored list, and
 * UIProdInfos is a separate observable collection rebuilt from it each time ProdInfos is assigned.
 * The add, remove and replace methods edit only UIProdInfos and ProdNos. ResetObservableCollection
 * then writes the edited lines back into ProdInfos. New creates an instance with empty lists,
 * which the editing methods depend on, and the two Copy methods start from New and pull fields
 * from either an existing returned bill or a receiver bill.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Common;
using Quabevo.Domain.Modules.Products;
using Quabevo.Domain.Modules.Suppliers;

namespace Quabevo.Domain.Modules.Bills
{
    public class ReturnedBillInfo : BillInfo
    {
        private string _returnedReason;
        private string _returnedMode;
        private string _returnedDescription;
        /// <summary>
        /// Backing list for ProdInfos. ResetObservableCollection clears and refills this same
        /// instance rather than replacing it.
        /// </summary>
        private IList<ProdInfoOfReturnedBillInfo> _prodInfos;
        private DateTime? _returnedDate;
        /// <summary>
        /// Bill this return was created from. Copy(ReceiverBillInfo) sets it, New leaves it null,
        /// and Copy(ReturnedBillInfo) does not carry it over.
        /// </summary>
        private LightBillInfo _superiorInfo;
        private DateTime? _returnedDeadlineDate;
        private string _paymentMode;
        /// <summary>
        /// Product numbers kept beside the product lines. The private AddProdInfo adds one number
        /// per line and RemoveProdInfo removes one, so a number shared by two lines appears twice.
        /// </summary>
        private IList<string> _prodNos;

        #region Property

        public virtual string OurFormatContacterName
        {
            // Appends, after a space, a male honorific when OurIsMr is true and a female one
            // otherwise. A null OurContacterName concatenates as empty, giving just the space and
            // honorific.
            get { return OurContacterName + (OurIsMr ? " 先生" : " 女士"); }
        }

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
        /// 处理方式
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
        /// 退货说明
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

        /// <summary>
        /// 物料编码
        /// </summary>
        public virtual IList<string> ProdNos
        {
            get { return _prodNos; }
            set 
            {
                _prodNos = value;
                NotifyOfPropertyChange(() => ProdNos);
            }
        }

        /// <summary>
        /// A null list is ignored. Each entry goes through the private overload, so every product
        /// is copied, appended in input order and has its number added to ProdNos.
        /// </summary>
        public virtual void AddProdInfos(IList<ProdInfo> prodInfos)
        {
            if (prodInfos == null) return;
            foreach (var info in prodInfos)
            {
                AddProdInfo(info);
            }
        }

        /// <summary>
        /// An insertIndex of -1 means append, and any other value inserts the copy at that
        /// position, which ReplaceProdInfo uses to keep a replaced line in its slot. A null product
        /// returns before ProdNos is touched, so no number is added without a line.
        /// </summary>
        private void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            if (prodInfo == null) return;
            ProdNos.Add(prodInfo.ProdNo);

            if (insertIndex == -1)
                UIProdInfos.Add(ProdInfoOfReturnedBillInfo.Copy(prodInfo));
            else
                UIProdInfos.Insert(insertIndex, ProdInfoOfReturnedBillInfo.Copy(prodInfo));
        }

        /// <summary>
        /// Appends the given line object itself rather than a copy, and unlike the private overload
        /// it adds nothing to ProdNos.
        /// </summary>
        public virtual void AddProdInfo(ProdInfoOfReturnedBillInfo currentProdInfo)
        {
            UIProdInfos.Add(currentProdInfo);
        }

        /// <summary>
        /// Removes the first matching number from ProdNos and the line from UIProdInfos. ProdInfos
        /// still holds the line until ResetObservableCollection runs.
        /// </summary>
        public virtual void RemoveProdInfo(ProdInfoOfReturnedBillInfo currentProdInfo)
        {
            if (currentProdInfo == null) return;
            ProdNos.Remove(currentProdInfo.ProdNo);
            UIProdInfos.Remove(currentProdInfo);
        }

        public virtual void ReplaceProdInfo(ProdInfoOfReturnedBillInfo currentProdInfo, ProdInfo prodInfo)
        {
            if (currentProdInfo == null || prodInfo == null) return;
            // The index is read before removal so the replacement lands where the old line was.
            // With lines A, B, C and B replaced, the index is 1, removal leaves A, C, and
            // inserting at 1 gives A, new line, C. If currentProdInfo is not in the collection,
            // IndexOf gives -1 and the new line is appended.
            var index = UIProdInfos.IndexOf(currentProdInfo);
            this.RemoveProdInfo(currentProdInfo);
            this.AddProdInfo(prodInfo, index);
        }
        
        /// <summary>
        /// Editable view of the product lines. The ProdInfos setter assigns it a fresh observable
        /// copy, and the add, remove and replace methods change it in place. Assigning it directly
        /// raises no change notification.
        /// </summary>
        public virtual IList<ProdInfoOfReturnedBillInfo> UIProdInfos { get; set; }

        /// <summary>
        /// ProdAbstract字段需要用到（冗余字段）
        /// </summary>
        public virtual string ProdAbstract
        {
            get
            {
                // Gives the first line's name so one product can stand for the whole bill, or "--"
                // when the collection is null or empty.
                if (UIProdInfos != null && UIProdInfos.Count > 0)
                {
                    return UIProdInfos[0].ProdName;
                }
                else
                    return "--";
            }
        }

        /// <summary>
        /// 需求详情
        /// </summary>
        public virtual IList<ProdInfoOfReturnedBillInfo> ProdInfos
        {
            get { return _prodInfos; }
            set
            {
                _prodInfos = value;
                NotifyOfPropertyChange(() => ProdInfos);

                // A null assignment is stored and announced, but UIProdInfos keeps whatever lines
                // it held before.
                if (_prodInfos == null) return;

                // The observable collection is filled from the list's items, so later edits to
                // UIProdInfos do not reach ProdInfos until ResetObservableCollection copies them
                // back.
                UIProdInfos = new ObservableCollection<ProdInfoOfReturnedBillInfo>(_prodInfos);
                NotifyOfPropertyChange(() => UIProdInfos);
            }
        }

        /// <summary>
        /// Clears the stored list and then refills it from UIProdInfos in display order. The list
        /// instance is kept, so holders of ProdInfos see the new contents, but no change
        /// notification is raised for it.
        /// </summary>
        public override void ResetObservableCollection()
        {
            // ProdInfos
            ProdInfos.Clear();

            foreach (var prod in UIProdInfos)
            {
                ProdInfos.Add(prod);
            }
            // ProdInfos End

        }

        /// <summary>
        /// 退货时间
        /// </summary>
        public virtual DateTime? ReturnedDate
        {
            get { return _returnedDate; }
            set
            {
                _returnedDate = value;
                NotifyOfPropertyChange(() => ReturnedDate);
            }
        }

        /// <summary>
        /// 上级对象信息
        /// </summary>
        public virtual LightBillInfo SuperiorInfo
        {
            get { return _superiorInfo; }
            set
            {
                _superiorInfo = value;
                NotifyOfPropertyChange(() => SuperiorInfo);
            }
        }

        /// <summary>
        /// 退货截至日期
        /// </summary>
        public virtual DateTime? ReturnedDeadlineDate
        {
            get { return _returnedDeadlineDate; }
            set
            {
                _returnedDeadlineDate = value;
                NotifyOfPropertyChange(() => ReturnedDeadlineDate);
            }
        }

        /// <summary>
        /// 退款方式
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
        #endregion

        #region Static Function

        public static ReturnedBillInfo New()
        {
            // ProdInfos goes through its setter, so UIProdInfos also starts as an empty observable
            // collection. ProdNos starts as an empty list so the add and remove methods can use it
            // at once.
            return new ReturnedBillInfo()
            {
                ReturnedDate = DateTime.Now,
                SupplierInfo = SupplierInfo.New(),
                ProdInfos = new List<ProdInfoOfReturnedBillInfo>(),
                ProdNos = new List<string>(),
                AttachmentInfos = new List<AttachmentInfoOfBill>()
            };
        }

        /// <summary>
        /// Copies fields one by one onto a New instance. As a result, ReturnedDate is the time of
        /// copying, and SuperiorInfo, ReturnedDeadlineDate and PaymentMode are not carried over.
        /// SupplierInfo is shared by reference, while attachments and product lines are copied item
        /// by item.
        /// </summary>
        public static ReturnedBillInfo Copy(ReturnedBillInfo info)
        {
            var item = New();

            item.SupplierInfo = info.SupplierInfo;
            item.SupplierName = info.SupplierName;
            item.SupplierContacterName = info.SupplierContacterName;
            item.SupplierMobie = info.SupplierMobie;
            item.SupplierTelCountryNo = info.SupplierTelCountryNo;
            item.SupplierTelNo = info.SupplierTelNo;
            item.SupplierFaxCountryNo = info.SupplierFaxCountryNo;
            item.SupplierFaxNo = info.SupplierFaxNo;
            item.SupplierEmail = info.SupplierEmail;
            item.ReturnedReason = info.ReturnedReason;
            item.ReturnedMode = info.ReturnedMode;
            item.ReturnedDescription = info.ReturnedDescription;
            item.Remarks = info.Remarks;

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
            item.AggregateAmount = info.AggregateAmount;

            if (info.AttachmentInfos != null)
                item.AttachmentInfos = info.AttachmentInfos
                                           .ToList().Select(AttachmentInfoOfBill.Copy)
                                           .ToList();
            if (info.ProdInfos != null)
            {
                // Assigning through the setter also rebuilds UIProdInfos from the copied lines.
                item.ProdInfos = info.ProdInfos
                                     .ToList()
                                     .Select(ProdInfoOfReturnedBillInfo.Copy)
                                     .ToList();
                // ProdNos is copied only when the source has product lines. Otherwise the copy
                // keeps the empty list from New.
                if (info.ProdNos != null)
                    item.ProdNos = new List<string>(info.ProdNos);
            }
            return item;
        }

        /// <summary>
        /// Starts a return from a receiver bill by carrying over supplier and contact details,
        /// attachments and product lines. Return reason, mode, description, remarks and aggregate
        /// amount stay at their New defaults.
        /// </summary>
        public static ReturnedBillInfo Copy(ReceiverBillInfo info)
        {
            var item = New();

            item.SupplierInfo = info.SupplierInfo;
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
                item.AttachmentInfos = info.AttachmentInfos
                                           .ToList().Select(AttachmentInfoOfBill.Copy)
                                           .ToList();
            if (info.ProdInfos != null)
            {
                item.ProdInfos = info.ProdInfos
                                     .ToList()
                                     .Select(ProdInfoOfReturnedBillInfo.Copy)
                                     .ToList();
                if (info.ProdNos != null)
                    item.ProdNos = new List<string>(info.ProdNos);
            }
            // Links the new return to the receiver bill it was made from.
            item.SuperiorInfo = info;
            return item;
        }
        #endregion
    }
}
