/*
 * Adds two extension methods for an Actipro SyntaxEditor. One removes the Ctrl+U key binding from
 * the editor's command links. The other toggles a start and end tag around the selection in the
 * selected view. It handles three cases: an empty selection, a selection already wrapped in the
 * tags, and any other selection. Afterwards it reselects the changed text and scrolls the caret
 * into view.
 */
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.WinUICore.Commands;
using ActiproSoftware.WinUICore.Input;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Intellisense.Actipro
{
    [ExcludeFromCodeCoverage]
    public static class SyntaxEditorExtensions
    {
        /// <summary>
        /// Removes only the first link bound to exactly Ctrl+U, and returns right after RemoveAt so
        /// the loop never reads shifted indexes.
        /// </summary>
        public static void RemoveDefaultLowerCaseBinding(this SyntaxEditor syntaxEditor)
        {
            //Remove binding for Ctrl + U.
            for( var i = 0; i < syntaxEditor.CommandLinks.Count; i++ )
            {
                var commandLink = syntaxEditor.CommandLinks[i];

                if( commandLink.KeyBinding.Modifiers == ModifierKeys.Control && commandLink.KeyBinding.Key == System.Windows.Forms.Keys.U )
                {
                    syntaxEditor.CommandLinks.RemoveAt(i);
                    return;
                }
            }
        }

        public static void ToggleTagsAroundSelection(this SyntaxEditor syntaxEditor, string startTag, string endTag)
        {
            // Text that starts and ends with the tags but is shorter than both combined falls
            // through to wrapping, e.g. "**" with tags "**" and "**".
            if( syntaxEditor.SelectedView.Selection.IsZeroLength )
            {
                // Then just insert the whole thing here
                syntaxEditor.SelectedView.InsertSurroundingText(startTag, endTag);
            }
            else if( syntaxEditor.SelectedView.SelectedText.Length >= startTag.Length + endTag.Length &&
                     syntaxEditor.SelectedView.SelectedText.StartsWith(startTag) &&
                     syntaxEditor.SelectedView.SelectedText.EndsWith(endTag) )
            {
                // Offset and length are captured first because replacing the text changes the
                // selection.
                var selectionOffset = syntaxEditor.SelectedView.Selection.FirstOffset;
                var selectionLength = syntaxEditor.SelectedView.Selection.Length;

                syntaxEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.Action,
                    syntaxEditor.SelectedView.SelectedText.Substring(startTag.Length,
                        syntaxEditor.SelectedView.SelectedText.Length - startTag.Length - endTag.Length),
                    DocumentModificationOptions.None);

                // Unwrapping "<b>x</b>" (length 8) with tags "<b>" and "</b>" reselects length 8 -
                // 3 - 4 = 1, just "x".
                syntaxEditor.SelectedView.Selection.SelectRange(selectionOffset,
                    selectionLength - startTag.Length - endTag.Length);
            }
            else
            {
                var selectionOffset = syntaxEditor.SelectedView.Selection.FirstOffset;
                var selectionLength = syntaxEditor.SelectedView.Selection.Length;

                syntaxEditor.SelectedView.InsertSurroundingText(DocumentModificationType.KeyLike, startTag, endTag, true);

                // Wrapping "x" reselects 3 + 1 + 4 = 8 characters, covering the tags.
                syntaxEditor.SelectedView.Selection.SelectRange(selectionOffset,
                    startTag.Length + selectionLength + endTag.Length);
            }

            syntaxEditor.SelectedView.ScrollToCaret();
        }
    }
}
