namespace Quabevo.Data.Entity.Infrastructure
{
}
