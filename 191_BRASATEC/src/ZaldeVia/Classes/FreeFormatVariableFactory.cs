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
                    return new FreeFormatVariableCheckBox(eventManager);
                case EFreeFormatVariableType.Enum.COMBO:
                    // The combo box variable is the only one built without the event manager.
                    return new FreeFormatVariableComboBox();
                case EFreeFormatVariableType.Enum.HIDDEN:
                    return new FreeFormatVariableHidden(eventManager);
                case EFreeFormatVariableType.Enum.NUMERIC:
                    return new FreeFormatVariableNumeric(eventManager);
                case EFreeFormatVariableType.Enum.RADIO:
                    return new FreeFormatVariableRadio(eventManager);
                case EFreeFormatVariableType.Enum.TEXT:
                    return new FreeFormatVariableText(eventManager);
                case EFreeFormatVariableType.Enum.TEXT_AREA:
                    return new FreeFormatVariableTextArea(eventManager);
            }

            return null;
        }

        /// <summary>
        /// Names must match exactly and are case sensitive.
        /// </summary>
        public static IFreeFormatVariable ClipboardXmlNameToVariable(string strName, IEventManager eventManager)
        {
            switch (strName)
            {
                case "ffVarCheckBox":
                    return new FreeFormatVariableCheckBox(eventManager);
                case "ffVarComboBox":
                    return new FreeFormatVariableComboBox();
                case "ffVarHidden":
                    return new FreeFormatVariableHidden(eventManager);
                case "ffVarNumeric":
                    return new FreeFormatVariableNumeric(eventManager);
                case "ffVarRadio":
                    return new FreeFormatVariableRadio(eventManager);
                case "ffVarText":
                    return new FreeFormatVariableText(eventManager);
                case "ffVarTextArea":
                    return new FreeFormatVariableTextArea(eventManager);
            }

            return null;
        }

        #endregion
    }
}
