using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// The name and value of a parameter, kept so the value can be put back by name after a type
    /// change.
    /// </summary>
    public class ParameterInformation
    {
        private string name;
        private StorageType storageType;
        private object value;

        public ParameterInformation(Parameter parameter)
        {
            name = parameter.Definition.Name;
            storageType = parameter.StorageType;
            switch (storageType)
            {
                case StorageType.Double: value = parameter.AsDouble(); break;
                case StorageType.Integer: value = parameter.AsInteger(); break;
                case StorageType.ElementId: value = parameter.AsElementId(); break;
                default: value = parameter.AsString(); break;
            }
        }

        /// <summary>
        /// Sets the kept value into the instance's parameter of the same name.
        /// </summary>
        public void RestoreParameterByName(FamilyInstance fi)
        {
            Parameter parameter = fi.get_Parameter(name);
            if (parameter == null || parameter.IsReadOnly)
                return;
            switch (storageType)
            {
                case StorageType.Double: parameter.Set((double)value); break;
                case StorageType.Integer: parameter.Set((int)value); break;
                case StorageType.ElementId: parameter.Set((ElementId)value); break;
                default: parameter.Set((string)value); break;
            }
        }
    }
}
