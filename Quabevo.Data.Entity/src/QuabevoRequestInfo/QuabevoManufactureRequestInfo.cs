/*
 * Wraps one server call: CreateVipMess posts to /vip/produce with no parameters and returns the
 * base response that Execute deserializes.
 */
namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    using System.Runtime.CompilerServices;

    public class QuabevoManufactureRequestInfo
    {
        public static Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase CreateVipMess()
        {
            return QuabevoAppSeverRequestBuilder.Post("/vip/produce", new object[0]).Execute<Quabevo.Data.Entity.QuabevoInfo.ResponseInfo.QuabevoResponseInfoBase>();
        }
    }
}
