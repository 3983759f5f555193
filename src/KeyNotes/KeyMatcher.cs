/*
 * Returns the first key entry in the file whose every listed property equals the element's value
 * for it, comparing the value's string form exactly. An element with no value for a property fails
 * that entry. An entry with no properties matches any element. Null is returned when nothing
 * matches.
 */
using System;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.KeyNotes
{
    public class KeyMatcher
    {
        public static KeyData Match(Element e, KeyDataFile kdf)
        {
            foreach (KeyData k in kdf.Elements)
            {
                bool match = true;
                foreach (PropertyData pr in k.Properties)
                {
                    string sval = null;
                    object val = Analizer.GetPropertyValue(e, pr.PropertyName);
                    if (val != null) { sval = val.ToString(); }
                    else
                    {
                        match = false;
                        break;
                    }
                    if (!pr.PropertyValue.Equals(sval))
                    {
                        match = false;
                        break;
                    }
                }

                if (match)
                {
                    return k;
                }
            }

            return null;
        }
    }
}
