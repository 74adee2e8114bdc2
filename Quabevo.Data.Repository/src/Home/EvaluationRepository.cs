/*
 * Gives EvaluationInfo entities the inherited base repository operations, adding no members of its
 * own.
 */
using Quabevo.Core.Infrastructure;
using Quabevo.Data.Entity;
using Quabevo.Data.Repository.Interface;
using Quabevo.Core.DapperWrapper;

namespace Quabevo.Data.Repository.Home
{
    public class EvaluationRepository : Respository<EvaluationInfo>, IEvaluationRepository
    {
    }
}
