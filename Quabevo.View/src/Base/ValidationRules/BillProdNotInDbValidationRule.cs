/*
 * Validation rule for a bill row that reports ErrorMessage when the row has a product code or name
 * but no UsingProdNo.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.View.Base.ValidationRules
{
    /// <summary>
    /// 屏蔽单据中的货品未入库验证规则
    /// </summary>
    public class BillProdNotInDbValidationRule : BaseValidationRule
    {
        private bool _isEnableValidateEx = true;
        public bool IsEnableValidateEx
        {
            get { return _isEnableValidateEx; }
            set { _isEnableValidateEx = value; }
        }

        public ProdInfoOfBill CurrentProd { get; set; }
        /// <summary>
        /// The bound value is ignored and the check reads CurrentProd, which must be set or
        /// Validate throws before either switch is consulted. IsEnableValidateEx and the inherited
        /// IsEnableValidate can each turn the rule off. Example: ProdName "bolt", blank
        /// ProdCustomNo and blank UsingProdNo is invalid; blank code and name is valid whatever
        /// UsingProdNo holds.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {

            if (CurrentProd == null)
                throw new Exception("CurrentProd can not null");

            if (!IsEnableValidateEx)
                return ValidationResult.ValidResult;

            if (!IsEnableValidate)
                return ValidationResult.ValidResult;

            var currentProd = CurrentProd;
            if (string.IsNullOrWhiteSpace(currentProd.ProdCustomNo) && string.IsNullOrWhiteSpace(currentProd.ProdName))
            {
                return ValidationResult.ValidResult;
            }

            if (string.IsNullOrWhiteSpace(currentProd.UsingProdNo))
            {
                return new ValidationResult(false, ErrorMessage);
            }

            return ValidationResult.ValidResult;
        }
    }
}
