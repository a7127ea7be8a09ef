/*
 * Holds one extra file for a legacy choice import: its name and whether it is required and
 * selected. All three values are fixed by the constructor.
 */
namespace BRASATEC.Data.CBC
{
    public class LegacyChoiceAdditionalImportFileInfo
    {
        public string FileName { get; private set; }
        public bool Required { get; private set; }

        public bool Selected { get; private set; }

        public LegacyChoiceAdditionalImportFileInfo(string strFile, bool bRequired, bool bSelected)
        {
            this.FileName = strFile;
            this.Required = bRequired;
            this.Selected = bSelected;
        }
    }
}
