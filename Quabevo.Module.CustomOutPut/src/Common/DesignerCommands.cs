/*
 * Declares static WPF routed commands that designer views and their handlers share by reference;
 * the command objects carry no behaviour, so any work happens in whatever CommandBinding handles
 * them.
 */
using System.Windows.Input;

namespace Quabevo.Module.CustomOutPut.Common
{
    public class DesignerCommands
    {
        /// <summary>
        /// Instances hold no state, since every member is static.
        /// </summary>
        public DesignerCommands()
        {
        }

        #region command

        /// <summary>
        /// Routed commands are matched by instance identity. An invoker and its binding must use
        /// the same static field. Execution then routes from the target element through the element
        /// tree until a CommandBinding for this instance handles it.
        /// </summary>
        public static ICommand InsertEntireRow = new RoutedCommand();
        public static ICommand DeleteEntireRow = new RoutedCommand();
        public static ICommand InsertPicture = new RoutedCommand();
        public static ICommand UndoCommand = new RoutedCommand();
        public static ICommand RedoCommand = new RoutedCommand();
        public static ICommand MergeCell = new RoutedCommand();
        public static ICommand CancelMergeCell = new RoutedCommand();
        public static ICommand ClearCells = new RoutedCommand();
        public static ICommand InsertShiftCellsRight = new RoutedCommand();
        public static ICommand DeleteShiftCellsLeft = new RoutedCommand();
        public static ICommand FormatCells = new RoutedCommand();
        public static ICommand ShowFormatCellsDialog = new RoutedCommand();
        public static ICommand ShowSystemFieldDialog = new RoutedCommand();

        /// <summary>
        /// These fields are typed RoutedCommand rather than ICommand, so callers can use members
        /// such as Execute with an explicit target element without a cast.
        /// </summary>
        public static RoutedCommand ShowPageSetupDialog = new RoutedCommand();
        public static RoutedCommand ChangePageSetup = new RoutedCommand();
        public static RoutedCommand ChangePageMargin = new RoutedCommand();
        public static RoutedCommand ChangePageOrientation = new RoutedCommand();
        public static RoutedCommand SetPrintArea = new RoutedCommand();
        public static RoutedCommand ClearPrintArea = new RoutedCommand();

        #endregion command
    }
}
