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
        public Element Element;
        public Autodesk.Revit.DB.Architecture.Room Room { get; set; }
        public Autodesk.Revit.DB.Mechanical.Space Space { get; set; }
        /// <summary>
        /// The element's host (GetHostData), null when it has none.
        /// </summary>
        public Element HostElement;

        public ElementInfoCS()
        {
        }

        public ElementInfoCS(Element element)
        {
            Element = element;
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
        /// The element's type as an element, or null. The type lives in the element's own
        /// document, so the linked documents are not needed to find it.
        /// </summary>
        public static Element GetObjectTypeAsElement(Element element)
        {
            return MyElement.GetObjectTypeAsElement(element);
        }

        public static Element GetObjectTypeAsElement(Element element, List<LinkedDocumentInformation> linkedDocumentInformation)
        {
            return GetObjectTypeAsElement(element);
        }

        /// <summary>
        /// Information about the element with its host (the host of a family instance) in
        /// HostElement.
        /// </summary>
        public static ElementInfoCS GetHostData(Element element)
        {
            ElementInfoCS info = new ElementInfoCS(element);
            FamilyInstance familyInstance = element as FamilyInstance;
            if (familyInstance != null)
            {
                info.HostElement = familyInstance.Host;
            }
            return info;
        }

        /// <summary>
        /// The element's level, else its host's level; null when neither has one.
        /// </summary>
        public static Level GetLevel(Element element)
        {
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
            Parameter parameter = element.get_Parameter(builtInParameter);
            return parameter == null ? 0 : parameter.AsDouble();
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
    }
}
