namespace Quabevo.Data.Entity
{
}
