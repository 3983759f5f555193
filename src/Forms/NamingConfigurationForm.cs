using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using PelreLia.Revit.BID.LorroZo.Utilities;

namespace PelreLia.Revit.BID.LorroZo.Forms
{
    /// <summary>
    /// Names a new type of a family from its format: the shared name, the separator and the
    /// symbol added after it. The symbol offered is the first one, from the family's earliest,
    /// that no type of the family uses yet; OK returns the name in ntnReturn.
    /// </summary>
    public partial class NamingConfigurationForm : System.Windows.Forms.Form
    {
        Family _family;

        /// <summary>
        /// The naming of the new type, null until OK.
        /// </summary>
        public NewTypeNaming ntnReturn;

        public NamingConfigurationForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the format from the format name and the type's own name; a name with no
        /// separator of its own takes "-".
        /// </summary>
        public void Initialize(string formatName, FamilySymbol familySymbol, int categoryId)
        {
            _family = familySymbol.Family;
            string separator = familySymbol.Name.StartsWith(formatName) && familySymbol.Name.Length > formatName.Length
                ? familySymbol.Name.Substring(formatName.Length, 1) : "-";
            string symbol = StringUtilities.getEarliestSymbol(separator, _family);
            if (symbol == "")
                symbol = "1";
            while (symbol != "" && !StringUtilities.isValidSymbol(separator, symbol, _family))
                symbol = StringUtilities.getNextSymbolFromSymbol(symbol);
            textBoxFormatName.Text = formatName;
            textBoxSeparator.Text = separator;
            textBoxSymbol.Text = symbol;
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            labelNewName.Text = textBoxFormatName.Text + textBoxSeparator.Text + textBoxSymbol.Text;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (textBoxSymbol.Text == "" || !StringUtilities.isValidSymbol(textBoxSeparator.Text, textBoxSymbol.Text, _family))
            {
                MessageBoxUtilities.ShowMessage("messageTypeNameInUse");
                return;
            }
            ntnReturn = new NewTypeNaming { Name = labelNewName.Text };
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
