using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions
{
    public interface IQstItem
    {
        /// <summary>
        /// Writes the item as questionnaire text; the keys map names to the replacement names used
        /// in the written script.
        /// </summary>
        string GetText(Dictionary<string, string> obfuscationKeys);
    }
}
