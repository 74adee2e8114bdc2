namespace Quabevo.View.Home.ViewModels
{
    /// <summary>
    /// Names of the message-centre tabs that OpenMessageCenter(tab) understands; the shell passes
    /// these names as plain strings, so each value is the tab's own name.
    /// </summary>
    public static class MessageCenterTab
    {
        public const string More = "More";

        public const string UnderLowerQuantity = "UnderLowerQuantity";

        public const string OverUpperQuantity = "OverUpperQuantity";

        public const string CheckWarehouse = "CheckWarehouse";

        public const string OrderDelivery = "OrderDelivery";

        public const string Schedule = "Schedule";

        /// <summary>Supplier quotes not read yet (opened by the quote notification).</summary>
        public const string UnReadQuote = "UnReadQuote";
    }
}
