// Stand-in of the CAD host's API (Autodesk.Revit.DB): the additions the virtual grid of
// diffusers and sprinklers uses: reference planes, a level's plane reference, instances placed
// on a face, and one selection per document (a UIDocument made anew for a document shares its
// selection and picks, as in the host).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ReferencePlane : Element
    {
        public Reference Reference { get { return new Reference(this); } }
    }

    public partial class Level
    {
        public Reference PlaneReference { get { return new Reference(this); } }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>An instance of the symbol at the point on the face, its hand along the direction.</summary>
        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            return Place(symbol, location, referenceDirection, null, null, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
        }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    using Autodesk.Revit.DB;

    public partial class Selection
    {
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Document, Selection> PerDocument = new System.Runtime.CompilerServices.ConditionalWeakTable<Document, Selection>();

        /// <summary>The selection of the document's user interface.</summary>
        internal static Selection Of(Document document)
        {
            return PerDocument.GetValue(document, d => new Selection(d));
        }
    }
}
