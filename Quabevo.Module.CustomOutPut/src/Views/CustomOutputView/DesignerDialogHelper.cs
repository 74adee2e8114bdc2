/*
 * Shows message boxes that carry the designer caption from SpreadParameters: warnings and errors
 * get a fixed OK button and icon, while other messages let the caller choose the buttons.
 */
using System.Windows;
using System.Xml.Serialization;

namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    public class DesignerDialogHelper
    {
        public static void ShowWarningDialog(string warningMessage)
        {
            MessageBox.Show(warningMessage, SpreadParameters.DESIGNER_CAPTION,
                MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        public static void ShowErrorDialog(string errorMessage)
        {
            MessageBox.Show(errorMessage, SpreadParameters.DESIGNER_CAPTION,
                MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Returns the button the user pressed so callers can branch on Yes/No or OK/Cancel; the
        /// icon stays the warning exclamation.
        /// </summary>
        public static MessageBoxResult ShowMessageBox(string message, MessageBoxButton msgButton)
        {
            return MessageBox.Show(message, SpreadParameters.DESIGNER_CAPTION, msgButton, MessageBoxImage.Exclamation);
        }
    }
}
