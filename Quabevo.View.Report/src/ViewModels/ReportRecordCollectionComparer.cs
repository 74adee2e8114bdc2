/*
 * Orders strings by their integer value, so "10" sorts after "2"; text that fails to parse counts
 * as 0.
 */
using System.Collections.Generic;

namespace Quabevo.View.Report.ViewModels
{
    public class ReportRecordCollectionComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            int ix;
            int.TryParse(x, out ix);
            int iy;
            int.TryParse(y, out iy);
            return ix - iy;
        }
    }
}
