/*
 * Factory helpers that turn either an EFreeFormatVariableType value or a clipboard XML element
 * name into a new instance of one of seven free-format variable classes. Each call returns a fresh
 * object.
 */
using System;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    internal static class FreeFormatVariableExtensions
	{
		public static IFreeFormatVariable ToVariable(this EFreeFormatVariableType.Enum freeFormatType)
		{
			switch (freeFormatType)
			{
				case EFreeFormatVariableType.Enum.CHECK_BOX:
					return new FreeFormatVariableCheckBox();
				case EFreeFormatVariableType.Enum.COMBO:
					return new FreeFormatVariableComboBox();
				case EFreeFormatVariableType.Enum.HIDDEN:
					return new FreeFormatVariableHidden();
				case EFreeFormatVariableType.Enum.NUMERIC:
					return new FreeFormatVariableNumeric();
				case EFreeFormatVariableType.Enum.RADIO:
					return new FreeFormatVariableRadio();
				case EFreeFormatVariableType.Enum.TEXT:
					return new FreeFormatVariableText();
				case EFreeFormatVariableType.Enum.TEXT_AREA:
					return new FreeFormatVariableTextArea();
				default:
					// Any other enum value, including an undefined integer cast to the enum,
					// throws NotImplementedException.
					throw new NotImplementedException();
			}
		}

		public static IFreeFormatVariable FromClipboardXmlName(string name)
		{
			// Matching is exact and case-sensitive; a null or unknown name reaches the default
			// branch and throws.
			switch (name)
			{
				// Each name maps to the same class as its enum case above; for example,
				// ffVarCheckBox and CHECK_BOX both give FreeFormatVariableCheckBox.
				case "ffVarCheckBox":
					return new FreeFormatVariableCheckBox();
				case "ffVarComboBox":
					return new FreeFormatVariableComboBox();
				case "ffVarHidden":
					return new FreeFormatVariableHidden();
				case "ffVarNumeric":
					return new FreeFormatVariableNumeric();
				case "ffVarRadio":
					return new FreeFormatVariableRadio();
				case "ffVarText":
					return new FreeFormatVariableText();
				case "ffVarTextArea":
					return new FreeFormatVariableTextArea();
				default:
					throw new NotImplementedException();
			}
		}
	}
}
