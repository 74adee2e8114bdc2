/*
 * Provides the IEvaluationRepository implementation, taking all its behaviour from
 * ModuleRepository and adding no members of its own.
 */
using Quabevo.Module.Interface.Home.Repositories;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Home.Repositories
{
    public class EvaluationRepository : ModuleRepository, IEvaluationRepository
    {
    }
}
