/*
 * Contract to read a configuration name and to rename it, returning a bool.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Interfaces
{
    public interface IMulticonfigurationController
    {
        bool ChangeConfigurationName(string newName);
        string GetConfigurationName();
    }
}
