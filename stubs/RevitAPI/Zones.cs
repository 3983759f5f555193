// Stand-in of the CAD host's API (Autodesk.Revit.DB.Mechanical, Autodesk.Revit.Creation): the zones of
// spaces that the element browser's "set zone" uses: a space's zone is the model's "zone" value of the
// space; a new zone is made on a level and phase, and the model's default zone has "default" true.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Mechanical
{
    public class SpaceSet : APIObject, IEnumerable<Space>
    {
        private readonly List<Space> items = new List<Space>();
        public int Size { get { return items.Count; } }
        public bool IsEmpty { get { return items.Count == 0; } }
        public bool Insert(Space space) { if (items.Contains(space)) return false; items.Add(space); return true; }
        public bool Contains(Space space) { return items.Contains(space); }
        public IEnumerator<Space> GetEnumerator() { return items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    public partial class Zone
    {
        public bool IsDefaultZone { get { return Get<bool>("default"); } }

        public SpaceSet Spaces
        {
            get
            {
                SpaceSet set = new SpaceSet();
                foreach (Space s in doc.Elements.OfType<Space>().Where(s => Id.Equals(s.Get<ElementId>("zone")))) set.Insert(s);
                return set;
            }
        }

        public bool AddSpaces(SpaceSet spaces)
        {
            doc.CheckModifiable();
            foreach (Space s in spaces) s.Put("zone", Id);
            return true;
        }

        public bool RemoveSpaces(SpaceSet spaces)
        {
            doc.CheckModifiable();
            foreach (Space s in spaces.Where(s => Id.Equals(s.Get<ElementId>("zone")))) s.Put("zone", ElementId.InvalidElementId);
            return true;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;

    public partial class Document
    {
        public Zone NewZone(Level level, Phase phase)
        {
            Zone zone = document.New(new Zone());
            zone.Put("name", "Zone");
            if (level != null) zone.Put("level", level.Id);
            if (phase != null) zone.Put("phase", phase.Id);
            return zone;
        }
    }
}
