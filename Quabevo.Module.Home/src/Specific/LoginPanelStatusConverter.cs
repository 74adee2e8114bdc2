/*
 * Maps a login status to panel visibility for a one-way WPF binding: Visible for Defalut,
 * LoggingIn, PasswordError and InputNull, and Collapsed for anything else.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace Quabevo.Module.Home.Specific
{
    class LoginPanelStatusConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Matching is by name, so an enum value and its string name both work; a null value
            // throws here.
            var str = value.ToString();
            if (str.Equals(LoginStatusEnum.Defalut.ToString()) ||
                str.Equals(LoginStatusEnum.LoggingIn.ToString())  ||
                str.Equals(LoginStatusEnum.PasswordError.ToString()) ||
                str.Equals(LoginStatusEnum.InputNull.ToString())
                )
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

    }
}
