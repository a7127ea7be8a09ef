/*
 * Abstracts showing messages or typed dialogs to the user; two overloads take a button set and
 * icon (default OK and None) and return a UserInteractionResult, and two take choice labels and
 * return an int.
 */
namespace BRASATEC.Desktop.Application.Abstractions;

public interface IUserInteraction
{
    UserInteractionResult Present(string message, string caption, UserInteractionOption options=UserInteractionOption.OK, UserInteractionIcon icon=UserInteractionIcon.None,  object ownerWindow=null);
    UserInteractionResult Present(string dialogType, object data, UserInteractionOption options=UserInteractionOption.OK, UserInteractionIcon icon=UserInteractionIcon.None, object ownerWindow=null);
    int Present(string message, string caption, params string[] choiceOptions);
    int Present(object ownerWindow, string message, string caption, params string[] choiceOptions);
}
