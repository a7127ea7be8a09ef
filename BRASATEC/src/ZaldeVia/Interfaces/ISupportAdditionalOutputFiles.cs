/*
 * Lists the available output options read-only, gives header text for the UI, and keeps the
 * selection flags in a mutable dictionary.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ISupportAdditionalOutputFiles
    {
        IReadOnlyDictionary<string, string> AvailableOutputOptions { get; }
        string UserInterfaceHeaderText { get; }
        IDictionary<string, bool> SelectedOutputOptions { get; }
    }
}
