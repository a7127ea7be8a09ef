/*
 * Turns either a free-format variable type enum value or a clipboard XML element name into a new
 * instance of the matching free-format variable class. Each switch has seven cases that pair with
 * the same seven classes, so the two lookups give the same class for a type and its name.
 */
using System;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Both methods return null for a type or name they do not recognise, so callers must check the
    /// result.
    /// </summary>
    static class FreeFormatVariableFactory
    {
        #region Public Static Method

        internal static IFreeFormatVariable EnumToVariable(EFreeFormatVariableType.Enum enumType, IEventManager eventManager)
        {
            switch (enumType)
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
            }

            // Any enum value without a case ends here, including an integer cast to the enum that
            // matches no named member.
            return null;
        }

        /// <summary>
        /// Names must match exactly and are case sensitive.
        /// </summary>
        public static IFreeFormatVariable ClipboardXmlNameToVariable(string strName, IEventManager eventManager)
        {
            // Strings are matched ordinally, so a name with a different case or extra whitespace
            // matches no case. A null name also falls through to the null return instead of
            // throwing.
            switch (strName)
            {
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
            }

            return null;
        }

        #endregion
    }
}
