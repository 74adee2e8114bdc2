/*
 * Fails the first row of a batch warehouse entry when no row has an EnterQuantity. Validate throws
 * when UiInfos or CurrentInfo is null and passes when IsEnableValidate is off. It also passes as
 * soon as any row has a quantity or when the current row is not the first one.
 */
using System;
using System.Windows.Controls;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Quabevo.View.Base.ValidationRules
{
    public class NotInputtedAnyQuantityForBatchEnterWarehouse : BaseValidationRule
    {
        private IList<ProdInfoOfEnterWarehouse> _uiInfos;
        public IList<ProdInfoOfEnterWarehouse> UiInfos
        {
            get { return _uiInfos; }
            set { _uiInfos = value; }
        }

        /// <summary>
        /// Builds a new ObservableCollection from UiInfos through the Foreach extension on every
        /// access. Validate reads it up to three times, each time a fresh collection. It is null
        /// only when UiInfos is null.
        /// </summary>
        public ObservableCollection<ProdInfoOfEnterWarehouse> Infos
        {
            get
            {
                if (UiInfos == null)
                {
                    return null;
                }

                var infos = new ObservableCollection<ProdInfoOfEnterWarehouse>();

                UiInfos.Foreach(x => infos.Add(x));

                return infos;
            }
        }

        public ProdInfoOfEnterWarehouse CurrentInfo { get; set; }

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

            // A quantity on any single row makes every row valid.
            if (Infos.Any(r => r.EnterQuantity.HasValue))
            {
                return ValidationResult.ValidResult;
            }

            // Only index 0 fails. Example: with three rows and no quantities, rows 1 and 2 pass
            // and only row 0 shows ErrorMessage.
            if (Infos.IndexOf(CurrentInfo) != 0)
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, ErrorMessage);
        }
    }
}
