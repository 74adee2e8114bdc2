/*
 * Describes one product line of an inquiry, adding a category id, a product id and a category text
 * to the bill-line base. One Copy overload goes through the base generic Copy for catalogue
 * products. The other builds a line field by field from a QuabevoProdInfoOfInquire. The mapper
 * saves QuabevoCategoryId and QuabevoProdId with the shared columns to BILL_PROD_INFO_OF_INQUIRE,
 * while CatCnFullText stays in memory only.
 */
using DapperExtensions.Mapper;
using System.Runtime.CompilerServices;
using Quabevo.Core.Infrastructure.Extensions;
using Quabevo.Data.Entity.QuabevoInfo;

namespace Quabevo.Data.Entity.ProductInfo
{
    public class ProdInfoOfInquiry : ProdInfoOfBill
    {
        private string _quabevoCategoryId;
        private string _catCnFullText;

        /// <summary>
        /// 类别ID
        /// </summary>
        public string QuabevoCategoryId
        {
            get { return _quabevoCategoryId; }
            set
            {
                _quabevoCategoryId = value;
                NotifyOfPropertyChange(() => QuabevoCategoryId);
            }
        }

        /// <summary>
        /// This is an auto-property, so unlike the other members here it raises no change
        /// notification when set.
        /// </summary>
        public long? QuabevoProdId { set; get; }

        public string CatCnFullText
        {
            get { return _catCnFullText; }
            set
            {
                _catCnFullText = value;
                NotifyOfPropertyChange(() => CatCnFullText);
            }
        }

        public static ProdInfoOfInquiry Copy(ProdInfo info)
        {
            return Copy<ProdInfoOfInquiry>(info);
        }

        /// <summary>
        /// Fields are renamed on the way: ItemSpec becomes DescItem, UnitText becomes Unit,
        /// Quantity is converted to decimal, and CatCode is stored as text in QuabevoCategoryId.
        /// Fields not set here, such as UnitPrice, Remarks and FK_BILL_NO, keep the values a new
        /// instance starts with.
        /// </summary>
        public static ProdInfoOfInquiry Copy(QuabevoProdInfoOfInquire info)
        {
            ProdInfoOfInquiry bill=new ProdInfoOfInquiry()
            {
                QuabevoProdId = info.QuabevoProdId,
                ProdName = info.ProdName,
                DescItem = info.ItemSpec,
                Unit = info.UnitText,
                Quantity = info.Quantity.SafelyConvertTo<decimal>(),
                QuabevoCategoryId = info.CatCode.ToString()
            };
            return bill;
        }
    }

    public class CustomProdInfoOfInquiryMapper : ClassMapper<ProdInfoOfInquiry>
    {
        public CustomProdInfoOfInquiryMapper()
        {
            Table("BILL_PROD_INFO_OF_INQUIRE");
            Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.AddedTime).Column("AddedTime");
            Map(f => f.UpdatedTime).Column("UpdatedTime");
            Map(f => f.FK_BILL_NO).Column("FK_BILL_NO");
            Map(f => f.UsingProdNo).Column("FK_PROD_NO");
            Map(f => f.ProdCustomNo).Column("ProdCustomNo");
            Map(f => f.ProdName).Column("ProdName");
            Map(f => f.DescItem).Column("DescItem");
            Map(f => f.Unit).Column("Unit");
            Map(f => f.UnitPrice).Column("UnitPrice");
            Map(f => f.Quantity).Column("Quantity");
            Map(f => f.Amount).Column("Amount");
            Map(f => f.Remarks).Column("Remarks");
            Map(f => f.QuabevoCategoryId).Column("QuabevoCategoryId");
            Map(f => f.QuabevoProdId).Column("QuabevoProdId");
        }
    }
}
