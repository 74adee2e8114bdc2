namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// Input filter of a TextBoxEx: which characters a typed value keeps.
    /// </summary>
    public enum FilterMode
    {
        /// <summary>No filtering.</summary>
        None,
        /// <summary>Unsigned decimal quantity.</summary>
        Quantity,
        /// <summary>Unsigned decimal amount.</summary>
        Currency,
        /// <summary>Unsigned decimal unit price.</summary>
        Price,
        /// <summary>Digits only.</summary>
        Integer,
        /// <summary>Digits and '-'.</summary>
        TelePhone,
        /// <summary>ASCII letters and digits.</summary>
        LetterAndNumber,
        /// <summary>Up to two digits.</summary>
        TaxRate,
        /// <summary>Digits, at most 100.</summary>
        DiscountRate,
        /// <summary>Decimal quantity that may be negative.</summary>
        SignedQuantity
    }
}
