using Quabevo.Core.Infrastructure.Attributes;
using Quabevo.Domain.Modules.ReminderSchedule;
using Quabevo.Module.Interface.Home.Repositories;
using Quabevo.Module.Repository.Interface;

namespace Quabevo.Module.Home.Repositories
{
    public class ScheduleRepository : ModuleRepository, IScheduleRepository
    {
        
    }
}
