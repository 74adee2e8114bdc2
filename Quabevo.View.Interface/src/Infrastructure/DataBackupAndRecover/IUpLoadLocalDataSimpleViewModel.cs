/*
 * Marker interface that takes everything from IUpLoadLocalDataViewModel and adds no members.
 */
namespace Quabevo.View.Interface.Infrastructure.DataBackupAndRecover
{
    public interface IUpLoadLocalDataSimpleViewModel : IUpLoadLocalDataViewModel
    {
    }
}
