// Stand-in of the CAD host's API (Autodesk.Revit.DB): drafting views, text notes, text note types
// and detail lines, for tables drawn from a grid. A text note type's size and font are its
// TEXT_SIZE and TEXT_FONT parameters in the model file.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum TextAlignFlags { TEF_ALIGN_TOP = 32, TEF_ALIGN_LEFT = 64, TEF_ALIGN_CENTER = 128, TEF_ALIGN_RIGHT = 256, TEF_ALIGN_BOTTOM = 512, TEF_ALIGN_MIDDLE = 1024 }

    public class ViewDrafting : View { }

    public class TextNoteType : ElementType { }

    public class TextElement : Element
    {
        public string Text { get { return Get<string>("text") ?? ""; } set { Put("text", value); } }
        public XYZ Coord { get { return Get<XYZ>("coord"); } }
        public double Width { get { return Get<double>("lineWidth"); } set { Put("lineWidth", value); } }
        public TextAlignFlags Align { get { return Get<TextAlignFlags>("align"); } }
    }

    public class TextNote : TextElement
    {
        public TextNoteType TextNoteType
        {
            get { return doc.GetElement(GetTypeId()) as TextNoteType; }
            set { ChangeTypeId(value.Id); }
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A new drafting view named "Drafting 1", "Drafting 2", ...</summary>
        public ViewDrafting NewViewDrafting()
        {
            ViewDrafting view = document.New(new ViewDrafting());
            view.Put("viewType", ViewType.DraftingView);
            int n = 1;
            while (document.Elements.Any(e => e is View && e.Name == "Drafting " + n)) n++;
            view.Put("name", "Drafting " + n);
            return view;
        }

        /// <summary>A text note in the view at the origin, of the document's first text note type.</summary>
        public TextNote NewTextNote(View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText)
        {
            TextNote note = document.New(new TextNote());
            note.Put("ownerView", view.Id);
            note.Put("coord", origin);
            note.Put("lineWidth", lineWidth);
            note.Put("align", textAlign);
            note.Put("text", strText);
            TextNoteType type = document.Elements.OfType<TextNoteType>().FirstOrDefault();
            if (type != null) note.Put("type", type.Id);
            return note;
        }

        /// <summary>A detail line in the view.</summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            DetailLine line = document.New(new DetailLine());
            line.Put("category", new ElementId(BuiltInCategory.OST_Lines));
            line.Put("ownerView", view.Id);
            line.SetLocation(new LocationCurve(geometryCurve));
            return line;
        }
    }
}
