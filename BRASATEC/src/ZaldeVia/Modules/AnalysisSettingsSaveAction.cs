/*
 * Choices offered when saving changed analysis settings, with display text from Description;
 * NOTHING_CHANGED is 0 and the default.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Modules
{
    public enum AnalysisSettingsSaveAction
    {
        [Description("Nothing changed")]
        NOTHING_CHANGED,
        [Description("Delete results from this run")]
        DELETE_RESULTS,
        [Description("Create new run with modified settings")]
        DUPLICATE_USE_NEW_SETTINGS,
        [Description("Cancel")]
        CANCEL
    }
}
