/*
 * Extends an Actipro SyntaxEditor dynamic language with HTML editing help. It adds folding rules
 * for embedded CSS and JScript, automatic closing tags, and indentation between a start and end
 * tag after Enter. It also shows IntelliPrompt lists of tags, attributes and attribute values. A
 * DataTable built in the constructor holds, per tag name, the inserted text, the closing text, the
 * attribute names and optional value lists, and both the list and completion code read it. Key and
 * trigger events reload two application settings first, so prompting, or prompting plus
 * highlighting, can be switched off at run time.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    using ActiproSoftware.ComponentModel;
    using ActiproSoftware.SyntaxEditor;
    using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

    /// <summary>
    /// Overrides the base language's outlining, trigger, key and member-list hooks; the event hooks
    /// share the two disable properties and the tag table.
    /// </summary>
    public class HtmlDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        /// <summary>
        /// Each value is compared against IToken.ID, so it has to equal the ID the language
        /// definition assigns to that token, or the switches in the key handler, the member list
        /// and the tag completion stop matching.
        /// </summary>
        public enum Tokens
        {
            Entity = 1,
            Identifier = 2,
            Whitespace = 3,
            StartTagStart = 4,
            StartTagEnd = 5,
            StartTagAttributeName = 6,
            StartTagAttribute = 7,
            StartTagAttributeValueStart = 8,
            StartTagAttributeValueEnd = 9,
            StartTagAttributeValueDefault = 10,
            StartTagAttributeStringValueStart = 11,
            StartTagAttributeStringValueEnd = 12,
            StartTagAttributeStringValueDefault = 13,
            EndTagStart = 14,
            EndTagEnd = 15,
            EndTagDefault = 16,
            BRASATECScriptDirectiveStart = 17,
            BRASATECScriptDirectiveEnd = 18,
            PerlDirectiveStart = 19,
            PerlDirectiveEnd = 20,
            CSSStartTagStart = 21,
            CSSStartTagEnd = 22,
            CSSEndTagStart = 23,
            JScriptStartTagStart = 24,
            JScriptStartTagEnd = 25,
            JScriptEndTagStart = 26,
            CommentStart = 27,
            CommentEnd = 28,
            CommentDefault = 29,
            DeclarationStart = 30,
            DeclarationEnd = 31,
            DeclarationDefault = 32,
            StartTagAttributeDefault = 33,
            JScriptStartDefault = 34,
            StartTagDefault = 35,
            StartTagName = 36,
            StyleStartTagDefault = 37,
            Default = 38,
            StartTagAttributeStringValueDefault2 = 39
        }
        /// <summary>
        /// One row per tag name (the primary key) holding the text inserted after '&lt;', the
        /// closing text, the attribute names and an optional attribute-to-values dictionary.
        /// </summary>
        private DataTable m_oTagInfo;

        /// <summary>
        /// Settings are read as section plus '.' plus name, giving keys such as
        /// TextEditorOptions.DisableColorPrompt.
        /// </summary>
        private const string m_strSection = "TextEditorOptions";
        private const string m_strNoColorPrompt = "DisableColorPrompt";
        private const string m_strNoHTMLPrompt = "DisableHTMLPrompt";

        /// <summary>
        /// Keys whose KeyData ends OnSyntaxEditorKeyTyped right after the base handler, so moving
        /// the caret, deleting or pressing a modifier alone never opens a list or inserts text.
        /// </summary>
        private readonly HashSet<Keys> m_oIgnoreKeys = new HashSet<Keys>()
            {
                Keys.Shift,
                Keys.ShiftKey,
                Keys.Control,
                Keys.ControlKey,

                Keys.Capital,
                Keys.Alt,

                Keys.Delete,
                Keys.Home,
                Keys.End,
                Keys.Escape,
                Keys.Insert,

                Keys.Left,
                Keys.Right,
                Keys.Up,
                Keys.Down,
                Keys.Next,
                Keys.Prior,
                Keys.Back
            };

        /// <summary>
        /// Both constructors build the tag table, so it exists before any key or trigger event
        /// reads it.
        /// </summary>
        public HtmlDynamicSyntaxLanguage()
        {
            LoadHtmlTags();
        }
        /// <summary>
        /// Passes key and secure to the base language; the tag table is built the same way as in
        /// the parameterless constructor.
        /// </summary>
        public HtmlDynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure)
        {
            LoadHtmlTags();
        }

        /// <summary>
        /// Public way to reread the two prompt settings outside a key or trigger event.
        /// </summary>
        public void Refresh()
        {
            this.LoadSettings();
        }

        /// <summary>
        /// The settings store is reloaded first, so a value changed elsewhere is seen on the next
        /// call. When DisablePromptANDHighlight comes back true, DisablePrompt is not read and
        /// keeps whatever value it had; the event handlers test DisablePromptANDHighlight first, so
        /// that stale value is never used there.
        /// </summary>
        private void LoadSettings()
        {
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();

            this.DisablePromptANDHighlight = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(HtmlDynamicSyntaxLanguage.m_strSection + "." + HtmlDynamicSyntaxLanguage.m_strNoColorPrompt, false);

            if (!this.DisablePromptANDHighlight)
                this.DisablePrompt = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(HtmlDynamicSyntaxLanguage.m_strSection + "." + HtmlDynamicSyntaxLanguage.m_strNoHTMLPrompt, false);
        }

        /// <summary>
        /// When true, the next key or trigger event turns lexical parsing off for the document and
        /// does no prompting.
        /// </summary>
        public bool DisablePromptANDHighlight { get; set; }

        /// <summary>
        /// When true, triggers, auto-closing and lists are skipped but highlighting stays; it is
        /// only consulted when DisablePromptANDHighlight is false.
        /// </summary>
        public bool DisablePrompt { get; set; }

        /// <summary>
        /// Decides folding for the token at the stream's current position. CSS property blocks, CSS
        /// comments, JScript brace blocks and JScript multi-line comments get fixed keys, and a
        /// Start is paired with an End by key, so both cases of a pair must use the same string.
        /// Any other token keeps the key and action passed in, except that a lexical state opening
        /// or closing right next to ASPDirectiveResponseWriteState text gets no folding node.
        /// </summary>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
            IToken token = tokenStream.Peek();
            string languageKey = token.Language.Key;
            string tokenKey = token.Key;
            // Joining language key and token key, for example CSS_PropertyStartToken, lets one
            // switch tell CSS and JScript tokens apart.
            string combinedKey = languageKey + "_" + tokenKey;

            switch (combinedKey)
            {
                // CSS
                case "CSS_PropertyStartToken":
                    outliningKey = "CSS_PropertyBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "CSS_PropertyEndToken":
                    outliningKey = "CSS_PropertyBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "CSS_CommentStartToken":
                    outliningKey = "CSS_Comment";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "CSS_CommentEndToken":
                    outliningKey = "CSS_Comment";
                    tokenAction = OutliningNodeAction.End;
                    break;

                // JScript
                case "JScript_OpenCurlyBraceToken":
                    outliningKey = "JScript_CodeBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "JScript_CloseCurlyBraceToken":
                    outliningKey = "JScript_CodeBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "JScript_MultiLineCommentStartToken":
                    outliningKey = "JScript_MultiLineComment";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "JScript_MultiLineCommentEndToken":
                    outliningKey = "JScript_MultiLineComment";
                    tokenAction = OutliningNodeAction.End;
                    break;

                // HTML
                default:
                    // None means the incoming action already adds no folding, so there is nothing
                    // to cancel.
                    if (tokenAction != OutliningNodeAction.None)
                    {
                        if (token.HasFlag(LexicalParseFlags.LexicalStateStart))
                        {
                            // Position > 0 guards the reverse read at document start; the token
                            // read backwards is the one just before the state's first token.
                            if (tokenStream.Position > 0 && tokenStream.ReadReverse().LexicalState.Key == "ASPDirectiveResponseWriteState")
                            {
                                outliningKey = null;
                                tokenAction = OutliningNodeAction.None;
                            }
                        }
                        else if (token.HasFlag(LexicalParseFlags.LexicalStateEnd))
                        {
                            // Steps past the state-ending token so Peek sees what follows it;
                            // IsDocumentEnd guards that Peek at the end of the text.
                            tokenStream.Read();
                            if (!tokenStream.IsDocumentEnd && tokenStream.Peek().LexicalState.Key == "ASPDirectiveResponseWriteState")
                            {
                                outliningKey = null;
                                tokenAction = OutliningNodeAction.None;
                            }
                        }
                    } // if (tokenAction !=...
                    break;
            } // switch(combinedKey)
        }

        /// <summary>
        /// Settings are reloaded first; with both features disabled, parsing is switched off for
        /// the document and the trigger is otherwise ignored, and with only prompting disabled the
        /// trigger is ignored.
        /// </summary>
        protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
        {
            this.LoadSettings();

            if (this.DisablePromptANDHighlight)
            {
                syntaxEditor.Document.LexicalParsingEnabled = false;
                return;
            }

            if (this.DisablePrompt)
                return;

            switch (e.Trigger.Key)
            {
                // The base handling runs first, then a closing tag is added at the caret unless
                // the selection is read-only.
                case "TagAutoCompleteTrigger":
                    base.OnSyntaxEditorTriggerActivated(syntaxEditor, e);

                    if (syntaxEditor.SelectedView.Selection.IsReadOnly)
                        return;

                    this.CompleteElementTag(syntaxEditor, syntaxEditor.Caret.Offset);
                    break;
                case "TagListTrigger":
                    this.ShowIntelliPromptMemberList(syntaxEditor);
                    break;
                case "TagAttributeValueListTrigger":
                    // Puts a pair of quotes around the caret before listing, so the token before
                    // the caret is the opening quote and the value branch of
                    // ShowIntelliPromptMemberList applies.
                    syntaxEditor.SelectedView.InsertSurroundingText("\"", "\"");
                    this.ShowIntelliPromptMemberList(syntaxEditor);
                    break;
            }
        }

        /// <summary>
        /// Sets collapsed text by outlining key; nodes with other keys or without ParseData keep
        /// their default text. HTML_ElementBlock is never set in GetTokenOutliningAction and
        /// reaches this method only as a key passed in through its default case.
        /// </summary>
        public override void SetOutliningNodeCollapsedText(OutliningNode node)
        {
            if (node.ParseData != null)
            {
                switch (node.ParseData.Key)
                {
                    case "HTML_ElementBlock":
                        node.CollapsedText = ">...<";
                        break;
                    case "CSS_Comment":
                    case "JScript_MultiLineComment":
                        node.CollapsedText = "/**/";
                        break;
                    case "CSS_PropertyBlock":
                        node.CollapsedText = "{...}";
                        break;
                }
            }
        }

        /// <summary>
        /// Order matters here: settings reload, the two disable checks, the base handler, the
        /// ignore-key filter, then the Enter indentation and per-token actions, and finally the '['
        /// check.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            this.LoadSettings();

            if (this.DisablePromptANDHighlight)
            {
                syntaxEditor.Document.LexicalParsingEnabled = false;
                return;
            }

            if (this.DisablePrompt)
                return;

            base.OnSyntaxEditorKeyTyped(syntaxEditor, e);
            // KeyData carries the modifier flags, so chords never match the HashSet; Shift is taken
            // off for a second look. Any key data whose text contains "Control" ends here too.
            if ((this.m_oIgnoreKeys.Contains(e.KeyData) || e.KeyData.ToString().Equals("ShiftKey, Shift") || e.KeyData.ToString().Equals("ControlKey, Control") || e.KeyData.ToString().Equals("Z, Control") || e.KeyData.ToString().Equals("Y, Control") || e.KeyData.ToString().Contains("Control") || this.m_oIgnoreKeys.Contains(e.KeyData & ~Keys.Shift)))
                return;
            // off counts characters back from the caret. Without leading tabs, the token before
            // the caret is read at caret-1 and the one before that at caret-2. When the tabs form
            // one token the whole run is skipped: after Enter inside '<div>|</div>' with two tabs
            // of indent, off becomes 3 for the newline token and 4 for the '>' token.
            int off = 1;
            IToken token = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - off);
            string txt = syntaxEditor.Document.GetTokenText(token);
            int tabLength = 0;
            if (txt.StartsWith("\t"))
            {
                tabLength = txt.Length;
                off += tabLength;
                // Post-increment: reads at caret minus off, then moves off one further for the
                // token before it.
                token = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - off++);
                txt = syntaxEditor.Document.GetTokenText(token);
            }
            else
            {
                off++;
            }
            IToken prev = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - off);
            string prevtxt = syntaxEditor.Document.GetTokenText(prev);

            // When Enter was typed just after a '>' and an end tag comes next, the line is cleared
            // and the caret is left on a line one tab deeper, with the end tag pushed to its own
            // line at the old indent. With two tabs, t is two tabs, so three tabs go before the
            // caret and a newline plus two tabs after it.
            if (txt.Equals("\n"))
            {
                string[] check = { ">" };
                string t = new string('\t', tabLength);
                if (check.Contains(prevtxt) && IsNextProperty(syntaxEditor, (int)Tokens.EndTagDefault))
                {
                    syntaxEditor.SelectedView.DeleteToLineStart();
                    syntaxEditor.SelectedView.InsertSurroundingText(t + "\t", "\n" + t);
                }
            }

            // token is the one before the caret after the tab skip above, so these cases act on
            // what was just typed.
            switch (token.ID)
            {
                case (int)Tokens.BRASATECScriptDirectiveStart:
                    // Inserts a space before the caret and ' %]' after it only when no matching
                    // directive end token follows and the typed key was not '['. Any open member
                    // list is then closed; Caret.Offset > 0 guards the stream taken at caret-1.
                    if (syntaxEditor.Caret.Offset > 0 && (!syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1).GoToNextMatchingToken(token, (int)Tokens.BRASATECScriptDirectiveEnd)) && (e.KeyChar != '['))
                    {
                        syntaxEditor.SelectedView.InsertSurroundingText(DocumentModificationType.Custom, " ", " %]");
                        if (syntaxEditor.IntelliPrompt.MemberList.Visible)
                            syntaxEditor.IntelliPrompt.MemberList.Abort();
                    }
                    break;
                case (int)Tokens.CSSStartTagEnd:
                case (int)Tokens.JScriptStartTagEnd:
                    // Closes a style or script start tag only when the next non-whitespace token
                    // is not already its end tag.
                    if (syntaxEditor.Caret.Offset > 0 && !IsNextProperty(syntaxEditor, (int)Tokens.CSSEndTagStart) && !IsNextProperty(syntaxEditor, (int)Tokens.JScriptEndTagStart))
                        CompleteElementTag(syntaxEditor, syntaxEditor.Caret.Offset);
                    break;
                case (int)Tokens.StartTagAttributeStringValueDefault:
                    // After '=' with a quote two characters back and another quote at the caret,
                    // Backspace removes the character before the caret and the value list is not
                    // shown.
                    if (txt.Equals("="))
                    {
                        if (syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 2).Character.Equals('"'))
                        {
                            if (syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset).Character.Equals('"'))
                            {
                                syntaxEditor.SelectedView.Backspace();
                                break;
                            }
                        }
                    }
                    ShowIntelliPromptMemberList(syntaxEditor);
                    break;
                case (int)Tokens.StartTagStart:
                case (int)Tokens.StartTagAttributeName:
                case (int)Tokens.StartTagAttribute:
                case (int)Tokens.StartTagName:
                    ShowIntelliPromptMemberList(syntaxEditor);
                    break;
            }

            // Also lists after a '[' token; this can follow one of the listing cases above, and
            // since ShowIntelliPromptMemberList clears the list first, the second call rebuilds
            // it.
            if (syntaxEditor.Document.GetTokenText(token) == "[")
                ShowIntelliPromptMemberList(syntaxEditor);
        }

        /// <summary>
        /// True only when the first non-whitespace token the stream reaches from the caret has the
        /// given ID; false when there is no such token.
        /// </summary>
        private bool IsNextProperty(SyntaxEditor syntaxEditor, int tokenType)
        {
            TextStream next = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            if (!next.GoToNextNonWhitespaceToken())
                return false;

            IToken nextToken = next.Token;
            if (nextToken == null || tokenType != nextToken.ID)
                return false;

            return true;
        }

        /// <summary>
        /// Builds and shows the member list for the token just before the caret in one of three
        /// modes: attribute names, attribute values, or tag names with comment and directive
        /// snippets. The list is aborted, cleared and its allowed characters reset first, so each
        /// call starts empty. Every path returns true, including those that show nothing.
        /// </summary>
        public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            List<IntelliPromptMemberListItem> items = new List<IntelliPromptMemberListItem>(2000);

            IToken word = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
            IntelliPromptMemberList member = syntaxEditor.IntelliPrompt.MemberList;

            string wordText = syntaxEditor.Document.GetTokenText(word);
            // Image indexes point into SyntaxEditor.ReflectionImageList, which is attached just
            // before Show.
            int imageIndex = 43;

            member.Abort();
            member.Clear();
            member.ResetAllowedCharacters();

            // Offers the attribute names of the first row matching the tag left of the caret;
            // choosing href inserts href=" before the caret and the closing quote after it.
            if (word.ID == (int)Tokens.StartTagAttributeName || word.ID == (int)Tokens.StartTagAttribute)
            {
                imageIndex = 44;
                string tagName = GetTagClosestLeft(syntaxEditor);
                DataRow[] tagInfo = DynamicLanguageResources.FindAllRowsWithAll(m_oTagInfo, tagName.Trim());
                if(tagInfo.Length != 0)
                {
                    string[] knownAttributes = tagInfo[0].Field<string[]>("attributes");
                    items.AddRange(knownAttributes.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, str + "=\"", "\"")));
                    member.RequiresExactMatch = false;
                }
            }
            else if (word.ID == (int)Tokens.StartTagAttributeStringValueStart || word.ID == (int)Tokens.StartTagAttributeStringValueDefault)
            {
                // At a default value token whose text is '="' or a single space, one character is
                // removed and no list is shown.
                if (word.ID == (int)Tokens.StartTagAttributeStringValueDefault)
                {
                    if (wordText.Equals("=\"") || wordText.Equals(" "))
                    {
                        syntaxEditor.SelectedView.Backspace();
                        return true;
                    }
                }
                imageIndex = 44;

                String prevAttr = GetPrevProperty(syntaxEditor);
                int caretPos = syntaxEditor.Caret.Offset;
                TextStream prev = syntaxEditor.Document.GetTextStream(caretPos);
                // Walks back token by token until the previous token contains '=' followed by a
                // quote, with optional whitespace around the '='. That token is then read; if it
                // is exactly '="', the attribute name is the token before it, and the stream steps
                // forward again.
                string pattern = "[\\s\\r]*=[\\s\\r]*\"";
                RegexOptions options = RegexOptions.None;
                Regex regex = new Regex(pattern, options);
                while (!regex.IsMatch(syntaxEditor.Document.GetTokenText(prev.PeekTokenReverse())))
                {
                    prev.ReadTokenReverse();
                }
                prevAttr = syntaxEditor.Document.GetTokenText(prev.ReadTokenReverse());
                if (prevAttr.Equals("=\""))
                {
                    prevAttr = syntaxEditor.Document.GetTokenText(prev.ReadTokenReverse());
                    prev.ReadToken();
                }

                string tagName = GetTagClosestLeft(syntaxEditor);

                // Exact tag-name match; single quotes are doubled because the name sits inside a
                // DataTable filter string literal.
                DataRow[] tagInfo = m_oTagInfo.Select("tagname = '" + tagName.Replace("'", "''") + "'");
                if(tagInfo.Length != 0)
                {
                    Dictionary<string, string[]> attributes = tagInfo[0].Field<Dictionary<string, string[]>>("attrDict");
                    // Tags without a value dictionary, and attributes missing from it, return with
                    // the list already cleared, so no list appears.
                    if(attributes == null)
                    {
                        return true;
                    }

                    string[] values = new string[0];
                    if(!attributes.TryGetValue(prevAttr, out values))
                    {
                        return true;
                    }

                    // For the opening-quote token, the inserted text repeats '="' because the list
                    // is shown over that token's span; for the default token, only the value is
                    // inserted.
                    var preText = word.ID == (int)Tokens.StartTagAttributeStringValueStart ? "=\"" : "";

                    items.AddRange(values.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str, "")).ToArray());
                    member.RequiresExactMatch = false;
                }
            }
            else if (word.ID == (int)Tokens.StartTagStart ||
                word.ID == (int)Tokens.StartTagName ||
                word.ID == (int)Tokens.Default)
            {
                // Handle HTML comment <!-- -->
                if ("<!--".IndexOf(wordText, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    // wordText is the needle, so the comment snippet is offered when the typed
                    // text is part of '<!--', such as '<' or '<!'. It is also offered when the
                    // text is empty, because IndexOf with an empty string returns 0.
                    items.Add(new IntelliPromptMemberListItem("<!-- -->", 45, null, "<!-- ", " -->"));
                }

                imageIndex = 43;

                // The list is shown over a StartTagStart token, so its '<' is put back in front of
                // the inserted tag text.
                bool addPre = word.ID == (int)Tokens.StartTagStart;
                var preText = addPre ? "<" : "";
                var postText = "";
                // A bare '<' lists tags with no prefix filter. The closing text gets as many tabs
                // as the token two characters back is long, led by a newline unless the token at
                // the caret is a newline. After two tabs and '<' with more text following,
                // postText is a newline and two tabs.
                if(wordText.Equals("<"))
                {
                    wordText = "";
                    var twoBeforeToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 2);
                    var twoBefore = syntaxEditor.Document.GetTokenText(twoBeforeToken);
                    var currentToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset);
                    var current = syntaxEditor.Document.GetTokenText(currentToken);
                    postText = new String('\t', twoBefore.Length);
                    if(!current.Equals("\n"))
                    {
                        postText = "\n" + postText;
                    }
                }
                // Each matching row shows its tag name and inserts the optional '<', the row's
                // pretext, and postText after the caret.
                items.AddRange(
                    DynamicLanguageResources.FindAllRowsWithAll(m_oTagInfo, wordText.Trim()).Select(d => new IntelliPromptMemberListItem(d.Field<string>(0), imageIndex, null, preText + d.Field<string>(1), postText)).ToArray());

                // Handle possible BRASATEC
                imageIndex = 52;
                // The '[% %]' snippet appears once the typed text contains '[', '%' or ']'.
                if (wordText.IndexOfAny("[%]".ToCharArray()) != -1)
                {
                    items.Add(new IntelliPromptMemberListItem("[% %]", imageIndex, null, "[% ", " %]"));
                }

                // Handle possible BRASATEC
                if ("[% Begin Unverified Perl".IndexOf(wordText, StringComparison.OrdinalIgnoreCase) != -1 ||
                    "End Unverified %]".IndexOf(wordText, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    // Offered when the typed text is, case-insensitively, part of either end of
                    // the Perl block, including empty text; choosing it puts the caret between the
                    // block's opening and closing lines.
                    items.Add(new IntelliPromptMemberListItem("[% Begin Unverified Perl   End Unverified %]", imageIndex, null, "[% Begin Unverified Perl\r\n", "\r\nEnd Unverified %]"));
                }

                // These characters can be typed without closing the list, so text such as '<!--'
                // or '[% Begin' keeps filtering it while exact matching is required.
                member.AllowedCharacters.Add('!');
                member.AllowedCharacters.Add('-');
                member.AllowedCharacters.Add('%');
                member.AllowedCharacters.Add('[');
                member.AllowedCharacters.Add(']');
                member.AllowedCharacters.Add(' ');
                member.RequiresExactMatch = true;
            }

            // Show runs only when there are items, over the span of the token before the caret.
            member.AddRange(items.ToArray());
            member.ImageList = SyntaxEditor.ReflectionImageList;
            if(member.Count > 0)
                member.Show(word.StartOffset, word.Length);

            return true;
        }

        /// <summary>
        /// Text of the nearest StartTagAttribute token before the caret, or an empty string when
        /// there is none.
        /// </summary>
        private string GetPrevProperty(SyntaxEditor syntaxEditor)
        {
            TextStream caretPos = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            if (!caretPos.GoToPreviousTokenWithID((int)Tokens.StartTagAttribute))
                return "";
            return syntaxEditor.Document.GetTokenText(caretPos.ReadToken());
        }

        /// <summary>
        /// Reads characters backwards from the start of the current token up to and including the
        /// nearest '&lt;', and skips the token there. It then joins the following token texts until
        /// it reads one whose text is a single space or one with ID -1. In '&lt;input type="' this
        /// gives input.
        /// </summary>
        private string GetTagClosestLeft(SyntaxEditor syntaxEditor)
        {
            TextStream caretPos = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);

            caretPos.GoToCurrentTokenStart();
            char temp = '\0';
            while (temp != '<')
            {
                temp = caretPos.ReadCharacterReverse();
            }
            caretPos.ReadToken();
            string name = "";
            IToken token = caretPos.ReadToken();
            while (!syntaxEditor.Document.GetTokenText(token).Equals(" ") && token.ID != -1)
            {
                name += syntaxEditor.Document.GetTokenText(token);
                token = caretPos.ReadToken();
            }
            return name;
        }

        /// <summary>
        /// Inserts the closing text for the start tag whose end token begins one character before
        /// offset. Nothing is inserted when the SyntaxEditorForm.ToggleAutocomplete setting is
        /// true, or when the start tags with that name counted before offset are all matched by end
        /// tags after it.
        /// </summary>
        private void CompleteElementTag(SyntaxEditor syntaxEditor, int offset)
        {
            this.LoadSettings();
            if (LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("SyntaxEditorForm.ToggleAutocomplete", false))
                return;

            string tagName = null;

            TextStream textStream = syntaxEditor.Document.GetTextStream(offset);
            if (!textStream.GoToPreviousToken())
                return;

            // Returns unless the previous token is an HTML, style or script start-tag end that
            // begins exactly one character before offset.
            if (textStream.Token.ID != (int)Tokens.StartTagEnd && textStream.Token.ID != (int)Tokens.CSSStartTagEnd && textStream.Token.ID != (int)Tokens.JScriptStartTagEnd || offset - textStream.Offset != 1)
                return;

            int tagNestingCount = 0;
            bool foundRepeatStartTag = false;
            bool closeAllTags = false;
            // This walks back to the start of the document. The nearest start tag gives the name
            // to close, and every start tag seen with that same name adds one to
            // tagNestingCount.
            while (textStream.GoToPreviousToken())
            {
                switch (textStream.Token.ID)
                {
                    case (int)Tokens.CSSStartTagStart:
                    case (int)Tokens.JScriptStartTagStart:
                    case (int)Tokens.StartTagName:
                        if (tagName == null && textStream.Token.ID == (int)Tokens.JScriptStartTagStart)
                            tagName = "script";
                        else if (tagName == null && textStream.Token.ID == (int)Tokens.CSSStartTagStart)
                            tagName = "style";
                        else if(tagName == null)
                            tagName = textStream.TokenText.Trim();

                        string startTagName = textStream.Token.ID == (int)Tokens.JScriptStartTagStart ? "script"
                            : textStream.Token.ID == (int)Tokens.CSSStartTagStart ? "style"
                            : textStream.TokenText.Trim();
                        if (startTagName == tagName)
                            tagNestingCount++;
                        // Set for any start tag seen, so it is true whenever tagName was found.
                        foundRepeatStartTag = true;

                        break;
                }
            }
            if (tagName == null)
                return;

            // Scans forward from offset to the document end; an end tag with the same name cancels
            // one counted start tag, and the first end tag with another name stops the scan. In
            // '<ul><li>|</li></ul>', tagName is li with one start counted, the li end tag brings
            // the count to 0, and the ul end tag stops the scan.
            textStream.Offset = offset;
            closeAllTags = false;
            while (!textStream.IsAtDocumentEnd)
            {
                if (textStream.Token.ID == (int)Tokens.EndTagDefault)
                {
                    if (tagName == textStream.TokenText.Trim())
                        tagNestingCount--;
                    else
                        closeAllTags = true; //A tag was opened before one we are trying to close
                }

                if (closeAllTags)
                    break;

                textStream.GoToNextToken();
            }
            
            DataRow row = m_oTagInfo.Rows.Find(tagName);

            // Zero means each counted start tag is already closed further on. In
            // '<div><div>|</div>', the count is 2 before the scan and 1 after, so a closing tag is
            // still inserted.
            if (foundRepeatStartTag && tagNestingCount == 0)
            {
                return;
            }

            // Tags outside the table get a closing tag built from the name. Known tags get their
            // row's posttext, which is empty for embed, hr, img and input and null for br.
            if (row == null)
            {
                syntaxEditor.SelectedView.InsertSurroundingText(null, "</" + tagName + ">");
                return;
            }

            syntaxEditor.SelectedView.InsertSurroundingText(null, row.Field<string>("posttext"));
        }

        /// <summary>
        /// Rows are added in column order: tag name, text inserted after '&lt;' (equal to the name
        /// in every row here), the closing text used by CompleteElementTag, the attribute names for
        /// the name list, and the value dictionary for the value list, or null.
        /// </summary>
        private void LoadHtmlTags()
        {
            DataColumn pk = new DataColumn { ColumnName = "tagname", Unique = true, DataType = typeof(string) };
            m_oTagInfo = new DataTable();
            m_oTagInfo.Columns.Add(pk);
            m_oTagInfo.Columns.Add(new DataColumn("pretext", typeof(string)));
            m_oTagInfo.Columns.Add(new DataColumn("posttext", typeof(string)));
            m_oTagInfo.Columns.Add(new DataColumn("attributes", typeof(string[])));
            m_oTagInfo.Columns.Add(new DataColumn("attrDict", typeof(Dictionary<string, string[]>)));

            // The primary key lets CompleteElementTag look a row up with Rows.Find, and a
            // duplicate tag name breaks the unique constraint.
            m_oTagInfo.PrimaryKey = new DataColumn[] { pk };

            // The first set goes to every tag; the second set is added only for td and th.
            string[] sharedAttrs = { "class", "id", "style", "title" };
            string[] shared2Attrs = {"abbr", "align", "axis", "bgcolor", "char", "charoff", "colspan", "headers", "height", "nowrap", "rowspan", "scope", "valign", "width" };

            // BeginLoadData suspends notifications, index upkeep and constraint checks while the
            // rows go in; EndLoadData turns them back on, and AcceptChanges then marks every row
            // unchanged.
            m_oTagInfo.BeginLoadData();

            Dictionary<string, string[]> attrDict;

            // a
            attrDict = new Dictionary<string, string[]>{
                    { "target", new string[]{"_blank","_parent","_self","_top"}}
                };
            // Only target has a value list; href, name and rel are offered as names only.
            m_oTagInfo.Rows.Add("a",
                "a",
                "</a>",
                sharedAttrs.Concat(new[] { "href", "name", "rel", "target" }).ToArray(),
                attrDict
            );

            // b
            m_oTagInfo.Rows.Add("b",
                "b",
                "</b>",
                sharedAttrs,
                null
            );

            // blockquote
            m_oTagInfo.Rows.Add("blockquote",
                "blockquote",
                "</blockquote>",
                sharedAttrs.Concat(new[] { "cite" }).ToArray(),
                null
            );

            // br
            m_oTagInfo.Rows.Add("br",
                "br",
                null,
                sharedAttrs,
                null
            );

            // button
            attrDict = new Dictionary<string, string[]> {
                    { "disabled", new string[]{"disabled"}},
                    { "type", new string[]{"button", "reset", "submit"}}
                };
            // disabled has its own name as its single value, the same pattern used for the other
            // flag attributes below.
            m_oTagInfo.Rows.Add("button",
                "button",
                "</button>",
                sharedAttrs.Concat(new[] { "disabled", "type", "value" }).ToArray(),
                attrDict
            );

            // dd
            m_oTagInfo.Rows.Add("dd",
                "dd",
                "</dd>",
                sharedAttrs,
                null
            );

            // div
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left","right","center","justify"}}
                };
            // attrDict is not reassigned again until hr, so the h1 to h6 rows below also get this
            // align value list.
            m_oTagInfo.Rows.Add("div",
                "div",
                "</div>",
                sharedAttrs.Concat(new[] { "align" }).ToArray(),
                attrDict
            );

            // dl
            m_oTagInfo.Rows.Add("dl",
                "dl",
                "</dl>",
                sharedAttrs,
                null
            );

            // dt
            m_oTagInfo.Rows.Add("dt",
                "dt",
                "</dt>",
                sharedAttrs,
                null
            );

            // em
            m_oTagInfo.Rows.Add("em",
                "em",
                "</em>",
                sharedAttrs,
                null
            );

            // embed
            m_oTagInfo.Rows.Add("embed",
                "embed",
                "",
                sharedAttrs.Concat(new[] { "height", "src", "type", "width" }).ToArray(),
                null
            );

            // h1
            m_oTagInfo.Rows.Add("h1",
                "h1",
                "</h1>",
                sharedAttrs.Concat(new[] { "align" }).ToArray(),
                attrDict
            );

            // h2
            m_oTagInfo.Rows.Add("h2",
                "h2",
                "</h2>",
                sharedAttrs.Concat(new[] { "align" }).ToArray(),
                attrDict
            );

            // h3
            m_oTagInfo.Rows.Add("h3",
                "h3",
                "</h3>",
                sharedAttrs.Concat(new[] { "align" }).ToArray(),
                attrDict
            );

            // h4
            m_oTagInfo.Rows.Add("h4",
                "h4",
                "</h4>",
                sharedAttrs.Concat(new[] { "align" }).ToArray(),
                attrDict
            );

            // h5
            m_oTagInfo.Rows.Add("h5",
                "h5",
                "</h5>",
                sharedAttrs.Concat(new[] { "align" }).ToArray(),
                attrDict
            );

            // h6
            m_oTagInfo.Rows.Add("h6",
                "h6",
                "</h6>",
                sharedAttrs.Concat(new[] { "align" }).ToArray(),
                attrDict
            );

            // hr
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left", "center","right"}},
                    { "noshade", new string[]{"noshade"}},
                };
            // Empty closing text here and for img, input and embed means auto-completion adds
            // nothing after these tags.
            m_oTagInfo.Rows.Add("hr",
                "hr",
                "",
                sharedAttrs.Concat(new[] { "align", "noshade", "size", "width" }).ToArray(),
                attrDict
            );

            // i
            m_oTagInfo.Rows.Add("i",
                "i",
                "</i>",
                sharedAttrs,
                null
            );

            // iframe
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left", "center","right","top","middle","bottom"}},
                    { "frameborder", new string[]{"0","1"}},
                    { "scrolling", new string[]{"yes","no","auto"}}
                };
            m_oTagInfo.Rows.Add("iframe",
                "iframe",
                "</iframe>",
                sharedAttrs.Concat(new[] { "align", "frameborder", "height", "longdesc", "marginheight", "marginwidth", "scrolling", "src", "width" }).ToArray(),
                attrDict
            );

            // img
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left", "right","top","middle","bottom"}},
                    { "ismap", new string[]{"ismap"}},
                };
            m_oTagInfo.Rows.Add("img",
                "img",
                "",
                sharedAttrs.Concat(new[] { "alt", "src", "align", "border", "height", "hspace", "ismap", "longdesc", "usemap", "vspace", "width" }).ToArray(),
                attrDict
            );

            // input
            attrDict = new Dictionary<string, string[]> {
                    { "accept", new string[]{"audio/*","video/*","image/*"}},
                    { "align", new string[]{"left", "right","top","middle","bottom"}},
                    { "checked", new string[]{"checked"}},
                    { "disabled", new string[]{"disabled"}},
                    { "readonly", new string[]{"readonly"}},
                    { "type", new string[]{"button", "checkbox", "file", "hidden", "image", "password", "radio", "reset", "submit", "text"}}
                };
            // With tag input and attribute type, the value branch offers the ten type values
            // listed here.
            m_oTagInfo.Rows.Add("input",
                "input",
                "",
                sharedAttrs.Concat(new[] { "accept", "align", "alt", "checked", "disabled", "maxlength", "readonly", "size", "src", "type", "value" }).ToArray(),
                attrDict
            );

            // label
            m_oTagInfo.Rows.Add("label",
                "label",
                "</label>",
                sharedAttrs.Concat(new[] { "for" }).ToArray(),
                null
            );

            // li
            m_oTagInfo.Rows.Add("li",
                "li",
                "</li>",
                sharedAttrs,
                null
            );

            // object
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left", "right","top","middle","bottom"}}
                };
            m_oTagInfo.Rows.Add("object",
                "object",
                "</object>",
                sharedAttrs.Concat(new[] { "align", "archive", "border", "classid", "codebase", "codetype", "data", "declare", "height", "hspace", "standby", "usemap", "vspace", "width" }).ToArray(),
                attrDict
            );

            // ol
            attrDict = new Dictionary<string, string[]> {
                    { "compact", new string[]{"compact"}}
                };
            m_oTagInfo.Rows.Add("ol",
                "ol",
                "</ol>",
                sharedAttrs.Concat(new[] { "compact", "start" }).ToArray(),
                attrDict
            );

            // option
            attrDict = new Dictionary<string, string[]> {
                    { "disabled", new string[]{"disabled"}},
                    { "selected", new string[]{"selected"}}
                };
            m_oTagInfo.Rows.Add("option",
                "option",
                "</option>",
                sharedAttrs.Concat(new[] { "disabled", "label", "selected", "value" }).ToArray(),
                attrDict
            );

            // p
            m_oTagInfo.Rows.Add("p",
                "p",
                "</p>",
                sharedAttrs,
                null
            );

            // pre
            m_oTagInfo.Rows.Add("pre",
                "pre",
                "</pre>",
                sharedAttrs,
                null
            );

            // script
            attrDict = new Dictionary<string, string[]> {
                    { "type", new string[]{"text/javascript"}}
                };
            // The script and style rows also serve the JScript and CSS start tags, which
            // CompleteElementTag maps to these names before Rows.Find.
            m_oTagInfo.Rows.Add("script",
                "script",
                "</script>",
                sharedAttrs.Concat(new[] { "type", "charset", "defer", "src" }).ToArray(),
                attrDict
            );

            // select
            attrDict = new Dictionary<string, string[]> {
                    { "disabled", new string[]{"disabled"}},
                    { "multiple", new string[]{"multiple"}}
                };
            m_oTagInfo.Rows.Add("select",
                "select",
                "</select>",
                sharedAttrs.Concat(new[] { "disabled", "multiple", "size" }).ToArray(),
                attrDict
            );

            // span
            m_oTagInfo.Rows.Add("span",
                "span",
                "</span>",
                sharedAttrs,
                null
            );

            // strong
            m_oTagInfo.Rows.Add("strong",
                "strong",
                "</strong>",
                sharedAttrs,
                null
            );

            // style
            attrDict = new Dictionary<string, string[]> {
                    { "type", new string[]{"text/css"}},
                    { "media", new string[]{"screen","tty","tv","projection","handheld","print","braille","aural","all"}}
                };
            m_oTagInfo.Rows.Add("style",
                "style",
                "</style>",
                sharedAttrs.Concat(new[] { "type", "media" }).ToArray(),
                attrDict
            );

            // table
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left", "right","center"}},
                    { "frame", new string[]{"void", "above", "below", "hsides", "lhs", "rhs", "vsides", "box", "border"}},
                    { "rules", new string[]{"none", "groups", "rows", "cols", "all"}}
                };
            m_oTagInfo.Rows.Add("table",
                "table",
                "</table>",
                sharedAttrs.Concat(new[] { "align", "bgcolor", "border", "cellpadding", "cellspacing", "frame", "rules", "summary", "width" }).ToArray(),
                attrDict
            );

            // tbody
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left", "right","center","justify", "char"}},
                    { "valign", new string[]{"top", "middle", "bottom", "baseline"}}
                };
            m_oTagInfo.Rows.Add("tbody",
                "tbody",
                "</tbody>",
                sharedAttrs.Concat(new[] { "align", "char", "charoff", "valign" }).ToArray(),
                attrDict
            );

            // td
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left", "right","center","justify", "char"}},
                    { "nowrap", new string[]{"nowrap"}},
                    { "scope", new string[]{"col","colgroup", "row","rowgroup"}},
                    { "valign", new string[]{"top", "middle", "bottom", "baseline"}}
                };
            // attrDict is unchanged between td and th, so th gets the same value lists; both rows
            // take the shared attributes plus the table-cell set.
            m_oTagInfo.Rows.Add("td",
                "td",
                "</td>",
                sharedAttrs.Concat(shared2Attrs).ToArray(),
                attrDict
            );

            // th
            m_oTagInfo.Rows.Add("th",
                "th",
                "</th>",
                sharedAttrs.Concat(shared2Attrs).ToArray(),
                attrDict
            );

            // textarea
            attrDict = new Dictionary<string, string[]> {
                    { "disabled", new string[]{"disabled"}},
                    { "readonly", new string[]{"readonly"}}
                };
            m_oTagInfo.Rows.Add("textarea",
                "textarea",
                "</textarea>",
                sharedAttrs.Concat(new[] { "cols", "rows", "disabled", "readonly" }).ToArray(),
                attrDict
            );

            // tr
            attrDict = new Dictionary<string, string[]> {
                    { "align", new string[]{"left", "right","center","justify","char"}},
                    { "valign", new string[]{"top", "middle", "bottom","baseline"}}
                };
            m_oTagInfo.Rows.Add("tr",
                "tr",
                "</tr>",
                sharedAttrs.Concat(new[] { "align", "bgcolor", "char", "charoff", "valign" }).ToArray(),
                attrDict
            );

            // ul
            attrDict = new Dictionary<string, string[]> {
                    { "compact", new string[]{"compact"}},
                    { "type", new string[]{"disc","square","circle"}}
                };
            m_oTagInfo.Rows.Add("ul",
                "ul",
                "</ul>",
                sharedAttrs.Concat(new[] { "compact", "type" }).ToArray(),
                attrDict
            );

            // video
            attrDict = new Dictionary<string, string[]> {
                    { "autoplay", new string[]{"autoplay"}},
                    { "controls", new string[]{"controls"}},
                    { "loop", new string[]{"loop"}},
                    { "muted", new string[]{"muted"}},
                    { "preload", new string[]{"auto", "metadata","none"}}
                };
            m_oTagInfo.Rows.Add("video",
                "video",
                "</video>",
                sharedAttrs.Concat(new[] { "autoplay", "controls", "height", "loop", "muted", "poster", "preload", "src", "width" }).ToArray(),
                attrDict
            );

            m_oTagInfo.EndLoadData();
            // After this, every row is unchanged and the table is only read by the list and
            // completion code.
            m_oTagInfo.AcceptChanges();
        }
    }
}
