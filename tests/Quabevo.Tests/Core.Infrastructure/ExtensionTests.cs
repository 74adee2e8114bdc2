/*
 * Checks value conversion, integer-to-bit-array round trips, enum parsing, and the rounding rules
 * for amounts, quantities and prices.
 */
using System;
using Quabevo.Core.Infrastructure;
using Quabevo.Core.Infrastructure.Extensions;
using Xunit;

namespace Quabevo.Tests.Core.Infrastructure
{
    public class ExtensionTests
    {
        [Fact]
        public void SafelyConvertToHandlesDbValuesAndFailures()
        {
            Assert.Equal(0m, DBNull.Value.SafelyConvertTo<decimal>());
            Assert.Equal(12.5m, 12.5d.SafelyConvertTo<decimal>());
            Assert.Equal(7, "7".SafelyConvertTo<int>());
            Assert.Equal((byte)1, ((bool?)true).SafelyConvertTo<byte>());
            Assert.Equal(new DateTime(2024, 1, 2), "2024-01-02".SafelyConvertTo<DateTime>());
            // An unconvertible text yields the given fallback instead of throwing.
            Assert.Equal(-1, "x".SafelyConvertTo(-1));
            Assert.Equal("5", 5L.ToStringOrDefault());
            Assert.Null(((object)null).ToStringOrDefault());
        }

        [Fact]
        public void BooleanArrayRoundTrips()
        {
            Assert.Equal(4, 4.ToBooleanArray().ToInteger());
            // Bits come least significant first: 6 is binary 110, which gives false, true, true.
            Assert.Equal(new[] { false, true, true }, 6.ToBooleanArray());
            Assert.Equal(-7, (-7).ToBooleanArray().ToInteger());
            Assert.Equal(5, 5.ToBooleanArray(4).ToInteger());
        }

        [Fact]
        public void EnumParserParsesAndRejects()
        {
            Assert.Equal(DayOfWeek.Monday, EnumParser.Parse<DayOfWeek>("Monday"));
            // int is not an enum type and is refused. Lower-case monday is refused too, so names
            // must match by case.
            Assert.Throws<ArgumentException>(() => EnumParser.Parse<int>("1"));
            Assert.Throws<ArgumentException>(() => EnumParser.Parse<DayOfWeek>("monday"));
            Assert.Null(EnumParser.ParseWithNullable<DayOfWeek>("Noday"));
            Assert.Equal(DayOfWeek.Friday, EnumParser.ParseWithNullable<DayOfWeek>("Friday"));
        }
    

        [Fact]
        public void RoundKeepsTwoDecimalsForMoneyAndThreeForQuantitiesAndPricesHalfAwayFromZero()
        {
            // Rounding goes half away from zero: 2.345 gives 2.35, where banker's rounding would
            // give 2.34. Likewise 6.6665 gives 6.667, and the exactly representable double 0.0625
            // gives 0.063.
            Assert.Equal(2.35m, Round.Amount(2.345m));
            Assert.Equal(-2.35m, Round.Amount(-2.345m));
            Assert.Equal(6.667m, Round.Quantity(6.6665m));
            Assert.Equal(0.063, Round.Quantity(0.0625));
            Assert.Equal(1.001m, Round.AvgPrice(1.0005m));
        }
    }
}
