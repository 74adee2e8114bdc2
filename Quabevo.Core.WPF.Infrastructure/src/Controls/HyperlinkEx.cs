/*
 * A Hyperlink that, when pressed with the left mouse button, opens its own absolute http or https
 * NavigateUri through the shell; any other target is ignored. The parameterless constructor passes
 * a null inline.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    using System;
    using System.Diagnostics;
    using System.Windows.Documents;

    public class HyperlinkEx : Hyperlink
    {
        public HyperlinkEx(Inline childInline)
            : base(childInline)
        {
            PreviewMouseLeftButtonDown += (_, e) =>
            {
                if (this.NavigateUri != null && this.NavigateUri.IsAbsoluteUri
                    && (this.NavigateUri.Scheme == Uri.UriSchemeHttp || this.NavigateUri.Scheme == Uri.UriSchemeHttps))
                {
                    Process.Start(new ProcessStartInfo(this.NavigateUri.AbsoluteUri));
                }
            };
        }

        public HyperlinkEx()
            : this(null)
        {
        }
    }
}
