// Run-time stand-ins for WPF's message box enums (WPF's values), so that methods whose error paths show a message
// (e.g. 103's MessageDialogEx.ShowWarning) load under Mono. No message box is shown here.
namespace System.Windows
{
    public enum MessageBoxButton
    {
        OK = 0,
        OKCancel = 1,
        YesNoCancel = 3,
        YesNo = 4,
    }

    public enum MessageBoxResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
    }
}
