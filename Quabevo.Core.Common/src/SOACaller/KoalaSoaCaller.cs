namespace Quabevo.Core.Common.SOACaller
{
    /// <summary>
    /// Every request goes out as POST; Put and Delete are told apart by the method-override
    /// parameter appended to the URL.
    /// </summary>
    public static class KoalaSoaCaller
    {
        public const string PostMethodName = "POST";

        public const string PutCommand = "?_method=PUT";

        public const string DeleteCommand = "?_method=DELETE";
    }
}
