/*
 * Declares a plain ContentControl subclass that adds nothing beyond an empty constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl.Primitives
{
    public class ContrastGridGroupHeader : ContentControl
    {
        public ContrastGridGroupHeader()
        {

        }
    }
}
