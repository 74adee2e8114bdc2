/*
 * Binds a category record read from JSON and turns it into a CoreCategoryCn through ConvertBack,
 * which copies all seventeen fields one-to-one under identical names with no conversion. Codes are
 * split by type: CAT_CODE and PARENT_CAT_CODE are long, while LINK_CAT_CODE, OLD_CAT_CODE and
 * AIM_CAT_CODE stay strings.
 */
using Newtonsoft.Json;


namespace Quabevo.Data.Entity.QuabevoInfo
{
    public class CoreCategoryCnInfo
    {
        /// <summary>
        /// REC_ID is a long bound to recId; a missing key leaves it 0.
        /// </summary>
        [JsonProperty("recId")]
        public long REC_ID{get;set;}
        [JsonProperty("catCode")]
        public long CAT_CODE { get; set; }

        [JsonProperty("parentCatCode")]
        public long PARENT_CAT_CODE { get; set; }

        /// <summary>
        /// CAT_LEVEL and CAT_STATUS are plain ints, so an absent key reads as 0 rather than null.
        /// </summary>
        [JsonProperty("catLevel")]
        public int CAT_LEVEL { get; set; }

        [JsonProperty("catNameEn")]
        public string CAT_NAME_EN { get; set; }

        [JsonProperty("catNameCn")]
        public string CAT_NAME_CN { get; set; }

        [JsonProperty("catType")]
        public string CAT_TYPE { get; set; }

        [JsonProperty("catStatus")]
        public int CAT_STATUS { get; set; }

        /// <summary>
        /// LAST_UPDATE_TIME and REP_TIME are strings and are copied as text, so their format is
        /// whatever the JSON carried.
        /// </summary>
        [JsonProperty("lastUpdateTime")]
        public string LAST_UPDATE_TIME { get; set; }

        [JsonProperty("linkCatCode")]
        public string LINK_CAT_CODE { get; set; }

        [JsonProperty("oldCatCode")]
        public string OLD_CAT_CODE { get; set; }

        [JsonProperty("lastUpdaterNo")]
        public string LAST_UPDATER_NO { get; set; }

        [JsonProperty("lastUpdaterName")]
        public string LAST_UPDATER_NAME { get; set; }

        [JsonProperty("repTime")]
        public string REP_TIME { get; set; }

        [JsonProperty("aimCatCode")]
        public string AIM_CAT_CODE { get; set; }

        [JsonProperty("catProperty")]
        public string CAT_PROPERTY { get; set; }

        [JsonProperty("catDescription")]
        public string CAT_DESCRIPTION { get; set; }

        #region Func_ConvertOne

        /// <summary>
        /// 把服务端的料品分类转化为客户端的
        /// </summary>
        /// <param name="info">服务端传过来的info</param>
        /// <returns>客户端的info</returns>
        public static CoreCategoryCn ConvertBack(CoreCategoryCnInfo info)
        {
            // info must not be null, since the initializer reads its properties directly; a field
            // added to this class reaches CoreCategoryCn only once it is also listed here.
            CoreCategoryCn oRtn = new CoreCategoryCn()
            {
                REC_ID= info.REC_ID                              ,
                CAT_CODE = info.CAT_CODE                          ,
                PARENT_CAT_CODE = info.PARENT_CAT_CODE            ,
                CAT_LEVEL = info.CAT_LEVEL                        ,
                CAT_NAME_EN = info.CAT_NAME_EN                    ,
                CAT_NAME_CN = info.CAT_NAME_CN                    ,
                CAT_TYPE = info.CAT_TYPE                          ,
                CAT_STATUS = info.CAT_STATUS                      ,
                LAST_UPDATE_TIME =info.LAST_UPDATE_TIME           ,
                LINK_CAT_CODE = info.LINK_CAT_CODE                ,
                OLD_CAT_CODE = info.OLD_CAT_CODE                  ,
                LAST_UPDATER_NO = info.LAST_UPDATER_NO            ,
                LAST_UPDATER_NAME = info.LAST_UPDATER_NAME        ,
                REP_TIME = info.REP_TIME                          ,
                AIM_CAT_CODE = info.AIM_CAT_CODE                  ,
                CAT_PROPERTY = info.CAT_PROPERTY                  ,
                CAT_DESCRIPTION = info.CAT_DESCRIPTION            
            };

            return oRtn;
        }
        #endregion
    }
}
