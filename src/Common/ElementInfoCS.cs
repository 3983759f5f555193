using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace PelreLia.Revit.BID.LorroZo.Common
{
    /// <summary>
    /// Information about an element (the element, its room and space), and the static helpers
    /// that read and write elements.
    /// </summary>
    public class ElementInfoCS
    {
        /// <summary>
        /// The hosting behaviour of the type's family, from its placement type: one-level and
        /// work-plane based families are point based.
        /// </summary>
        public static FamilyHostingBehavior GetFamilyHostingBehavior(FamilySymbol symbol)
        {
            switch (symbol.Family.FamilyPlacementType)
            {
                case FamilyPlacementType.OneLevelBased:
                case FamilyPlacementType.WorkPlaneBased:
                    return FamilyHostingBehavior.PointBased;
                case FamilyPlacementType.OneLevelBasedHosted:
                    return FamilyHostingBehavior.Hosted;
                case FamilyPlacementType.CurveBased:
                case FamilyPlacementType.CurveBasedDetail:
                case FamilyPlacementType.CurveDrivenStructural:
                    return FamilyHostingBehavior.LineBased;
                default:
                    return FamilyHostingBehavior.Other;
            }
        }

        /// <summary>
        /// The groups of fields (the element's data beside its parameters) that are read for the
        /// element browser's grouping tree; each group is read only when asked for.
        /// </summary>
        [Flags]
        public enum ElementFieldGroups
        {
            Common = 1,
            Architectural = 2,
            Host = 4,
            Mechanical = 8,
            Cost = 16,
            Assembly = 32
        }

        /// <summary>
        /// Properties that a tool hangs on the element for the browser's rows.
        /// </summary>
        public class ElementAdditionalProperties
        {
            internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

            /// <summary>
            /// The property's value, or null when the element has none under that name.
            /// </summary>
            public object GetValue(string name)
            {
                object value;
                return values.TryGetValue(name, out value) ? value : null;
            }
        }

        /// <summary>
        /// The grouping fields, their column names in the browser's table and the group that
        /// reads each one.
        /// </summary>
        public static readonly Dictionary<string, ElementFieldGroups> GroupingFields = new Dictionary<string, ElementFieldGroups>
        {
            { "BID Category", ElementFieldGroups.Common },
            { "BID Family", ElementFieldGroups.Common },
            { "BID Type", ElementFieldGroups.Common },
            { "BID Level", ElementFieldGroups.Common },
            { "BID Room", ElementFieldGroups.Architectural },
            { "BID Host", ElementFieldGroups.Host },
            { "BID Host Type", ElementFieldGroups.Host },
            { "BID Space", ElementFieldGroups.Mechanical },
            { "BID Cost", ElementFieldGroups.Cost },
            { "BID Assembly Code", ElementFieldGroups.Assembly }
        };

        public Element Element;
        public Autodesk.Revit.DB.Architecture.Room Room { get; set; }
        public Autodesk.Revit.DB.Mechanical.Space Space { get; set; }
        /// <summary>
        /// An element of a linked document is shown but not edited.
        /// </summary>
        public bool ReadOnly { get; set; }
        /// <summary>
        /// The host of a hosted element (null for others) and its id.
        /// </summary>
        public Element HostElement;
        public ElementId HostID;
        public ElementAdditionalProperties AdditionalProperties = new ElementAdditionalProperties();
        /// <summary>
        /// The element's document and unique id: the same element read twice has the same FullId.
        /// </summary>
        public string FullId { get; private set; }
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        private ElementFieldGroups initializedGroups;

        public ElementInfoCS()
        {
        }

        public ElementInfoCS(Element element)
        {
            Element = element;
            SetFullId();
        }

        /// <summary>
        /// The category name ("" when the element has none).
        /// </summary>
        public string Category
        {
            get { return Element == null || Element.Category == null ? "" : Element.Category.Name; }
        }

        public int Id
        {
            get { return Element == null ? -1 : Element.Id.IntegerValue; }
        }

        public Level Level
        {
            get { return GetLevel(Element); }
        }

        public void SetFullId()
        {
            FullId = Element == null ? null : Element.Document.PathName + "|" + Element.UniqueId;
        }

        public override bool Equals(object obj)
        {
            ElementInfoCS other = obj as ElementInfoCS;
            if (other == null)
            {
                return false;
            }
            if (FullId == null || other.FullId == null)
            {
                return ReferenceEquals(this, other);
            }
            return FullId == other.FullId;
        }

        public override int GetHashCode()
        {
            return FullId == null ? 0 : FullId.GetHashCode();
        }

        public void AddOrRefreshAdditionalProperty(string name, object value)
        {
            AdditionalProperties.values[name] = value;
        }

        /// <summary>
        /// Reads the grouping fields of the asked groups that are not read yet (Common always).
        /// With fillSpatialInfo the room and the space are looked up even when their groups are
        /// not asked for.
        /// </summary>
        public void InitalizeFieldsByGroups(Element element, List<Document> allDocuments, bool fillSpatialInfo, ElementFieldGroups groups)
        {
            Element = element;
            if (FullId == null)
            {
                SetFullId();
            }
            groups |= ElementFieldGroups.Common;
            if ((initializedGroups & ElementFieldGroups.Common) == 0)
            {
                Element type = GetObjectTypeAsElement(element);
                FamilySymbol symbol = type as FamilySymbol;
                Level level = GetLevel(element);
                fields["BID Category"] = Category;
                fields["BID Family"] = symbol != null && symbol.Family != null ? symbol.Family.Name : "";
                fields["BID Type"] = type == null ? "" : type.Name;
                fields["BID Level"] = level == null ? "" : level.Name;
            }
            if ((fillSpatialInfo || (groups & ElementFieldGroups.Architectural) != 0) && Room == null)
            {
                Room = GetRoom(element);
            }
            if ((fillSpatialInfo || (groups & ElementFieldGroups.Mechanical) != 0) && Space == null)
            {
                Space = GetSpace(element, null);
            }
            if ((groups & ElementFieldGroups.Architectural) != 0)
            {
                fields["BID Room"] = Room == null ? "" : Room.Name;
            }
            if ((groups & ElementFieldGroups.Mechanical) != 0)
            {
                fields["BID Space"] = Space == null ? "" : Space.Name;
            }
            if ((groups & ElementFieldGroups.Host) != 0 && (initializedGroups & ElementFieldGroups.Host) == 0)
            {
                ElementInfoCS hostData = GetHostData(element);
                HostElement = hostData.HostElement;
                HostID = hostData.HostID;
                Element hostType = HostElement == null ? null : GetObjectTypeAsElement(HostElement);
                fields["BID Host"] = HostElement == null ? "" : HostElement.Name;
                fields["BID Host Type"] = hostType == null ? "" : hostType.Name;
            }
            if ((groups & ElementFieldGroups.Cost) != 0)
            {
                fields["BID Cost"] = GetTypeParameterValueString(element, "Cost");
            }
            if ((groups & ElementFieldGroups.Assembly) != 0)
            {
                fields["BID Assembly Code"] = GetTypeParameterValueString(element, "Assembly Code");
            }
            initializedGroups |= groups;
        }

        /// <summary>
        /// The value of a grouping field, or null when its group has not been read.
        /// </summary>
        public string GetFieldValue(string fieldName)
        {
            string value;
            return fields.TryGetValue(fieldName, out value) ? value : null;
        }

        private static string GetTypeParameterValueString(Element element, string parameterName)
        {
            Parameter parameter = GetParameter(GetObjectTypeAsElement(element), parameterName);
            return parameter == null ? "" : parameter.AsValueString() ?? parameter.AsString() ?? "";
        }

        /// <summary>
        /// The element with its host: the host of a family instance;
        /// HostElement stays null (and HostID null) for an element without a host.
        /// </summary>
        public static ElementInfoCS GetHostData(Element element)
        {
            ElementInfoCS info = new ElementInfoCS(element);
            FamilyInstance familyInstance = element as FamilyInstance;
            if (familyInstance != null)
            {
                info.HostElement = familyInstance.Host;
            }
            if (info.HostElement != null)
            {
                info.HostID = info.HostElement.Id;
            }
            return info;
        }

        /// <summary>
        /// The level of the element, or of the element's host when it has none; null without
        /// either.
        /// </summary>
        public static Level GetLevel(Element element)
        {
            if (element == null)
            {
                return null;
            }
            Level level = element.Document.GetElement(element.LevelId) as Level;
            if (level == null)
            {
                Element host = GetHostData(element).HostElement;
                if (host != null)
                {
                    level = host.Document.GetElement(host.LevelId) as Level;
                }
            }
            return level;
        }

        /// <summary>
        /// How deep the element is nested in other families: 0 for an element that is no shared
        /// component of another one, 1 for a component of such an element, and so on.
        /// </summary>
        public static int GetNestLevel(Element element)
        {
            int level = 0;
            FamilyInstance instance = element as FamilyInstance;
            while (instance != null && instance.SuperComponent != null)
            {
                level++;
                instance = instance.SuperComponent as FamilyInstance;
            }
            return level;
        }

        public static Element GetObjectTypeAsElement(Element element)
        {
            return MyElement.GetObjectTypeAsElement(element);
        }

        /// <summary>
        /// The type of the element; it lies in the element's own document, linked or not.
        /// </summary>
        public static Element GetObjectTypeAsElement(Element element, List<LinkedDocumentInformation> linkedDocumentInformation)
        {
            return MyElement.GetObjectTypeAsElement(element);
        }

        /// <summary>
        /// The element's parameter of that name, or null.
        /// </summary>
        public static Parameter GetParameter(Element element, string parameterName)
        {
            return element == null ? null : element.get_Parameter(parameterName);
        }

        /// <summary>
        /// The parameter's value in internal units: a Yes/No integer as bool, else int, double,
        /// string or ElementId; null for none or when it cannot be read.
        /// </summary>
        public static object GetParameterValue(Parameter parameter)
        {
            try
            {
                switch (parameter.StorageType)
                {
                    case StorageType.Integer:
                        if (parameter.Definition.ParameterType == ParameterType.YesNo)
                        {
                            return parameter.AsInteger() == 1;
                        }
                        return parameter.AsInteger();
                    case StorageType.Double:
                        return parameter.AsDouble();
                    case StorageType.String:
                        return parameter.AsString();
                    case StorageType.ElementId:
                        return parameter.AsElementId();
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Writes the value in internal units (a bool or number for Yes/No, an int for an element
        /// id); false when the parameter is missing, read-only or the value does not fit.
        /// </summary>
        public static bool SetParameterValue(Parameter parameter, object value)
        {
            try
            {
                if (parameter == null)
                {
                    return false;
                }
                switch (parameter.StorageType)
                {
                    case StorageType.Integer:
                        if (parameter.Definition.ParameterType == ParameterType.YesNo)
                        {
                            return parameter.Set(Convert.ToBoolean(value) ? 1 : 0);
                        }
                        return parameter.Set(Convert.ToInt32(value));
                    case StorageType.Double:
                        return parameter.Set(Convert.ToDouble(value));
                    case StorageType.String:
                        return parameter.Set(value == null ? "" : Convert.ToString(value));
                    case StorageType.ElementId:
                        return parameter.Set(new ElementId(Convert.ToInt32(value)));
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// The value of the named parameter in internal units, 0 when the element lacks it or it
        /// is not a number.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(Element element, string parameterName)
        {
            try
            {
                object value = GetParameterValue(element.get_Parameter(parameterName));
                return value == null ? 0 : Convert.ToDouble(value);
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// With fillSpatialInfo the room and the space of the element are looked up as well.
        /// </summary>
        public ElementInfoCS(Element element, bool fillSpatialInfo)
            : this(element)
        {
            if (fillSpatialInfo)
            {
                Room = GetRoom(element);
                Space = GetSpace(element, null);
            }
        }

        /// <summary>
        /// The element of the document with that id, or null.
        /// </summary>
        public static Element GetElement(Document document, ElementId id)
        {
            return document.get_Element(id);
        }

        public static Autodesk.Revit.DB.Architecture.Room GetRoom(Element element)
        {
            return RoomUtil.GetRoom(element, false);
        }

        /// <summary>
        /// The element's room; when its own document has none, the room at its location point in
        /// the documents given (linked documents), if any.
        /// </summary>
        public static Autodesk.Revit.DB.Architecture.Room GetRoom(Element element, List<Document> documents)
        {
            Autodesk.Revit.DB.Architecture.Room room = GetRoom(element);
            XYZ point = MyGeometry.GetLocationPointPoint(element);
            if (room == null && documents != null && point != null)
            {
                foreach (Document document in documents)
                {
                    room = document.GetRoomAtPoint(point);
                    if (room != null)
                    {
                        break;
                    }
                }
            }
            return room;
        }

        /// <summary>
        /// The space of a family instance, or the space at the element's location point; null
        /// when there is none.
        /// </summary>
        public static Autodesk.Revit.DB.Mechanical.Space GetSpace(Element element, List<LinkedDocumentInformation> linkedDocumentInformation)
        {
            FamilyInstance familyInstance = element as FamilyInstance;
            if (familyInstance != null && familyInstance.Space != null)
            {
                return familyInstance.Space;
            }
            XYZ point = MyGeometry.GetLocationPointPoint(element);
            return point == null ? null : element.Document.GetSpaceAtPoint(point);
        }

        /// <summary>
        /// The first element of the selection, or null when nothing is selected.
        /// </summary>
        public static Element GetElementSelected(ExternalCommandData commandData)
        {
            foreach (Element element in commandData.Application.ActiveUIDocument.Selection.Elements)
            {
                return element;
            }
            return null;
        }

        /// <summary>
        /// The parameter's value as text ("" when the element lacks it): Yes/No as True or False,
        /// numbers with their display units, an element id as the element's name.
        /// </summary>
        public static string GetParameterValueString(Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = element.get_Parameter(builtInParameter);
            if (parameter == null)
            {
                return "";
            }
            switch (parameter.StorageType)
            {
                case StorageType.Integer:
                    if (parameter.Definition.ParameterType == ParameterType.YesNo)
                    {
                        return Convert.ToString(parameter.AsInteger() == 1);
                    }
                    return Convert.ToString(parameter.AsInteger());
                case StorageType.Double:
                    return parameter.AsValueString();
                case StorageType.String:
                    return parameter.AsString();
                case StorageType.ElementId:
                    Element referenced = element.Document.GetElement(parameter.AsElementId());
                    return referenced == null || referenced.Name == null ? "" : referenced.Name;
            }
            return "";
        }

        /// <summary>
        /// The value of the built-in parameter in internal units, 0 when the element lacks it.
        /// </summary>
        public static double GetParameterValueAsDoubleNotNullable(Element element, BuiltInParameter builtInParameter)
        {
            return GetParameterValueAsDoubleNullable(element, builtInParameter) ?? 0;
        }

        /// <summary>
        /// The family name (the category name for an element without a family), the type name,
        /// both as "family:type", and the element's space.
        /// </summary>
        public static void GetFamilyAndTypeInfo(Element element, ref string familyName, ref string typeName, ref string familyAndTypeName, ref Autodesk.Revit.DB.Mechanical.Space space)
        {
            ElementType type = MyElement.GetObjectTypeAsElementType(element);
            FamilySymbol symbol = type as FamilySymbol;
            familyName = symbol != null && symbol.Family != null ? symbol.Family.Name : (element.Category != null ? element.Category.Name : "");
            typeName = type != null ? type.Name : "";
            familyAndTypeName = familyName + ":" + typeName;
            space = GetSpace(element, null);
        }

        /// <summary>
        /// Deletes the element from its document.
        /// </summary>
        public static void DeleteElement(Element element)
        {
            element.Document.Delete(element.Id);
        }

        /// <summary>
        /// The element's information as seen from a link: with fillSpatialInfo its room and space,
        /// looked up in the linked documents too.
        /// </summary>
        public ElementInfoCS(Element element, RevitLinkInstance linkInstance, bool fillSpatialInfo, List<LinkedDocumentInformation> linkedDocumentInformation)
            : this(element)
        {
            if (fillSpatialInfo)
            {
                Room = GetRoom(element);
                Space = GetSpace(element, linkedDocumentInformation);
            }
        }

        /// <summary>
        /// The value of the built-in parameter in internal units, null when the element lacks it.
        /// </summary>
        public static double? GetParameterValueAsDoubleNullable(Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = element == null ? null : element.get_Parameter(builtInParameter);
            return parameter == null ? (double?)null : parameter.AsDouble();
        }

        /// <summary>
        /// A Yes/No parameter's value; false when the element lacks it.
        /// </summary>
        public static bool GetParameterValueAsBooleanNotNullable(Element element, string parameterName)
        {
            Parameter parameter = GetParameter(element, parameterName);
            return parameter != null && parameter.StorageType == StorageType.Integer && parameter.AsInteger() == 1;
        }

        /// <summary>
        /// The built-in parameter's value by its storage (int, double, string or ElementId), null
        /// when the element lacks it.
        /// </summary>
        public static object GetParameterValue(Element element, BuiltInParameter builtInParameter)
        {
            Parameter parameter = element.get_Parameter(builtInParameter);
            if (parameter == null)
            {
                return null;
            }
            switch (parameter.StorageType)
            {
                case StorageType.Integer: return parameter.AsInteger();
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.String: return parameter.AsString();
                case StorageType.ElementId: return parameter.AsElementId();
            }
            return null;
        }

        /// <summary>
        /// Writes the value in internal units to the named parameter; false when the element lacks
        /// it or it is read-only.
        /// </summary>
        public static bool SetParameterValue(Element element, string parameterName, double value)
        {
            Parameter parameter = GetParameter(element, parameterName);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }
            return parameter.Set(value);
        }

        public static ElementType GetObjectTypeAsElementType(Element element)
        {
            return GetObjectTypeAsElement(element) as ElementType;
        }

        /// <summary>
        /// Gives the element the type; the element is the changed one afterwards.
        /// </summary>
        public static void ChangeTypeId(ref Element element, ElementId typeId)
        {
            if (element.GetTypeId() != typeId)
            {
                element = element.ChangeTypeId(typeId) ?? element;
            }
        }

        /// <summary>
        /// The element of the document with that unique id, or null.
        /// </summary>
        public static Element GetElement(Document document, string uniqueId)
        {
            return document.GetElement(uniqueId);
        }

        /// <summary>
        /// Writes the text to the named parameter; false when the element lacks it or it is
        /// read-only.
        /// </summary>
        public static bool SetParameterValue(Element element, string parameterName, string value)
        {
            Parameter parameter = GetParameter(element, parameterName);
            if (parameter == null || parameter.IsReadOnly)
            {
                return false;
            }
            return parameter.Set(value);
        }
    }
}
