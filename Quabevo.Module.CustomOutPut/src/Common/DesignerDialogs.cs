using System.Windows.Input;

namespace Quabevo.Module.CustomOutPut.Common
{
    /// <summary>
    /// A page hosted in the designer's dialog window: on OK the window runs Command with Value once
    /// ValidateValue accepts the input.
    /// </summary>
    public interface IDesignerDialogControl
    {
        ICommand Command { get; set; }

        object Value { get; set; }

        bool ValidateValue();
    }

    /// <summary>
    /// The designer's dialog window, which hosts one IDesignerDialogControl.
    /// </summary>
    public interface IDesignerDialog
    {
        IDesignerDialogControl DialogControl { get; set; }
    }
}
