/*
 * Read-only ISymbol that pairs a variable name with its intermediate-language type, both fixed at
 * construction.
 */
using System;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	public class VariableDefinition : BRASATEC.ZaldeVia.Interfaces.ISymbol
	{
		#region Fields

		private string _strName;
		private EIlType.Enum _enumILType;
		
		#endregion

		#region Properties

		public EIlType.Enum ILType
		{
			get
			{
				return _enumILType;
			}
		}

		public string Name
		{
			get
			{
				return _strName;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The parameterless form gives an empty name and the UNDEFINED type.
		/// </summary>
		public VariableDefinition()
		{
			_strName = "";
			_enumILType = EIlType.Enum.UNDEFINED;
		}

		public VariableDefinition(string strName, EIlType.Enum enumILType)
		{
			_strName = strName;
			_enumILType = enumILType;
		}

		#endregion
	}
}
