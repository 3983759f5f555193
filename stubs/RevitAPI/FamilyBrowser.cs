// Stand-in of the CAD host's API (Autodesk.Revit.UI): the addition the project family browser
// uses: the prompt that places instances of a family type. The point the user would click is the
// next queued point pick (set by the host stand-in from --pick); with none left the prompt is
// cancelled, as Esc does in the host.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public partial class UIDocument
    {
        /// <summary>Places an instance of the type at the picked point, on the active view's level, in a transaction of its own.</summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
        {
            if (Document.IsModifiable) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The placement cannot start while a transaction is open.");
            XYZ point = Selection.PickPoint();
            Transaction transaction = new Transaction(Document, "Place " + familySymbol.Name);
            transaction.Start();
            View view = Document.ActiveView;
            Document.Create.NewFamilyInstance(point, familySymbol, view == null ? null : view.GenLevel, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            transaction.Commit();
        }
    }
}
