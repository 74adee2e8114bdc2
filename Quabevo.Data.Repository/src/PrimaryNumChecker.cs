/*
 * Checks before a new record is saved that its system number is unused. The repository is resolved
 * from ClassFactory on each call, and PrimaryNumConflictException is thrown if the number already
 * exists.
 */
using Quabevo.Core.Container;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;

namespace Quabevo.Data.Repository
{
    /// <summary>
    /// 检查新增单据里的系统编码，是否已经被使用。
    /// </summary>
    public class PrimaryNumChecker
    {
        public static void Check(SystemModule module, string primaryNo)
        {
            ISerialNumRepository repo = ClassFactory.GetInstance<ISerialNumRepository>();
            if (repo.IsExistPrimaryNo(module, primaryNo))
                throw new PrimaryNumConflictException(module, primaryNo);
        }
    }
}
