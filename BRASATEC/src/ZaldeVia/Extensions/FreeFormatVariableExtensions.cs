/*
 * Creates new, empty free-format variable objects from either an input-type value or a clipboard
 * XML element name. Both switch expressions map onto the same seven variable classes, so a new
 * variable kind needs a case in each, or that path throws NotImplementedException instead of
 * returning null.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    /// <summary>
    /// Neither method caches or reuses objects, and each call constructs a fresh instance, so
    /// callers may change the returned variable without affecting other callers. The two mappings
    /// are kept apart, e.g. COMBO and "ffVarComboBox" both yield FreeFormatVariableComboBox just
    /// because each case names that class.
    /// </summary>
    internal static class FreeFormatVariableExtensions
    {
        /// <summary>
        /// Creates an empty variable of the given input type. Any type not listed throws
        /// NotImplementedException.
        /// </summary>
        public static IFreeFormatVariable ToVariable(this FreeFormatVariableInputType freeFormatType)
            => freeFormatType switch
            {
                FreeFormatVariableInputType.CHECK_BOX => new FreeFormatVariableCheckBox(),
                FreeFormatVariableInputType.COMBO => new FreeFormatVariableComboBox(),
                FreeFormatVariableInputType.Hidden => new FreeFormatVariableHidden(),
                FreeFormatVariableInputType.NUMERIC => new FreeFormatVariableNumeric(),
                FreeFormatVariableInputType.RADIO => new FreeFormatVariableRadio(),
                FreeFormatVariableInputType.TEXT => new FreeFormatVariableText(),
                FreeFormatVariableInputType.TEXT_AREA => new FreeFormatVariableTextArea(),
                _ => throw new NotImplementedException()
            };
        /// <summary>
        /// Maps clipboard XML element names to new variables; names must match exactly. Unknown
        /// names throw NotImplementedException.
        /// </summary>
        public static IFreeFormatVariable FromClipboardXmlName(this string name)
            => name switch
            {
                "ffVarCheckBox" => new FreeFormatVariableCheckBox(),
                "ffVarComboBox" => new FreeFormatVariableComboBox(),
                "ffVarHidden" => new FreeFormatVariableHidden(),
                "ffVarNumeric" => new FreeFormatVariableNumeric(),
                "ffVarRadio" => new FreeFormatVariableRadio(),
                "ffVarText" => new FreeFormatVariableText(),
                "ffVarTextArea" => new FreeFormatVariableTextArea(),
                _ => throw new NotImplementedException()
            };
    }
}
