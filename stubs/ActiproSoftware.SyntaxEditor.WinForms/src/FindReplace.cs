// Stand-in for the Actipro SyntaxEditor find/replace options and dialog (FindReplaceOptions,
// FindReplaceForm, FindReplaceSearchType): a plain WinForms dialog that really finds and replaces in
// the editor's text (normal, wildcard or regular-expression search).
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public enum FindReplaceSearchType
    {
        Normal,
        RegularExpression,
        Wildcard,
    }

    public class FindReplaceOptions
    {
        public string FindText { get; set; } = string.Empty;
        public string ReplaceText { get; set; } = string.Empty;
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        /// <summary>
        /// This stub keeps SearchHiddenText, but the dialog has no box for it and no search here
        /// reads it; in the library it decides whether text hidden by collapsed outlining is
        /// searched.
        /// </summary>
        public bool SearchHiddenText { get; set; }
        /// <summary>
        /// In this stub SearchInSelection limits only Replace All, while Find Next and Replace
        /// always search the whole text; the library's find also keeps to the selection.
        /// </summary>
        public bool SearchInSelection { get; set; }
        public FindReplaceSearchType SearchType { get; set; }
        public bool SearchUp { get; set; }
    }

    /// <summary>
    /// The find/replace dialog of an editor. The options it is given are updated as the user
    /// changes them, so the caller reads them back from <see cref="Options"/>.
    /// </summary>
    public class FindReplaceForm : Form
    {
        private readonly SyntaxEditor _editor;
        private readonly TextBox _findBox = new TextBox { Width = 260 };
        private readonly TextBox _replaceBox = new TextBox { Width = 260 };
        private readonly CheckBox _matchCase = new CheckBox { Text = "Match case", AutoSize = true };
        private readonly CheckBox _wholeWord = new CheckBox { Text = "Match whole word", AutoSize = true };
        private readonly CheckBox _searchUp = new CheckBox { Text = "Search up", AutoSize = true };
        private readonly CheckBox _inSelection = new CheckBox { Text = "Search in selection", AutoSize = true };
        private readonly ComboBox _searchType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };

        public FindReplaceForm(SyntaxEditor editor, FindReplaceOptions options)
        {
            _editor = editor;
            Options = options ?? new FindReplaceOptions();
            Text = "Find and Replace";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            _searchType.Items.AddRange(new object[] { "Normal", "Regular expression", "Wildcard" });
            _findBox.Text = Options.FindText;
            _replaceBox.Text = Options.ReplaceText;
            _matchCase.Checked = Options.MatchCase;
            _wholeWord.Checked = Options.MatchWholeWord;
            _searchUp.Checked = Options.SearchUp;
            _inSelection.Checked = Options.SearchInSelection;
            _searchType.SelectedIndex = (int)Options.SearchType;

            var findNext = new Button { Text = "Find Next", AutoSize = true };
            var replace = new Button { Text = "Replace", AutoSize = true };
            var replaceAll = new Button { Text = "Replace All", AutoSize = true };
            var close = new Button { Text = "Close", AutoSize = true, DialogResult = DialogResult.Cancel };
            findNext.Click += (s, e) => FindNext();
            replace.Click += (s, e) => Replace();
            replaceAll.Click += (s, e) => ReplaceAll();
            AcceptButton = findNext;
            CancelButton = close;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            layout.Controls.Add(new Label { Text = "Find what:", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(_findBox);
            layout.Controls.Add(new Label { Text = "Replace with:", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(_replaceBox);
            layout.Controls.Add(new Label { Text = "Search type:", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(_searchType);
            var checks = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
            checks.Controls.AddRange(new Control[] { _matchCase, _wholeWord, _searchUp, _inSelection });
            layout.Controls.Add(checks);
            var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown };
            buttons.Controls.AddRange(new Control[] { findNext, replace, replaceAll, close });
            layout.Controls.Add(buttons);
            Controls.Add(layout);
            ClientSize = new Size(420, 220);
        }

        public FindReplaceOptions Options { get; }

        private void ReadOptions()
        {
            Options.FindText = _findBox.Text;
            Options.ReplaceText = _replaceBox.Text;
            Options.MatchCase = _matchCase.Checked;
            Options.MatchWholeWord = _wholeWord.Checked;
            Options.SearchUp = _searchUp.Checked;
            Options.SearchInSelection = _inSelection.Checked;
            Options.SearchType = (FindReplaceSearchType)Math.Max(0, _searchType.SelectedIndex);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            ReadOptions();
            base.OnFormClosed(e);
        }

        private Regex BuildRegex()
        {
            string pattern;
            switch (Options.SearchType)
            {
                case FindReplaceSearchType.RegularExpression:
                    pattern = Options.FindText;
                    break;
                case FindReplaceSearchType.Wildcard:
                    pattern = Regex.Escape(Options.FindText).Replace(@"\*", ".*").Replace(@"\?", ".");
                    break;
                default:
                    pattern = Regex.Escape(Options.FindText);
                    break;
            }

            if (Options.MatchWholeWord)
            {
                pattern = @"\b" + pattern + @"\b";
            }

            var regexOptions = Options.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;
            if (Options.SearchUp)
            {
                regexOptions |= RegexOptions.RightToLeft;
            }

            return new Regex(pattern, regexOptions);
        }

        /// <summary>
        /// Selects the next match after (or, searching up, before) the selection; wraps around once.
        /// </summary>
        private bool FindNext()
        {
            ReadOptions();
            if (string.IsNullOrEmpty(Options.FindText))
            {
                return false;
            }

            var regex = BuildRegex();
            var text = _editor.Text;
            var match = Options.SearchUp
                ? regex.Match(text, 0, _editor.SelectionStart)
                : regex.Match(text, _editor.SelectionStart + _editor.SelectionLength);
            if (!match.Success)
            {
                match = regex.Match(text);
            }

            if (!match.Success)
            {
                MessageBox.Show(this, "The specified text was not found.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            _editor.Select(match.Index, match.Length);
            _editor.ScrollToCaret();
            return true;
        }

        private void Replace()
        {
            ReadOptions();
            var regex = BuildRegex();
            var selected = _editor.SelectedText;
            var match = regex.Match(selected);
            if (selected.Length > 0 && match.Success && match.Index == 0 && match.Length == selected.Length)
            {
                var replacement = Options.SearchType == FindReplaceSearchType.RegularExpression ? match.Result(Options.ReplaceText) : Options.ReplaceText;
                _editor.SelectedView.ReplaceSelectedText(DocumentModificationType.Replace, replacement, DocumentModificationOptions.None);
            }

            FindNext();
        }

        private void ReplaceAll()
        {
            ReadOptions();
            if (string.IsNullOrEmpty(Options.FindText))
            {
                return;
            }

            var regex = BuildRegex();
            var replacement = Options.SearchType == FindReplaceSearchType.RegularExpression ? Options.ReplaceText : Options.ReplaceText.Replace("$", "$$");
            var inSelection = Options.SearchInSelection && _editor.SelectionLength > 0;
            var start = inSelection ? _editor.SelectionStart : 0;
            var source = inSelection ? _editor.SelectedText : _editor.Text;
            var count = regex.Matches(source).Count;
            var result = regex.Replace(source, replacement);
            _editor.Select(start, source.Length);
            _editor.SelectedView.ReplaceSelectedText(DocumentModificationType.Replace, result, DocumentModificationOptions.None);
            MessageBox.Show(this, count + " occurrence(s) replaced.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
