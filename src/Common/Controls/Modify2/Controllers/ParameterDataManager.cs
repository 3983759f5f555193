namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// The parameter data handed to IDislapayDataTable.ShowTmpTable.
    /// </summary>
    public class ParameterDataManager
    {
    }
}
