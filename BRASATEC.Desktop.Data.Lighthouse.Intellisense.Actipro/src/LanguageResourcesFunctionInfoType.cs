using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    /// <summary>
    /// Returns the type of language resources function info to load into the IntelliPrompt member list.
    /// </summary>
    public enum LanguageResourcesFunctionInfoType
    {
        /// <summary>
        /// Member order fixes the underlying values, starting at 0 for CalvaVel.
        /// </summary>
        CalvaVel,
        List,
        DataGeneratorScript,
        DataGeneratorPerlOnlyScript,
        AuthoringVariables
    }
}
