/*
 * Adds reading, inserting and saving of OurInfo to ICommonHandler; GetOurInfo takes no key and
 * returns a single record.
 */
using Quabevo.Data.Entity;

namespace Quabevo.Data.Service
{
    public interface IOurInfoService : Quabevo.Data.Service.Interface.ICommonHandler<Quabevo.Data.Entity.OurInfo>
    {
        OurInfo GetOurInfo();
        object InsertOurInfo(OurInfo _ourInfo);
        long GetMaxCount();
        void Save(OurInfo item);
    }
}
