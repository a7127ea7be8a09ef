/*
 * Provides a CSS language for the Actipro SyntaxEditor: outlining for rule blocks and comments,
 * completion lists of property names and values, auto-closing of braces and parentheses, and "[%
 * %]" snippet suggestions. Both constructors fill _cssInfo, an in-memory table mapping each
 * property name to its allowed values. Each typed key goes to OnSyntaxEditorKeyTyped, which
 * reloads the two disable flags from application settings, pairs brackets and indents new lines
 * after "{". It then offers snippet items. For property or value word tokens it calls
 * ShowIntelliPromptMemberList, which rebuilds the list from _cssInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using IntelliPromptMemberListItem = ActiproSoftware.SyntaxEditor.IntelliPromptMemberListItem;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
#pragma warning disable IDE1006 // Naming Styles
    [ExcludeFromCodeCoverage]
    public class CssDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        /// <summary>
        /// These names are joined as "Section.Name" to form the setting keys read in LoadSettings.
        /// </summary>
        const string Section = "TextEditorOptions";
        const string NoColorPrompt = "DisableColorPrompt";
        const string NoCSSPrompt = "DisableCSSPrompt";

        /// <summary>
        /// LoadSettings overwrites this on every keystroke. When it is true, lexical parsing is
        /// switched off and key handling stops there.
        /// </summary>
        public bool DisablePromptANDHighlight { get; set; }
        /// <summary>
        /// This is read from settings only when DisablePromptANDHighlight is false. The key handler
        /// returns before reading this flag in the other case, so a stale value has no effect.
        /// </summary>
        public bool DisablePrompt { get; set; }

        /// <summary>
        /// Column 0 holds the unique property name and column 1 holds a string[] of suggested
        /// values. LoadCSSPropertyInfo fills it and ShowIntelliPromptMemberList reads it.
        /// </summary>
        private DataTable _cssInfo;
        /// <summary>
        /// The key handler compares these to e.KeyData, which includes modifier flags. A
        /// combination such as Shift+Left therefore does not match, which is why some combinations
        /// are also compared as strings further down.
        /// </summary>
        private readonly HashSet<Keys> _ignoreKeys = new HashSet<Keys>(new[]
        {
            Keys.Shift, Keys.ShiftKey, Keys.Control, Keys.ControlKey, Keys.Capital, Keys.Alt, Keys.Delete,
            Keys.Home, Keys.End, Keys.Escape, Keys.Insert, Keys.Left, Keys.Right, Keys.Up, Keys.Down, Keys.Next,
            Keys.Prior, Keys.Back, Keys.Tab
        });

        /// <summary>
        /// The switch statements compare these values with document token IDs. Each member is one
        /// more than the previous one, starting at 101, so inserting a member shifts every later
        /// ID.
        /// </summary>
        public enum Tokens
        {
            WhitespaceToken = 101,
            LineTerminatorToken,
            IdentifierToken,
            PropertyStartToken,
            PropertyEndToken,
            PropertyWhitespaceToken,
            PropertyLineTerminatorToken,
            PropertyWordToken,
            PropertyDefaultToken,
            ValueStartToken,
            ValueEndToken,
            ValueWhitespaceToken,
            ValueLineTerminatorToken,
            ValueWordToken,
            ValueDefaultToken,
            CommentDefaultToken,
            CommentStartToken,
            CommentEndToken,
            CommentWhitespaceToken,
            CommentLineTerminatorToken,
            CommentWordToken
        }

        /// <summary>
        /// Both constructors build the property table, so completion works however the language is
        /// created.
        /// </summary>
        public CssDynamicSyntaxLanguage()
        {
            LoadCSSPropertyInfo();
        }

        public CssDynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure)
        {
            LoadCSSPropertyInfo();
        }

        /// <summary>
        /// This peeks at the next token without consuming it. Start and end tokens of the same kind
        /// share one key, so pairs open and close one node. Any other token leaves both ref values
        /// unchanged.
        /// </summary>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
            string token = tokenStream.Peek().Key;
            switch (token)
            {
                case "PropertyStartToken":
                    outliningKey = "PropertyBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "PropertyEndToken":
                    outliningKey = "PropertyBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "CommentStartToken":
                    outliningKey = "Comment";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "CommentEndToken":
                    outliningKey = "Comment";
                    tokenAction = OutliningNodeAction.End;
                    break;
            }
        }

        /// <summary>
        /// The key assigned in GetTokenOutliningAction selects the placeholder shown when a node is
        /// collapsed. Nodes without parse data, or with other keys, keep their default text.
        /// </summary>
        public override void SetOutliningNodeCollapsedText(OutliningNode node)
        {
            if (node.ParseData != null)
            {
                switch (node.ParseData.Key)
                {
                    case "Comment":             node.CollapsedText = "/**/";                break;
                    case "PropertyBlock":       node.CollapsedText = "{...}";               break;
                }
            }
        }

        /// <summary>
        /// This builds the list from the token that ends just before the caret. It always returns
        /// true, including when it shows nothing.
        /// </summary>
        public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            List<IntelliPromptMemberListItem> items = new List<IntelliPromptMemberListItem>(2000);
            IToken t = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
            IntelliPromptMemberList promptMemberList = syntaxEditor.IntelliPrompt.MemberList;
            var typedText = syntaxEditor.Document.GetTokenText(t);
            // Text beginning with "#" gets no list at all.
            if (typedText.StartsWith("#"))
                return true;
            // This is an index into SyntaxEditor.ReflectionImageList, assigned further down.
            int imageIndex = 19;
            switch (t.ID)
            {
                case (int)Tokens.PropertyWordToken:
                    {
                        // Each matching row offers its name, and picking it inserts the name
                        // followed by ": ". For example, choosing "color" inserts "color: ".
                        items.AddRange(DynamicLanguageResources.FindAllRowsWithAll(_cssInfo, typedText).Select(d => new IntelliPromptMemberListItem(d.Field<string>(0), imageIndex, null, d.Field<string>(0) + ": ", null)).ToArray());
                        break;
                    }
                case (int)Tokens.ValueWordToken:
                    {
                        // Value suggestions depend on the nearest property name before the caret.
                        var propertyName = GetPrevProperty(syntaxEditor);

                        var rows = DynamicLanguageResources.FindAllRowsWithAll(_cssInfo, propertyName);
                        // With no matching row the method returns early, so no snippet items are
                        // offered either.
                        if (rows.Length == 0)
                            return true;
                        // Only the first row is used. Properties with empty value arrays add
                        // nothing here, although snippet items may still follow.
                        var values = rows[0].Field<string[]>(1);
                        // Each value is inserted with a trailing ";".
                        items.AddRange(values.Select(value => new IntelliPromptMemberListItem(value, imageIndex, null, value + ";", null)));
                        break;
                    }
            }
            // If the typed text contains any of '[', '%' or ']', the "[% %]" pair is offered. Its
            // pre- and post-text are inserted around the caret.
            if (typedText.IndexOfAny("[%]".ToCharArray()) != -1)
            {
                items.Add(new IntelliPromptMemberListItem("[% %]", imageIndex, null, "[% ", " %]"));
            }

            // The test checks whether the typed text is a case-insensitive substring of either
            // marker string. For example, "beg" matches the first marker. Empty text also matches,
            // because IndexOf of "" returns 0.
            if ("[% Begin Unverified Perl".IndexOf(typedText, StringComparison.OrdinalIgnoreCase) != -1 || "End Unverified %]".IndexOf(typedText, StringComparison.OrdinalIgnoreCase) != -1)
            {
                items.Add(new IntelliPromptMemberListItem("[% Begin Unverified Perl   End Unverified %]", imageIndex, null, "[% Begin Unverified Perl\r\n", "\r\nEnd Unverified %]"));
            }

            // Any open list is cancelled and emptied before the new items are added.
            promptMemberList.Abort();
            promptMemberList.Clear();
            promptMemberList.ImageList = SyntaxEditor.ReflectionImageList;
            // Typing these characters keeps the list open. This lets hyphenated names such as
            // "font-weight", the ": " and ";" suffixes, and the marker characters be typed
            // through.
            promptMemberList.ResetAllowedCharacters();
            promptMemberList.AllowedCharacters.Add('-');
            promptMemberList.AllowedCharacters.Add(':');
            promptMemberList.AllowedCharacters.Add(';');

        	promptMemberList.AllowedCharacters.Add('%');
            promptMemberList.AllowedCharacters.Add('[');
            promptMemberList.AllowedCharacters.Add(']');
            promptMemberList.AllowedCharacters.Add(' ');
            promptMemberList.RequiresExactMatch = false;
            promptMemberList.AddRange(items.ToArray());
            // The list covers the typed token, so choosing an item replaces it.
            if (promptMemberList.Count > 0)
                promptMemberList.Show(t.StartOffset, t.Length);

            return true;
        }

        /// <summary>
        /// The order matters. Settings are checked first, then base handling runs, ignored keys are
        /// filtered, brackets are paired, and a new line after "{" is indented. Snippet items come
        /// next, and finally property or value completion, which replaces the snippet list.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            // Settings are reloaded on each keystroke, so changes take effect without reopening
            // the editor.
            LoadSettings();

            if (DisablePromptANDHighlight)
            {
                // With lexing off there is no highlighting and there are no tokens, so all
                // prompting is skipped as well.
                syntaxEditor.Document.LexicalParsingEnabled = false;

                return;
            }
            // This switches lexing back on once the setting has been cleared.
            if (!syntaxEditor.Document.LexicalParsingEnabled)
                syntaxEditor.Document.LexicalParsingEnabled = true;
            if (DisablePrompt)
                return;

            // Ignored keys still reach the base handler. Only the custom handling below is skipped
            // for them.
            base.OnSyntaxEditorKeyTyped(syntaxEditor, e);
            if (_ignoreKeys.Contains(e.KeyData))
                return;
            // These string forms of combined flags skip modifier-only presses and Ctrl+Z or
            // Ctrl+Y.
            if (e.KeyData.ToString().Equals("ShiftKey, Shift")) return;
            if (e.KeyData.ToString().Equals("ControlKey, Control")) return;
            if (e.KeyData.ToString().Equals("Z, Control")) return;
            if (e.KeyData.ToString().Equals("Y, Control")) return;

            // delta counts how far back from the caret the next lookup reads.
            int delta = 1;
            // The token is read before the bracket handling runs. The checks below therefore use
            // the text that was before the caret when the key arrived.
            var token = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - delta);
            var tokenText = syntaxEditor.Document.GetTokenText(token); ;

            switch (e.KeyChar)
            {
                case '(':
                    AddReplaceParen(syntaxEditor, e.KeyChar);
                    break;
                case ')':
                    AddReplaceParen(syntaxEditor, e.KeyChar);
                    break;
                case '{':
                    AddReplaceCurlyBraces(syntaxEditor, e.KeyChar);
                    break;
                case '}':
                    AddReplaceCurlyBraces(syntaxEditor, e.KeyChar);
                    break;
                // A double quote is not paired.
                case '"':
                    break;
            }

            int numTabs = 0;
            // When the token before the caret is a run of tabs, its length is the indent depth,
            // and both lookups step back past it. Example: with "{\n\t\t" before the caret,
            // numTabs is 2, tokenText becomes the token at caret-3 and the brace is read at caret-4.
            // Without tabs, the brace is read at caret-2.
            if (tokenText.StartsWith("\t"))
            {
                numTabs = tokenText.Length;
                delta += numTabs;
                token = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - delta++);
                tokenText = syntaxEditor.Document.GetTokenText(token); ;
            }
            else
            {
                delta++;
            }

            var nextToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - delta);
            var beforeTokenText = syntaxEditor.Document.GetTokenText(nextToken);

            // The expansion runs only when Enter followed "{" and the next non-whitespace token is
            // the closing brace. Example: with numTabs 2, the line is cleared to the caret and
            // "\t\t\t" is placed before the caret and "\n\t\t" after it. The caret ends up one
            // level deeper and "}" moves to its own line at the original depth.
            if (tokenText.Equals("\n"))
            {
                var curlyBraces = new[] { "{" };
                var tabs = new string('\t', numTabs);
                if (curlyBraces.Contains(beforeTokenText) && IsNextProperty(syntaxEditor, (int)Tokens.PropertyEndToken))
                {
                    syntaxEditor.SelectedView.DeleteToLineStart();
                    syntaxEditor.SelectedView.InsertSurroundingText(tabs + "\t", "\n" + tabs);
                }
            }

            // This second list carries only snippet items, chosen from tokenText after the tab
            // adjustment.
            List<IntelliPromptMemberListItem> items = new List<IntelliPromptMemberListItem>(2000);
            IntelliPromptMemberList promptMemberList = syntaxEditor.IntelliPrompt.MemberList;

            promptMemberList.Abort();
            promptMemberList.Clear();
            promptMemberList.ResetAllowedCharacters();

            // This uses a different image from the one ShowIntelliPromptMemberList uses.
            var imageIndex = 52;
            if (tokenText.IndexOfAny("[%]".ToCharArray()) != -1)
            {
                items.Add(new IntelliPromptMemberListItem("[% %]", imageIndex, null, "[% ", " %]"));
            }

            // A single space is skipped because " " occurs in both marker strings and would
            // otherwise offer the snippet on every space.
            if (tokenText != " ")
            {
                if ("[% Begin Unverified Perl".IndexOf(tokenText, StringComparison.OrdinalIgnoreCase) != -1 || "End Unverified %]".IndexOf(tokenText, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    items.Add(new IntelliPromptMemberListItem("[% Begin Unverified Perl   End Unverified %]", imageIndex, null, "[% Begin Unverified Perl\r\n", "\r\nEnd Unverified %]"));
                }
            }

            // Only the marker characters keep this list open.
            promptMemberList.AllowedCharacters.Add('%');
            promptMemberList.AllowedCharacters.Add('[');
            promptMemberList.AllowedCharacters.Add(']');
            promptMemberList.RequiresExactMatch = false;
            promptMemberList.AddRange(items.ToArray());
            promptMemberList.ImageList = SyntaxEditor.ReflectionImageList;
            if (promptMemberList.Count > 0)
                promptMemberList.Show(token.StartOffset, token.Length);

            // The token checked here is the one after the tab adjustment. For property or value
            // words, ShowIntelliPromptMemberList aborts the snippet list and shows its own list,
            // which also includes the snippet items.
            switch (token.ID)
            {
                case (int)Tokens.PropertyWordToken:
                case (int)Tokens.ValueWordToken:
                    {
                        ShowIntelliPromptMemberList(syntaxEditor);
                        break;
                    }
            }
        }

        /// <summary>
        /// This builds the completion table. Value lists are shared arrays, and several properties
        /// reuse the same set.
        /// </summary>
        private void LoadCSSPropertyInfo()
        {
            _cssInfo = new DataTable();

            DataColumn keyColumn = new DataColumn
            {
                ColumnName = "key",
                Unique = true,
                DataType = typeof(string)
            };
            _cssInfo.Columns.Add(keyColumn);
            _cssInfo.Columns.Add(new DataColumn("values", typeof(string[])));
            // The primary key makes names unique, so adding a duplicate name throws a
            // ConstraintException.
            _cssInfo.PrimaryKey = new[] { keyColumn };

            var colors = new[]
            {
                "aqua", "black", "blue", "fuchsia", "gray", "grey", "green", "lime", "maroon", "navy", "olive", "purple", "red", "silver", "teal", "white", "yellow"
            };

            var borderStyles = new[]
            {
                "none", "hidden", "dotted", "dashed", "solid", "double",
                "groove", "ridge", "inset", "outset"
            };

            var borderSizes = new[] { "thin", "medium", "thick" };

            // The border list has 30 entries: 17 colors, 10 styles and 3 sizes, in that order.
            var border = colors.Concat(borderStyles.Concat(borderSizes)).ToArray();

            var fontSizes = new[] { "small", "medium", "large" };

            var fontFamilies = new[] { "times", "courier", "arial" };

            var fontStyles = new[] { "normal", "italic", "oblique" };

            var fontWeights = new[] { "normal", "bold", "bolder", "lighter", "100", "200", "300", "400", "500", "600", "700", "800", "900" };

            // The font list has 22 entries: weights, then styles, sizes and families.
            var font = fontWeights.Concat(fontStyles.Concat(fontSizes.Concat(fontFamilies))).ToArray();

            var backgroundColors = new[] { "url(", "none" };

            var backgroundPositions = new[] { "left", "top", "center", "right", "bottom" };

            var backgroundRepeats = new[] { "repeat", "repeat-x", "repeat-y", "no-repeat" };

            // The background list has 28 entries: 17 colors, 2 image values, 5 positions and 4
            // repeats.
            var background = colors.Concat(backgroundColors.Concat(backgroundPositions.Concat(backgroundRepeats))).ToArray();

            // BeginLoadData suspends notifications, index upkeep and constraint checks while the
            // rows are added. EndLoadData applies them again.
            _cssInfo.BeginLoadData();
            _cssInfo.Rows.Add("background-color", colors);
            _cssInfo.Rows.Add("background-image", backgroundColors);
            _cssInfo.Rows.Add("background-position", backgroundPositions);
            _cssInfo.Rows.Add("background-repeat", backgroundRepeats);
            _cssInfo.Rows.Add("background", background);
            _cssInfo.Rows.Add("border-color", colors);
            _cssInfo.Rows.Add("border-style", borderStyles);
            _cssInfo.Rows.Add("border-width", borderSizes);
            _cssInfo.Rows.Add("border", border);
            _cssInfo.Rows.Add("color", colors);
            _cssInfo.Rows.Add("float", new[] { "left", "right", "none" });
            _cssInfo.Rows.Add("font-family", fontFamilies);
            _cssInfo.Rows.Add("font-size", fontSizes);
            _cssInfo.Rows.Add("font-style", fontStyles);
            _cssInfo.Rows.Add("font-weight", fontWeights);
            _cssInfo.Rows.Add("font", font);
            // An empty array means the name is offered as a property, but no values are suggested
            // after it.
            _cssInfo.Rows.Add("height", Array.Empty<string>());
            _cssInfo.Rows.Add("max-height", Array.Empty<string>());
            _cssInfo.Rows.Add("min-height", Array.Empty<string>());
            _cssInfo.Rows.Add("margin", Array.Empty<string>());
            _cssInfo.Rows.Add("margin-bottom", Array.Empty<string>());
            _cssInfo.Rows.Add("margin-left", Array.Empty<string>());
            _cssInfo.Rows.Add("margin-right", Array.Empty<string>());
            _cssInfo.Rows.Add("margin-top", Array.Empty<string>());
            _cssInfo.Rows.Add("opacity", Array.Empty<string>());
            _cssInfo.Rows.Add("padding", Array.Empty<string>());
            _cssInfo.Rows.Add("padding-bottom", Array.Empty<string>());
            _cssInfo.Rows.Add("padding-left", Array.Empty<string>());
            _cssInfo.Rows.Add("padding-right", Array.Empty<string>());
            _cssInfo.Rows.Add("padding-top", Array.Empty<string>());
            _cssInfo.Rows.Add("text-align", new[] { "left", "right", "center", "justify", "inherit" });
            _cssInfo.Rows.Add("text-decoration", new[] { "none", "underline", "overline", "line-through", "blink" });
            _cssInfo.Rows.Add("width", Array.Empty<string>());
            _cssInfo.Rows.Add("max-width", Array.Empty<string>());
            _cssInfo.Rows.Add("top", Array.Empty<string>());
            _cssInfo.Rows.Add("left", Array.Empty<string>());
            _cssInfo.Rows.Add("bottom", Array.Empty<string>());
            _cssInfo.Rows.Add("right", Array.Empty<string>());
            _cssInfo.Rows.Add("overflow", new[] { "visible", "hidden", "scroll", "auto", "no-display", "no-content" });
            _cssInfo.Rows.Add("overflow-x", new[] { "visible", "hidden", "scroll", "auto", "no-display", "no-content" });
            _cssInfo.Rows.Add("overflow-y", new[] { "visible", "hidden", "scroll", "auto", "no-display", "no-content" });
            _cssInfo.Rows.Add("vertical-align", new[] { "bottom", "middle", "top" });
            _cssInfo.Rows.Add("visibility", new[] { "visible", "hidden", "collapse" });
            _cssInfo.Rows.Add("z-index", Array.Empty<string>());
            _cssInfo.Rows.Add("position", new[] { "static", "absolute", "fixed", "relative" });
            _cssInfo.Rows.Add("line-height", Array.Empty<string>());
            _cssInfo.EndLoadData();
            // AcceptChanges marks all rows as unchanged, leaving no pending row states.
            _cssInfo.AcceptChanges();
        }

        /// <summary>
        /// The settings store is reloaded before the two flags are read. Both default to false when
        /// missing.
        /// </summary>
        private void LoadSettings()
        {
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();

            DisablePromptANDHighlight = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(Section + "." + NoColorPrompt, false);
            if (!DisablePromptANDHighlight)
                DisablePrompt = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(Section + "." + NoCSSPrompt, false);
        }

        /// <summary>
        /// This steps back from the caret to the nearest property word token, even one in an
        /// earlier rule, and returns its text. It returns "" when there is none.
        /// </summary>
        private string GetPrevProperty(SyntaxEditor syntaxEditor)
        {
            var ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            if (!ts.GoToPreviousTokenWithID((int)Tokens.PropertyWordToken))
                return "";

            return syntaxEditor.Document.GetTokenText(ts.ReadToken());
        }

        /// <summary>
        /// KeyTyped fires after the character is inserted, so the token at the caret is the one
        /// after the typed brace. If that token is "}", the typed brace and the existing brace are
        /// both deleted and one "}" is reinserted, which moves the caret past it. If "{" is typed
        /// and the token one past the caret is not "}", a "}" is added after the caret, for example
        /// "{|}".
        /// </summary>
        private void AddReplaceCurlyBraces(SyntaxEditor syntaxEditor, char character)
        {
            if (character == '}' && syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)).Equals("}"))
            {
                syntaxEditor.SelectedView.Backspace();
                syntaxEditor.SelectedView.Delete();
                syntaxEditor.SelectedView.InsertSurroundingText("}", "");
                return;
            }
            if (character == '{' && !syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)).Equals("}"))
            {
                syntaxEditor.SelectedView.InsertSurroundingText("", "}");
                return;
            }

        }

        /// <summary>
        /// This pairs parentheses the same way AddReplaceCurlyBraces pairs braces: typing ")"
        /// before an existing ")" moves past it, and "(" gains a closing ")" after the caret.
        /// </summary>
        private void AddReplaceParen(SyntaxEditor syntaxEditor, char character)
        {
            if (character == ')' && syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)).Equals(")"))
            {
                syntaxEditor.SelectedView.Backspace();
                syntaxEditor.SelectedView.Delete();
                syntaxEditor.SelectedView.InsertSurroundingText(")", "");
                return;
            }
            if (character == '(' && !syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)).Equals(")"))
            {
                syntaxEditor.SelectedView.InsertSurroundingText("", ")");
                return;
            }

        }

        /// <summary>
        /// This reads from one character before the caret and moves to the next non-whitespace
        /// token. It returns true only when that token's ID equals tokenType, and false when no
        /// such token exists.
        /// </summary>
        private bool IsNextProperty(SyntaxEditor syntaxEditor, int tokenType)
        {
            var ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1);
            if (!ts.GoToNextNonWhitespaceToken())
                return false;
            var t = ts.Token;
            if (t == null)
                return false;

            return t.ID == tokenType;
        }
    }
#pragma warning restore IDE1006 // Naming Styles
}
