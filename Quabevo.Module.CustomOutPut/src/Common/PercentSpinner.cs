/*
 * A Fluent spinner that shows its value as a percentage and divides typed numbers by 100.
 */
using Fluent;

namespace Quabevo.Module.CustomOutPut.Common
{
    public class PercentSpinner : Spinner
    {
        public PercentSpinner()
        {
            this.Format = "0%";
        }

        /// <summary>
        /// The "0%" format multiplies by 100 for display, so typing 25 gives 0.25, which shows
        /// again as 25%.
        /// </summary>
        protected override double? ParseTextBoxText(string text)
        {
            double? pt = base.ParseTextBoxText(text);

            if (pt != null)
            {
                var percent = pt / 100;
                return percent;
            }
            else
                return null;
        }
    }
}
