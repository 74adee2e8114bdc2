/*
 * Code-behind for the main window, which builds its XAML content and sets the thread culture.
 */
namespace Quabevo.Tool.DataRepair.Views {
    
    
    /// <summary>
    /// ShellView
    /// </summary>
    public partial class ShellView : System.Windows.Window {
        
        /// <summary>
        /// ShellView
        /// </summary>
        public ShellView() {
            this.InitializeComponent();
            // LCID 2052 is Chinese (PRC); set after InitializeComponent, so only later formatting
            // on this thread uses it.
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(2052);
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
        }
    }
}
