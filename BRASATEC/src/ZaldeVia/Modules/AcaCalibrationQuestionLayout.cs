/*
 * Layout choice with explicit values 1 and 2, so zero, the value of an unassigned field, matches
 * no named member.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    [System.Obsolete("Assuming this could be a bool, but is in fact never modified from default. Remove the option.")]
    public enum AcaCalibrationQuestionLayout
    {
        Vertical = 1,
        Horizontal = 2
    }
}
