/*
 * Pairs a header text with an optional decimal for use as a selector item.
 */
namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    public class SelectorContent
    {
        public string Header { get; set; }
        public decimal? BodyDecimal { get; set; }
    }
}
