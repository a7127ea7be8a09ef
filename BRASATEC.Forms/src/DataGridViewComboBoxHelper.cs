/*
 * Binds a DataGridViewComboBoxColumn to a list of value/label pairs built from the given values,
 * so cells store the value while showing a readable label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;

namespace BRASATEC.Forms
{
	public class DataGridViewComboBoxHelper<T>
	{
		public T Value { get; private set; }
		public string Label { get; private set; }

		private DataGridViewComboBoxHelper(T value, string label) { Value = value; Label = label; }

		public static void CreateHelpers(ref DataGridViewComboBoxColumn column, IEnumerable<T> values)
		{
			List<DataGridViewComboBoxHelper<T>> helpers = new List<DataGridViewComboBoxHelper<T>>();
			
			if(typeof(T).IsEnum)
			{
				// Get the enum values using the description as the label..
				foreach(T value in values)
				{
					string label = value.ToString();
					// Flag combinations and undefined values give a ToString with no matching
					// member, so GetMember returns nothing and the label stays the ToString text.
					MemberInfo[] memInfo = value.GetType().GetMember(value.ToString());
					if((memInfo != null) && (memInfo.Length > 0))
					{
						object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
						if((attrs != null) && (attrs.Length > 0))
						{
							// Use the description..
							label = ((DescriptionAttribute) attrs[0]).Description;
						}
					}

					helpers.Add( new DataGridViewComboBoxHelper<T>(value, label) );
				}
			}
			else if(typeof(IConvertible).IsAssignableFrom(typeof(T)))
			{
				// Get the values using the string value..
				foreach(T value in values)
				{
					helpers.Add( new DataGridViewComboBoxHelper<T>((T) Convert.ChangeType(value, typeof(T)), value.ToString()) );
				}
			}
            
			// These strings must match the Value and Label property names. If T is neither an enum
			// nor IConvertible, the list stays empty and the column gets no items.
			column.ValueMember = "Value";
			column.DisplayMember = "Label";
			column.DataSource = helpers;
		}
	}
}
