// Stand-in for ActiproSoftware.SyntaxEditor (WinForms): the document of an editor, its tokens as
// the language's lexer cuts them, its lines, and the streams that walk the tokens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace ActiproSoftware.SyntaxEditor
{
    [Flags]
    public enum LexicalParseFlags
    {
        None = 0,
        LexicalStateStart = 1,
        LexicalStateEnd = 2,
    }

    public interface IToken
    {
        int ID { get; }
        string Key { get; }
        int StartOffset { get; }
        int EndOffset { get; }
        int Length { get; }
        LexicalState LexicalState { get; }
        SyntaxLanguage Language { get; }
        HighlightingStyle HighlightingStyle { get; }
        bool IsWhitespace { get; }
        bool HasFlag(LexicalParseFlags flag);
    }

    /// <summary>
    /// A run of text the lexer gave one key, ID and style.
    /// </summary>
    public class Token : IToken
    {
        internal Token(int startOffset, int length, string key, int id, HighlightingStyle style, LexicalState state, SyntaxLanguage language, LexicalParseFlags flags)
        {
            StartOffset = startOffset;
            Length = length;
            Key = key;
            ID = id;
            HighlightingStyle = style;
            LexicalState = state;
            Language = language;
            Flags = flags;
        }

        public int ID { get; }
        public string Key { get; }
        public int StartOffset { get; }
        public int Length { get; }
        public int EndOffset => StartOffset + Length;
        public LexicalState LexicalState { get; }
        public SyntaxLanguage Language { get; }
        public HighlightingStyle HighlightingStyle { get; }
        public LexicalParseFlags Flags { get; }
        public bool IsWhitespace => TextStream.IsWhitespace(this);
        public bool HasFlag(LexicalParseFlags flag) => (Flags & flag) == flag;
        public override string ToString() => Key + "[" + StartOffset + "," + EndOffset + ")";
    }

    /// <summary>
    /// A named colouring of tokens.
    /// </summary>
    public class HighlightingStyle
    {
        public HighlightingStyle(string key, Color foreColor)
        {
            Key = key;
            ForeColor = foreColor;
        }

        public string Key { get; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public bool Bold { get; set; }
        public bool Italic { get; set; }
    }

    /// <summary>
    /// A zero-based line and character of a document.
    /// </summary>
    public struct Position
    {
        public Position(int line, int character)
        {
            Line = line;
            Character = character;
        }

        public int Line { get; }
        public int Character { get; }
    }

    public struct TextRange
    {
        public TextRange(int startOffset, int endOffset)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
        }

        public int StartOffset { get; }
        public int EndOffset { get; }
        public int Length => EndOffset - StartOffset;
        public bool Contains(int offset) => offset >= StartOffset && offset <= EndOffset;
    }

    public class TokenCollection : IEnumerable<IToken>
    {
        private readonly List<IToken> _tokens;

        internal TokenCollection(List<IToken> tokens)
        {
            _tokens = tokens;
        }

        public int Count => _tokens.Count;

        public IToken this[int index] => _tokens[index];

        /// <summary>
        /// The token holding the offset; before the start the first token, at or past the end the last.
        /// </summary>
        public IToken GetTokenAtOffset(int offset)
        {
            var index = IndexOf(offset);
            return index < 0 ? null : _tokens[index];
        }

        public int IndexOf(int offset)
        {
            if (_tokens.Count == 0)
            {
                return -1;
            }

            int low = 0, high = _tokens.Count - 1;
            while (low < high)
            {
                int mid = (low + high + 1) / 2;
                if (_tokens[mid].StartOffset <= offset)
                {
                    low = mid;
                }
                else
                {
                    high = mid - 1;
                }
            }

            return low;
        }

        public IEnumerator<IToken> GetEnumerator() => _tokens.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DocumentLine
    {
        internal DocumentLine(int startOffset, int endOffset, string text)
        {
            StartOffset = startOffset;
            EndOffset = endOffset;
            Text = text;
        }

        public int StartOffset { get; }
        public int EndOffset { get; }
        public string Text { get; }
        public int Length => EndOffset - StartOffset;
    }

    public class DocumentLineCollection : IEnumerable<DocumentLine>
    {
        private readonly List<DocumentLine> _lines = new List<DocumentLine>();

        internal DocumentLineCollection(string text)
        {
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\r' || text[i] == '\n')
                {
                    _lines.Add(new DocumentLine(start, i, text.Substring(start, i - start)));
                    if (text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }

                    start = i + 1;
                }
            }

            _lines.Add(new DocumentLine(start, text.Length, text.Substring(start)));
        }

        public int Count => _lines.Count;

        public DocumentLine this[int index] => _lines[index];

        /// <summary>
        /// The index of the line holding the offset.
        /// </summary>
        public int IndexOf(int offset)
        {
            for (int i = _lines.Count - 1; i > 0; i--)
            {
                if (_lines[i].StartOffset <= offset)
                {
                    return i;
                }
            }

            return 0;
        }

        public IEnumerator<DocumentLine> GetEnumerator() => _lines.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum LineTerminator
    {
        CarriageReturnNewline,
        Newline,
        CarriageReturn,
    }

    public enum OutliningMode
    {
        None,
        Manual,
        Automatic,
    }

    /// <summary>
    /// The outlining settings of a document; the stand-in draws no outlining.
    /// </summary>
    public class OutliningManager
    {
        public OutliningMode Mode { get; set; } = OutliningMode.None;
    }

    /// <summary>
    /// The text of an editor with its language; the tokens are cut by the language's lexer whenever
    /// the text or language has changed since they were last read.
    /// </summary>
    public class Document
    {
        private readonly SyntaxEditor _editor;
        private string _text = string.Empty;
        private SyntaxLanguage _language;
        private string _lexedText;
        private SyntaxLanguage _lexedLanguage;
        private bool _lexedEnabled;
        private TokenCollection _tokens;

        public Document()
        {
        }

        internal Document(SyntaxEditor editor)
        {
            _editor = editor;
        }

        public string Text
        {
            get => _editor != null ? _editor.Text : _text;
            set
            {
                if (_editor != null)
                {
                    _editor.Text = value ?? string.Empty;
                }
                else
                {
                    _text = value ?? string.Empty;
                }
            }
        }

        public int Length => Text.Length;

        public SyntaxLanguage Language
        {
            get => _language;
            set
            {
                _language = value;
                _editor?.OnLanguageChanged();
            }
        }

        public bool LexicalParsingEnabled { get; set; } = true;

        public bool LineModificationMarkingEnabled { get; set; }

        private bool _multiline = true;

        /// <summary>
        /// Whether the text may hold more than one line; the editor follows it.
        /// </summary>
        public bool Multiline
        {
            get => _editor?.Multiline ?? _multiline;
            set
            {
                _multiline = value;
                if (_editor != null)
                {
                    _editor.Multiline = value;
                }
            }
        }

        /// <summary>
        /// The editor's undo history (a document with no editor has none).
        /// </summary>
        public UndoRedoState UndoRedo => new UndoRedoState(_editor);

        public TokenCollection Tokens
        {
            get
            {
                var text = Text;
                if (_tokens == null || !ReferenceEquals(_lexedText, text) || _lexedLanguage != _language || _lexedEnabled != LexicalParsingEnabled)
                {
                    _lexedText = text;
                    _lexedLanguage = _language;
                    _lexedEnabled = LexicalParsingEnabled;
                    _tokens = new TokenCollection(_language != null && LexicalParsingEnabled
                        ? _language.Lex(text)
                        : new List<IToken> { new Token(0, text.Length, "DefaultToken", 0, null, null, _language, LexicalParseFlags.None) });
                }

                return _tokens;
            }
        }

        public DocumentLineCollection Lines => new DocumentLineCollection(Text);

        public OutliningManager Outlining { get; } = new OutliningManager();

        /// <summary>
        /// Cuts the tokens again at the next read.
        /// </summary>
        public void Reparse()
        {
            _tokens = null;
            _editor?.OnLanguageChanged();
        }

        /// <summary>
        /// The text with every line ending written as the given terminator.
        /// </summary>
        public string GetText(LineTerminator lineTerminator)
        {
            var normalized = Text.Replace("\r\n", "\n").Replace('\r', '\n');
            switch (lineTerminator)
            {
                case LineTerminator.CarriageReturnNewline:
                    return normalized.Replace("\n", "\r\n");
                case LineTerminator.CarriageReturn:
                    return normalized.Replace('\n', '\r');
                default:
                    return normalized;
            }
        }

        public string GetTokenText(IToken token)
        {
            if (token == null)
            {
                return string.Empty;
            }

            var text = Text;
            int start = Math.Min(token.StartOffset, text.Length);
            return text.Substring(start, Math.Min(token.Length, text.Length - start));
        }

        public string GetSubstring(int offset, int length) => Text.Substring(offset, length);

        public TextStream GetTextStream(int offset) => new TextStream(this, offset);

        /// <summary>
        /// The line and character of an offset.
        /// </summary>
        public Position OffsetToPosition(int offset)
        {
            var lines = Lines;
            var line = lines.IndexOf(offset);
            return new Position(line, offset - lines[line].StartOffset);
        }

        /// <summary>
        /// Removes length characters from the offset.
        /// </summary>
        public void DeleteText(DocumentModificationType type, int offset, int length, DocumentModificationOptions options)
        {
            // This stub ignores the modification type and the options and simply rewrites Text
            // with the characters removed. In SyntaxEditor, the type describes the change for the
            // undo history and the options are applied to the change.
            Text = Text.Remove(offset, length);
        }

        /// <summary>
        /// Loads a dynamic language definition from an XML file and makes it the document's language.
        /// </summary>
        public void LoadLanguageFromXml(string path, int encryptionKey)
        {
            Language = Addons.Dynamic.DynamicSyntaxLanguage.LoadFromXml(path, encryptionKey);
        }
    }

    /// <summary>
    /// Walks the document's tokens from an offset.
    /// </summary>
    public class TextStream
    {
        private readonly Document _document;
        private int _offset;

        internal TextStream(Document document, int offset)
        {
            _document = document;
            Offset = offset;
        }

        public Document Document => _document;

        public int Offset
        {
            get => _offset;
            set => _offset = Math.Max(0, Math.Min(value, _document.Length));
        }

        private TokenCollection Tokens => _document.Tokens;

        public int TokenIndex => Tokens.IndexOf(_offset);

        public IToken Token => Tokens.GetTokenAtOffset(_offset);

        public string TokenText => _document.GetTokenText(Token);

        public bool IsAtTokenStart => Token == null || Token.StartOffset == _offset;

        public bool IsAtDocumentStart => _offset == 0;

        public char Character => _offset < _document.Length ? _document.Text[_offset] : '\0';

        public bool IsAtDocumentEnd => _offset >= _document.Length;

        public void GoToCurrentTokenStart()
        {
            if (Token != null)
            {
                _offset = Token.StartOffset;
            }
        }

        public bool GoToPreviousToken()
        {
            var index = Tokens.IndexOf(_offset);
            if (index <= 0)
            {
                return false;
            }

            _offset = Tokens[index - 1].StartOffset;
            return true;
        }

        public bool GoToNextToken()
        {
            var index = Tokens.IndexOf(_offset);
            if (index < 0 || index + 1 >= Tokens.Count)
            {
                return false;
            }

            _offset = Tokens[index + 1].StartOffset;
            return true;
        }

        public bool GoToNextNonWhitespaceToken()
        {
            while (GoToNextToken())
            {
                if (!IsWhitespace(Token))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves by a number of tokens (back when negative), stopping at the first or last token.
        /// </summary>
        public void SeekToken(int tokenCount)
        {
            var index = Tokens.IndexOf(_offset);
            if (index >= 0)
            {
                _offset = Tokens[Math.Max(0, Math.Min(index + tokenCount, Tokens.Count - 1))].StartOffset;
            }
        }

        public bool GoToNextTokenWithID(int id)
        {
            for (var index = Tokens.IndexOf(_offset) + 1; index > 0 && index < Tokens.Count; index++)
            {
                if (Tokens[index].ID == id)
                {
                    _offset = Tokens[index].StartOffset;
                    return true;
                }
            }

            return false;
        }

        public bool GoToPreviousTokenWithID(int id)
        {
            var index = Tokens.IndexOf(_offset);
            if (index >= 0 && Tokens[index].StartOffset == _offset)
            {
                index--;
            }

            for (; index >= 0; index--)
            {
                if (Tokens[index].ID == id)
                {
                    _offset = Tokens[index].StartOffset;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// From the given token forward to its match, skipping nested pairs of the same kind.
        /// </summary>
        public bool GoToNextMatchingToken(IToken token, int matchingTokenID)
        {
            if (token == null)
            {
                return false;
            }

            int depth = 0;
            for (int i = Tokens.IndexOf(token.StartOffset) + 1; i < Tokens.Count; i++)
            {
                if (Tokens[i].ID == token.ID)
                {
                    depth++;
                }
                else if (Tokens[i].ID == matchingTokenID)
                {
                    if (depth == 0)
                    {
                        _offset = Tokens[i].StartOffset;
                        return true;
                    }

                    depth--;
                }
            }

            return false;
        }

        /// <summary>
        /// From the given token back to its match, skipping nested pairs of the same kind.
        /// </summary>
        public bool GoToPreviousMatchingToken(IToken token, int matchingTokenID)
        {
            if (token == null)
            {
                return false;
            }

            int depth = 0;
            for (int i = Tokens.IndexOf(token.StartOffset) - 1; i >= 0; i--)
            {
                if (Tokens[i].ID == token.ID)
                {
                    depth++;
                }
                else if (Tokens[i].ID == matchingTokenID)
                {
                    if (depth == 0)
                    {
                        _offset = Tokens[i].StartOffset;
                        return true;
                    }

                    depth--;
                }
            }

            return false;
        }

        public IToken ReadToken()
        {
            var token = Token;
            if (token != null)
            {
                _offset = Math.Max(_offset + (token.Length == 0 ? 1 : 0), token.EndOffset);
                Offset = _offset;
            }

            return token;
        }

        public IToken PeekTokenReverse()
        {
            return _offset > 0 ? Tokens.GetTokenAtOffset(_offset - 1) : null;
        }

        public IToken ReadTokenReverse()
        {
            var token = PeekTokenReverse();
            if (token != null)
            {
                _offset = token.StartOffset;
            }

            return token;
        }

        public char ReadCharacter()
        {
            var c = _document.Text[_offset];
            _offset++;
            return c;
        }

        public char ReadCharacterReverse()
        {
            _offset--;
            return _document.Text[_offset];
        }

        internal static bool IsWhitespace(IToken token)
        {
            return token != null && (token.Key.IndexOf("Whitespace", StringComparison.OrdinalIgnoreCase) >= 0
                                     || token.Key.IndexOf("LineTerminator", StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }

    /// <summary>
    /// Walks the document's tokens one by one (used by outlining).
    /// </summary>
    public class TokenStream
    {
        private readonly TokenCollection _tokens;
        private readonly Document _document;

        public TokenStream(Document document, int position)
        {
            _document = document;
            _tokens = document.Tokens;
            Position = position;
        }

        public int Position { get; set; }

        public bool IsDocumentEnd => Position >= _tokens.Count;

        public bool IsAtDocumentEnd => IsDocumentEnd;

        public IToken Token => IsDocumentEnd ? null : _tokens[Position];

        public int Offset => IsDocumentEnd ? _document.Length : _tokens[Position].StartOffset;

        public string TokenText => _document.GetTokenText(Token);

        public IToken Peek() => Token;

        public IToken Read()
        {
            var token = Token;
            Position++;
            return token;
        }

        public IToken ReadReverse()
        {
            Position--;
            return _tokens[Position];
        }

        public bool GoToNextToken()
        {
            if (IsDocumentEnd)
            {
                return false;
            }

            Position++;
            return true;
        }

        public bool GoToPreviousToken()
        {
            if (Position <= 0)
            {
                return false;
            }

            Position--;
            return true;
        }
    }

    public class UndoRedoState
    {
        private readonly SyntaxEditor _editor;

        internal UndoRedoState(SyntaxEditor editor)
        {
            _editor = editor;
        }

        public bool CanUndo => _editor != null && _editor.CanUndo;

        public bool CanRedo => _editor != null && _editor.CanRedo;
    }
}
