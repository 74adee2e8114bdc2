/*
 * Declares how DapperExtensions maps OurInfo onto table INFRA_OUR_INFO, pairing each listed
 * property with a column of the same name. Only properties passed to Map here are part of the
 * mapping, so a property added to OurInfo is not read or written until a line is added here.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    /// <summary>
    /// 我司信息
    /// </summary>
    public class CustoOurInfoMapper : ClassMapper<OurInfo>
    {
        public CustoOurInfoMapper()
        {
            this.Table("INFRA_OUR_INFO");
            // Id is the key and is marked Identity, so the database generates its value on insert
            // rather than taking it from the entity.
            this.Map(f => f.Id).Column("Id").Key(KeyType.Identity);
            this.Map(f => f.IsDeleted).Column("IsDeleted");
            this.Map(f => f.AddedTime).Column("AddedTime");
            this.Map(f => f.UpdatedTime).Column("UpdatedTime");
            this.Map(f => f.OurName).Column("OurName");
            this.Map(f => f.OurContacterName).Column("OurContacterName");
            this.Map(f => f.OurIsMr).Column("OurIsMr");
            this.Map(f => f.OurTelCountryNo).Column("OurTelCountryNo");
            this.Map(f => f.OurTelNo).Column("OurTelNo");
            this.Map(f => f.OurMobie).Column("OurMobie");
            this.Map(f => f.OurFaxCountryNo).Column("OurFaxCountryNo");
            this.Map(f => f.OurFaxNo).Column("OurFaxNo");
            this.Map(f => f.OurEmail).Column("OurEmail");
            this.Map(f => f.OurProvinceCode).Column("OurProvinceCode");
            this.Map(f => f.OurProvinceText).Column("OurProvinceText");
            this.Map(f => f.OurCityCode).Column("OurCityCode");
            this.Map(f => f.OurCityText).Column("OurCityText");
            this.Map(f => f.OurAddress).Column("OurAddress");
            this.Map(f => f.IsDemo).Column("IsDemo");
            this.Map(f => f.OurBusinessType).Column("OurBusinessType");
        }
    }
}
