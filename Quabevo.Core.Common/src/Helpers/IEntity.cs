namespace Quabevo.Core.Common.Helpers
{
    /// <summary>
    /// Marks a class as a stored entity (a row of a mapped table); repositories accept only such
    /// types where they read rows of another type than their own.
    /// </summary>
    public interface IEntity
    {
    }
}
