using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;

namespace BRASATEC.Forms
{
	/// <summary>
	/// Provides a simple way to put enums into combo boxes and data grid cells.
	/// </summary>
	/// <remarks>
	/// <para>This allows you to insert a display string into a combo box other than the string value of the enum.</para>
	/// </remarks>
	public class ComboBoxHelper<T>
	{
		public T Value { get; private set; }
		public string Label { get; private set; }

		private ComboBoxHelper(T value, string label) { Value = value; Label = label; }

		/// <summary>
		/// Binds combobox to a list of Value/Label pairs. Enum members are labelled with their
		/// DescriptionAttribute text when they have one, else with their name. Other IConvertible
		/// values use ToString(). For any other T the list stays empty but is still bound.
		/// </summary>
		public static void CreateHelpers(ref ComboBox combobox, IEnumerable<T> values)
		{
			List<ComboBoxHelper<T>> helpers = new List<ComboBoxHelper<T>>();

			if(typeof(T).IsEnum)
			{
				// Get the enum values using the description as the label..
				foreach(T value in values)
				{
					string label = value.ToString();
					// A value that is not a named member, such as a combined flag, finds no member
					// here and keeps its ToString() text as the label.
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

					helpers.Add( new ComboBoxHelper<T>(value, label) );
				}
			}
			else if(typeof(IConvertible).IsAssignableFrom(typeof(T)))
			{
				// Get the values using the string value..
				foreach(T value in values)
				{
					helpers.Add( new ComboBoxHelper<T>((T) Convert.ChangeType(value, typeof(T)), value.ToString()) );
				}
			}

			// These strings must match the Value and Label property names, or the binding finds
			// nothing to show.
			combobox.ValueMember = "Value";
			combobox.DisplayMember = "Label";
			combobox.DataSource = helpers;
		}
	}
}
