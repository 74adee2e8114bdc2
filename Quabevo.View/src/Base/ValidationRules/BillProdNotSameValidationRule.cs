/*
 * Flags a bill row whose custom product number is shared by other inputted rows that differ in
 * name, description or unit. Validate throws when UiProds or CurrentProd is unset. It passes when
 * either enable flag is off, and otherwise fails with ErrorMessage when
 * HasCustomNumSameMainFieldNotSameProd finds such a conflict.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.ValidationRules
{
    /// <summary>
    /// 单据中商品不相同验证
    /// </summary>
    public class BillProdNotSameValidationRule : BaseValidationRule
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

            if (HasCustomNumSameMainFieldNotSameProd())
            {
                return new ValidationResult(false, ErrorMessage);
            }

            return ValidationResult.ValidResult;
        }

        private bool HasCustomNumSameMainFieldNotSameProd()
        {
            // The blank check on CurrentProd sits inside the filter. A row without a custom number
            // therefore yields an empty list, forms no groups and never conflicts.
            var sameCustomNoProds = InputtedUiProds.Where(r => !string.IsNullOrWhiteSpace(CurrentProd.ProdCustomNo) && r.ProdCustomNo == CurrentProd.ProdCustomNo).ToList();

            if (sameCustomNoProds.Count == 1)
            {
                return false;
            }

            // Anonymous-type keys compare by member values. Example: A001 Bolt M6 pcs and A001
            // Bolt M8 pcs form two groups, so the row fails. Two identical A001 rows form one
            // group and pass.
            if (sameCustomNoProds.GroupBy(r => new { r.ProdName, r.DescItem, r.Unit }).Count() > 1)
            {
                return true;
            }


            return false;
        }
    }
}
