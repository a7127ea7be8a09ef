using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Produces question text from a string-to-string dictionary.
    /// </summary>
    public interface IQstItem
    {
        string GetQstText(Dictionary<string, string> oObfuscationKeys);
    }
}
