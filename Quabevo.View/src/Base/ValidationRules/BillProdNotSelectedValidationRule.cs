/*
 * Reports a missing product entry on a bill: when no row of UiProds is inputted, the first row
 * fails validation. Like the other bill rules, it throws when UiProds or CurrentProd is unset
 * before it looks at the enable flags. It passes when either flag is off.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.ValidationRules
{
    /// <summary>
    /// 单据中商品未选择验证
    /// </summary>
    public class BillProdNotSelectedValidationRule : BaseValidationRule
    {
        private bool _isEnableValidateEx = true;

        public bool IsEnableValidateEx
        {
            get { return _isEnableValidateEx; }
            set { _isEnableValidateEx = value; }
        }

        public System.Collections.Generic.IEnumerable<ProdInfoOfBill> UiProds { get; set; }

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

            if(IsNotSelected())
            {
                return new ValidationResult(false, ErrorMessage);
            }

            return ValidationResult.ValidResult;
        }

        private bool IsNotSelected()
        {
            // Only the row at index 0 of UiProds fails, found through IndexOf and so by Equals.
            // The message therefore appears once, on the first row, instead of on every empty row.
            // Once any row is inputted, every row passes.
            if (!InputtedUiProds.Any() && UiProds.ToList().IndexOf(CurrentProd) == 0)
            {
                return true;
            }

            return false;
        }
    }
}
