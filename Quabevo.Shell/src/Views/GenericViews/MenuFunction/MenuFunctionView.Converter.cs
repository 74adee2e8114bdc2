/*
 * Lets a CheckWarehousePeriod value bind to a bool, such as a radio button's checked state.
 * Convert reports whether the bound value equals the enum named in the converter parameter.
 * ConvertBack turns a true back into that parameter's enum value.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Quabevo.Core.Container;
using Quabevo.Core.WPF.Infrastructure;
using Quabevo.Core.WPF.Infrastructure.Helpers;
using Quabevo.Data.Entity;
using Quabevo.Shell.ViewModels;
using System.Windows.Data;

namespace Quabevo.Shell.Views.GenericViews.MenuFunction
{
    public class CheckWarehousePeriodToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both sides go through ToString and Enum.Parse, so either may be an enum value, its
            // name, or a numeric string. For example, value X with parameter "X" gives true. A
            // null value or parameter throws.
            var valueOfEnum = (CheckWarehousePeriod)Enum.Parse(typeof(CheckWarehousePeriod), value.ToString());
            var paramOfEnum = (CheckWarehousePeriod)Enum.Parse(typeof(CheckWarehousePeriod), parameter.ToString());          
            return  valueOfEnum == paramOfEnum;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The incoming value must be a bool, or this cast throws.
            bool isSelected = (bool)value;
            if (isSelected)
                return (CheckWarehousePeriod)Enum.Parse(typeof(CheckWarehousePeriod), parameter.ToString());
            else
                return value; 
        }

        #endregion
    }
}
