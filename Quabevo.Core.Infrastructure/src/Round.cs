using System;

namespace Quabevo.Core.Infrastructure
{
    /// <summary>
    /// The client's rounding: money to 2 decimals, quantities, unit and average prices to 3, half
    /// away from zero (as the reports round them), e.g. Amount(7.035m) = 7.04m.
    /// </summary>
    public static class Round
    {
        public const int AmountDigits = 2;
        public const int QuantityDigits = 3;
        public const int PriceDigits = 3;

        public static decimal Amount(decimal value)
        {
            return Decimal(value, AmountDigits);
        }

        public static double Amount(double value)
        {
            return Double(value, AmountDigits);
        }

        public static decimal Quantity(decimal value)
        {
            return Decimal(value, QuantityDigits);
        }

        public static double Quantity(double value)
        {
            return Double(value, QuantityDigits);
        }

        /// <summary>
        /// A unit price.
        /// </summary>
        public static decimal Price3(this decimal value)
        {
            return Decimal(value, PriceDigits);
        }

        /// <summary>
        /// An average price (an amount over a quantity).
        /// </summary>
        public static decimal AvgPrice(decimal value)
        {
            return Decimal(value, PriceDigits);
        }

        public static decimal Decimal(decimal value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }

        public static double Double(double value, int digits)
        {
            return Math.Round(value, digits, MidpointRounding.AwayFromZero);
        }
    }
}
