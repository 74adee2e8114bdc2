// Stand-in for Xceed.Wpf.Toolkit.SplitButton (Extended WPF Toolkit): a button with content; no drop-down part of its own.
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class SplitButton : Button
    {
    }
}
