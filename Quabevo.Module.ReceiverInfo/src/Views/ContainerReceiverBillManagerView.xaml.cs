/*
 * Holds the code-behind for the container receiver note view and a one-way converter that shows an
 * element only while a receiver note has no subordinate notes.
 */
using System.Windows;
using System.Windows.Controls;
using Quabevo.Domain.Modules.Bills;
using Quabevo.Shell.Interface.ViewModels;

namespace Quabevo.Module.ReceiverInfo.Views
{
    public partial class ContainerReceiverBillManagerView : UserControl
    {
        public ContainerReceiverBillManagerView()
        {
            InitializeComponent();
        }
    }
}

namespace Quabevo.Module.ReceiverInfo.Specific
{
    public class ReceiverBillCanEditToVisibleCoverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // The value must be a ReceiverBillInfo: the direct cast throws for any other type, and
            // a null value throws when SubordinateInfos is read. A null or empty SubordinateInfos
            // gives Visible.
            var info = (ReceiverBillInfo) value;

            if ( info.SubordinateInfos != null && info.SubordinateInfos.Count > 0)
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
