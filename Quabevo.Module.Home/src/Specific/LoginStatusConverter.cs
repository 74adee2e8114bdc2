/*
 * Two one-way WPF value converters. ErrorPanelConverter maps a value whose string form is
 * "UserDelete" or "ComDelete" to Visible and anything else to Collapsed. LoginStatusConverter
 * turns an int into its decimal string. Both ConvertBack methods throw, so bindings must not write
 * back.
 */
using System;
using System.Reflection;
using System.Windows.Data;
using System.Windows;


namespace Quabevo.Module.Home.Specific
{
	class ErrorPanelConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var str = value.ToString();
			// Equals here is ordinal and case-sensitive, so "userdelete" gives Collapsed.
			return (str.Equals("UserDelete") || str.Equals("ComDelete")) ? Visibility.Visible : Visibility.Collapsed;
			
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}

		#endregion
	}


    class LoginStatusConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast needs a boxed int: 3 gives "3", while a long or string value throws
            // InvalidCastException.
            return ((int)value).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
