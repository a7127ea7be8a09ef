namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// Checks the text typed into an <see cref="EditableTextLabel"/>; reached by
    /// <see cref="EditableTextLabelValidationRule"/> through <see cref="EditableTextLabelValidationInfoProviderWrapper"/>.
    /// </summary>
    public interface IEditableTextLabelValidationInfoProvider
    {
        bool ValidateText(string text, out string error);
    }
}
