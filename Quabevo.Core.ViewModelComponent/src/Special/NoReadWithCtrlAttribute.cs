/*
 * Method attribute whose Execute returns false while a Control key is held down and true
 * otherwise.
 */
using System.Windows.Input;
using Quabevo.Core.Infrastructure.Extensions;
using Caliburn.Micro;

namespace Quabevo.Core.ViewModelComponent.Special
{
    [System.AttributeUsage(System.AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class NoReadWithCtrlAttribute : System.Attribute, IPreProcessor
    {
        public bool Execute()
        {
            // Modifiers is a flag set, so masking with Control detects Ctrl even when Shift or Alt
            // is also pressed.
            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0) return false;
            return true;
        }
    }
}
