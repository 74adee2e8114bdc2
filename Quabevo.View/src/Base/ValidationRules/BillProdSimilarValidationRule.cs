/*
 * Compares the bill row under edit with the inputted rows of UiProds on custom number, name,
 * description and unit. Validate throws when UiProds or CurrentProd is unset. It passes when
 * IsEnableValidateEx or the base IsEnableValidate is off, and otherwise fails with ErrorMessage
 * only when HasSimilarProdOfNewAdded returns true.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.ValidationRules
{
    /// <summary>
    /// 单据中商品相似性
    /// </summary>
    public class BillProdSimilarValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Extra enable switch, checked before the base flag. It defaults to true.
        /// </summary>
        private bool _isEnableValidateEx = true;

        public bool IsEnableValidateEx
        {
            get { return _isEnableValidateEx; }
            set { _isEnableValidateEx = value; }
        }

        public System.Collections.Generic.IEnumerable<ProdInfoOfBill> UiProds { get; set; }

        private System.Collections.Generic.IEnumerable<ProdInfoOfBill> InputtedUiProds
        {
            // Deferred query that filters UiProds again on every access.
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

            if (HasSimilarProdOfNewAdded())
            {
                return new ValidationResult(false, ErrorMessage);
            }

            return ValidationResult.ValidResult;
        }

        private bool HasSimilarProdOfNewAdded()
        {
            // ProdCustomNo and ProdName are strings compared with ==, which is ordinal and
            // case-sensitive; two null values count as equal.
            var similarProds = InputtedUiProds.Where(r => r.ProdCustomNo == CurrentProd.ProdCustomNo && r.ProdName == CurrentProd.ProdName && r.DescItem == CurrentProd.DescItem && r.Unit == CurrentProd.Unit).ToList();

            if (similarProds.Count == 1)
            {
                return false;
            }

            return false;
        }
    }
}
