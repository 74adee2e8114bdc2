namespace Quabevo.Core.WPF.Infrastructure.ValidatorRules
{
    /// <summary>
    /// A rule that holds references to other elements of the form (e.g. the partner box of a
    /// pair); ClearElements drops them so the elements can be collected.
    /// </summary>
    public interface IReferenceElementValidatorRule
    {
        void ClearElements();
    }
}
