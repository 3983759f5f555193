/*
 * Looks up a naming format for the family symbol's name and opens NamingConfigurationForm modally
 * with that format name, the symbol and its category id. It returns whatever the form left in
 * ntnReturn.
 */
using PelreLia.Revit.BID.LorroZo.Utilities;
using Autodesk.Revit.DB;

namespace PelreLia.Revit.BID.LorroZo.Forms
{
   public class TypeNamingDefaultController : ITypeNamingController
    {

        public NewTypeNaming ShowForm(FamilySymbol fs)
        {

            NamingConfigurationForm nf = new NamingConfigurationForm();
            
            string formatString = "";
            string formatName = "";
            string formatPath = "";


            CategoryBrowserController.findUnitNameAddin(fs.Name, ref formatString, ref formatName, ref formatPath);


            nf.Initialize(formatName, fs,fs.Category.Id.IntegerValue);
           
            
            nf.ShowDialog();
            return nf.ntnReturn;


        }
    }
}
