namespace BRASATEC.ZaldeVia.WPF.Behaviors;

/// <summary>
/// Defines the input type of a TextBox.
/// </summary>
internal enum TextBoxInputMode
{
  /// <summary>
  /// None is the default value, so a text box with no mode set has no input restriction.
  /// </summary>
  None,
  DecimalInput,
  DigitInput
}
