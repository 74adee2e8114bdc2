/*
 * Serves the company's own info record by forwarding to IOurInfoRepository. Save and InsertOurInfo
 * both insert, but only InsertOurInfo wraps the write in a UnitOfWork and returns the repository's
 * result. GetMaxCount exists twice, and which one runs depends on whether the caller uses the
 * interface or the class.
 */
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Data.Service.Interface;
using Quabevo.Core.DapperWrapper;

namespace Quabevo.Data.Service
{
    public class OurInfoService : IOurInfoService
    {
        private readonly IOurInfoRepository ourInfoRepository;
        public OurInfoService(IOurInfoRepository _ourInfoRepository)
        {
            ourInfoRepository = _ourInfoRepository;
        }

        public OurInfo GetOurInfo()
        {
            return ourInfoRepository.GetOurInfo();
        }

        /// <summary>
        /// A null item is ignored. Every other item is inserted without a unit of work, because
        /// there is no update path.
        /// </summary>
        public void Save(OurInfo item)
        {
            if (item == null)
            {
                return;
            }
            ourInfoRepository.InsertOurInfo(item);
        }
        public int GetRowCount(bool IsincludeDeleted = false)
        {
            return ourInfoRepository.GetRowCount(IsincludeDeleted);
        }

        /// <summary>
        /// Callers going through IOurInfoService get 0 in place of null, so a stored null becomes 0
        /// and a stored 5 stays 5.
        /// </summary>
        long IOurInfoService.GetMaxCount()
        {
            var count = ourInfoRepository.GetMaxCount();
            return count.HasValue ? count.Value : 0; ;
        }

        /// <summary>
        /// Ignores both arguments and returns whatever the repository currently holds.
        /// </summary>
        public OurInfo GetMirror(OurInfo item, bool IsRelatedDataInclude = false)
        {
            return ourInfoRepository.GetOurInfo();
        }

        /// <summary>
        /// The company info has no related data, so the entity comes back as given.
        /// </summary>
        public OurInfo GetRelativeEntity(OurInfo Entity)
        {
            return Entity;
        }

        public object InsertOurInfo(OurInfo _ourInfo)
        {
            object ret = null;
            using (var work = new UnitOfWork())
            {
                ret = ourInfoRepository.InsertOurInfo(_ourInfo);
                work.Complete();
            }
            
            return ret;
        }

        /// <summary>
        /// Callers on the class type reach this overload and receive the nullable value unchanged.
        /// </summary>
        public long? GetMaxCount()
        {
            return ourInfoRepository.GetMaxCount();
        }
    }
}
