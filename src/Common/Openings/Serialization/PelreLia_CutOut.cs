/*
 * A serializable record linking a cut-out's UID and integer id to an element pair; its change type
 * is None unless set.
 */
namespace PelreLia.Revit.BID.LorroZo.Common.Openings.Serialization
{
    public class PelreLia_CutOut
    {
        public string UID;
        public int Id;
        public PelreLiaElementPair ElementPair;
        public ElementChangeType changeType = ElementChangeType.None;

        public PelreLia_CutOut()
        {
        }

        public PelreLia_CutOut(string uid, int id, PelreLiaElementPair elementPair)
        {
            UID = uid;
            Id = id;
            ElementPair = elementPair;
        }
    }
}
