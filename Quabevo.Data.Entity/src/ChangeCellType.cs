/*
 * Cell kinds that can change; Name is an alias that shares ProdName's value.
 */
namespace Quabevo.Data.Entity
{
    public enum ChangeCellType
    {
        ProdCustomNo,
        ProdName,
        Name = ProdName
    }
}
