using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// A value shown under (or beside) its caption: Header is the caption, Content the value.
    /// </summary>
    public class IncludeHeaderControl : HeaderedContentControl
    {
        static IncludeHeaderControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IncludeHeaderControl), new FrameworkPropertyMetadata(typeof(IncludeHeaderControl)));
        }
    }
}
