// Stand-in for ActiproSoftware.SyntaxEditor (WinForms) IntelliPrompt: the member list, parameter
// info and quick info an editor shows. They hold and track what the language puts in them; the
// popups themselves are plain (nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public class IntelliPromptMemberListItem
    {
        public IntelliPromptMemberListItem(string text, int imageIndex)
            : this(text, imageIndex, null, null, null)
        {
        }

        public IntelliPromptMemberListItem(string text, int imageIndex, string description)
            : this(text, imageIndex, description, null, null)
        {
        }

        public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText)
            : this(text, imageIndex, description, autoCompletePreText, null)
        {
        }

        public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText, string autoCompletePostText)
        {
            Text = text;
            ImageIndex = imageIndex;
            Description = description;
            AutoCompletePreText = autoCompletePreText;
            AutoCompletePostText = autoCompletePostText;
        }

        public string Text { get; }
        public int ImageIndex { get; }
        public string Description { get; }
        public string AutoCompletePreText { get; }
        public string AutoCompletePostText { get; }
        public object Tag { get; set; }
        public override string ToString() => Text;
    }

    public class IntelliPromptMemberList : IEnumerable<IntelliPromptMemberListItem>
    {
        private readonly List<IntelliPromptMemberListItem> _items = new List<IntelliPromptMemberListItem>();

        public int Count => _items.Count;
        public IntelliPromptMemberListItem this[int index] => _items[index];
        public List<char> AllowedCharacters { get; } = new List<char>();
        public bool RequiresExactMatch { get; set; } = true;
        public ImageList ImageList { get; set; }
        public bool Visible { get; private set; }
        public TextRange TargetTextRange { get; private set; }

        public void Add(IntelliPromptMemberListItem item) => _items.Add(item);
        public void AddRange(IEnumerable<IntelliPromptMemberListItem> items) => _items.AddRange(items);
        public void Clear() => _items.Clear();
        public IntelliPromptMemberListItem[] ToArray() => _items.ToArray();
        public void ResetAllowedCharacters() => AllowedCharacters.Clear();
        public void Abort() => Visible = false;
        public void Show() => Visible = true;

        public void Show(int offset, int length)
        {
            TargetTextRange = new TextRange(offset, offset + length);
            Visible = true;
        }

        public IEnumerator<IntelliPromptMemberListItem> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class IntelliPromptParameterInfo
    {
        private readonly SyntaxEditor _editor;
        private int _selectedIndex;
        private int _parameterIndex;

        internal IntelliPromptParameterInfo(SyntaxEditor editor)
        {
            _editor = editor;
        }

        public List<string> Info { get; } = new List<string>();
        public object Context { get; set; }
        public char CloseDelimiterCharacter { get; set; }
        public bool HideOnParentFormDeactivate { get; set; }
        public TextRange ValidTextRange { get; set; }
        public bool Visible { get; private set; }
        public Rectangle Bounds { get; private set; }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    _editor.Document.Language?.RaiseParameterInfoSelectedIndexChanged(_editor);
                }
            }
        }

        public int ParameterIndex
        {
            get => _parameterIndex;
            set
            {
                if (_parameterIndex != value)
                {
                    _parameterIndex = value;
                    _editor.Document.Language?.RaiseParameterInfoParameterIndexChanged(_editor);
                }
            }
        }

        /// <summary>
        /// This stub ignores the offset and only sets Visible, unlike the library, which shows the
        /// parameter info popup at that offset.
        /// </summary>
        public void Show(int offset) => Visible = true;
        public void Hide() => Visible = false;
        /// <summary>
        /// This stub only moves the bounds to the location and keeps their size, which stays empty
        /// because nothing sets it; the library also measures the popup's content and resizes it to
        /// fit.
        /// </summary>
        public void MeasureAndResize(Point location) => Bounds = new Rectangle(location, Bounds.Size);

        /// <summary>
        /// The parameter index is the count of commas outside nested brackets and strings between
        /// the start of the valid range and the caret.
        /// </summary>
        public void UpdateParameterIndex()
        {
            var text = _editor.Document.Text;
            int end = Math.Min(_editor.Caret.Offset, text.Length), depth = 0, index = 0;
            bool inString = false;
            for (int i = Math.Max(0, ValidTextRange.StartOffset); i < end; i++)
            {
                var c = text[i];
                if (c == '"')
                {
                    inString = !inString;
                }
                else if (!inString && (c == '(' || c == '['))
                {
                    depth++;
                }
                else if (!inString && (c == ')' || c == ']'))
                {
                    depth--;
                }
                else if (!inString && c == ',' && depth == 0)
                {
                    index++;
                }
            }

            ParameterIndex = index;
        }
    }

    public class IntelliPromptQuickInfo
    {
        public bool Visible { get; private set; }
        public string Text { get; private set; }
        public int Offset { get; private set; }

        public void Show(int offset, string text)
        {
            Offset = offset;
            Text = text;
            Visible = true;
        }

        public void Hide() => Visible = false;
    }

    public class IntelliPrompt
    {
        internal IntelliPrompt(SyntaxEditor editor)
        {
            ParameterInfo = new IntelliPromptParameterInfo(editor);
        }

        public IntelliPromptMemberList MemberList { get; } = new IntelliPromptMemberList();
        public IntelliPromptParameterInfo ParameterInfo { get; }
        public IntelliPromptQuickInfo QuickInfo { get; } = new IntelliPromptQuickInfo();
        public bool DropShadowEnabled { get; set; }
        public IntelliPromptSmartTag SmartTag { get; } = new IntelliPromptSmartTag();
    }

    public class IntelliPromptSmartTag
    {
        public bool ClearOnDocumentModification { get; set; }
    }

    public class Caret
    {
        private readonly SyntaxEditor _editor;

        internal Caret(SyntaxEditor editor)
        {
            _editor = editor;
        }

        public int Offset
        {
            // In this stub the caret is always at the end of the selection; in the library a
            // selection made backwards has its caret at its start.
            get => _editor.SelectionStart + _editor.SelectionLength;
            set => _editor.Select(value, 0);
        }
    }
}
