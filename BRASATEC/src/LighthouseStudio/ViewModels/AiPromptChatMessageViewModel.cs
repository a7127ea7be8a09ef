/*
 * Holds the sender, text, direction, optional attachments and error flag of one chat message for
 * binding. Only Text and IsError can change later, and they raise change notifications; the rest
 * are fixed by the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.AI;

namespace BRASATEC.LighthouseStudio.ViewModels;

/// <summary>
/// Represents a single message in the AI prompt editor chat panel.
/// </summary>
internal class AiPromptChatMessageViewModel : BindableBase
{
    private string _text;
    private bool _isError;

    public AiPromptChatMessageViewModel(string senderName, string text, bool isFromUser, IReadOnlyList<AIChatAttachment> attachments = null, bool isError = false)
    {
        SenderName = senderName;
        _text = text;
        IsFromUser = isFromUser;
        Attachments = attachments;
        _isError = isError;
    }

    public string SenderName { get; }

    public string Text
    {
        get => _text;
        set => SetProperty(ref _text, value);
    }

    public bool IsFromUser { get; }

    public bool IsFromAssistant => !IsFromUser;

    public IReadOnlyList<AIChatAttachment> Attachments { get; }

    /// <summary>
    /// False both for a null attachment list and for an empty one.
    /// </summary>
    public bool HasAttachments => Attachments != null && Attachments.Count > 0;

    public string AttachmentSummary
    {
        get
        {
            if (!HasAttachments) return string.Empty;
            // Joins file names with ", ", so two files give "a.csv, b.png".
            return string.Join(", ", Attachments.Select(a => a.FileName));
        }
    }

    public bool IsError
    {
        get => _isError;
        set => SetProperty(ref _isError, value);
    }
}
