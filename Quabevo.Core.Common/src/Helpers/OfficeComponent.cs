/*
 * Four Office applications as enum values, with Word as the zero default.
 */
namespace Quabevo.Core.Common.Helpers
{
    public enum OfficeComponent
    {
        Word,
        Excel,
        PowerPoint,
        Outlook
    }
}
