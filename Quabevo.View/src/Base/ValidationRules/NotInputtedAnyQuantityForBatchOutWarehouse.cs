/*
 * Fails the first row of a batch out-of-warehouse list when no row has an OutQuantity. Validate
 * throws when Infos or CurrentInfo is null. It then passes when IsEnableValidate is off, when any
 * row holds a quantity, or when the current row is not at index 0.
 */
using System;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Quabevo.Data.Entity.SaleOrder;
using Quabevo.Data.Entity.Warehouse;
using System.Linq;

namespace Quabevo.View.Base.ValidationRules
{
    public class NotInputtedAnyQuantityForBatchOutWarehouse : BaseValidationRule
    {
        public IList<BatchProdInfoOfOutWarehouse> UiInfos { get; set; }

        /// <summary>
        /// Cast with as: UiInfos must itself be an ObservableCollection of
        /// BatchProdInfoOfOutWarehouse, and any other IList gives null and makes Validate throw. No
        /// copy is made, so this is the same list.
        /// </summary>
        public ObservableCollection<BatchProdInfoOfOutWarehouse> Infos
        {
            get
            {
                if (UiInfos == null)
                {
                    return null;
                }

                return UiInfos as ObservableCollection<BatchProdInfoOfOutWarehouse>;
            }
        }

        public BatchProdInfoOfOutWarehouse CurrentInfo { get; set; }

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

            if (Infos.Any(r => r.OutQuantity.HasValue))
            {
                return ValidationResult.ValidResult;
            }

            // IndexOf finds the row by Equals, so only the first row can show the message.
            if (Infos.IndexOf(CurrentInfo) != 0)
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
