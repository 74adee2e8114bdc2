namespace Quabevo.Module.CustomOutPut.Views.CustomOutputView
{
    /// <summary>
    /// The template area a system field is put into: the detail (item) rows or the title/header.
    /// </summary>
    public enum TemplateAreaType
    {
        DataArea,
        TitleArea
    }
}
