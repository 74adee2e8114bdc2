using System.Collections.Generic;

namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// Brings the local database up to the installed version after an update.
    /// </summary>
    public static class DbUpdateHelper
    {
        /// <summary>
        /// Adds what the shipped template holds and the local database lacks (DbRepairHelper); there are no
        /// scripts per earlier version, so <paramref name="previewVersion"/> does not change what runs.
        /// </summary>
        public static bool DbUpdate(string previewVersion)
        {
            return DbRepairHelper.RepairDB(new List<string>());
        }
    }
}
