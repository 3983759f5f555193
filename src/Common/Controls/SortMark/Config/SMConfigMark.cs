/*
 * Describes a mark as an ordered list of parts, each either text or a parameter, together with the
 * parameter the mark belongs to, and copies those parts into a row of edit controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.Config
{
    [Serializable]
    public class SMConfigMark : List<SMConfigMarkPart>
    {
        public SMParameter Parameter;

        public SMConfigMark()
        {
        }

        public SMConfigMark(SMParameter param) : this()
        {
            Parameter = param;
        }

        /// <summary>
        /// Pairs controls with parts by index, so control i shows part i, and controls past the
        /// last part are left as they are. A TextBox only takes a Text part and a ComboBox only
        /// takes a Parameter part; any other pairing leaves the control unchanged.
        /// </summary>
        public void ToControls(List<Control> controls)
        {
            for (int i = 0; i <= controls.Count - 1; i++)
            {
                Control oControl = controls[i];

                if (i<this.Count)
                {
                    SMConfigMarkPart oSMConfigMarkPart = this[i];
                    if (oControl is TextBox)
                    {
                        if (oSMConfigMarkPart.Type == SMConfigMarkPart.PartType.Text)
                        {
                            TextBox oTextBox = oControl as TextBox;
                            if (oSMConfigMarkPart.Text!=null && !string.IsNullOrEmpty(oSMConfigMarkPart.Text))                            
                                oTextBox.Text = oSMConfigMarkPart.Text;                            
                            else
                                oTextBox.Text = oSMConfigMarkPart.Text;
                        }                        
                    }
                    else if (oControl is ComboBox)
                    {
                        if (oSMConfigMarkPart.Type == SMConfigMarkPart.PartType.Parameter)
                        {
                            ComboBox oComboBox = oControl as ComboBox;
                            // A Parameter part with no parameter clears the selection; otherwise
                            // the selection is set to a new list item built from the parameter.
                            if (oSMConfigMarkPart.Parameter != null)
                                oComboBox.SelectedItem = oSMConfigMarkPart.Parameter.ToListBoxItem();
                            else
                                oComboBox.SelectedItem = null;
                            
                        }
                    }
                }
            }
        }
    }
}
