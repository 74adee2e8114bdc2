/*
 * Checks that one field of a bill row holds a value, where PropertySign tells which field the
 * bound value belongs to. The configuration checks run first and throw even when the rule is
 * disabled, and either enable flag being off then passes. A name is required only once the row has
 * a custom product number. Unit, price and quantity are required once the row has either a custom
 * number or a name. A value counts as empty when it is null or its ToString is blank.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;

namespace Quabevo.View.Base.ValidationRules
{
    /// <summary>
    /// 单据中商品不能为空验证
    /// </summary>
    public class BillProdNotNullValidationRule : BaseValidationRule
    {
        /// <summary>
        /// Extra enable switch, checked before the base IsEnableValidate. It defaults to true.
        /// </summary>
        private bool _isEnableValidateEx = true;

        public bool IsEnableValidateEx
        {
            get { return _isEnableValidateEx; }
            set { _isEnableValidateEx = value; }
        }

        /// <summary>
        /// Selects which required-field rule applies. Leaving it at None makes Validate throw.
        /// </summary>
        public BillProdValidationPropEnum PropertySign { get; set; }

        public ProdInfoOfBill CurrentProd { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (PropertySign == BillProdValidationPropEnum.None)
            {
                throw new System.Exception("PropertyName not set");
            }

            if (CurrentProd == null)
            {
                throw new System.Exception("Context must be ProdInfoOfBill and can not null");
            }

            if (!IsEnableValidateEx)
            {
                return ValidationResult.ValidResult;
            }

            if (!IsEnableValidate)
            {
                return ValidationResult.ValidResult;
            }

            switch (PropertySign)
            {
                case BillProdValidationPropEnum.None:
                    throw new ArgumentOutOfRangeException();
                case BillProdValidationPropEnum.Name:
                    return ValidateNameNotNull(CurrentProd, value);

                case BillProdValidationPropEnum.Unit:
                case BillProdValidationPropEnum.Price:
                case BillProdValidationPropEnum.Quantity:
                    return ValidateNotNull(CurrentProd, value);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A name on its own does not make the name field required; only a non-blank ProdCustomNo
        /// does.
        /// </summary>
        private ValidationResult ValidateNameNotNull(ProdInfoOfBill prod, object value)
        {
            if (!string.IsNullOrWhiteSpace(prod.ProdCustomNo)  )
            {
                if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                {
                    return new ValidationResult(false, ErrorMessage);
                }
            }

            return ValidationResult.ValidResult;
        }

        /// <summary>
        /// Example: a row with name Bolt and no custom number, validated for Price with value "",
        /// fails. The same empty price on a fully blank row passes, so untouched rows raise no
        /// errors.
        /// </summary>
        private ValidationResult ValidateNotNull(ProdInfoOfBill prod, object value)
        {
            if (!string.IsNullOrWhiteSpace(prod.ProdCustomNo) ||
                !string.IsNullOrWhiteSpace(prod.ProdName))
            {
                if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
                {
                    return new ValidationResult(false, ErrorMessage);
                }
            }

            return ValidationResult.ValidResult;
        }
    }
}
