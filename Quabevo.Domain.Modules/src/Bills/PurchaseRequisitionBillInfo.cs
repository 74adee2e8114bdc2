/*
 * Models a purchase requisition bill whose product lines are kept in two lists. ProdInfos is the
 * stored list, and UIProdInfos is an ObservableCollection rebuilt from it whenever ProdInfos is
 * set. Editing methods change UIProdInfos and the parallel ProdNos list, and
 * ResetObservableCollection copies UIProdInfos back into ProdInfos. Status is derived from linked
 * purchase orders and from quotes reached through linked inquiries. Instances should come from
 * New() or Copy(), which set up the lists that the editing methods rely on.
 */
using System;
using System.Collections.Generic;
using Quabevo.Domain.Modules.Products;
using System.Collections.ObjectModel;
using System.Linq;
using Quabevo.Domain.Infrastructure;

namespace Quabevo.Domain.Modules.Bills
{
    /// <summary>
    /// 采购需求单
    /// </summary>
    public class PurchaseRequisitionBillInfo : BillInfo
    {
        /// <summary>
        /// 部门
        /// </summary>
        private string _dempartment;
        public virtual string Department
        {
            get { return _dempartment; }
            set
            {
                _dempartment = value;
                NotifyOfPropertyChange(() => Department);
            }
        }

        /// <summary>
        /// 业务员
        /// </summary>
        private string _employee;
        public virtual string Employee
        {
            get { return _employee; }
            set
            {
                _employee = value;
                NotifyOfPropertyChange(() => Employee);
            }
        }

        /// <summary>
        /// 客户单号
        /// </summary>
        private string _extNumber;
        public virtual string ExtNumber
        {
            get { return _extNumber; }
            set
            {
                _extNumber = value;
                NotifyOfPropertyChange(() => ExtNumber);
            }
        }

        /// <summary>
        /// 交货日期
        /// </summary>
        private DateTime? _deliveryDeadlineDate;
        public virtual DateTime? DeliveryDeadlineDate
        {
            get { return _deliveryDeadlineDate; }
            set
            {
                _deliveryDeadlineDate = value;
                NotifyOfPropertyChange(() => DeliveryDeadlineDate);
            }
        }

        /// <summary>
        /// 采购申请日期
        /// </summary>
        private DateTime? _purchaseRequisitionDate;
        public virtual DateTime? PurchaseRequisitionDate
        {
            get { return _purchaseRequisitionDate; }
            set
            {
                _purchaseRequisitionDate = value;
                NotifyOfPropertyChange(() => PurchaseRequisitionDate);
            }
        }


        //产品List
        private IList<ProdInfoOfPurchaseRequisition> _prodInfos;

        private IList<string> _prodNos;
        /// <summary>
        /// Holds the product numbers of lines added through AddProdInfos, AddProdInfo(ProdInfo) and
        /// ReplaceProdInfo. It must be non-null before any of them runs; New() provides an empty
        /// list.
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
        /// A null argument is ignored, and null entries are skipped one by one by the private
        /// AddProdInfo.
        /// </summary>
        public virtual void AddProdInfos(IList<ProdInfo> prodInfos)
        {
            if (prodInfos == null) return;
            foreach(var prodInfo in prodInfos)
                AddProdInfo(prodInfo);
        }

        /// <summary>
        /// Records the product number and adds a new line copied from the catalogue product. The
        /// default index of -1 means append; any other value inserts at that position and shifts
        /// later lines down.
        /// </summary>
        private void AddProdInfo(ProdInfo prodInfo, int insertIndex = -1)
        {
            if (prodInfo == null) return;
            this.ProdNos.Add(prodInfo.ProdNo);
            if (insertIndex == -1)
                this.UIProdInfos.Add(ProdInfoOfPurchaseRequisition.Copy(prodInfo));
            else
                this.UIProdInfos.Insert(insertIndex,ProdInfoOfPurchaseRequisition.Copy(prodInfo));
        } 

