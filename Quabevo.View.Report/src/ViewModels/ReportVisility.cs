/*
 * Notifying entity with a display position, ShowIndex, and no collections to reset.
 */
using Quabevo.Data.Entity;

namespace Quabevo.View.Report.ViewModels
{
    public class ReportVisility : NotifyEntity
    {  
        public int ShowIndex { get; set; }

        public override void ResetObservableCollection()
        {
            
        }
    }
}
