// Stand-in for the WPF Toolkit's date parts (Microsoft.Windows.Controls.Primitives): the calendar's month part and the picker's text box; draw nothing of their own.
using System.Windows.Controls;

namespace Microsoft.Windows.Controls.Primitives
{
    public class CalendarItem : Control
    {
    }

    public class DatePickerTextBox : TextBox
    {
    }
}
