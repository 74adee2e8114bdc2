/*
 * Collects import messages in a single StringBuilder. Text added through AddErrorLog sets
 * HasError; text appended straight to Log counts only as a warning.
 */
using System.Linq;
using System.Text;

namespace Quabevo.View.ListImportExport
{
    public class ImportLogBase
    {
        private readonly StringBuilder _log = new StringBuilder();

        public StringBuilder Log
        {
            get { return _log; }
        }

        public bool HasError { get; private set; }

        public bool JustHasWarning
        {
            // Example: with a log text of "x" and no AddErrorLog call, this is true.
            get { return !HasError && Log.Length > 0; }
        }

        public bool NoErrorAndWaring
        {
            get { return Log.Length == 0; }
        }

        public bool HasErrorOrWaring
        {
            get { return !NoErrorAndWaring; }
        }

        public void AddErrorLog(string content)
        {
            Log.Append(content);
            HasError = true;
        }
    }
}
