/*
 * Reads and saves bill code numbering rules on the app server. GetList sends a GET to
 * /billcoderules. SaveEdit sends a PUT with the whole settings list serialized into a single
 * jsonArray parameter, so it replaces the list as a whole rather than one rule at a time.
 */
using System.Collections.Generic;
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoCustomerSerialNumRequestInfo
    {
        public static QuabevoCustomSerialNumSettingResponse GetList()
        {
            return QuabevoAppSeverRequestBuilder.Get("/billcoderules").Execute<QuabevoCustomSerialNumSettingResponse>();
        }

        public static QuabevoResponseInfoBase SaveEdit(IList<CustomSerialNumSetting> settings)
        {
            return QuabevoAppSeverRequestBuilder.Put("/billcoderules")
                .Param("jsonArray", JsonConvertHelper.SerializeObject(settings))
                .Execute<QuabevoResponseInfoBase>();
            
        }
    }
}
