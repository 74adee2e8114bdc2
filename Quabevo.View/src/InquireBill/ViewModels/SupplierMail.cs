/*
 * Holds a supplier's name and mail address as one pair.
 */
namespace Quabevo.View.InquireBill.ViewModels
{
    public class SupplierMail
    {
        public string SupplierName { get; set; }
        public string SupplierMailAddress { get; set; }
    }
}
