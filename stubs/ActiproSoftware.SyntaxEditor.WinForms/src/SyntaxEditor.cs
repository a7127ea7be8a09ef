// Stand-in for ActiproSoftware.SyntaxEditor (WinForms): a real text editor control built on
// RichTextBox, with the editor view, selection and key command links its callers use.
using System;
using System.Windows.Forms;
using ActiproSoftware.WinUICore.Commands;


namespace ActiproSoftware.SyntaxEditor
{
    public enum DocumentModificationType
    {
        Custom,
        Typing,
        KeyLike,
        Action,
        Paste,
        Delete,
        Replace,
        Default,
        UserRequest,
        TypingReplace,
    }

    [Flags]
    public enum ScrollBarType
    {
        None = 0,
        HorizontalOnly = 1,
        VerticalOnly = 2,
        Both = 3,
        WindowsFormsStyleWithEmptyCorner = 4,
        Horizontal = HorizontalOnly,
        Vertical = VerticalOnly,
        ForcedVertical = VerticalOnly,
        NeedScrollBar = 5,
        SmartHorizontalVertical = 6,
        ShowScrollBarsAlwaysAndReserveSpace = 7,
    }

    public enum SyntaxEditorSplitType
    {
        None,
        NoEditorSplit,
        OneVertical,
    }

    public enum WordWrapType
    {
        None,
        Word,
        OnWordBoundaryIndent,
    }

