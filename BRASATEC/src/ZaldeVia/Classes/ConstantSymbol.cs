/*
 * Immutable record of a named constant: the constructor sets its name, IL type and value text, and
 * only getters expose them.
 */
#region Using directives

using System;

using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
	public class ConstantSymbol
	{
		#region Properties

		public EIlType.Enum ILType { get; }
		public string Name { get; }
		/// <summary>
		/// Kept as raw text; nothing here checks it against ILType.
		/// </summary>
		public string Value { get; }

		/// <summary>
		/// Initializes a new instance of the Constant class.
		/// </summary>
		public ConstantSymbol(string strName, EIlType.Enum enumILType, string strValue)
		{
			Name = strName;
			ILType = enumILType;
			Value = strValue;
		}

		#endregion
	}
}
