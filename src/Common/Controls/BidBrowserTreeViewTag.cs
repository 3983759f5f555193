using System;
using System.Drawing.Design;
using System.Windows.Forms;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls
{
    /// <summary>
    /// Payload kept in a tree node's Tag: a field name and value, with an optional caption that
    /// defaults to null, and the node's colour. The interference tree names it TreeViewTag.
    /// </summary>
    public class BidBrowserTreeViewTag
    {
        public string FieldName;
        public object FieldValue;
        public string Caption;
        public System.Drawing.Color Color;
        /// <summary>
        /// Default constructor
        /// </summary>
        public BidBrowserTreeViewTag()
        {

        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fieldName">Type of tag to be checked. Allready defined in TreeView control Tag property.</param>
        /// <param name="fieldValue">Value of feald</param>
        public BidBrowserTreeViewTag(string fieldName, object fieldValue, string caption = null)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
            Caption = caption;
        }
        /// <summary>
        /// Constructor with the colour the node is drawn in.
        /// </summary>
        public BidBrowserTreeViewTag(string fieldName, object fieldValue, string caption, System.Drawing.Color color)
            : this(fieldName, fieldValue, caption)
        {
            Color = color;
        }
    }
}
