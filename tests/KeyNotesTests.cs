/*
 * Tests KeyMatcher.Match against element 200 of the sample model. The keys in each KeyDataFile are
 * in a set order, and that order decides which key matches. Beam loads the model afresh on each
 * call. Key builds a key from its name and its required property values.
 */
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.KeyNotes;
using Xunit;

namespace BID.Tests
{
    /// <summary>KeyMatcher finds the first key whose every property matches the element.</summary>
    public class KeyNotesTests
    {
        private static Element Beam()
        {
            // Each call loads its own document, so the two tests share no model state.
            Document doc = Autodesk.Revit.StandIn.ModelFile.Load(HostRunner.CopyModel("sample.xml"), new Autodesk.Revit.ApplicationServices.Application());
            return doc.GetElement(new ElementId(200));
        }

        private static KeyData Key(string key, params PropertyData[] properties)
        {
            KeyData k = new KeyData { Key = key };
            k.Properties.AddRange(properties);
            return k;
        }

        [Fact]
        public void TheFirstKeyWhosePropertiesAllMatchWins()
        {
            KeyDataFile file = new KeyDataFile();
            file.Elements.Add(Key("wrong mark", new PropertyData("Mark", "B2")));
            file.Elements.Add(Key("missing property", new PropertyData("Fire Rating", "EI60")));
            file.Elements.Add(Key("beam", new PropertyData("Mark", "B1"), new PropertyData("Type Name", "300 x 600mm")));
            file.Elements.Add(Key("any"));

            // "wrong mark" fails on B2, and "missing property" fails because the beam has no Fire
            // Rating. "beam" matches on both of its properties. "any" has no properties and could
            // match anything, but it comes later, so it never wins.
            Assert.Equal("beam", KeyMatcher.Match(Beam(), file).Key);
        }

        [Fact]
        public void NoMatchingKeyGivesNull()
        {
            KeyDataFile file = new KeyDataFile();
            // "b1" differs from the beam's "B1" only in case, so a null result shows the value
            // comparison is case-sensitive.
            file.Elements.Add(Key("case differs", new PropertyData("Mark", "b1")));

            Assert.Null(KeyMatcher.Match(Beam(), file));
        }
    }
}
