namespace BRASATEC.Desktop.Application.Abstractions;

/// <summary>
/// The shorter Present forms the questionnaire and settings screens call: a plain message under the
/// application's caption, and the form that names its caption "title" and its owner "parameter".
/// </summary>
public static class UserInteractionPresentExtensions
{
    private const string DefaultCaption = "Lighthouse Studio";

    public static UserInteractionResult Present(this IUserInteraction userInteraction, string message)
    {
        return userInteraction.Present(message, DefaultCaption, UserInteractionOption.OK, UserInteractionIcon.None);
    }

    public static UserInteractionResult Present(this IUserInteraction userInteraction, string message, string title,
        UserInteractionOption option, UserInteractionIcon icon, object parameter)
    {
        return userInteraction.Present(message, title, option, icon, parameter);
    }
}
