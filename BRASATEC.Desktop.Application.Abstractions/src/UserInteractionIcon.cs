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
    Error,

    // Older names of the icons above, still used by the questionnaire and analysis screens
    Undefined = None,
    Info = Information,
    Information_Circle_16 = Information,
    Alert = Warning,
    Caution = Warning,
    Exclamation = Warning,
    AttentionMark = Warning,
    Stop = Error,
    Fatal = Error
}
