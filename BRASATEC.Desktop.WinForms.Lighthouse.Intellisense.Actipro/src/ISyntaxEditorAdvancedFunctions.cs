using System.Collections.Generic;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro
{
    /// <summary>
    /// Provides advanced functions for intellisense editors.
    /// </summary>
    public interface ISyntaxEditorAdvancedFunctions
    {
        /// <summary>
        /// Gets whether the control supports the preview.
        /// </summary>
        bool SupportsPreview { get; }

        /// <summary>
        /// Performs a preview operation.
        /// </summary>
        /// <param name="text">The text.</param>
        void PreviewExecute(string text);

        /// <summary>
        /// Gets whether the control supports free format syntax.
        /// </summary>
        bool SupportsFreeFormat { get; }

        /// <summary>
        /// Returns a list of free format variable names.
        /// </summary>
        /// <returns></returns>
        IEnumerable<string> GetFreeFormatVariableNames();

        /// <summary>
        /// Creates free format tag for the variable.
        /// </summary>
        /// <param name="variableIndex">Index of the variable.</param>
        /// <returns>Free format tag</returns>
        string CreateTagForVariable(int variableIndex);
    }
}
