/*
 * Provides a grid cell editor for FarPoint Spread that edits a cell's text in a single-line
 * ActiproSoftware SyntaxEditor. Every instance hands out the same static SyntaxEditor, so setting
 * Language through any instance changes the language for all of them. The grid passes the cell
 * value in through SetEditorValue, reads it back as plain text through GetEditorValue, and
 * receives the editor's cancel and stop requests as events.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Appearance = FarPoint.Win.Spread.Appearance;


namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    [ExcludeFromCodeCoverage]
    public class SyntaxCellEditor : IEditor
    {
        public SyntaxCellEditor()
        {
        }

        /// <summary>
        /// Static and shared by every instance; the single-line document keeps the cell to one line
        /// of text.
        /// </summary>
        [NonSerialized]
        private static readonly SyntaxEditor _syntaxEditor = new SyntaxEditor
        {
            Document = {Multiline = false},
            BracketHighlightingInclusive = true,
            BracketHighlightingVisible = true,
            IndicatorMarginVisible = false,
            SelectionMarginWidth = 0,
            ScrollBarType = ScrollBarType.ShowScrollBarsAlwaysAndReserveSpace
        };

        public SyntaxLanguage Language
        {
            get => _syntaxEditor.Document.Language;
            set => _syntaxEditor.Document.Language = value;
        }

        public Control GetEditorControl(Appearance appearance, float zoomFactor)
        {
            return _syntaxEditor;
        }

        public object GetEditorValue()
        {
            return _syntaxEditor.Text;
        }

        public void ShowSubEditor()
        {
        }

        /// <summary>
        /// A null value clears the editor instead of showing the text "null"; any other value is
        /// shown through its ToString.
        /// </summary>
        public void SetEditorValue(object value)
        {
            if (value == null)
            {
                _syntaxEditor.ResetText();
            }
            else
            {
                _syntaxEditor.Text = value.ToString();
            }
        }

        public void StartEditing(EventArgs e, bool selectAll, bool autoClipboard)
        {
            if (selectAll)
            {
                _syntaxEditor.SelectedView.Selection.SelectAll();
            }

            var keyEventArgs = e as KeyEventArgs;
            // When editing starts from a key press, that key's character replaces the selection,
            // so typing into a cell starts its text with the typed character; keys that map to
            // zero are skipped.
            if (keyEventArgs != null && KeyToChar(keyEventArgs.KeyValue) != '\0')
            {
                _syntaxEditor.SelectedView.ReplaceSelectedText(DocumentModificationType.TypingReplace,
                    KeyToChar(keyEventArgs.KeyValue).ToString());
            }
        }

        public void CancelEditing()
        {
            EditingCanceled?.Invoke(_syntaxEditor, EventArgs.Empty);
        }

        /// <summary>
        /// Returns true only when a handler was subscribed and has been raised.
        /// </summary>
        public bool StopEditing()
        {
            if (EditingStopped != null)
            {
                EditingStopped(_syntaxEditor, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports no reserved keys, locations or cursors, and accepts every value as valid.
        /// </summary>
        public bool IsReservedKey(KeyEventArgs e)
        {
            return false;
        }

        public object IsReservedLocation(Graphics g, int x, int y, Rectangle rc, Appearance appearance, object value,
            float zoomFactor)
        {
            return null;
        }

        public bool IsValid(object value)
        {
            return true;
        }

        public Cursor GetReservedCursor(object o)
        {
            return null;
        }

        public Size GetPreferredSize(Control editor)
        {
            // Keeps the editor at the size it already has.
            return editor.Size;
        }

        // Occurs when user cancels editing
        public event EventHandler EditingCanceled;

        // Occurs when user requests to stop editing
        public event EventHandler EditingStopped;


        [DllImport("user32.dll")]
        private static extern uint MapVirtualKeyW(uint uCode, uint uMapType);

        /// <summary>
        /// Map type 2 asks MapVirtualKeyW for the unshifted character of a virtual key; a key with
        /// no character maps to zero, which is not inserted.
        /// </summary>
        private static char KeyToChar(int keyCode)
        {
            return (char) MapVirtualKeyW((uint) keyCode, 2);
        }
    }
}
