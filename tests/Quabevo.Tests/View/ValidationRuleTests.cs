/*
 * Unit tests for the bill line rules that check one line at a time. Each test builds
 * ProdInfoOfBill lines with Line, wraps a new rule in a local delegate that sets its line list and
 * current line, and reads the outcome through Valid. A new rule is built for every call, so no
 * rule state carries over between asserts. The captured lists are changed between asserts to show
 * how one line's result depends on the other lines. The date rules take a raw value instead of a
 * current line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Quabevo.Core.WPF.Infrastructure.ValidatorRules;
using Quabevo.Data.Entity;
using Quabevo.Data.Entity.Warehouse;
using Quabevo.View.Base.ValidationRules;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 045's bill line validation rules (Base/ValidationRules), as the bill screens' grids run them per line.
    /// </summary>
    public class ValidationRuleTests
    {
        // The rules' base (WPF's ValidationRule) is not referenced by the test project at compile time, so they are driven
        // through dynamic; at run time they bind to the stand-in.
        private static bool Valid(dynamic rule, object value = null)
        {
            // The switch must be set before Validate, or the rule would not run its check. The
            // second argument is the culture, left null.
            rule.IsEnableValidate = true;
            return rule.Validate(value, null).IsValid;
        }

        /// <summary>
        /// The unit defaults to "pcs", so two lines with the same code and name also match on unit
        /// unless a test sets it.
        /// </summary>
        private static ProdInfoOfBill Line(string customNo, string name, string unit = "pcs", string usingProdNo = null)
        {
            return new ProdInfoOfBill { ProdCustomNo = customNo, ProdName = name, Unit = unit, UsingProdNo = usingProdNo };
        }

        [Fact]
        public void Duplicate_FailsWhenAnotherEnteredLineHasTheSameCustomNo()
        {
            var a1 = Line("A01", "Bolt");
            var a1Again = Line("A01", "Bolt");
            var b1 = Line("B01", "Nut");
            var unnamed = Line("A01", null); // not entered: no name
            var lines = new List<ProdInfoOfBill> { a1, b1, unnamed };
            // The delegate captures lines by reference, so a1Again, added further down, is seen by
            // every later call.
            Func<ProdInfoOfBill, bool> valid = current =>
            {
                dynamic rule = new BillProdDuplicateValidationRule();
                rule.UiProds = lines;
                rule.CurrentProd = current;
                return Valid(rule);
            };

            // Only one entered line has "A01" here, because unnamed has no name, so a1 passes. A
            // blank-code line that is not in the list passes as well.
            Assert.True(valid(a1));
            Assert.True(valid(Line(" ", null)));
            lines.Add(a1Again);
            // Once a1Again is added, two entered lines share "A01" and both fail, while b1, the
            // only "B01", still passes.
            Assert.False(valid(a1));
            Assert.False(valid(a1Again));
            Assert.True(valid(b1));
            // IsEnableValidateEx set to false turns the check off even though Valid enables the
            // rule, so the same duplicate list passes.
            dynamic off = new BillProdDuplicateValidationRule();
            off.IsEnableValidateEx = false;
            off.UiProds = lines;
            off.CurrentProd = a1;
            Assert.True(Valid(off));
        }

        [Fact]
        public void Duplicate_LinesWithANameButNoCustomNoAreNotDuplicates()
        {
            // Neither line has a custom code, so the two are never compared for duplicates.
            var bolt = Line(null, "Bolt");
            var nut = Line(null, "Nut");
            var lines = new List<ProdInfoOfBill> { bolt, nut, Line("A01", "Washer") };
            Func<ProdInfoOfBill, bool> valid = current =>
            {
                dynamic rule = new BillProdDuplicateValidationRule();
                rule.UiProds = lines;
                rule.CurrentProd = current;
                return Valid(rule);
            };

            Assert.True(valid(bolt));
            Assert.True(valid(nut));
        }

        [Fact]
        public void NotSame_FailsWhenLinesOfOneCustomNoDifferInNameDescriptionOrUnit()
        {
            var box = Line("A01", "Bolt", "box");
            var piece = Line("A01", "Bolt", "piece");
            var other = Line("B01", "Nut");
            var noCustomNo = Line(null, "Washer");
            // The lines come in as an array on each call, so every assert supplies its own set.
            Func<ProdInfoOfBill, ProdInfoOfBill[], bool> valid = (current, lines) =>
            {
                dynamic rule = new BillProdNotSameValidationRule();
                rule.UiProds = lines;
                rule.CurrentProd = current;
                return Valid(rule);
            };

            // box and piece share "A01" and the name but differ in unit, so box fails. With equal
            // units it passes, and a "B01" line or a line with no code has nothing to conflict
            // with.
            Assert.False(valid(box, new[] { box, piece, other }));
            Assert.True(valid(box, new[] { box, Line("A01", "Bolt", "box"), other }));
            Assert.True(valid(other, new[] { box, piece, other }));
            Assert.True(valid(noCustomNo, new[] { noCustomNo, Line(null, "Screw") }));
        }

        [Fact]
        public void NotNull_NameIsRequiredByACustomNo_UnitPriceQuantityByACustomNoOrName()
        {
            // The sign picks which property the value belongs to. The current line decides whether
            // that value is required.
            Func<BillProdValidationPropEnum, ProdInfoOfBill, object, bool> valid = (sign, current, value) =>
            {
                dynamic rule = new BillProdNotNullValidationRule();
                rule.PropertySign = sign;
                rule.CurrentProd = current;
                return Valid(rule, value);
            };

            // A " " name fails on a line with a code. An empty name passes on a line that has only
            // a name, because only a code requires the name.
            Assert.False(valid(BillProdValidationPropEnum.Name, Line("A01", null), " "));
            Assert.True(valid(BillProdValidationPropEnum.Name, Line(null, "Bolt"), ""));
            // A null quantity fails once the line has a name. A null price passes on a line with
            // neither code nor name.
            Assert.False(valid(BillProdValidationPropEnum.Quantity, Line(null, "Bolt"), null));
            Assert.False(valid(BillProdValidationPropEnum.Unit, Line("A01", null), ""));
            Assert.True(valid(BillProdValidationPropEnum.Price, Line("A01", "Bolt"), 2.5m));
            Assert.True(valid(BillProdValidationPropEnum.Price, Line(null, null), null));
            // Assert.Throws matches the exact type, so the None sign must throw a plain Exception.
            Assert.Throws<Exception>(() => valid(BillProdValidationPropEnum.None, Line("A01", "Bolt"), 1));
        }

        [Fact]
        public void NotInDb_FailsForALineWithCodeOrNameButNoStoredProduct()
        {
            Func<ProdInfoOfBill, bool> valid = current =>
            {
                dynamic rule = new BillProdNotInDbValidationRule();
                rule.CurrentProd = current;
                return Valid(rule);
            };

            // A line with a code or a name but no UsingProdNo fails. With "P1" it passes. An empty
            // code and a whitespace name count as nothing entered, so that line passes.
            Assert.False(valid(Line("A01", null)));
            Assert.False(valid(Line(null, "Bolt")));
            Assert.True(valid(Line("A01", "Bolt", usingProdNo: "P1")));
            Assert.True(valid(Line("", " ")));
        }

        [Fact]
        public void NothingEntered_TheErrorShowsOnceOnTheFirstLine()
        {
            var first = Line(null, null);
            var second = Line(null, null);
            var lines = new List<ProdInfoOfBill> { first, second };
            Func<ProdInfoOfBill, bool> selected = current =>
            {
                dynamic rule = new BillProdNotSelectedValidationRule();
                rule.UiProds = lines;
                rule.CurrentProd = current;
                return Valid(rule);
            };
            // With every line empty, only the first line reports the error. After the second line
            // gets a name, the first line passes too.
            Assert.False(selected(first));
            Assert.True(selected(second));
            second.ProdName = "Bolt";
            Assert.True(selected(first));

            var enter1 = new ProdInfoOfEnterWarehouse();
            var enter2 = new ProdInfoOfEnterWarehouse();
            var enterLines = new ObservableCollection<ProdInfoOfEnterWarehouse> { enter1, enter2 };
            Func<ProdInfoOfEnterWarehouse, bool> entered = current =>
            {
                dynamic rule = new NotInputtedAnyQuantityForBatchEnterWarehouse();
                rule.UiInfos = enterLines;
                rule.CurrentInfo = current;
                return Valid(rule);
            };
            // The batch enter-warehouse rule keys on EnterQuantity in the same way: the first line
            // fails until any line has a quantity.
            Assert.False(entered(enter1));
            Assert.True(entered(enter2));
            enter2.EnterQuantity = 3;
            Assert.True(entered(enter1));
        }

        [Fact]
        public void DateRules_TextThatIsNotADateFailsInsteadOfThrowing()
        {
            // Month 13 cannot be parsed, and each rule returns invalid instead of throwing. A date
            // 30 days ahead passes both future rules.
            Assert.False(Valid(new DateGreaterThanTodayValidationRule(), "2030-13-01"));
            Assert.False(Valid(new DateGreaterThanTodayLessThanDateValidationRule(), "2030-13-01"));
            Assert.False(Valid(new DateLessThanTodayValidationRule(), "2030-13-01"));
            Assert.True(Valid(new DateGreaterThanTodayValidationRule(), DateTime.Now.AddDays(30)));
            Assert.True(Valid(new DateGreaterThanTodayLessThanDateValidationRule(), DateTime.Now.AddDays(30)));
        }

        [Fact]
        public void DateLessThanToday_PassesAPastDateAndFailsTodayOrLater()
        {
            Assert.True(Valid(new DateLessThanTodayValidationRule(), DateTime.Today.AddDays(-30)));
            // The boundary is strict, so DateTime.Today itself fails. A null value is not checked
            // and passes.
            Assert.False(Valid(new DateLessThanTodayValidationRule(), DateTime.Today));
            Assert.False(Valid(new DateLessThanTodayValidationRule(), DateTime.Now.AddDays(30)));
            Assert.True(Valid(new DateLessThanTodayValidationRule(), null));
        }
    }
}
