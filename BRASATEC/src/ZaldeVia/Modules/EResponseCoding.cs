/*
 * Converts response-coding choices to and from their member names, ignoring case. UNDEFINED takes
 * the implicit value 0, so it is both the default value and the parse result for unknown text.
 */
using System;

namespace BRASATEC.ZaldeVia.Modules
{
	public static class EResponseCoding
	{
		public static String EnumToString(Enum enumValue)
		{
			switch (enumValue)
			{
				case Enum.NONE: return "NONE";
				case Enum.ZERO_CENTER: return "ZERO_CENTER";
				case Enum.LOGIT: return "LOGIT";
			}
			return "";
		}

		public static Enum StringToEnum(String strValue)
		{
			switch (strValue.ToUpper())
			{
				case "NONE": return Enum.NONE;
				case "ZERO_CENTER": return Enum.ZERO_CENTER;
				case "LOGIT": return Enum.LOGIT;
			}
			return Enum.UNDEFINED;
		}

		public enum Enum
		{
			UNDEFINED,
			NONE,
			ZERO_CENTER,
			LOGIT,
		}
	}
}