        /// <summary>
        /// Unlike the private overload, this takes an existing line object as is and does not add
        /// its ProdNo to ProdNos.
        /// </summary>
        public virtual void AddProdInfo(ProdInfoOfPurchaseRequisition currentProdInfo)
        {
            this.UIProdInfos.Add(currentProdInfo);
        }

        public virtual void RemoveProdInfo(ProdInfoOfPurchaseRequisition currentProdInfo)
        {
            if (currentProdInfo == null) return;
            // List.Remove drops only the first matching product number, so when two lines share a
            // ProdNo, one entry remains.
            this.ProdNos.Remove(currentProdInfo.ProdNo);
            this.UIProdInfos.Remove(currentProdInfo);
        } 

        /// <summary>
        /// Swaps a line for a new copy of another product while keeping its position. For example,
        /// with lines [A, B, C], replacing B gives index 1, removing B leaves [A, C], and inserting
        /// at 1 gives [A, B', C]. The new ProdNo is appended to the end of ProdNos, not placed at
        /// that index.
        /// </summary>
        public virtual void ReplaceProdInfo(ProdInfoOfPurchaseRequisition currentProdInfo, ProdInfo prodInfo)
        {
            if (currentProdInfo == null || prodInfo == null) return;
            // The index must be read before the removal. If the line is not in the list, IndexOf
            // returns -1 and the new line is appended.
            int insertIndex = this.UIProdInfos.IndexOf(currentProdInfo);
            RemoveProdInfo(currentProdInfo);
            AddProdInfo(prodInfo, insertIndex);
        }

        private IList<ProdInfoOfPurchaseRequisition> _uiProdInfos;
        /// <summary>
        /// This setter raises no change notification itself; the ProdInfos setter raises one for
        /// UIProdInfos after replacing it.
        /// </summary>
        public virtual IList<ProdInfoOfPurchaseRequisition> UIProdInfos
        {
            get { return _uiProdInfos; }
            set { _uiProdInfos = value; }
        }

        //取第一个物料的名字
        public virtual string ProdAbstract {
            get
            {
                // Returns the first line's product name, or "--" when there are no lines or
                // UIProdInfos is null.
                if (UIProdInfos != null && UIProdInfos.Count > 0)
                {
                    return UIProdInfos[0].ProdName;
                }
                return "--";
                
            }
        }

        /// <summary>
        /// 产品信息
        /// </summary>
        public virtual IList<ProdInfoOfPurchaseRequisition> ProdInfos
        {
            get { return _prodInfos; }
            set
            {
                _prodInfos = value;
                NotifyOfPropertyChange(()=>ProdInfos);
                // Setting ProdInfos to null leaves the previous UIProdInfos in place.
                if (_prodInfos == null) return;
                // The ObservableCollection gets its own copy of the element references, so later
                // edits to UIProdInfos do not reach ProdInfos until ResetObservableCollection
                // runs.
                UIProdInfos = new ObservableCollection<ProdInfoOfPurchaseRequisition>(_prodInfos);
                NotifyOfPropertyChange(() => UIProdInfos);
            }
        }

        /// <summary>
        /// Empties the existing ProdInfos instance and refills it in UI order instead of assigning
        /// a new list, so UIProdInfos is not rebuilt and keeps its identity.
        /// </summary>
        public override void ResetObservableCollection()
        {
            ProdInfos.Clear();
            foreach (var lb in UIProdInfos)
            {
                ProdInfos.Add(lb);
            }
        }

        private IList<PurchaseOrderBillInfo> _purchaseOrderBillInfos;

        private IList<InquireBillInfo> _inquireBillInfos;

        /// <summary>
        /// Builds a new list on every read, with purchase orders first and then inquiries; adding
        /// to or removing from the result does not change the bill.
        /// </summary>
        public virtual IList<LightBillInfo> SubordinateInfos
        {
            get
            {
                var l = new List<LightBillInfo>();
                if (_purchaseOrderBillInfos != null)
                    l.AddRange(_purchaseOrderBillInfos);
                if (_inquireBillInfos != null)
                    l.AddRange(_inquireBillInfos);
                return l;
            }
        }

