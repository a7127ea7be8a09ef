/*
 * Holds one parameter's name and description; DynamicFunctionDeclaration bolds the name in
 * signatures and wherever it appears as a whole word.
 */
#region

using System.Diagnostics.CodeAnalysis;

#endregion

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ ExcludeFromCodeCoverage ]
    internal class DynamicFunctionParameter
    {
        public DynamicFunctionParameter(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }

        public string Description { get; }
    }
}
