namespace Quabevo.Tool.DataRepair
{
    public partial class App
    {
    }
}
