namespace BRASATEC.Desktop.Application.Abstractions;
/// <summary>
/// Independent of any UI toolkit; implementations translate it to their own icons.
/// </summary>
public enum UserInteractionIcon
{
    None, 
    Question,
    Information,
    Warning,
    Error
}
