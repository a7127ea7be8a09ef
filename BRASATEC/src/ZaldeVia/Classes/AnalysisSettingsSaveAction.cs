/*
 * Four save outcomes valued 0 to 3, each with display text; NothingChanged is zero and so is the
 * default.
 */
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Classes;

public enum AnalysisSettingsSaveAction
{
    [Description ("Nothing changed")] NothingChanged,
    [Description ("Delete results from this run")] DeleteResults,
    [Description ("Create new run with modified settings")] Duplicate,
    [Description ("Cancel")] Cancel
}
