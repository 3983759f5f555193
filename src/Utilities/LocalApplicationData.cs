/*
 * Declares an empty public class with no members or behaviour.
 */
using System.Windows.Forms;

using System.Security.Cryptography;

namespace PelreLia.Revit.BID.LorroZo.Utilities
{
    public class LocalApplicationData
    {

    }
}
