/*
 * Describes one product line of an allocation bill and renames two base properties for JSON: the
 * bill number reads from "checkNo" and the product number from "prodNo". Copy overloads build a
 * line from a catalogue product or from another allocation line through the base generic Copy.
 */
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.ProductInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.Warehouse
{
    public class ProdInfoOfAllocate : ProdInfoOfBill
    {
        private decimal? _systemQuantity;
        private decimal? _actualQuantity;
        private decimal? _profitLossQuantity;
        private int? _checkResult;

        /// <summary>
        /// The value is stored in the base's _fk_bill_no field, so the base class sees the same
        /// bill number.
        /// </summary>
        [JsonProperty("checkNo")]
        public override string FK_BILL_NO
        {
            get { return _fk_bill_no; }
            set
            {
                _fk_bill_no = value;
                NotifyOfPropertyChange(() => FK_BILL_NO);
            }
        }

        [JsonProperty("prodNo")]
        public override string UsingProdNo
        {
            get { return _prodNo; }
            set
            {
                _prodNo = value;
                NotifyOfPropertyChange(() => UsingProdNo);
                // Bindings on IsNew are told to re-read it whenever the product number changes.
                NotifyOfPropertyChange(() => IsNew);
            }
        }

        public override string ToString()
        {
            return ProdName;
        }

        public static ProdInfoOfAllocate Copy(ProdInfo info)
        {
            ProdInfoOfAllocate bill = Copy<ProdInfoOfAllocate>(info);

            return bill;
        }

        public static ProdInfoOfAllocate Copy(ProdInfoOfAllocate info)
        {
            ProdInfoOfAllocate bill = Copy<ProdInfoOfAllocate, ProdInfoOfAllocate>(info);

            return bill;
        }
    }
}
