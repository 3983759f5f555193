/*
 * Contract with a single parameterless CloseDataRefresh method.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IExitCodes
    {
        void CloseDataRefresh();
    }
}
