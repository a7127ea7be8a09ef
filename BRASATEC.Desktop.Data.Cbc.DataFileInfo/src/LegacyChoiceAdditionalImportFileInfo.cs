/*
 * Holds, without later change, a file name and two flags, whether it is required and whether it is
 * selected, all set once by the constructor.
 */
using System.Diagnostics.CodeAnalysis;

using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    [ExcludeFromCodeCoverage]
    public class LegacyChoiceAdditionalImportFileInfo
    {
        public string FileName { get; }
        public bool IsRequired { get; }
        public bool IsSelected { get; }

        public LegacyChoiceAdditionalImportFileInfo(string fileName, bool isRequired, bool isSelected)
        {
            FileName = fileName;
            IsRequired = isRequired;
            IsSelected = isSelected;
        }
    }
}