    public class DocumentModificationEventArgs : EventArgs
    {
        public DocumentModificationEventArgs(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    [Flags]
    public enum DocumentModificationOptions
    {
        None = 0,
        SelectInsertedText = 1,
        RetainSelection = 2,
    }

    /// <summary>
    /// The look the editor is drawn with; a setting the stand-in keeps but does not draw.
    /// </summary>
    public class VisualStudio2005SyntaxEditorRenderer
    {
        public bool ResetAllPropertiesOnSystemColorChange { get; set; } = true;
    }

    /// <summary>
    /// The editor: a rich text box whose key command links run before the box handles a key.
    /// Ctrl+U makes the selection lower case, as in the real editor.
    /// </summary>
    public class SyntaxEditor : ActiproSoftware.WinUICore.UIControl
    {
        public SyntaxEditor()
        {
            AcceptsTab = true;
            WordWrap = WordWrapType.None;
            DetectUrls = false;
            SelectedView = new EditorView(this);
            _document = new Document(this);
            Caret = new Caret(this);
            IntelliPrompt = new IntelliPrompt(this);
            CommandLinks.Add(new CommandLink(new WinUICore.Input.KeyBinding(WinUICore.Input.ModifierKeys.Control, Keys.U), () => SelectedView.ReplaceSelectedText(DocumentModificationType.Action, SelectedView.SelectedText.ToLowerInvariant(), DocumentModificationOptions.SelectInsertedText)));
            CommandLinks.Add(new CommandLink(new WinUICore.Input.KeyBinding(WinUICore.Input.ModifierKeys.Control | WinUICore.Input.ModifierKeys.Shift, Keys.U), () => SelectedView.ReplaceSelectedText(DocumentModificationType.Action, SelectedView.SelectedText.ToUpperInvariant(), DocumentModificationOptions.SelectInsertedText)));
        }

        public CommandLinkCollection CommandLinks { get; } = new CommandLinkCollection();

        /// <summary>
        /// Any wrapping wraps the box's lines at word boundaries.
        /// </summary>
        public new WordWrapType WordWrap
        {
            get => base.WordWrap ? WordWrapType.Word : WordWrapType.None;
            set => base.WordWrap = value != WordWrapType.None;
        }

        /// <summary>
        /// Bracket highlighting and the indicator margin are settings the stand-in keeps but does
        /// not draw.
        /// </summary>
        public bool BracketHighlightingVisible { get; set; }

        public bool BracketHighlightingInclusive { get; set; }

        public bool IndicatorMarginVisible { get; set; }

        /// <summary>
        /// Margins, guides, hints and the split of the view are look settings the stand-in keeps
        /// but does not draw; it always shows one view.
        /// </summary>
        public int SelectionMarginWidth { get; set; }

        public bool IndentationGuidesVisible { get; set; }

        public bool CurrentLineHighlightingVisible { get; set; }

        public bool LineNumberMarginVisible { get; set; }

        public bool WhitespaceLineEndsVisible { get; set; }

        public bool VerticalScrollBarHintEnabled { get; set; }

        public SyntaxEditorSplitType SplitType { get; set; }

        public VisualStudio2005SyntaxEditorRenderer Renderer { get; set; }

        private ScrollBarType _scrollBarType = ScrollBarType.Both;

        public new ScrollBarType ScrollBarType
        {
            get => _scrollBarType;
            set
            {
                _scrollBarType = value;
                ScrollBars = value == ScrollBarType.None ? RichTextBoxScrollBars.None
                    : value == ScrollBarType.HorizontalOnly ? RichTextBoxScrollBars.ForcedHorizontal
                    : value == ScrollBarType.VerticalOnly ? RichTextBoxScrollBars.ForcedVertical
                    : value == ScrollBarType.ShowScrollBarsAlwaysAndReserveSpace ? RichTextBoxScrollBars.ForcedBoth
                    : RichTextBoxScrollBars.Both;
            }
        }

        /// <summary>
        /// Raised after every change of the text.
        /// </summary>
        public event EventHandler<DocumentModificationEventArgs> DocumentTextChanged;

        /// <summary>
        /// Raised when another view of a split editor is selected; the stand-in always shows its one
        /// view, so the selected view never changes.
        /// </summary>
        public event EventHandler SelectedViewChanged;

        public EditorView SelectedView { get; }

        private readonly Document _document;

        /// <summary>
        /// The editor keeps one document; a document given to it hands over its text, language
        /// and line mode.
        /// </summary>
        public Document Document
        {
            get => _document;
            set
            {
                if (value == null || ReferenceEquals(value, _document))
                {
                    return;
                }

                _document.Multiline = value.Multiline;
                _document.Language = value.Language;
                _document.Text = value.Text;
            }
        }

        public Caret Caret { get; }

        public IntelliPrompt IntelliPrompt { get; }

        public static ImageList ReflectionImageList { get; } = new ImageList();

        private bool _highlighting;
        private char _typedChar;

        internal void OnLanguageChanged() => Highlight();

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Highlight();
            DocumentTextChanged?.Invoke(this, new DocumentModificationEventArgs(Document));
        }

        /// <summary>
        /// Colours each token of the document's language with its style's fore colour.
        /// </summary>
        private void Highlight()
        {
            if (_highlighting || Document.Language == null)
            {
                return;
            }

            _highlighting = true;
            try
            {
                int start = SelectionStart, length = SelectionLength;
                foreach (var token in Document.Tokens)
                {
                    Select(token.StartOffset, token.Length);
                    SelectionColor = token.HighlightingStyle == null || token.HighlightingStyle.ForeColor.IsEmpty
                        ? ForeColor : token.HighlightingStyle.ForeColor;
                }

                Select(start, length);
            }
            finally
            {
                _highlighting = false;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            _typedChar = e.KeyChar;
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Once a key's text is in, the language hears of the key typed.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            Document.Language?.RaiseKeyTyped(this, new KeyTypedEventArgs(e.KeyData, _typedChar));
            _typedChar = '\0';
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
            var offset = GetCharIndexFromPosition(PointToClient(MousePosition));
            var args = new EditorViewMouseEventArgs(new HitTestResult(Document.Tokens.GetTokenAtOffset(offset), offset));
            Document.Language?.RaiseViewMouseHover(this, args);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            foreach (var link in CommandLinks)
            {
                if (link.KeyBinding.Matches(keyData))
                {
                    link.Command?.Invoke();
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

    /// <summary>
    /// The view of the editor's text: its selection and the edits made at it.
    /// </summary>
    public class EditorView
    {
        private readonly SyntaxEditor _editor;

        internal EditorView(SyntaxEditor editor)
        {
            _editor = editor;
            Selection = new Selection(editor);
        }

        public Selection Selection { get; }

        public string SelectedText => _editor.SelectedText;

        /// <summary>
        /// Puts the texts before and after the selection; the selection stays on the text it held.
        /// </summary>
        public bool InsertSurroundingText(string textBefore, string textAfter)
        {
            return InsertSurroundingText(DocumentModificationType.Typing, textBefore, textAfter, true);
        }

        public bool InsertSurroundingText(DocumentModificationType type, string textBefore, string textAfter)
        {
            return InsertSurroundingText(type, textBefore, textAfter, true);
        }

        /// <summary>
        /// Puts the texts before and after the selection. With retainSelection the selection stays
        /// on the text it held; otherwise the caret is put after that text.
        /// </summary>
        public bool InsertSurroundingText(DocumentModificationType type, string textBefore, string textAfter, bool retainSelection)
        {
            int start = _editor.SelectionStart;
            string selected = _editor.SelectedText;
            _editor.SelectedText = textBefore + selected + textAfter;
            if (retainSelection)
            {
                _editor.Select(start + textBefore.Length, selected.Length);
            }
            else
            {
                _editor.Select(start + textBefore.Length + selected.Length, 0);
            }

            return true;
        }

        public bool ReplaceSelectedText(DocumentModificationType type, string text)
        {
            return ReplaceSelectedText(type, text, DocumentModificationOptions.None);
        }

        public bool ReplaceSelectedText(DocumentModificationType type, string text, DocumentModificationOptions options)
        {
            int start = _editor.SelectionStart;
            _editor.SelectedText = text;
            if ((options & DocumentModificationOptions.SelectInsertedText) != 0)
            {
                _editor.Select(start, text.Length);
            }

            return true;
        }

        public void ScrollToCaret() => _editor.ScrollToCaret();

        public bool InsertSurroundingText(string textBefore, string textAfter, bool retainSelection)
        {
            return InsertSurroundingText(DocumentModificationType.Typing, textBefore, textAfter, retainSelection);
        }

        /// <summary>
        /// Deletes the selection, or else the character before the caret.
        /// </summary>
        public bool Backspace()
        {
            if (_editor.SelectionLength == 0)
            {
                if (_editor.SelectionStart == 0)
                {
                    return false;
                }

                _editor.Select(_editor.SelectionStart - 1, 1);
            }

            _editor.SelectedText = string.Empty;
            return true;
        }

        /// <summary>
        /// Deletes the selection, or else the character after the caret.
        /// </summary>
        public bool Delete()
        {
            if (_editor.SelectionLength == 0)
            {
                if (_editor.SelectionStart >= _editor.TextLength)
                {
                    return false;
                }

                _editor.Select(_editor.SelectionStart, 1);
            }

            _editor.SelectedText = string.Empty;
            return true;
        }

        public bool DeleteToLineStart()
        {
            var lines = _editor.Document.Lines;
            var line = lines[lines.IndexOf(_editor.SelectionStart)];
            _editor.Select(line.StartOffset, _editor.SelectionStart - line.StartOffset);
            _editor.SelectedText = string.Empty;
            return true;
        }

        public IToken GetCurrentToken() => _editor.Document.Tokens.GetTokenAtOffset(_editor.Caret.Offset);

        /// <summary>
        /// Runs an edit command (undo, clipboard, casing, ...) on this view's editor.
        /// </summary>
        public void RaiseEditCommand(Commands.EditCommand command) => command.Execute(_editor);

        /// <summary>
        /// Puts the caret at the start of the line (from 0) and scrolls to it.
        /// </summary>
        public void GoToLine(long lineIndex)
        {
            var lines = _editor.Document.Lines;
            if (lines.Count == 0)
            {
                return;
            }

            var line = lines[(int)Math.Max(0, Math.Min(lineIndex, lines.Count - 1))];
            _editor.Select(line.StartOffset, 0);
            _editor.ScrollToCaret();
        }
    }

    public class Selection
    {
        private readonly SyntaxEditor _editor;

        internal Selection(SyntaxEditor editor)
        {
            _editor = editor;
        }

        public bool IsZeroLength => _editor.SelectionLength == 0;

        public int FirstOffset => _editor.SelectionStart;

        public int LastOffset => _editor.SelectionStart + _editor.SelectionLength;

        public int Length => _editor.SelectionLength;

        public bool IsReadOnly => _editor.ReadOnly;

        public void SelectRange(int offset, int length) => _editor.Select(offset, length);

        public void SelectAll() => _editor.SelectAll();

        /// <summary>
        /// Moving the start keeps the end where it is; a start past the end leaves an empty selection.
        /// </summary>
        public int StartOffset
        {
            get => FirstOffset;
            set => _editor.Select(value, Math.Max(0, LastOffset - value));
        }

        public int EndOffset
        {
            get => LastOffset;
            set => _editor.Select(FirstOffset, Math.Max(0, value - FirstOffset));
        }
    }
}
