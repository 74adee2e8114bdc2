/*
 * Holds a purchase requisition bill for data binding and storage; every property backed by a field
 * raises a change notification when set. Product lines are edited through AddProdInfo and
 * RemoveProdInfo on UIProdInfos, and ResetObservableCollection then copies UIProdInfos back into
 * ProdInfos and rebuilds ProdNos, so it must run before ProdInfos, ProdNos or ProdAbstract are
 * relied on. New creates an empty bill dated now, and Copy builds a fresh bill from an existing
 * one, carrying over contact data and product lines but not the deadline.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 采购申请单
    /// </summary>
    public class PurchaseRequisitionBillInfo : BillInfoWithProd<ProdInfoOfPurchaseRequisition>
    {
        private string _supplierCustomNo;
        /// <summary>
        /// 供应商自定义编号
        /// </summary>
        public string SupplierCustomNo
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

        private string _dempartment;

        public string Department
        {
            get { return _dempartment; }
            set
            {
                _dempartment = value;
                NotifyOfPropertyChange(() => Department);
            }
        }
        private string _employee;

        public string Employee
        {
            get { return _employee; }
            set
            {
                _employee = value;
                NotifyOfPropertyChange(() => Employee);
            }
        }
        private string _extNumber;

        public string ExtNumber
        {
            get { return _extNumber; }
            set
            {
                _extNumber = value;
                NotifyOfPropertyChange(() => ExtNumber);
            }
        }
        private DateTime? _deliveryDeadlineDate;

        public DateTime? DeliveryDeadlineDate
        {
            get { return _deliveryDeadlineDate; }
            set
            {
                _deliveryDeadlineDate = value;
                NotifyOfPropertyChange(() => DeliveryDeadlineDate);
            }
        }

        private DateTime? _purchaseRequisitionDate;

        public DateTime? PurchaseRequisitionDate
        {
            get { return _purchaseRequisitionDate; }
            set
            {
                _purchaseRequisitionDate = value;
                NotifyOfPropertyChange(() => PurchaseRequisitionDate);
            }
        }

        /// <summary>
        /// ProdCustomNo and ProdName are plain auto-properties, so unlike the fields above they
        /// raise no change notification.
        /// </summary>
        public string ProdCustomNo { get; set; }

        public string ProdName { get; set; }

        private IList<ProdInfoOfPurchaseRequisition> _prodInfos;

        /// <summary>
        /// Index -1 appends the ProdInfoOfPurchaseRequisition.Copy result, any other index inserts
        /// it at that position, and a null product is ignored. ProdInfos is untouched until
        /// ResetObservableCollection runs.
        /// </summary>
        public override void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            if (prodInfo == null)
            {
                return;
            }

            if (insertIndex == -1)
            {
                UIProdInfos.Add(ProdInfoOfPurchaseRequisition.Copy(prodInfo));
            }
            else
            {
                UIProdInfos.Insert(insertIndex, ProdInfoOfPurchaseRequisition.Copy(prodInfo));
            }
        }

        public string ProdAbstract
        {
            get
            {
                if (this.ProdInfos == null || this.ProdInfos.Count == 0)
                {
                    return string.Empty;
                }

                // With a first product named Bolt and three lines this gives "Bolt等 3项"; a null or
                // empty list gives an empty string. It reads ProdInfos, so UI edits show only
                // after ResetObservableCollection.
                return this.ProdInfos[0].ProdName + "等 " + this.ProdInfos.Count + "项";
            }
        }

        public override void RemoveProdInfo(ProdInfoOfPurchaseRequisition currentProdInfo)
        {
            if (currentProdInfo == null)
            {
                return;
            }

            UIProdInfos.Remove(currentProdInfo);
        }

        /// <summary>
        /// ProdInfos must be non-null here or Clear throws; New, and so Copy, set it. Lines are
        /// written back in UI order, so lines removed in the UI drop out of the stored list.
        /// </summary>
        public override void ResetObservableCollection()
        {
            ProdInfos.Clear();
            ProdNos = string.Empty;
            foreach (var info in UIProdInfos)
            {
                ProdInfos.Add(info);
                // Each number gets a leading comma that is trimmed afterwards: lines A and B give
                // ",A,B" and then "A,B"; no lines leave an empty string.
                ProdNos += string.Format(",{0}", info.ProdNo);
            }

            ProdNos = ProdNos.TrimStart(',');
        }


        /// <summary>
        /// Built anew on each read, purchase orders first and then inquiries; a null source list is
        /// skipped, so the result is never null and changing it leaves both source lists as they
        /// are.
        /// </summary>
        public IList<LightBillInfo> SubordinateInfos
        {
            get
            {
                var subordinates = new List<LightBillInfo>();
                if (_purchaseOrderBillInfos != null)
                {
                    subordinates.AddRange(_purchaseOrderBillInfos);
                }

                if (_inquireBillInfos != null)
                {
                    subordinates.AddRange(_inquireBillInfos);
                }

                return subordinates;
            }
        }


        private IList<PurchaseOrderBillInfo> _purchaseOrderBillInfos;

        public IList<PurchaseOrderBillInfo> PurchaseOrderBillInfos
        {
            get { return _purchaseOrderBillInfos; }
            set
            {
                _purchaseOrderBillInfos = value;
                NotifyOfPropertyChange(() => PurchaseOrderBillInfos);
            }
        }

        private IList<InquireBillInfo> _inquireBillInfos;

        public IList<InquireBillInfo> InquireBillInfos
        {
            get { return _inquireBillInfos; }
            set
            {
                _inquireBillInfos = value;
                NotifyOfPropertyChange(() => InquireBillInfos);
            }
        }

        private string _status;
        public string Status
        {
            // A null status reads as "未订购", so a bill that never had a status assigned still shows
            // that value.
            get { return _status ??  "未订购"; }
            set
            {
                _status = value;
                NotifyOfPropertyChange(() => Status);
            }
        }

        public string StatusIndicator
        {
            get
            {
                // Only the exact status "全部订购" gives "已完成订购"; any other value, the default
                // included, gives "未完成订购".
                return this.Status == "全部订购" ? "已完成订购" : "未完成订购";
            }
        }


        /// <summary>
        /// Dated with the current date and time, and with empty product and attachment lists so
        /// adding lines and ResetObservableCollection work without null checks.
        /// </summary>
        public static PurchaseRequisitionBillInfo New()
        {
            return new PurchaseRequisitionBillInfo
                       {
                           PurchaseRequisitionDate = DateTime.Now,
                           ProdInfos = new List<ProdInfoOfPurchaseRequisition>(),
                           AttachmentInfos = new List<AttachmentInfoOfBill>()
                       };
        }

        /// <summary>
        /// Our contact details, extension, remarks, amount, attachments and product lines are
        /// carried over; Id, BillNo, Department, Employee, status and linked bills are not, and the
        /// requisition date is the current time set by New.
        /// </summary>
        public static PurchaseRequisitionBillInfo Copy(PurchaseRequisitionBillInfo info)
        {
            var newPR = PurchaseRequisitionBillInfo.New();
            newPR.OurName = info.OurName;
            newPR.OurContacterName = info.OurContacterName;
            newPR.OurTelCountryNo = info.OurTelCountryNo;
            newPR.OurTelNo = info.OurTelNo;
            newPR.OurMobie = info.OurMobie;
            newPR.OurEmail = info.OurEmail;
            newPR.ExtNumber = info.ExtNumber;
            // The delivery deadline is cleared rather than copied, so the new bill starts without
            // one.
            newPR.DeliveryDeadlineDate = null;
            newPR.Remarks = info.Remarks;
            newPR.AggregateAmount = info.AggregateAmount;
            if (info.AttachmentInfos != null)
            {
                // A new list is built with each attachment passed through
                // AttachmentInfoOfBill.Copy, so the two bills do not share one list.
                newPR.AttachmentInfos =
                    new List<AttachmentInfoOfBill>(info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy));
            }

            if (info.ProdInfos != null)
            {
                // Product lines are rebuilt the same way; ProdNos comes along only when info has
                // product lines, otherwise the new bill keeps the value New leaves.
                newPR.ProdInfos =
                    new List<ProdInfoOfPurchaseRequisition>(
                        info.ProdInfos.ToList().Select(ProdInfoOfPurchaseRequisition.Copy));
                if (info.ProdInfos != null)
                {
                    newPR.ProdNos = info.ProdNos;
                }
            }

            return newPR;
        }
    }
}
