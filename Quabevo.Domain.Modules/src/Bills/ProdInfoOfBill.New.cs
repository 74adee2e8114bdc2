/*
 * Gives each of five bill line classes a static New factory that returns a fresh instance through
 * the parameterless constructor. Every call makes a new object, nothing is cached or shared
 * between calls, and no field is set beyond the constructor's defaults.
 */
namespace Quabevo.Domain.Modules.Bills
{
    // The other halves of the partial bill lines: the factories their Copy methods start from.

    public partial class ProdInfoOfContract
    {
        public static ProdInfoOfContract New()
        {
            return new ProdInfoOfContract();
        }
    }

    public partial class ProdInfoOfEnterWarehouse
    {
        public static ProdInfoOfEnterWarehouse New()
        {
            return new ProdInfoOfEnterWarehouse();
        }
    }

    public partial class ProdInfoOfOutWarehouse
    {
        public static ProdInfoOfOutWarehouse New()
        {
            return new ProdInfoOfOutWarehouse();
        }
    }

    public partial class ProdInfoOfQuote
    {
        public static ProdInfoOfQuote New()
        {
            return new ProdInfoOfQuote();
        }
    }

    public partial class ProdInfoOfReceiverBillInfo
    {
        public static ProdInfoOfReceiverBillInfo New()
        {
            return new ProdInfoOfReceiverBillInfo();
        }
    }
}
