using PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Binding;

namespace PelreLia.Revit.BID.LorroZo.InsertElements.VirtualGrid.Schemas
{
    /// <summary>
    /// Binds a virtual grid to a group of elements: the group's id and which side drives.
    /// </summary>
    public class GroupToGroupBinding
    {
        public string GroupID;

        public GroupToGroupBindingType BindingType = GroupToGroupBindingType.PlaceHolderToObject;
    }
}
