/*
 * Fails the first row of a purchase payment batch when no row in the batch has an amount. Infos
 * reads the source collection behind the UiInfos view, so filtered-out rows still count. Validate
 * throws when Infos or CurrentInfo is null, then passes when IsEnableValidate is off.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.ValidationRules
{
    public class NotInputtedAnyAmountForBatchPayment : BaseValidationRule
    {
        public ICollectionView UiInfos { get; set; }

        /// <summary>
        /// Null when UiInfos is unset or when its source is not an ObservableCollection of
        /// PurchasePaymentBillInfo. Either case makes Validate throw.
        /// </summary>
        public ObservableCollection<PurchasePaymentBillInfo> Infos
        {
            get
            {
                if (UiInfos == null)
                {
                    return null;
                }

                return UiInfos.SourceCollection as ObservableCollection<PurchasePaymentBillInfo>;
            }
        }

        public PurchasePaymentBillInfo CurrentInfo { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (Infos == null)
            {
                throw new Exception("UiProds can not null");
            }

            if (CurrentInfo == null)
            {
                throw new Exception("CurrentProd can not null");
            }

            if (!IsEnableValidate)
            {
                return ValidationResult.ValidResult;
            }

            if (Infos.Any(r => r.Amount.HasValue))
            {
                return ValidationResult.ValidResult;
            }

            // Example: with three rows and no amounts, rows at index 1 and 2 pass and only the
            // first row shows ErrorMessage.
            if (Infos.IndexOf(CurrentInfo) != 0)
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
