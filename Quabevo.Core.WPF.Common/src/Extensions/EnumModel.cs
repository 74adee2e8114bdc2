namespace Quabevo.Core.WPF.Common.Extensions
{
    using System;

    /// <summary>
    /// An enum value as an item of a list or tree (its header).
    /// </summary>
    public class EnumModel
    {
        public Enum Enum { get; set; }
    }
}
