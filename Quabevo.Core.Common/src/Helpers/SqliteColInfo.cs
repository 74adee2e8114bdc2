namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// One row of "pragma table_info", every value as text.
    /// </summary>
    public class SqliteColInfo
    {
        public string Cid { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// "0" when the column allows null.
        /// </summary>
        public string NotNull { get; set; }

        public string Dflt_Value { get; set; }

        public string Pk { get; set; }
    }
}
