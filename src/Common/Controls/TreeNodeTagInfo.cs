/*
 * Holds the Revit category, family and type ids and a preview bitmap for one node. Either
 * constructor fills them, and the matching properties read or replace each one.
 */
using System.Drawing;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    public class TreeNodeTagInfo
    {
        private Autodesk.Revit.DB.ElementId _categoryId;
        private Bitmap _previewImage;
        private Autodesk.Revit.DB.ElementId _typeId;
        /// <summary>
        /// Only the four-argument constructor sets this, so it stays null when the three-argument
        /// constructor is used.
        /// </summary>
        private Autodesk.Revit.DB.ElementId _familyId;

        /// <summary>
        /// FamilyId returns null until it is assigned.
        /// </summary>
        public TreeNodeTagInfo(ElementId catId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _previewImage = image;
        }

        /// <summary>
        /// The family id comes second here, before the type id, so callers must pass the arguments
        /// in that order.
        /// </summary>
        public TreeNodeTagInfo(ElementId catId, ElementId famId, ElementId typeId, Bitmap image)
        {
            _categoryId = catId;
            _typeId = typeId;
            _familyId = famId;
            _previewImage = image;
        }

        public ElementId TypeId
        {
            get { return _typeId; }
            set { _typeId = value; }
        }

        public ElementId FamilyId
        {
            get { return _familyId; }
            set { _familyId = value; }
        }

        public Bitmap PreviewImage
        {
            get { return _previewImage; }
            set { _previewImage = value; }
        }

        public ElementId CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }
    }
}
