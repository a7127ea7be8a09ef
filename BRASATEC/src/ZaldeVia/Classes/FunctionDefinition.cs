using System;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// A script function symbol: its name, return type (ILType) and parameter types. A function
	/// table may hold several definitions under one name (overloads).
	/// </summary>
	public class FunctionDefinition : BRASATEC.ZaldeVia.Interfaces.ISymbol
	{
		#region Fields

		private string _strName;
		private EIlType.Enum _enumILType;
		private EIlType.Enum[] _aenumParameterTypes;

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

		public int NumParameters
		{
			get
			{
				return _aenumParameterTypes.Length;
			}
		}

		#endregion

		#region Constructors

		public FunctionDefinition(string strName, EIlType.Enum enumReturnType, params EIlType.Enum[] aenumParameterTypes)
		{
			_strName = strName;
			_enumILType = enumReturnType;
			_aenumParameterTypes = aenumParameterTypes ?? new EIlType.Enum[0];
		}

		#endregion

		public EIlType.Enum GetParameterType(int lIndex)
		{
			return _aenumParameterTypes[lIndex];
		}
	}
}