        public virtual IList<PurchaseOrderBillInfo> PurchaseOrderBillInfos
        {
            get { return _purchaseOrderBillInfos; }
            set
            {
                _purchaseOrderBillInfos = value;
                NotifyOfPropertyChange(()=>PurchaseOrderBillInfos);
            }
        }

        public virtual IList<InquireBillInfo> InquireBillInfos
        {
            get { return _inquireBillInfos; }
            set
            {
                _inquireBillInfos = value;
                NotifyOfPropertyChange(() => InquireBillInfos);
            }
        }

        public virtual string Status
        {
            get
            {
                // Any linked purchase order marks the requisition as "已订购" straight away.
                if (PurchaseOrderBillInfos != null && PurchaseOrderBillInfos.Count > 0)
                {
                    return "已订购";
                }
               
                    if (InquireBillInfos != null && InquireBillInfos.Count > 0)
                    {
                        foreach (var info in InquireBillInfos)
                        {
                            if (info.SubordinateInfos != null && info.SubordinateInfos.Count > 0)
                            {
                                // The foreach casts each subordinate of an inquiry to
                                // QuoteBillInfo and throws InvalidCastException for any other
                                // type. A quote that has subordinates of its own also yields
                                // "已订购"; if none is found, the result is "未订购".
                                foreach(QuoteBillInfo qb in info.SubordinateInfos)
                                {
                                    if(qb.SubordinateInfos != null && qb.SubordinateInfos.Count > 0)
                                    {
                                        return "已订购";
                                    }
                                }
                            }
                        }
                    }
                
                return "未订购";
            }
            
        }

        public static PurchaseRequisitionBillInfo New()
        {
            // The object initializer runs the ProdInfos setter, which also creates UIProdInfos, so
            // a bill made here can be edited at once. PurchaseRequisitionDate takes the local
            // current time.
            return new PurchaseRequisitionBillInfo
            {
                PurchaseRequisitionDate = DateTime.Now,
                ProdInfos = new List<ProdInfoOfPurchaseRequisition>(),
                ProdNos = new List<string>(),
                AttachmentInfos = new List<AttachmentInfoOfBill>()
            };
        }

        /// <summary>
        /// Clones the header contact fields, ExtNumber, Remarks and AggregateAmount. Department,
        /// Employee and the linked purchase orders and inquiries are not copied, so a copy's Status
        /// is "未订购", and its requisition date is the time of copying.
        /// </summary>
        public static PurchaseRequisitionBillInfo Copy(PurchaseRequisitionBillInfo info)
        {
            var sb = New();
            sb.OurName = info.OurName;
            sb.OurContacterName = info.OurContacterName;
            sb.OurTelCountryNo = info.OurTelCountryNo;
            sb.OurTelNo = info.OurTelNo;
            sb.OurMobie = info.OurMobie;
            sb.OurEmail = info.OurEmail;
            sb.ExtNumber = info.ExtNumber;
            // The delivery deadline is cleared so the new requisition starts without one.
            sb.DeliveryDeadlineDate = null;
            sb.Remarks = info.Remarks;
            sb.AggregateAmount = info.AggregateAmount;
            if (info.AttachmentInfos != null)
                sb.AttachmentInfos = info.AttachmentInfos.ToList().Select(AttachmentInfoOfBill.Copy).ToList();
            if (info.ProdInfos != null)
            {
                // Each line is cloned through ProdInfoOfPurchaseRequisition.Copy, and the
                // assignment rebuilds UIProdInfos from the clones.
                sb.ProdInfos = info.ProdInfos.ToList().Select(ProdInfoOfPurchaseRequisition.Copy).ToList();
                // ProdNos is copied only when the source has product lines; otherwise the copy
                // keeps the empty list from New().
                if (info.ProdNos != null)
                    sb.ProdNos = new List<string>(info.ProdNos);
            }
            return sb;
        }

    }
}
