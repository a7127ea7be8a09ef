/*
 * Adds HTML editing help on top of a dynamic outlining syntax language: outlining and collapsed
 * text for CSS and JScript blocks, IntelliPrompt lists of tags, attributes and attribute values,
 * and automatic closing tags. Each constructor builds an in-memory DataTable with one row per
 * known tag: its insertion text, closing text, attribute names and allowed attribute values. The
 * prompt and completion helpers look tags up in that table by name. Editor triggers and typed keys
 * first reload two user settings that can turn off prompting, or prompting and highlighting
 * together. They then route to the member-list and tag-completion helpers, chosen by the ID of the
 * token next to the caret and compared against the nested Tokens enum.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ExcludeFromCodeCoverage]
    public class HtmlDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        #region Private Fields

        /// <summary>
        /// LoadSettings joins the section key and each setting key with a dot, giving keys such as
        /// TextEditorOptions.DisableHTMLPrompt.
        /// </summary>
        private const string SectionSettingKey = "TextEditorOptions";
        private const string NoColorPromptSettingKey = "DisableColorPrompt";
        private const string NoHTMLPromptSettingKey = "DisableHTMLPrompt";

        /// <summary>
        /// Indexes into the image list that ShowIntelliPromptMemberList assigns to the member list.
        /// Tag, attribute, comment and custom-snippet items each use their own index.
        /// </summary>
        private const int TagImageIndex = 43;
        private const int AttributeImageIndex = 44;
        private const int CommentImageIndex = 45;
        private const int CustomDefinitionImageIndex = 52;

        /// <summary>
        /// Tag catalogue keyed by the unique tagname column, filled once by LoadHtmlTags. The
        /// columns, in order, are tagname (shown in the list), pretext (inserted text), posttext
        /// (closing text used by CompleteElementTag), attributes (names offered for the tag) and
        /// attrDict (attribute name mapped to its allowed values).
        /// </summary>
        private DataTable _tagInfo;
        
        /// <summary>
        /// Keys for which OnSyntaxEditorKeyTyped stops before any prompting. They are checked both
        /// as typed and with the Shift bit removed, so Shift+Home also matches.
        /// </summary>
        private readonly HashSet<Keys> _ignoreKeys = new HashSet<Keys>
            {
                Keys.Shift, Keys.ShiftKey, Keys.Control, Keys.ControlKey, Keys.Capital, Keys.Alt, Keys.Delete,
                Keys.Home, Keys.End, Keys.Escape, Keys.Insert, Keys.Left, Keys.Right, Keys.Up, Keys.Down, Keys.Next,
                Keys.Prior, Keys.Back
            };

        #endregion

        #region Constructor

        /// <summary>
        /// Both constructors build the tag table, so every instance has its own filled _tagInfo
        /// before any editor event reaches it.
        /// </summary>
        public HtmlDynamicSyntaxLanguage()
        {
            LoadHtmlTags();
        }

        /// <summary>
        /// Passes key and secure to the base language, then builds the same tag table as the
        /// parameterless constructor.
        /// </summary>
        public HtmlDynamicSyntaxLanguage(string key, bool secure) : base(key, secure)
        {
            LoadHtmlTags();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Overwritten by LoadSettings on every trigger and typed key, so a value set from outside
        /// lasts only until the next editor event. When true, both handlers turn lexical parsing
        /// off and return.
        /// </summary>
        public bool DisablePromptANDHighlight { get; set; }
        /// <summary>
        /// Refreshed by LoadSettings only while DisablePromptANDHighlight is false. Otherwise it
        /// keeps its old value, but the handlers return before reading it.
        /// </summary>
        public bool DisablePrompt { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Re-reads the two prompt settings without waiting for an editor event.
        /// </summary>
        public void Refresh()
        {
            LoadSettings();
        }

        /// <summary>
        /// Names each outlining node by joining the token's language key and token key with an
        /// underscore. For example, language CSS and token PropertyStartToken give
        /// CSS_PropertyStartToken. Each start/end pair writes the same outlining key, so an opening
        /// brace or comment start and its matching end form one node.
        /// </summary>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey,
                                                     ref OutliningNodeAction tokenAction)
        {
            var token = tokenStream.Peek();

            switch (token.Language.Key + "_" + token.Key)
            {
                #region CSS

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

                #endregion

                #region JScript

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

                #endregion

                // Any other token keeps the action it came in with. The exception is a token that
                // starts or ends a lexical state next to an ASPDirectiveResponseWriteState token:
                // its key and action are cleared, so no node opens or closes there.
                default:
                    // Detect ASP responseWrite_Start items by checking for ASPDirectiveResponseWriteState
                    if (tokenAction != OutliningNodeAction.None)
                    {
                        if (token.HasFlag(LexicalParseFlags.LexicalStateStart))
                        {
                            // Position > 0 keeps ReadReverse from running at the start of the
                            // stream; the token just before the state start decides.
                            if (tokenStream.Position > 0
                                && tokenStream.ReadReverse().LexicalState.Key == "ASPDirectiveResponseWriteState")
                            {
                                outliningKey = null;
                                tokenAction = OutliningNodeAction.None;
                            }
                        }
                        else if (token.HasFlag(LexicalParseFlags.LexicalStateEnd))
                        {
                            // Read steps past the state-end token so the following Peek looks at
                            // the token after it. IsDocumentEnd stops the peek when nothing
                            // follows.
                            tokenStream.Read();

                            if (!tokenStream.IsDocumentEnd
                                && tokenStream.Peek().LexicalState.Key == "ASPDirectiveResponseWriteState")
                            {
                                outliningKey = null;
                                tokenAction = OutliningNodeAction.None;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks the collapsed text from the node's ParseData key. Nodes without parse data, and
        /// keys not listed such as JScript_CodeBlock, keep whatever text they already had.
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
        /// Builds a member list from the token just before the caret and picks one of three modes.
        /// Inside a start tag it lists attribute names; inside a quoted value it lists that
        /// attribute's values; at a tag start, tag name or default text it lists tags plus comment
        /// and bracket snippets. The list is aborted and cleared first so old items never mix with
        /// new ones. It is shown only when at least one item was added, and every path returns
        /// true.
        /// </summary>
        public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            var members = new List<IntelliPromptMemberListItem>(2000);
            // Offset minus one is the character just typed, so docToken is the token the user is
            // editing. Its text is the filter used below.
            var docToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
            var memberList = syntaxEditor.IntelliPrompt.MemberList;
            var lastTypedString = syntaxEditor.Document.GetTokenText(docToken);
            var imageIndex = TagImageIndex;
            memberList.Abort();
            memberList.Clear();
            // Resets the allowed characters because the tag branch adds extra ones; otherwise they
            // would carry over into attribute lists.
            memberList.ResetAllowedCharacters();

            // Attribute-name mode takes the element name from GetTagClosestLeft and uses the first
            // row FindAllRowsWithAll returns for it. Each attribute inserts name=" before the
            // caret and a closing quote after it, so choosing href gives href="|".
            if (docToken.ID == (int)Tokens.StartTagAttributeName || docToken.ID == (int)Tokens.StartTagAttribute)
            {
                imageIndex = AttributeImageIndex;
                // Add attribute suggestions

                var currentTag = GetTagClosestLeft(syntaxEditor);
                var tagAttributes =
                    DynamicLanguageResources.FindAllRowsWithAll(_tagInfo, currentTag.Trim());
                // When no row comes back, nothing is added and the list stays hidden.
                if (tagAttributes.Length > 0)
                {
                    var allAttributes = tagAttributes[0].Field<string[]>("attributes");
                    members.AddRange(allAttributes.Select(
                        (str) =>
                        new IntelliPromptMemberListItem(str, imageIndex, null, str + "=\"", "\"")));

                    memberList.RequiresExactMatch = false;
                }
            }
            else if (docToken.ID == (int)Tokens.StartTagAttributeStringValueStart ||
                     docToken.ID == (int)Tokens.StartTagAttributeStringValueDefault)
            {
                //Check for empty attribute value
                if (docToken.ID == (int)Tokens.StartTagAttributeStringValueDefault)
                {
                    // In a value token, typed text of exactly =" or a single space is removed with
                    // one Backspace, and no list is shown.
                    if (lastTypedString.Equals("=\"") || lastTypedString.Equals(" "))
                    {
                        syntaxEditor.SelectedView.Backspace();
                        return true;
                    }
                }
                imageIndex = AttributeImageIndex;
                // Add attribute value suggestions
                var currentAttribute = GetPrevProperty(syntaxEditor);
                var currentPosition = syntaxEditor.Caret.Offset;
                var stream = syntaxEditor.Document.GetTextStream(currentPosition);
                // Matches any token text containing an equals sign followed by a double quote,
                // with optional whitespace on either side of the equals.
                const string pattern = @"[\s\r]*=[\s\r]*""";
                var options = RegexOptions.None;
                var thisRegex = new Regex(pattern, options);
                
                // Loop until equals is found, allowing for spaces or newspaces
                while (!thisRegex.IsMatch(syntaxEditor.Document.GetTokenText(stream.PeekTokenReverse())))
                {
                    stream.ReadTokenReverse();
                }
                // The matching token's text becomes the attribute name. When that text is exactly
                // =", the name is the token before it, read one more step back.
                currentAttribute = syntaxEditor.Document.GetTokenText(stream.ReadTokenReverse());
                if (currentAttribute.Equals("=\""))
                {
                    currentAttribute = syntaxEditor.Document.GetTokenText(stream.ReadTokenReverse());
                    stream.ReadToken();
                }
                var currentTag = GetTagClosestLeft(syntaxEditor);
                // Apostrophes are doubled so a tag name containing one cannot break the DataTable
                // filter expression; an exact name match is required here.
                var tagRecords = this._tagInfo.Select("tagname = '" + currentTag.Replace("'", "''") + "'");

                if (tagRecords.Length > 0) // Tag recognized
                {
                    var tagInfo = tagRecords[0].Field<Dictionary<string, string[]>>("attrDict");
                    // Every row added by LoadHtmlTags carries a dictionary, often empty. A missing
                    // or unknown attribute returns with the list cleared and hidden.
                    if (tagInfo == null) // Tag has no attributes
                    {
                        return true;
                    }
                    var attributeValues = new string[0];
                    if (!tagInfo.TryGetValue(currentAttribute, out attributeValues))
                    {
                        // Tag has no values for the attribute
                        return true;
                    }
                    // At the opening-quote token each value is inserted with =" in front, so
                    // choosing _blank inserts ="_blank. In a default value token only the value
                    // itself is inserted.
                    var prevText = docToken.ID == (int)Tokens.StartTagAttributeStringValueStart ? "=\"" : "";
                    members.AddRange(attributeValues.Select(
                        (str) =>
                        new IntelliPromptMemberListItem(str, imageIndex, null, prevText + str, "")).ToArray());

                    memberList.RequiresExactMatch = false;
                }
            }
            else if (docToken.ID == (int)Tokens.StartTagStart ||
                     docToken.ID == (int)Tokens.StartTagName || 
                     docToken.ID == (int)Tokens.Default)
            {
                // IndexOf is true when the typed text is any part of <!--, such as <, <! or !-,
                // and also when it is empty. In those cases the comment snippet is offered.
                if ("<!--".IndexOf(lastTypedString, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    members.Add(new IntelliPromptMemberListItem("<!-- -->", CommentImageIndex,
                                                                null, "<!-- ", " -->"));
                }

                imageIndex = TagImageIndex;
                // Add tag suggestions matching the typed text
                var isStartTag = (docToken.ID == (int)Tokens.StartTagStart);
                // Puts a < in front of the tag's pretext only when the token under the caret is
                // the tag-start token itself.
                var preText = isStartTag ? "<" : "";
                var postText = "";
                // A lone < is cleared from the filter so every tag row can match. postText then
                // repeats one tab per character of the token two characters back, with a newline
                // first unless the next token is already a newline. For example, a token of two
                // tabs before < with more text after the caret gives postText "\n\t\t".
                if (lastTypedString.Equals("<"))
                {
                    lastTypedString = "";
                    var diffToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 2);
                    var spacing = syntaxEditor.Document.GetTokenText(diffToken);
                    var nextToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset);
                    var nextTokenText = syntaxEditor.Document.GetTokenText(nextToken);
                    postText = new string('\t', spacing.Length);
                    if (!nextTokenText.Equals("\n"))
                    {
                        postText = "\n" + postText;
                    }
                }

        
                // Shows column 0 (tagname) and inserts preText plus column 1 (pretext), with
                // postText placed after the caret.
                members.AddRange(DynamicLanguageResources.FindAllRowsWithAll(_tagInfo, lastTypedString.Trim()).Select((d) => new IntelliPromptMemberListItem(d.Field<String>(0), imageIndex, null, preText + d.Field<String>(1), postText)).ToArray());

                imageIndex = CustomDefinitionImageIndex;
                
                // Any of [, % or ] in the typed text offers the [% %] snippet.
                if (lastTypedString.IndexOfAny("[%]".ToCharArray()) != -1)
                {
                    members.Add(new IntelliPromptMemberListItem("[% %]", imageIndex, null, "[% ", " %]"));
                }
                // Substring tests like the comment check above: empty text or any piece of either
                // phrase offers the multi-line Begin/End Unverified Perl block.
                if ("[% Begin Unverified Perl".IndexOf(lastTypedString, StringComparison.OrdinalIgnoreCase) != -1 ||
                    "End Unverified %]".IndexOf(lastTypedString, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    members.Add(new IntelliPromptMemberListItem("[% Begin Unverified Perl   End Unverified %]", imageIndex,
                                                                null, "[% Begin Unverified Perl\r\n",
                                                                "\r\nEnd Unverified %]"));
                }
                // Allows the characters used by the comment and bracket snippets while this list
                // filters. Exact matching is set only in tag mode.
                memberList.AllowedCharacters.Add('!');
                memberList.AllowedCharacters.Add('-');
                memberList.AllowedCharacters.Add('%');
                memberList.AllowedCharacters.Add('[');
                memberList.AllowedCharacters.Add(']');
                memberList.AllowedCharacters.Add(' ');
                memberList.RequiresExactMatch = true;
            }
            memberList.AddRange(members.ToArray());
            // ReflectionImageList is the list that the image index constants point into.
            memberList.ImageList = SyntaxEditor.ReflectionImageList;
            if (memberList.Count > 0)
                memberList.Show(docToken.StartOffset, docToken.Length);
            return true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Reloads settings first, so a change in the options applies on the next trigger. Turning
        /// off prompting and highlighting stops lexical parsing and skips the base handler. This
        /// handler never turns parsing back on; OnSyntaxEditorKeyTyped does that.
        /// </summary>
        protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
        {
            LoadSettings();

            if (DisablePromptANDHighlight)
            {
                syntaxEditor.Document.LexicalParsingEnabled = false;
                return;
            }
            if (DisablePrompt)
            {
                return;
            }
            switch (e.Trigger.Key)
            {
                case "TagAutoCompleteTrigger":
                    // The base trigger handling runs before the closing tag is added. A read-only
                    // selection then stops the insertion.
                    base.OnSyntaxEditorTriggerActivated(syntaxEditor, e);
                    if (syntaxEditor.SelectedView.Selection.IsReadOnly)
                    {
                        return;
                    }
                    CompleteElementTag(syntaxEditor, syntaxEditor.Caret.Offset);
                    break;
                case "TagListTrigger":
                    ShowIntelliPromptMemberList(syntaxEditor);
                    break;
                case "TagAttributeValueListTrigger":
                    // The quote pair is inserted before the list opens, so the caret sits between
                    // the quotes while a value is chosen.
                    syntaxEditor.SelectedView.InsertSurroundingText("\"", "\"");
                    ShowIntelliPromptMemberList(syntaxEditor);
                    break;
            }
        }

        /// <summary>
        /// Steps run in a fixed order: reload settings, switch parsing off or back on, honour
        /// DisablePrompt, run the base handler, filter out navigation and modifier keys, then react
        /// to the token just typed. Parsing is re-enabled before the DisablePrompt return, so
        /// highlighting comes back even when prompting stays off.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            LoadSettings();
            
            if (DisablePromptANDHighlight)
            {
                // Turning lexical parsing off also removes the colouring.
                syntaxEditor.Document.LexicalParsingEnabled = false;
                return;
            }
            if (!syntaxEditor.Document.LexicalParsingEnabled)
                syntaxEditor.Document.LexicalParsingEnabled = true;
            if (DisablePrompt)
            {
                return;
            }
            base.OnSyntaxEditorKeyTyped(syntaxEditor, e);
            // Navigation and modifier keys end here, with or without Shift. So does any key whose
            // KeyData text contains Control. Characters typed with Shift go on.
            if (_ignoreKeys.Contains(e.KeyData) || e.KeyData.ToString().Equals("ShiftKey, Shift") || e.KeyData.ToString().Equals("ControlKey, Control") || e.KeyData.ToString().Equals("Z, Control")
                || e.KeyData.ToString().Equals("Y, Control") || e.KeyData.ToString().Contains("Control") || _ignoreKeys.Contains(e.KeyData & ~Keys.Shift) )
            {
                return;
            }
            // The token one character before the caret is the one just typed.
            const int lastTypedOffset = 1;
            var lastTypedToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - lastTypedOffset);
            var lastTypedString = syntaxEditor.Document.GetTokenText(lastTypedToken);
            var currentSpacing = 0;
            var offset = 0;
            // When that token starts with a tab, its length is kept as the indentation and the
            // token before it is used instead. Example: after "\n\t\t" the tab token has length 2,
            // so currentSpacing is 2 and the newline at caret minus 3 becomes lastTypedToken.
            if (lastTypedString.StartsWith("\t"))
            {
                currentSpacing = lastTypedString.Length;
                offset = lastTypedString.Length;
                lastTypedToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - (lastTypedOffset + offset));
                lastTypedString = syntaxEditor.Document.GetTokenText(lastTypedToken);
            }
        
            
            // Looks one more character back, past the last typed token and any indentation, to
            // find what came before it.
            var previousToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - (lastTypedOffset + offset + 1));
            var previousTokenString = syntaxEditor.Document.GetTokenText(previousToken);
            var tabs = new string('\t', currentSpacing);
            // Ensure proper spacing when creating new tags or inserting newlines
            if (lastTypedString.Equals("\n") && new[] { ">" }.Contains(previousTokenString) && IsNextProperty(syntaxEditor, (int)Tokens.EndTagDefault))
            {
                syntaxEditor.SelectedView.DeleteToLineStart();
                syntaxEditor.SelectedView.InsertSurroundingText((tabs + "\t"), ("\n" + tabs));
            }

            switch (lastTypedToken.ID)
            {
                case (int)Tokens.BRASATECScriptDirectiveStart:
                    // Add brackets for declaration directives after the IntelliPrompt has been used
                    if (syntaxEditor.Caret.Offset > 0 &&
                        !syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1).GoToNextMatchingToken(
                            lastTypedToken, (int)Tokens.BRASATECScriptDirectiveEnd) && e.KeyChar != '[')
                    {
                        syntaxEditor.SelectedView.InsertSurroundingText(DocumentModificationType.Custom, " ", " %]");
                        if (syntaxEditor.IntelliPrompt.MemberList.Visible)
                            syntaxEditor.IntelliPrompt.MemberList.Abort();
                    }
                    break;
                case (int) Tokens.CSSStartTagEnd:
                case (int) Tokens.JScriptStartTagEnd:
                    // After the > of a style or script start tag, a closing tag is added unless
                    // the next non-whitespace token already starts a CSS or JScript end tag.
                    if (syntaxEditor.Caret.Offset > 0 && !IsNextProperty(syntaxEditor, (int)Tokens.CSSEndTagStart) && !IsNextProperty(syntaxEditor, (int)Tokens.JScriptEndTagStart))
                     {
                        CompleteElementTag(syntaxEditor, syntaxEditor.Caret.Offset);
                     }
                    break;
                case (int)Tokens.StartTagAttributeStringValueDefault:
                    // Typing = between two quotes, with a quote two characters back and one at the
                    // caret, takes one character back with Backspace and skips the value list.
                    if (lastTypedString.Equals("="))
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
                case (int) Tokens.StartTagName:
                    ShowIntelliPromptMemberList(syntaxEditor);
                    break;
            }
            // A typed [ opens the list whatever the token ID, so the bracket snippets appear.
            if (syntaxEditor.Document.GetTokenText(lastTypedToken) == "[")
            {
                ShowIntelliPromptMemberList(syntaxEditor);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Load re-reads the settings store on each call, and both settings default to false when
        /// absent. DisablePrompt is read only when the combined setting is off.
        /// </summary>
        private void LoadSettings()
        {
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            DisablePromptANDHighlight = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + '.' + NoColorPromptSettingKey, false);
            if (!DisablePromptANDHighlight)
            {
                DisablePrompt =
                    LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(
                        SectionSettingKey + '.' + NoHTMLPromptSettingKey, false);
            }
        }

        /// <summary>
        /// True only when a non-whitespace token exists after the caret and its ID equals
        /// tokenType; running out of tokens gives false.
        /// </summary>
        private bool IsNextProperty(SyntaxEditor syntaxEditor, int tokenType)
        {
            var stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            if (!stream.GoToNextNonWhitespaceToken())
            {
                return false;
            }
            var nextNonWhitespaceToken = stream.Token;
            if (nextNonWhitespaceToken == null || tokenType != nextNonWhitespaceToken.ID)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Searches backwards from the caret for the nearest attribute token and returns its text.
        /// It returns an empty string when there is none.
        /// </summary>
        private string GetPrevProperty(SyntaxEditor syntaxEditor)
        {
            var stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            if (!stream.GoToPreviousTokenWithID((int) Tokens.StartTagAttribute))
            {
                return ("");
            }
            return syntaxEditor.Document.GetTokenText(stream.ReadToken());
        }

        /// <summary>
        /// Moves to the start of the caret's token, reads characters backwards until it reaches a
        /// &lt;, and skips the token there. It then joins the following token texts until one is
        /// exactly a single space or has ID -1. For example, a caret inside &lt;td class="x"&gt;
        /// yields "td".
        /// </summary>
        private string GetTagClosestLeft(SyntaxEditor syntaxEditor)
        {
            var stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            stream.GoToCurrentTokenStart();
            var ch = '\0';
            while (ch != '<')
            {
                ch = stream.ReadCharacterReverse();
            }
            stream.ReadToken();
            var tag = "";
            var nextToken = stream.ReadToken();

            while (!syntaxEditor.Document.GetTokenText(nextToken).Equals(" ") && nextToken.ID != -1)
            {
                tag += syntaxEditor.Document.GetTokenText(nextToken);
                nextToken = stream.ReadToken();
            }
            return tag;
        }

        /// <summary>
        /// Adds a closing tag only when the caret sits exactly one character after a start-tag end
        /// token, and the start tags and end tags for that name do not already balance. Setting
        /// SyntaxEditorForm.ToggleAutocomplete to true turns this off.
        /// </summary>
        private void CompleteElementTag(SyntaxEditor syntaxEditor, int offset)
        {
            LoadSettings();
            var toggleAutocomplete =
                LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>("SyntaxEditorForm.ToggleAutocomplete",
                                                                      false);
            if (toggleAutocomplete)
            {
                return;
            }
            string strOpenTag = null;
            var tokenStream = syntaxEditor.Document.GetTextStream(offset);
            if (!tokenStream.GoToPreviousToken())
            {
                return;
            }
            // offset - tokenStream.Offset != 1 rejects a > that is not the character directly
            // before the caret.
            if ((tokenStream.Token.ID != (int) Tokens.StartTagEnd && tokenStream.Token.ID != (int)Tokens.CSSStartTagEnd && tokenStream.Token.ID != (int)Tokens.JScriptStartTagEnd)
                || offset - tokenStream.Offset != 1)
            {
                return;
            }

            var numTags = 0;
            var foundStartTag = false;
            var foundEndTag = false;

            // Scans back to the document start. The nearest start tag, met first, names the tag to
            // close, and script and style start tokens map to those names. numTags counts the
            // start tags passed that have that same name.
            while (tokenStream.GoToPreviousToken())
            {
                switch (tokenStream.Token.ID)
                {
                    case (int) Tokens.StartTagName:
                    case (int) Tokens.JScriptStartTagStart:
                    case (int) Tokens.CSSStartTagStart:
                        if (strOpenTag == null && tokenStream.Token.ID == (int)Tokens.JScriptStartTagStart)
                        {
                            strOpenTag = "script";
                        }
                        else if (strOpenTag == null && tokenStream.Token.ID == (int)Tokens.CSSStartTagStart)
                        {
                            strOpenTag = "style";
                        }
                        else if (strOpenTag == null)
                        {
                            strOpenTag = tokenStream.TokenText.Trim();
                        }
                        var tagName = tokenStream.Token.ID == (int)Tokens.JScriptStartTagStart ? "script"
                            : tokenStream.Token.ID == (int)Tokens.CSSStartTagStart ? "style"
                            : tokenStream.TokenText.Trim();
                        if (tagName == strOpenTag)
                        {
                            numTags++;
                        }
                        // Set for any start tag seen during the backward scan, whatever its name.
                        foundStartTag = true;
                        break;
                }
            }
            // With no start tag anywhere before the caret there is nothing to close.
            if (strOpenTag == null)
            {
                return;
            }
            // Scans forward from the caret. Each end tag token whose trimmed text matches the name
            // cancels one counted start tag, and the first end tag with a different name ends the
            // scan. For example, typing > in <p>|</p> counts one p backwards and one </p>
            // forwards, giving 0, so nothing is inserted.
            tokenStream.Offset = offset;
            foundEndTag = false;
            while (!tokenStream.IsAtDocumentEnd)
            {
                if (tokenStream.Token.ID == (int) Tokens.EndTagDefault)
                {
                    if (strOpenTag == tokenStream.TokenText.Trim())
                    {
                        numTags--;
                    }
                    else
                    {
                        foundEndTag = true;
                    }
                }
                if (foundEndTag)
                {
                    break;
                }
                tokenStream.GoToNextToken();
            }
            // Rows.Find uses the tagname primary key set in LoadHtmlTags.
            var tagRecord = _tagInfo.Rows.Find(strOpenTag);
            if (foundStartTag && numTags == 0)
            {
                return;
            }
            // A tag missing from the catalogue is closed with a plain </name> built from the
            // scanned name.
            if (tagRecord == null)
            {
                syntaxEditor.SelectedView.InsertSurroundingText(null, ("</" + strOpenTag + ">"));
                return;
            }
            // A known tag inserts its posttext after the caret, such as </td> for td.
            syntaxEditor.SelectedView.InsertSurroundingText(null, tagRecord.Field<String>("posttext"));
        }

        /// <summary>
        /// Defines the five columns in the order that Rows.Add fills them: tagname, pretext,
        /// posttext, attributes, attrDict. tagname is unique and the primary key, which Rows.Find
        /// relies on. Rows are added between BeginLoadData and EndLoadData; a duplicate tag name
        /// would raise an error when constraints come back on at EndLoadData.
        /// </summary>
        private void LoadHtmlTags()
        {
            var colTagName = new DataColumn { ColumnName = "tagname", Unique = true, DataType = typeof(string) };
            _tagInfo = new DataTable();
            _tagInfo.Columns.Add(colTagName);
            _tagInfo.Columns.Add(new DataColumn("pretext", typeof(string)));
            _tagInfo.Columns.Add(new DataColumn("posttext", typeof(string)));
            _tagInfo.Columns.Add(new DataColumn("attributes", typeof(string[])));
            _tagInfo.Columns.Add(new DataColumn("attrDict", typeof(Dictionary<string,string[]>)));
            _tagInfo.PrimaryKey = new[] { colTagName };
            // globalAttrs starts every row's attribute list; cellAttrs is shared by td and th.
            var globalAttrs = new[] { "class", "id", "style", "title" };
            var cellAttrs = new[] { "abbr", "align", "axis", "bgcolor", "char", "charoff", "colspan", "headers", "height", "nowrap", "rowspan", "scope", "valign", "width" };
            _tagInfo.BeginLoadData();
            // Each row holds the tag name, insertion text, closing text, attribute names and a
            // value dictionary. Only attributes listed in the dictionary get a value list.
            _tagInfo.Rows.Add("a", "a", "</a>", globalAttrs.Concat(new[] { "href", "name", "rel", "target" }).ToArray(), 
                new Dictionary<string, string[]> {{"target", new[] {"_blank", "_parent", "_self", "_top"}}});
            _tagInfo.Rows.Add("b", "b", "</b>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("blockquote", "blockquote", "</blockquote>", globalAttrs.Concat(new[] { "cite" }).ToArray(), new Dictionary<string, string[]>());
            // br has a null closing text, while embed, hr, img and input use an empty string.
            _tagInfo.Rows.Add("br", "br", null, globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("button", "button", "</button>", globalAttrs.Concat(new[] { "disabled", "type", "value" }).ToArray(),
                new Dictionary<string, string[]> { { "disabled", new[] { "disabled" } }, { "type", new[] { "button", "reset", "submit" } } });
            _tagInfo.Rows.Add("dd", "dd", "</dd>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("div", "div", "</div>", globalAttrs.Concat(new[] { "align" }).ToArray(),
                new Dictionary<string, string[]> {{"align", new[] {"left", "right", "center", "justify"}}});
            _tagInfo.Rows.Add("dl", "dl", "</dl>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("dt", "dt", "</dt>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("em", "em", "</em>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("embed", "embed", "", globalAttrs.Concat(new[] { "height", "src", "type", "width" }).ToArray(), new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("h1", "h1", "</h1>", globalAttrs.Concat(new[] { "align" }).ToArray(),
                new Dictionary<string, string[]> {{"align", new[] {"left", "right", "center", "justify"}}});
            _tagInfo.Rows.Add("h2", "h2", "</h2>", globalAttrs.Concat(new[] { "align" }).ToArray(),
                new Dictionary<string, string[]> { { "align", new[] { "left", "right", "center", "justify" } } });
            _tagInfo.Rows.Add("h3", "h3", "</h3>", globalAttrs.Concat(new[] { "align" }).ToArray(),
                new Dictionary<string, string[]> { { "align", new[] { "left", "right", "center", "justify" } } });
            _tagInfo.Rows.Add("h4", "h4", "</h4>", globalAttrs.Concat(new[] { "align" }).ToArray(),
                new Dictionary<string, string[]> { { "align", new[] { "left", "right", "center", "justify" } } });
            _tagInfo.Rows.Add("h5", "h5", "</h5>", globalAttrs.Concat(new[] { "align" }).ToArray(),
                new Dictionary<string, string[]> { { "align", new[] { "left", "right", "center", "justify" } } });
            _tagInfo.Rows.Add("h6", "h6", "</h6>", globalAttrs.Concat(new[] { "align" }).ToArray(),
                new Dictionary<string, string[]> { { "align", new[] { "left", "right", "center", "justify" } } });
            _tagInfo.Rows.Add("hr", "hr", "", globalAttrs.Concat(new[] { "align", "noshade", "size", "width" }).ToArray(),
                new Dictionary<string, string[]> { { "align", new[] { "left", "center", "right" } }, { "noshade", new[] { "noshade" } } });
            _tagInfo.Rows.Add("i", "i", "</i>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("iframe", "iframe", "</iframe>", globalAttrs.Concat(new[] { "align", "frameborder", "height", "longdesc", "marginheight", "marginwidth", "scrolling", "src", "width" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "align", new[] { "left", "center", "right", "top", "middle", "bottom" } },
                        { "frameborder", new[] { "0", "1" } },
                        { "scrolling", new[] { "yes", "no", "auto" } }
                    });
            _tagInfo.Rows.Add("img", "img", "", globalAttrs.Concat(new[] { "alt", "src", "align", "border", "height", "hspace", "ismap", "longdesc", "usemap", "vspace", "width" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "align", new[] { "left", "right", "top", "middle", "bottom" } },
                        { "ismap", new[] { "ismap" } }
                    });
            _tagInfo.Rows.Add("input", "input", "", globalAttrs.Concat(new[] { "accept", "align", "alt", "checked", "disabled", "maxlength", "readonly", "size", "src", "type", "value" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "accept", new[] { "audio/*", "video/*", "image/*" } },
                        { "align", new[] { "left", "right", "top", "middle", "bottom" } },
                        { "checked", new[] { "checked" } },
                        { "disabled", new[] { "disabled" } },
                        { "readonly", new[] { "readonly" } },
                        { "type", new[] { "button", "checkbox", "file", "hidden", "image", "password", "radio", "reset", "submit", "text" } }
                    });
            _tagInfo.Rows.Add("label", "label", "</label>", globalAttrs.Concat(new[] { "for" }).ToArray(), new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("li", "li", "</li>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("object", "object", "</object>", globalAttrs.Concat(new[] { "align", "archive", "border", "classid", "codebase", "codetype", "data", "declare", "height", "hspace", "standby", "usemap", "vspace", "width" }).ToArray(),
                new Dictionary<string, string[]> { { "align", new[] { "left", "right", "top", "middle", "bottom" } } });
            _tagInfo.Rows.Add("ol", "ol", "</ol>", globalAttrs.Concat(new[] { "compact", "start" }).ToArray(), new Dictionary<string, string[]> { { "compact", new[] { "compact" } } });
            _tagInfo.Rows.Add("option", "option", "</option>", globalAttrs.Concat(new[] { "disabled", "label", "selected", "value" }).ToArray(),
                new Dictionary<string, string[]> { { "disabled", new[] { "disabled" } }, { "selected", new[] { "selected" } } });
            _tagInfo.Rows.Add("p", "p", "</p>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("pre", "pre", "</pre>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("script", "script", "</script>", globalAttrs.Concat(new[] { "type", "charset", "defer", "src" }).ToArray(), 
                new Dictionary<string, string[]> { { "type", new[] { "text/javascript" } } });
            _tagInfo.Rows.Add("select", "select", "</select>", globalAttrs.Concat(new[] { "disabled", "multiple", "size" }).ToArray(), 
                new Dictionary<string, string[]> { { "disabled", new[] { "disabled" } }, { "multiple", new[] { "multiple" } } });
            _tagInfo.Rows.Add("span", "span", "</span>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("strong", "strong", "</strong>", globalAttrs, new Dictionary<string, string[]>());
            _tagInfo.Rows.Add("style", "style", "</style>", globalAttrs.Concat(new[] { "type", "media" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "type", new[] { "text/css" } },
                        { "media", new[] { "screen", "tty", "tv", "projection", "handheld", "print", "braille", "aural", "all" } }
                    });
            _tagInfo.Rows.Add("table", "table", "</table>", globalAttrs.Concat(new[] { "align", "bgcolor", "border", "cellpadding", "cellspacing", "frame", "rules", "summary", "width" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "align", new[] { "left", "right", "center" } },
                        { "frame", new[] { "void", "above", "below", "hsides", "lhs", "rhs", "vsides", "box", "border" } },
                        { "rules", new[] { "none", "groups", "rows", "cols", "all" } }
                    });
            _tagInfo.Rows.Add("tbody", "tbody", "</tbody>", globalAttrs.Concat(new[] { "align", "char", "charoff", "valign" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "align", new[] { "left", "right", "center", "justify", "char" } },
                        { "valign", new[] { "top", "middle", "bottom", "baseline" } }
                    });
            
            _tagInfo.Rows.Add("td", "td", "</td>", globalAttrs.Concat(cellAttrs).ToArray(),
                new Dictionary<string, string[]> 
                { 
                    { "align", new[] { "left", "right", "center", "justify", "char" } }, 
                    { "nowrap", new[] { "nowrap" } },
                    { "scope", new[] { "col", "colgroup", "row", "rowgroup" } },
                    { "valign", new[] { "top", "middle", "bottom", "baseline" } },
                });
            _tagInfo.Rows.Add("th", "th", "</th>", globalAttrs.Concat(cellAttrs).ToArray(),
                new Dictionary<string, string[]> 
                { 
                    { "align", new[] { "left", "right", "center", "justify", "char" } }, 
                    { "nowrap", new[] { "nowrap" } },
                    { "scope", new[] { "col", "colgroup", "row", "rowgroup" } },
                    { "valign", new[] { "top", "middle", "bottom", "baseline" } },
                });
            _tagInfo.Rows.Add("textarea", "textarea", "</textarea>", globalAttrs.Concat(new[] { "cols", "rows", "disabled", "readonly" }).ToArray(), 
                new Dictionary<string, string[]> 
                {
                    { "disabled", new[] { "disabled" } },
                    { "readonly", new[] { "readonly" } }
                });
            _tagInfo.Rows.Add("tr", "tr", "</tr>", globalAttrs.Concat(new[] { "align", "bgcolor", "char", "charoff", "valign" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "align", new[] { "left", "right", "center", "justify", "char" } },
                        { "valign", new[] { "top", "middle", "bottom", "baseline" } }
                    });
            _tagInfo.Rows.Add("ul", "ul", "</ul>", globalAttrs.Concat(new[] { "compact", "type" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "compact", new[] { "compact" } },
                        { "type", new[] { "disc", "square", "circle" } }
                    });
            _tagInfo.Rows.Add("video", "video", "</video>", globalAttrs.Concat(new[] { "autoplay", "controls", "height", "loop", "muted", "poster", "preload", "src", "width" }).ToArray(),
                new Dictionary<string, string[]>
                    {
                        { "autoplay", new[] { "autoplay" } },
                        { "controls", new[] { "controls" } },
                        { "loop", new[] { "loop" } },
                        { "muted", new[] { "muted" } },
                        { "preload", new[] { "auto", "metadata", "none" } }
                    });
            _tagInfo.EndLoadData();
            // AcceptChanges marks every loaded row as unchanged.
            _tagInfo.AcceptChanges();
        }

        #region Nested type: Tokens

        /// <summary>
        /// Token IDs compared against Token.ID throughout this class. Each member has an explicit
        /// number, so reordering members does not change any ID.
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
            StartTagAttributeStringValueDefault2 = 39,
        }

        #endregion

        #endregion
    }
}
