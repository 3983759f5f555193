/*
 * Counts fixtures per type name in a dictionary sorted by name, so merging, comparing and printing
 * need no sorting of their own.
 */
using System.Collections.Generic;

namespace PelreLia.Revit.BID.LorroZo.MEP.SystemElementsWalker
{
    /// <summary>
    /// The fixtures (system ends) served through a node of a system tree: their number per
    /// family type name.
    /// </summary>
    public class PipeFixtureInformation
    {
        public SortedDictionary<string, int> Fixtures = new SortedDictionary<string, int>();

        public void Add(string fixtureType, int count)
        {
            int n;
            // A missing key leaves n at 0, so the first Add stores count itself; Add("WC", 1) then
            // Add("WC", 2) leaves 3.
            Fixtures.TryGetValue(fixtureType, out n);
            Fixtures[fixtureType] = n + count;
        }

        public void Add(PipeFixtureInformation other)
        {
            foreach (KeyValuePair<string, int> pair in other.Fixtures)
            {
                Add(pair.Key, pair.Value);
            }
        }

        public bool SameAs(PipeFixtureInformation other)
        {
            // A null other counts as different. With equal counts, every key found with the same
            // number means both hold the same keys.
            if (other == null || other.Fixtures.Count != Fixtures.Count)
            {
                return false;
            }
            foreach (KeyValuePair<string, int> pair in Fixtures)
            {
                int n;
                if (!other.Fixtures.TryGetValue(pair.Key, out n) || n != pair.Value)
                {
                    return false;
                }
            }
            return true;
        }

        public override string ToString()
        {
            List<string> items = new List<string>();
            foreach (KeyValuePair<string, int> pair in Fixtures)
            {
                // Items come out in key order, e.g. "Basin x2, WC x3".
                items.Add(pair.Key + " x" + pair.Value);
            }
            return string.Join(", ", items.ToArray());
        }
    }
}
