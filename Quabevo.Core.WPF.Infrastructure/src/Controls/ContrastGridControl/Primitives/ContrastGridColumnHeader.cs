/*
 * Declares a clickable ButtonBase subclass that adds nothing beyond an empty constructor.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl.Primitives
{
    public class ContrastGridColumnHeader : ButtonBase
    {
        public ContrastGridColumnHeader()
        {
        }
    }
}
