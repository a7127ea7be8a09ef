namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// The utility given to items that were not available to a respondent: any number, negative
    /// and decimal values included; an emptied field returns to the default of -20.
    /// </summary>
    public class MaxDiffUnavailableUtilityView : BRASATEC.Forms.Controls.NumberSetting
    {
        public MaxDiffUnavailableUtilityView()
        {
            Text = "Utility of unavailable items:";
            AllowDecimal = true;
            AllowNegative = true;
            Min = double.MinValue;
            Max = double.MaxValue;
            Default = -20;
        }
    }
}
