/*
 * Holds an AnalysisSettingsForm, initialised together with an AnalysisSettingsEnum, and reports
 * dirty state for a named run.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IAnaFormMgr
    {
        AnalysisSettingsForm Form { get; set; }

        void Init(AnalysisSettingsForm oForm, AnalysisSettingsEnum enumSettings);

        /// <summary>
        /// Besides its bool result, it outputs a compatibility flag and a list whose entries pair a
        /// string list with pairs of a string and a list of doubles.
        /// </summary>
        bool IsDirty(string strRunName,
            out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible);
    }
}
