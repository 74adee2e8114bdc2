namespace Quabevo.Core.WPF.Infrastructure.Controls
{
    /// <summary>
    /// Marks an input control that takes part in the form's rule validation.
    /// </summary>
    public interface IElementValidationRule
    {
    }
}
