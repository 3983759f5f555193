using System;

namespace PelreLia.Revit.BID.LorroZo.Common.Controls.SortMark.HellperClasses
{
    /// <summary>
    /// C# ComboBox with Separate Display and Value Members
    /// http://stackoverflow.com/questions/261683/c-sharp-combobox-with-separate-display-and-value-members
    /// </summary>
    [Serializable]
	public class MyListBoxItem
	{
		#region Instance variables

		private object m_key;
		private string m_value;

		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		public object Key
		{
			get { return m_key; }
			set { m_key = value; }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get { return m_value; }
			set {
                // Null is ignored, so Value keeps its previous text, the placeholder if just
                // built.
                if ( value != null ) {
                    m_value = value;
                }
            }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public MyListBoxItem()
		{
			// Placeholders shown until the two-argument constructor overwrites them.
			m_key = "Key object";
			m_value = "Display value string";
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public MyListBoxItem(object key, string value) : this()
		{
			Key = key;
			Value = value;
		}
		#endregion

		#region Base class overrides (to look like if DictionaryEntry)

        /// <summary>
        /// Get value
        /// </summary>
        /// <returns></returns>
        public override string ToString()
		{
			return Value;
		}

        /// <summary>
        /// Test equality
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
		public override bool Equals(object obj)
		{
                        if ( obj == null ) { //=null
				// Inside an instance method this is never null, so a null argument always gives
				// false.
				return this == null;
			}
                        else if ( object.ReferenceEquals(obj.GetType(), typeof(DBNull)) == true ) { //=IsDBNull(obj) 
				return object.ReferenceEquals(this.GetType(), typeof(DBNull));
			}
			else if ( obj is MyListBoxItem ) {
				MyListBoxItem other = (MyListBoxItem)obj;
                // Non-short-circuit & is harmless here because the operands only test for null.
                if ( !(other.Key == null) & !(this.Key == null) ) { //=null
                    if ( object.ReferenceEquals(other.Key.GetType(), this.Key.GetType()) == true ) {
						return other.Key.Equals(this.Key);
					}
				}
				else {
					return ((other.Key == null)) & ((this.Key == null)) == true; //=null
				}
			}
			return false;
		}
		#endregion
	}
}
