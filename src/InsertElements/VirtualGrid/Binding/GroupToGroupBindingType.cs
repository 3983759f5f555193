/*
 * Enumerates the binding direction between an object and a placeholder.
 */
namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Binding
{
    public enum GroupToGroupBindingType
    {
        ObjectToPalceHolder = 1,
        PlaceHolderToObject = 2
    }
}
