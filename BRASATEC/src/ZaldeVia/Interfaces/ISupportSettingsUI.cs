/*
 * Internal, because it has no access modifier: shows a settings window and returns an
 * AnalysisSettingsSaveAction.
 */
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Interfaces
{
    interface ISupportSettingsUI
    {
        AnalysisSettingsSaveAction ShowSettingsWindow(bool alreadyHasReport);
    }
}
