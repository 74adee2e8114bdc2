/*
 * Two WPF value converters bind an enum property to a boolean control state, with the converter
 * parameter naming the enum value that the control stands for. Convert parses the bound value and
 * the parameter by their text names and reports whether they match. ConvertBack writes the
 * parameter back only when the control becomes true.
 */
using System;
using System.Windows.Data;
using Quabevo.Data.Entity.Warehouse;
namespace Quabevo.View.WarehouseBill.Specific
{
    public class OutTypeConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both inputs are parsed from their ToString text, so a null value or parameter, or
            // text naming no OutType member, throws instead of returning false.
            OutType sourceType = (OutType)Enum.Parse(typeof(OutType), value.ToString());
            OutType destType = (OutType)Enum.Parse(typeof(OutType), parameter.ToString());

            if (sourceType == destType)
                return true;

            // A Supplier source also matches the Warehouse option; for example, value Supplier
            // with parameter Warehouse yields true.
            if (sourceType == OutType.Supplier && destType == OutType.Warehouse)
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Becoming false returns Binding.DoNothing, so clearing one option never overwrites
            // the source and only the newly chosen option pushes its parameter.
            if (!value.Equals(true))
                return Binding.DoNothing;

            return parameter;
        }

        #endregion
    }

    public class EnterTypeConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            EnterType sourceType = (EnterType)Enum.Parse(typeof(EnterType), value.ToString());
            EnterType destType = (EnterType)Enum.Parse(typeof(EnterType), parameter.ToString());

            if (sourceType == destType)
                return true;

            // Customer likewise also matches Common_Kind; for example, value Customer with
            // parameter Common_Kind yields true.
            if (sourceType == EnterType.Customer && destType == EnterType.Common_Kind)
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!value.Equals(true))
                return Binding.DoNothing;

            return parameter;
        }

        #endregion
    }

}
