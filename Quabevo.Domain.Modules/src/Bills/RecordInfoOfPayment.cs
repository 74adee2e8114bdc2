/*
 * Represents one line of a payment record, linking a bill number (with an optional custom display
 * number) to its total, already-paid and current-payment amounts, plus remarks. DiffrenceAmount is
 * derived from the total and the paid amount, and New and Copy create the lines that
 * PaymentrecordInfo puts in its Records list.
 */
using System;
using System.Collections.Generic;
using Quabevo.Domain.Infrastructure;
using Quabevo.Core.Common.Attributes;
using Quabevo.Core.Infrastructure.Extensions;


namespace Quabevo.Domain.Modules.Bills
{
    [Serializable]
    public class RecordInfoOfPayment : NotifyEntity
    {
        /// <summary>
        /// 自定义单据号.
        /// </summary>
        private string _customBillNo;
        public virtual string CustomBillNo
        {
            // Falls back to BillNo whenever IsNullOrEmpty reports the stored custom number as
            // empty, so a line with BillNo "B1" and no custom number reads as "B1".
            get { return _customBillNo.IsNullOrEmpty() ? BillNo : _customBillNo; }
            set { _customBillNo = value; NotifyOfPropertyChange(() => CustomBillNo); }
        }


        private string _billNo;
        public virtual string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; NotifyOfPropertyChange(() => BillNo); }
        }

        private double? _amount;
        [LabelizedName("付款总金额")]
        public virtual double? Amount
        {
            get { return _amount; }
            set { _amount = value; NotifyOfPropertyChange(() => Amount); }
        }

        private double? _currentAmount;
        [LabelizedName("已付金额")]
        public virtual double? CurrentAmount
        {
            get { return _currentAmount; }
            set { _currentAmount = value; NotifyOfPropertyChange(() => CurrentAmount); }
        }

        private double? _paymentAmount;
        [LabelizedName("本次金额")]
        public virtual double? PaymentAmount
        {
            get { return _paymentAmount; }
            set { _paymentAmount = value; NotifyOfPropertyChange(() => PaymentAmount); }
        }

        public virtual double? DiffrenceAmount
        {
            // Missing amounts count as zero, so the result is never null: Amount 1000 with
            // CurrentAmount 300 gives 700, and Amount 1000 with no CurrentAmount gives 1000.
            get { return this.Amount.GetValueOrDefault(0) - this.CurrentAmount.GetValueOrDefault(0); }
        }

        private string _remarks;
        [LabelizedName("备注")]
        public virtual string Remarks
        {
            get { return _remarks; }
            set { _remarks = value; NotifyOfPropertyChange(() => Remarks); }
        }


        public override void ResetObservableCollection()
        {
        }


        /// <summary>
        /// CustomBillNo is not carried over, so the copy's CustomBillNo reads as its BillNo.
        /// </summary>
        public static RecordInfoOfPayment Copy(RecordInfoOfPayment recordInfo)
        {
            return new RecordInfoOfPayment
            {
                BillNo = recordInfo.BillNo,
                Amount = recordInfo.Amount,
                CurrentAmount = recordInfo.CurrentAmount,
                PaymentAmount = recordInfo.PaymentAmount,
                Remarks = recordInfo.Remarks,
                IsDemo = recordInfo.IsDemo,
            };
        }


        public static RecordInfoOfPayment New()
        {
            // Only CurrentAmount is set, to zero, so a new line starts with nothing paid while the
            // other amounts stay null.
            return new RecordInfoOfPayment
            {
                CurrentAmount = 0,
            };
        }

    }
}
