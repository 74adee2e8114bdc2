/*
 * Declares an ItemsControl subclass whose only additions are an empty constructor and a private
 * field typed ContrastGrid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Quabevo.Core.WPF.Infrastructure.Controls.ContrastGridControl
{
    public class PivotGroupControl : ItemsControl
    {        
        ContrastGrid contrastGridOwner;

        public PivotGroupControl()
        {

        }       
    }
}
