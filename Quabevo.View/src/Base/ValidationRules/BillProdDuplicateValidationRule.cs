/*
 * Validates that a bill row's custom product number is not used by another inputted row in the
 * same bill. The rule needs the full row list UiProds and the row under edit CurrentProd, and
 * throws when either is missing, even while disabled. It then passes when either enable flag is
 * off, when the row has neither custom number nor name, or when no row is inputted, and only then
 * asks IsDuplicate.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.ValidationRules
{
    /// <summary>
    /// 单据中商品重复验证
    /// </summary>
    public class BillProdDuplicateValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Extra enable switch that sits beside the base flag IsEnableValidate. Both must be true
        /// for the rule to check anything. It defaults to true.
        /// </summary>
        private bool _isEnableValidateEx = true;

        public bool IsEnableValidateEx
        {
            get { return _isEnableValidateEx; }
            set { _isEnableValidateEx = value; }
        }

        public System.Collections.Generic.IEnumerable<ProdInfoOfBill> UiProds { get; set; }

        /// <summary>
        /// This is a deferred LINQ query. Every access filters UiProds again, so Validate and
        /// IsDuplicate each enumerate the list anew.
        /// </summary>
        private System.Collections.Generic.IEnumerable<ProdInfoOfBill> InputtedUiProds
        {
            get { return UiProds.Where(r => r.IsInputted); }
        }

        public ProdInfoOfBill CurrentProd { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (UiProds == null)
            {
                throw new System.Exception("UiProds can not null");
            }

            if (CurrentProd == null)
            {
                throw new System.Exception("CurrentProd can not null");
            }

            if (!IsEnableValidateEx)
            {
                return ValidationResult.ValidResult;
            }

            if (!IsEnableValidate)
            {
                return ValidationResult.ValidResult;
            }

            if (string.IsNullOrWhiteSpace(CurrentProd.ProdCustomNo)
                && string.IsNullOrWhiteSpace(CurrentProd.ProdName))
            {
                return ValidationResult.ValidResult;
            }

            if (!InputtedUiProds.Any())
            {
                return ValidationResult.ValidResult;
            }

            if (IsDuplicate())
            {
                return new ValidationResult(false, ErrorMessage);
            }

            return ValidationResult.ValidResult;
        }

        private bool IsDuplicate()
        {
            // A row without a custom number can never count as a duplicate here, whatever its
            // name.
            if (string.IsNullOrWhiteSpace(CurrentProd.ProdCustomNo))
            {
                return false;
            }

            // Example: if two inputted rows both carry custom number A001, the count is 2 and the
            // row is reported as a duplicate. A count of exactly one passes.
            var sameCustomNoProds = InputtedUiProds.Where(r => r.ProdCustomNo == CurrentProd.ProdCustomNo);

            if (sameCustomNoProds.Count() == 1)
            {
                return false;
            }

            return true;
        }
    }
}
