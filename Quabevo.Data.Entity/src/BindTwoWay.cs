/*
 * Binding directions: none, one-way or two-way, with default None.
 */
namespace Quabevo.Data.Entity
{
    public enum BindTwoWay
    {
        None,
        OneWay,
        TwoWay
    }
}
