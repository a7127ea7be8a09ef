// Stand-in for ActiproSoftware.SyntaxEditor.Commands (WinForms SyntaxEditor edit commands): each
// command really edits the editor it is raised on (EditorView.RaiseEditCommand).
using System.Globalization;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor.Commands
{
    /// <summary>
    /// An edit action that an editor view runs on its editor.
    /// </summary>
    public abstract class EditCommand
    {
        internal abstract void Execute(SyntaxEditor editor);
    }

    public class UndoCommand : EditCommand
    {
        internal override void Execute(SyntaxEditor editor) => editor.Undo();
    }

    public class RedoCommand : EditCommand
    {
        internal override void Execute(SyntaxEditor editor) => editor.Redo();
    }

    public class CutToClipboardCommand : EditCommand
    {
        internal override void Execute(SyntaxEditor editor) => editor.Cut();
    }

    public class CopyToClipboardCommand : EditCommand
    {
        internal override void Execute(SyntaxEditor editor) => editor.Copy();
    }

    public class PasteFromClipboardCommand : EditCommand
    {
        internal override void Execute(SyntaxEditor editor) => editor.Paste();
    }

    public class SelectAllCommand : EditCommand
    {
        internal override void Execute(SyntaxEditor editor) => editor.SelectAll();
    }

    /// <summary>
    /// Changes the casing of the selected text: upper, lower, or (Normal) each word capitalized.
    /// </summary>
    public class ChangeCharacterCasingCommand : EditCommand
    {
        private readonly CharacterCasing _casing;

        public ChangeCharacterCasingCommand(CharacterCasing casing)
        {
            _casing = casing;
        }

        internal override void Execute(SyntaxEditor editor)
        {
            var text = editor.SelectedText;
            switch (_casing)
            {
                case CharacterCasing.Upper:
                    text = text.ToUpper(CultureInfo.CurrentCulture);
                    break;
                case CharacterCasing.Lower:
                    text = text.ToLower(CultureInfo.CurrentCulture);
                    break;
                default:
                    text = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(text.ToLower(CultureInfo.CurrentCulture));
                    break;
            }

            editor.SelectedView.ReplaceSelectedText(DocumentModificationType.Action, text, DocumentModificationOptions.SelectInsertedText);
        }
    }
}
