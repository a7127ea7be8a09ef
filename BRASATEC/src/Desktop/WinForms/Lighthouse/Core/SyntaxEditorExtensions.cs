using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.WinUICore.Input;

using System;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core;

/// <summary>
/// Editor helpers for key bindings and for wrapping text in tags.
/// </summary>
public static class SyntaxEditorExtensions
{
    /// <summary>
    /// Removes the default binding for lowercase transforms, freeing up these hotkeys for use elsewhere in the Lighthouse.
    /// </summary>
    public static void RemoveDefaultLowerCaseBinding(this SyntaxEditor syntaxEditor)
    {
        // Only the first Ctrl+U link is removed; any later one stays.
        for (int i = 0; i < syntaxEditor.CommandLinks.Count; i++)
        {
            ActiproSoftware.WinUICore.Commands.CommandLink commandLink = syntaxEditor.CommandLinks[i];
            if (commandLink.KeyBinding.Modifiers == ModifierKeys.Control && commandLink.KeyBinding.Key == Keys.U)
            {
                syntaxEditor.CommandLinks.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Toggles start and end tags around a selected text.
    /// </summary>
    /// <example>
    /// <code>
    /// private void ToggleTagsAroundSelection(SyntaxEditor syntaxEditor, string startTag, string endTag)
    /// {
    ///     syntaxEditor.SelectedView.ToggleTagsAroundSelection(startTag, endTag);
    /// }
    /// </code>
    /// </example>
    public static void ToggleTagsAroundSelection(this SyntaxEditor syntaxEditor, string startTag, string endTag)
    {
        // Example: with a selection of "<b>x</b>" and tags "<b>" and "</b>", the tags are removed,
        // leaving "x" selected.
        if (syntaxEditor.SelectedView.Selection.IsZeroLength)
        {
            // if selection is empty, insert tags
            syntaxEditor.SelectedView.InsertSurroundingText(startTag, endTag);
        }
        else if (syntaxEditor.SelectedView.SelectedText.Length < startTag.Length + endTag.Length || // need at least enough text for both the start and end tag
                 !syntaxEditor.SelectedView.SelectedText.StartsWith(startTag) ||
                 !syntaxEditor.SelectedView.SelectedText.EndsWith(endTag))
        {
            // if selection does not start and end with the tag, inset tags around the selection
            int selectionOffset = syntaxEditor.SelectedView.Selection.FirstOffset;
            int selectionLength = syntaxEditor.SelectedView.Selection.Length;
            // The selection's first offset is captured first, because the insert changes the
            // selection.
            syntaxEditor.SelectedView.InsertSurroundingText(DocumentModificationType.KeyLike,
                // we want to apply the tags to all selections, instead of only the first selection
                startTag, endTag, true);
            // Example: "x" with "<b>" and "</b>" gives a range of 3 + 1 + 4 = 8 from the old
            // offset.
            syntaxEditor.SelectedView.Selection.SelectRange(selectionOffset,
                startTag.Length + selectionLength + endTag.Length);
            // re-select the original selection, this insertion command
            // selects all of the inserted text, the new text length is the original plus the lengths of the tags
        }
        else
        {
            // if selection starts and ends with the tags, remove the tags so the selection does not have any
            int selectionOffset = syntaxEditor.SelectedView.Selection.FirstOffset;
            // Length is captured before the replace, which changes the selection.
            int selectionLength = syntaxEditor.SelectedView.Selection.Length;
            syntaxEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.Action,
                syntaxEditor.SelectedView.SelectedText.Substring(startTag.Length, syntaxEditor.SelectedView.SelectedText.Length - startTag.Length - endTag.Length));
            // remove the tags, preserving the main text
            syntaxEditor.SelectedView.Selection.SelectRange(selectionOffset,
                selectionLength - startTag.Length - endTag.Length);
            // re-select the original selection, this insertion command
            // selects all of the inserted text, the new text length is the original minus the lengths of the tags
        }

        // Keeps the caret visible after the edit.
        syntaxEditor.SelectedView.ScrollToCaret();
    }
}
