/*
 * Adds JavaScript editing help to a SyntaxEditor dynamic language: auto-closing of braces and
 * parentheses, indentation when Enter is pressed between braces, a completion list for browser
 * objects, collapsible code blocks and comments. Each typed key enters OnSyntaxEditorKeyTyped,
 * which rereads the application settings to decide whether highlighting and prompting are on, then
 * runs the brace handling and rebuilds the completion list. The completion list is filled from
 * string arrays that both constructors load before any key can arrive. Outlining is driven
 * separately by the editor through GetTokenOutliningAction and SetOutliningNodeCollapsedText,
 * which depend only on token keys.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using ActiproSoftware.SyntaxEditor;
    using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

    /// <summary>
    /// Provides a custom JScript/JavaScript language implementation.
    /// </summary>
    public class JScriptDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        /// <summary>
        /// Member name tables, one pair per browser object: the Info arrays hold properties,
        /// offered as bare names, and the FunctionsInfo arrays hold methods, offered with
        /// parentheses around the caret. They stay null until LoadJScriptFunctionInfo runs.
        /// </summary>
        private string[] m_documentInfo;
        private string[] m_documentFunctionsInfo;
        private string[] m_windowInfo;
        private string[] m_windowFunctionsInfo;
        private string[] m_basicInfo;
        private string[] m_basicFunctionsInfo;
        private string[] m_locationInfo;
        private string[] m_locationFunctionsInfo;
        private string[] m_navigatorInfo;
        private string[] m_navigatorFunctionsInfo;
        private string[] m_screenInfo;
        private string[] m_historyInfo;
        private string[] m_historyFunctionsInfo;

        /// <summary>
        /// Used as the Section for SectionSettings for disabling code prompting and Language featues
        /// </summary>
        const string m_strSection = "TextEditorOptions";
        /// <summary>
        /// Setting names are joined to the section with a dot, giving keys such as
        /// TextEditorOptions.DisableColorPrompt.
        /// </summary>
        const string m_strNoColorPrompt = "DisableColorPrompt";
        const string m_strNoJSPrompt = "DisableJSPrompt";
        /// <summary>
        /// Keys that leave the text as it was or only move the caret, so brace handling and
        /// completion are skipped for them. The key handler also tests each key with its modifiers
        /// masked off, so Shift+Left or Ctrl+Home match Left and Home here.
        /// </summary>
        private readonly HashSet<System.Windows.Forms.Keys> m_oIgnoreKeys = new HashSet<System.Windows.Forms.Keys>(){
            System.Windows.Forms.Keys.Shift,
            System.Windows.Forms.Keys.ShiftKey, 
            System.Windows.Forms.Keys.Control, 
            System.Windows.Forms.Keys.ControlKey, 
            System.Windows.Forms.Keys.Capital, 
            System.Windows.Forms.Keys.Alt, 
            System.Windows.Forms.Keys.Delete,
            System.Windows.Forms.Keys.Home,
            System.Windows.Forms.Keys.End,
            System.Windows.Forms.Keys.Escape,
            System.Windows.Forms.Keys.Insert,
            System.Windows.Forms.Keys.Left,
            System.Windows.Forms.Keys.Right,
            System.Windows.Forms.Keys.Up,
            System.Windows.Forms.Keys.Down,
            System.Windows.Forms.Keys.Next,
            System.Windows.Forms.Keys.Prior,
            System.Windows.Forms.Keys.Back,
            System.Windows.Forms.Keys.Tab,
        };
        /// <summary>
        /// Initializes a new instance of the <see cref="JScriptDynamicSyntaxLanguage"/> class.
        /// </summary>
        public JScriptDynamicSyntaxLanguage()
            : base()
        {
            // The tables must be filled here, because ShowIntelliPromptMemberList calls Select on
            // them and would throw on a null array.
            LoadJScriptFunctionInfo();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JScriptDynamicSyntaxLanguage"/> class.
        /// </summary>
        public JScriptDynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure)
        {
            LoadJScriptFunctionInfo();
        }
        /// <summary>
        /// Loads the sectionSettings
        /// </summary>
        private void LoadSettings()
        {
            // Settings are reloaded on every call, and the handler calls this for each keystroke,
            // so a changed option takes effect at the next key without recreating the language.
            BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            this.DisablePromptANDHighlight = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(m_strSection + "." + m_strNoColorPrompt, false);
            // When highlighting and prompting are both off, DisablePrompt is not read and keeps
            // its last value; the key handler returns before using it in that case.
            if (!this.DisablePromptANDHighlight)
            {
                this.DisablePrompt = BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(m_strSection + "." + m_strNoJSPrompt, false);
            }
        }
        public bool DisablePromptANDHighlight { get; set; }
        public bool DisablePrompt { get; set; }
        private void LoadJScriptFunctionInfo()
        {
            // JScript info
            m_documentInfo = new string[] { "anchors", "applets", "body", "cookie", "domain", "forms", "images", "lastModified", "links", "readyState", "referrer", "title", "URL" };
            m_documentFunctionsInfo = new string[] { "open", "close", "getElementsByName", "write", "writeln" };
            m_windowInfo = new string[] { "closed", "document", "frames", "history", "innerHeight", "innerWidth", "length", "location", "name", "navigator", "opener", "outerHeight", "outerWidth", "parent", "screen", "self", "top" };
            m_windowFunctionsInfo = new string[] { "close", "open", "print", "clearInterval", "focus", "moveBy", "moveTo", "resizeTo", "scrollBy", "scrollTo" };
            m_locationInfo = new string[] { "hash", "host", "hostname", "href", "pathname", "port", "protocol", "search" };
            m_locationFunctionsInfo = new string[] { "assign", "reload", "replace" };
            m_navigatorInfo = new string[] { "appCodeName", "appName", "appVersion", "cookieEnabled", "platform", "userAgent" };
            m_navigatorFunctionsInfo = new string[] { "javaEnabled" };
            m_screenInfo = new string[] { "availHeight", "availWidth", "colorDepth", "height", "width" };
            m_historyInfo = new string[] { "length" };
            m_historyFunctionsInfo = new string[] { "back", "forward", "go" };

            // same as windowInfo
            m_basicInfo = new string[] { "document", "window", "location", "navigator", "screen", "history" };
            m_basicFunctionsInfo = new string[] { "alert", "clearInterval", "clearTimeout", "confirm", "prompt", "scroll", "setInterval", "setTimeout" };
        }
        /// <summary>
        /// JScript tokens.
        /// </summary>
        public enum Tokens
        {
            /// <summary>
            /// Token IDs are compared numerically against IToken.ID throughout, so this numbering,
            /// starting at 201 and rising by one per entry (LineTerminator is 202, OpenCurlyBrace
            /// 205), has to match the IDs the lexer gives its tokens.
            /// </summary>
            Whitespace = 201,
            LineTerminator,
            OpenParenthesis,
            CloseParenthesis,
            OpenCurlyBrace,
            CloseCurlyBrace,
            OpenSquareBrace,
            CloseSquareBrace,
            Punctuation,
            NativeType,
            Null,
            ReservedWord,
            Boolean,
            Identifier,
            Operator,
            RealNumber,
            IntegerNumber,
            HexIntegerNumber,
            SingleQuoteStringStart,
            SingleQuoteStringEnd,
            SingleQuoteStringEscapedCharacter,
            SingleQuoteStringDefault,
            DoubleQuoteStringStart,
            DoubleQuoteStringEnd,
            DoubleQuoteStringEscapedCharacter,
            DoubleQuoteStringDefault,
            RegExpLiteralStart,
            RegExpLiteralEnd,
            RegExpLiteralEscapedCharacter,
            RegExpLiteralDefault,
            CommentStart,
            CommentEnd,
            CommentDefault,
            MultiLineCommentStart,
            MultiLineCommentEnd,
            MultiLineCommentDefault
        }
        /// <summary>
        /// Overridden. Called when a key is typed in the control.
        /// </summary>
        /// <param name="syntaxEditor">A reference to the <see cref="SyntaxEditor"/> instance the event is related to.</param>
        /// <param name="e">A <see cref="KeyTypedEventArgs"/> that contains the event data.</param>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            // Order matters: the settings are read first, then highlighting is switched, then
            // prompting is checked, and only then does the typing assistance run.
            LoadSettings();
            if (this.DisablePromptANDHighlight)
            {
                // Turning lexical parsing off removes syntax colouring. It is only switched back
                // on by a later keystroke once the setting is cleared.
                syntaxEditor.Document.LexicalParsingEnabled = false;
                return;
            }
            if (!syntaxEditor.Document.LexicalParsingEnabled)
                syntaxEditor.Document.LexicalParsingEnabled = true;
            if (this.DisablePrompt)
            {
                return;
            }
            // The base handling runs before the ignore-key check, so ignored keys still reach it.
            // Ctrl+Z and Ctrl+Y (undo and redo) are matched through the enum's flag text so that
            // undone text is not re-bracketed.
            base.OnSyntaxEditorKeyTyped(syntaxEditor, e);
            // Do not search when delete is pressed
            if (m_oIgnoreKeys.Contains(e.KeyData) || m_oIgnoreKeys.Contains(e.KeyData & System.Windows.Forms.Keys.KeyCode) || e.KeyData.ToString().Equals("ShiftKey, Shift") || e.KeyData.ToString().Equals("Z, Control") || e.KeyData.ToString().Equals("Y, Control"))
            {
                return;
            }


            // Scans backwards from the caret over whitespace and line breaks. It stops at an
            // opening brace or at the first other token, and wordCount ends up as the number of
            // line breaks crossed.
            TextStream textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            int wordCount = 0;

            IToken token = textStream.ReadTokenReverse();
            while (token != null && token.ID != (int)Tokens.OpenCurlyBrace)
            {
                if (token.ID == (int)Tokens.LineTerminator)
                    wordCount++;
                if (token.ID != (int)Tokens.Whitespace && token.ID != (int)Tokens.LineTerminator)
                    break;
                token = textStream.ReadTokenReverse();
            }

            // Get Next Token
            IToken nextToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset);
            // The token just before the caret is found by stepping back one offset at a time past
            // whitespace tokens. k starts at 2 because offset caret-1 was already checked, and the
            // loop stops before the offset would go below zero.
            IToken prevToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
            int k = 2;
            while (prevToken.ID == (int)Tokens.Whitespace)
            {
                if (syntaxEditor.Caret.Offset - k < 0)
                {
                    break;
                }
                prevToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - k++);
            }


            // This matches Enter pressed between an auto-closed pair. For text like {|} with the
            // caret after the new line, the scan crosses one line break and stops on {, the
            // previous token is the newline, and the token at the caret is }.
            if (wordCount == 1 && token != null && nextToken != null && syntaxEditor.Document.GetTokenText(prevToken).Equals("\n") && syntaxEditor.Document.GetTokenText(token).Equals("{") && syntaxEditor.Document.GetTokenText(nextToken).Equals("}"))
            {
                string nodeText1 = syntaxEditor.Document.GetTokenText(token);
                // The token before the brace is read as the current indentation. If it ends in a
                // tab, the closing brace is pushed to a new line with as many tabs as that token
                // has characters. Otherwise it gets a new line with no indent, while a tab is put
                // before the caret.
                IToken token1 = textStream.ReadTokenReverse();
                string nodeText3 = syntaxEditor.Document.GetTokenText(token1);
                if ((new string[] { "{" }).Contains(nodeText1))
                {
                    if (nodeText3.EndsWith("\t"))
                    {
                        syntaxEditor.SelectedView.InsertSurroundingText("\t", "\n" + new string('\t', nodeText3.Length));
                    }
                    else
                    {
                        syntaxEditor.SelectedView.InsertSurroundingText("\t", "\n");
                    }
                }
            }

            // Character-specific pairing is applied after the Enter handling, and the completion
            // list is refreshed for every key that got this far.
            switch (e.KeyChar)
            {
                case '"':
                    AddReplaceQuotes(syntaxEditor);
                    break;
                case '(':
                case ')':
                    AddReplaceParen(syntaxEditor, e.KeyChar);
                    break;
                case '{':
                case '}':
                    AddReplaceCurlyBraces(syntaxEditor, e.KeyChar);
                    break;
            }

            ShowIntelliPromptMemberList(syntaxEditor);
        }
        /// <summary>
        /// Auto-closing for braces. Typing } when the caret already sits before a } removes both
        /// characters and inserts one before the caret, so the user types over the closing brace
        /// instead of doubling it. Typing { inserts a } after the caret unless one is found at
        /// caret+1.
        /// </summary>
        private void AddReplaceCurlyBraces(SyntaxEditor syntaxEditor, char c)
        {
            if (c == '}' && syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)).Equals("}"))
            {
                syntaxEditor.SelectedView.Backspace();
                syntaxEditor.SelectedView.Delete();
                syntaxEditor.SelectedView.InsertSurroundingText("}", "");
            }
            else if (c == '{' && !syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)).Equals("}"))
            {
                syntaxEditor.SelectedView.InsertSurroundingText("", "}");
            }

        }
        /// <summary>
        /// Same pairing rule as for braces, applied to parentheses: typing ) over an existing )
        /// overtypes it, and ( gets a ) after the caret unless one is found at caret+1.
        /// </summary>
        private void AddReplaceParen(SyntaxEditor syntaxEditor, char c)
        {
            if (c == ')' && syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)).Equals(")"))
            {
                syntaxEditor.SelectedView.Backspace();
                syntaxEditor.SelectedView.Delete();
                syntaxEditor.SelectedView.InsertSurroundingText(")", "");
            }
            else if (c == '(' && !syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)).Equals(")"))
            {
                syntaxEditor.SelectedView.InsertSurroundingText("", ")");
            }

        }

        private void AddReplaceQuotes(SyntaxEditor syntaxEditor)
        {
        }
        /// <summary>
        /// Shows the <see cref="IntelliPromptMemberList"/> if necessary.
        /// </summary>
        /// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> requesting the member list.</param>
        /// <returns><c>true</c> if code completion will be shown; otherwise <c>false</c>.</returns>
        public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            // The list is built from the token ending just before the caret. A parent object name
            // is worked out from the tokens before it, and the matching member tables are added.
            // Template entries are appended last, and the editor's list is shown only if anything
            // was collected. The method returns true on every path.
            List<IntelliPromptMemberListItem> memberList = new List<IntelliPromptMemberListItem>(2000);
            IntelliPromptMemberList intelliPromptMemberList = syntaxEditor.IntelliPrompt.MemberList;
            int imageIndex = 15;

            int focusOffset = syntaxEditor.Caret.Offset - 1;
            IToken nodeToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(focusOffset);
            string nodeTokenText = syntaxEditor.Document.GetTokenText(nodeToken);

            // No completion is offered while typing a reserved word or an operator, after
            // whitespace, or inside string content.
            if (nodeToken.ID == (int)Tokens.ReservedWord || nodeToken.ID == (int)Tokens.Operator || nodeToken.ID == (int)Tokens.Whitespace || nodeToken.ID == (int)Tokens.DoubleQuoteStringDefault || nodeToken.ID == (int)Tokens.SingleQuoteStringDefault)
                return true;

            string parentNodeText = "";
            // For an identifier the stream steps back one token. If that token is not punctuation
            // it steps two further back and takes that text as the parent. Otherwise it steps one
            // more back and keeps the text only if it is an identifier. For punctuation it steps
            // back twice and keeps an identifier.
            if (nodeToken.ID == (int)Tokens.Punctuation || nodeToken.ID == (int)Tokens.Identifier)
            {
                TextStream textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
                if (nodeToken.ID == (int)Tokens.Identifier)
                {
                    textStream.GoToPreviousToken();
                    if (textStream.Token.ID != (int)Tokens.Punctuation)
                    {
                        textStream.GoToPreviousToken();
                        textStream.GoToPreviousToken();
                        parentNodeText = textStream.TokenText;
                    }
                    else
                    {
                        textStream.GoToPreviousToken();
                        if (textStream.Token.ID == (int)Tokens.Identifier)
                        {
                            parentNodeText = textStream.TokenText;
                        }
                    }
                }
                else if (nodeToken.ID == (int)Tokens.Punctuation)
                {
                    textStream.GoToPreviousToken();
                    textStream.GoToPreviousToken();
                    if (textStream.Token.ID == (int)Tokens.Identifier)
                    {
                        parentNodeText = textStream.TokenText;
                    }
                }
            }
            string preText = "";
            // The list replaces the whole token at the caret, so when that token is the dot just
            // typed, each inserted name is prefixed with "." to put the dot back.
            if (nodeToken.ID == (int)Tokens.Punctuation)
            {
                preText = ".";
            }
            if ("document".Equals(parentNodeText))
            {
                imageIndex = 19;
                // imageIndex is captured by the lambdas, but AddRange enumerates the Select at
                // once, so properties get icon 19 and methods icon 15 before the variable is
                // changed again. Method entries insert name( before the caret and ) after it,
                // leaving the caret inside the parentheses.
                memberList.AddRange(m_documentInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str, null)));
                imageIndex = 15;
                memberList.AddRange(m_documentFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if ("window".Equals(parentNodeText))
            {
                imageIndex = 19;
                memberList.AddRange(m_windowInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str, null)));
                imageIndex = 15;
                memberList.AddRange(m_windowFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if ("location".Equals(parentNodeText))
            {
                imageIndex = 19;
                memberList.AddRange(m_locationInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str, null)));
                imageIndex = 15;
                memberList.AddRange(m_locationFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if ("navigator".Equals(parentNodeText))
            {
                imageIndex = 19;
                memberList.AddRange(m_navigatorInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str, null)));
                imageIndex = 15;
                memberList.AddRange(m_navigatorFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if ("screen".Equals(parentNodeText))
            {
                // screen has properties only, so no method entries are added for it.
                imageIndex = 19;
                memberList.AddRange(m_screenInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str, null)));
            }
            else if ("history".Equals(parentNodeText))
            {
                imageIndex = 19;
                memberList.AddRange(m_historyInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str, null)));
                imageIndex = 15;
                memberList.AddRange(m_historyFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if (nodeToken.ID == (int)Tokens.Identifier)
            {
                TextStream textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
                IToken curToken = textStream.ReadTokenReverse();

                // Check the first token before the identifier
                while (curToken != null && curToken.ID != (int)Tokens.Whitespace && curToken.ID != (int)Tokens.Punctuation && curToken.ID != (int)Tokens.OpenParenthesis && curToken.ID != (int)Tokens.DoubleQuoteStringStart && curToken.ID != (int)Tokens.SingleQuoteStringDefault)
                {
                    curToken = textStream.ReadTokenReverse();
                }

                if (curToken != null && curToken.ID == (int)Tokens.Whitespace && !"();\"\'".Contains(parentNodeText))
                {
                    imageIndex = 19;
                    memberList.AddRange(m_basicInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str, null)));
                    imageIndex = 15;
                    memberList.AddRange(m_basicFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
                }
            }

            // Template entries use icon 52 and are added on top of any member entries above.
            imageIndex = 52;
            // Any of the characters [, % or ] in the current token offers the bracketed template,
            // which inserts the opening marker before the caret and the closing marker after it.
            if (nodeTokenText.IndexOfAny("[%]".ToCharArray()) != -1)
            {
                memberList.Add(new IntelliPromptMemberListItem("[% %]", imageIndex, null, "[% ", " %]"));
            }
            // The begin/end block is offered when the typed token occurs, ignoring case, inside
            // either marker phrase. Typing begin, for example, is found in the first phrase and
            // offers the full two-line block with the caret between its lines.
            if ("[% Begin Unverified Perl".IndexOf(nodeTokenText, StringComparison.OrdinalIgnoreCase) != -1 || "End Unverified %]".IndexOf(nodeTokenText, StringComparison.OrdinalIgnoreCase) != -1)
            {
                memberList.Add(new IntelliPromptMemberListItem("[% Begin Unverified Perl   End Unverified %]", imageIndex, null, "[% Begin Unverified Perl\r\n", "\r\nEnd Unverified %]"));
            }
            // Update the member list and show it
            intelliPromptMemberList.Abort();
            intelliPromptMemberList.Clear();
            intelliPromptMemberList.ImageList = SyntaxEditor.ReflectionImageList;
            intelliPromptMemberList.ResetAllowedCharacters();
            // These characters are added to the set the list accepts while it is open, including
            // the bracket and percent signs the template entries begin and end with.
            intelliPromptMemberList.AllowedCharacters.Add(',');
            intelliPromptMemberList.AllowedCharacters.Add('(');
            intelliPromptMemberList.AllowedCharacters.Add(')');
            intelliPromptMemberList.AllowedCharacters.Add(' ');
            intelliPromptMemberList.AllowedCharacters.Add('%');
            intelliPromptMemberList.AllowedCharacters.Add('[');
            intelliPromptMemberList.AllowedCharacters.Add(']');
            intelliPromptMemberList.RequiresExactMatch = false;
            intelliPromptMemberList.AddRange(memberList.ToArray());
            // The list covers the token before the caret, from its start for its full length, so
            // choosing an entry replaces what has been typed of that token.
            if (intelliPromptMemberList.Count > 0)
                intelliPromptMemberList.Show(nodeToken.StartOffset, nodeToken.Length);
            return true;
        }

        /// <summary>
        /// The next token's key decides the outlining action. Braces open and close CodeBlock
        /// nodes, and multi-line comment delimiters open and close MultiLineComment nodes. Any
        /// other token leaves both ref arguments as the caller passed them.
        /// </summary>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
            string s = tokenStream.Peek().Key;

            if (s == "OpenCurlyBraceToken")
            {
                outliningKey = "CodeBlock";
                tokenAction = OutliningNodeAction.Start;
                return;
            }
            else if (s == "CloseCurlyBraceToken")
            {
                outliningKey = "CodeBlock";
                tokenAction = OutliningNodeAction.End;
                return;
            }
            else if (s == "MultiLineCommentStartToken")
            {
                outliningKey = "MultiLineComment";
                tokenAction = OutliningNodeAction.Start;
                return;
            }
            else if (s == "MultiLineCommentEndToken")
            {
                outliningKey = "MultiLineComment";
                tokenAction = OutliningNodeAction.End;
                return;
            }
        }
        /// <summary>
        /// This Reset method and ShouldSerializeLineCommentDelimiter follow the component-model
        /// Reset/ShouldSerialize pattern. They make // the default, so the delimiter is serialized
        /// only when it has been changed.
        /// </summary>
        public override void ResetLineCommentDelimiter()
        {
            this.LineCommentDelimiter = "//";
        }
        public override bool ShouldSerializeLineCommentDelimiter()
        {
            return (this.LineCommentDelimiter != "//");
        }
        /// <summary>
        /// Only nodes whose first token is a multi-line comment start get custom collapsed text.
        /// Code-block nodes keep whatever text the base language gives them.
        /// </summary>
        public override void SetOutliningNodeCollapsedText(OutliningNode node)
        {
            // Retrieves the associated token collection containing this collapsing node
            TokenCollection tokens = node.Document.Tokens;

            // Gets the token index for the node's start offset
            int tokenIndex = tokens.IndexOf(node.StartOffset);

            // Check the current token
            if (tokens[tokenIndex].Key == "MultiLineCommentStartToken")
            {
                // Collapsed multiline comment regions display "/**/"
                node.CollapsedText = "/**/";
            }
        }
    }
}
