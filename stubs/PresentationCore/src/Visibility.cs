// Run-time stand-in for WPF's System.Windows.Visibility (Mono has no PresentationCore): the enum the spread sheet stand-in's
// tab strip setting is typed with, same members and values as WPF's.
namespace System.Windows
{
    /// <summary>
    /// Whether an element is shown.
    /// </summary>
    public enum Visibility : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2,
    }
}
