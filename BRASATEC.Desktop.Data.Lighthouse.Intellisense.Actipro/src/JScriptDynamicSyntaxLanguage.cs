/*
 * Adds a JScript language to the SyntaxEditor control with brace and comment outlining,
 * auto-closing of parentheses and curly braces, and a member list of browser object names. Every
 * typed key goes through OnSyntaxEditorKeyTyped, which reloads the settings, may switch lexing off
 * or skip all further handling, expands an Enter pressed between "{" and "}", closes brackets, and
 * then calls ShowIntelliPromptMemberList. That method reads the tokens before the caret to find an
 * object name before a dot and fills the list from the word arrays. Both constructors fill those
 * arrays through LoadJScriptFunctionInfo before any list can be built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ExcludeFromCodeCoverage]
    public class JScriptDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        /// <summary>
        /// The settings are read under the joined key Section + "." + key, for example
        /// "TextEditorOptions.DisableJSPrompt".
        /// </summary>
        private const string SectionSettingKey = "TextEditorOptions";
        private const string NoColorPromptSettingKey = "DisableColorPrompt";
        private const string NoJSPromptSettingKey = "DisableJSPrompt";

        /// <summary>
        /// The arrays come in pairs per object: property names, shown with image 19 and inserted as
        /// plain text, and function names, shown with image 15 and inserted with "(" before and ")"
        /// after the caret. Screen has only a property array.
        /// </summary>
        private string[] _documentInfo;
        private string[] _documentFunctionsInfo;
        private string[] _windowInfo;
        private string[] _windowFunctionsInfo;
        private string[] _basicInfo;
        private string[] _basicFunctionsInfo;
        private string[] _locationInfo;
        private string[] _locationFunctionsInfo;
        private string[] _navigatorInfo;
        private string[] _navigatorFunctionsInfo;
        private string[] _screenInfo;
        private string[] _historyInfo;
        private string[] _historyFunctionsInfo;

        #region Token Enum
        /// <summary>
        /// Identifies recognized JScound tokens.
        /// </summary>
        public enum Tokens : int
        {
            /// <summary>
            /// ShowIntelliPromptMemberList and OnSyntaxEditorKeyTyped compare these values with
            /// Token.ID, so the IDs the lexer assigns have to agree with them.
            /// </summary>
            Whitespace = 201,
            LineTerminator = 202,
            OpenParenthesis = 203,
            CloseParenthesis = 204,
            OpenCurlyBrace = 205,
            CloseCurlyBrace = 206,
            OpenSquareBrace = 207,
            CloseSquareBrace = 208,
            Punctuation = 209,
            NativeType = 210,
            Null = 211,
            ReservedWord = 212,
            Boolean = 213,
            Identifier = 214,
            Operator = 215,
            RealNumber = 216,
            IntegerNumber = 217,
            HexIntegerNumber = 218,
            SingleQuoteStringStart = 219,
            SingleQuoteStringEnd = 220,
            SingleQuoteStringEscapedCharacter = 221,
            SingleQuoteStringDefault = 222,
            DoubleQuoteStringStart = 223,
            DoubleQuoteStringEnd = 224,
            DoubleQuoteStringEscapedCharacter = 225,
            DoubleQuoteStringDefault = 226,
            RegExpLiteralStart = 227,
            RegExpLiteralEnd = 228,
            RegExpLiteralEscapedCharacter = 229,
            RegExpLiteralDefault = 230,
            CommentStart = 231,
            CommentEnd = 232,
            CommentDefault = 233,
            MultiLineCommentStart = 234,
            MultiLineCommentEnd = 235,
            MultiLineCommentDefault = 236,

        };
        #endregion

        /// <summary>
        /// Keys after which key handling stops before bracket completion and prompting. Lookup uses
        /// the full KeyData and also KeyData masked with Keys.KeyCode, so Shift+Left matches
        /// through Left.
        /// </summary>
        private readonly HashSet<Keys> _ignoreKeys = new HashSet<Keys>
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
            Keys.Back,
            Keys.Tab
        };

        #region CONSTRUCTOR
        /// <summary>
        /// Initializes a new instance of the JScriptSyntaxLanguage class.
        /// </summary>
        public JScriptDynamicSyntaxLanguage() : base()
        {
            // ShowIntelliPromptMemberList calls Select on every array, so each has to be filled
            // here before a list is requested.
            LoadJScriptFunctionInfo();
        }

        /// <summary>
        /// Initializes a new instance of the JScriptSyntaxLanguage class.
        /// </summary>
        public JScriptDynamicSyntaxLanguage(string key, bool secure) : base(key, secure)      
        {          
            LoadJScriptFunctionInfo();          
        }
        #endregion -- Constructor

        /// <summary>
        /// LoadSettings overwrites this on every typed key, so a value set from outside holds only
        /// until the next key.
        /// </summary>
        public bool DisablePromptANDHighlight { get; set; }

        /// <summary>
        /// LoadSettings reloads this only while DisablePromptANDHighlight is false; otherwise it
        /// keeps its last value.
        /// </summary>
        public bool DisablePrompt { get; set; }

        /// <summary>
        /// get the intellisense word list and add it to the intelliprompt
        /// </summary>
        /// <param name="syntaxEditor"></param>
        public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            // The capacity of 2000 only preallocates space; it does not limit the item count.
            var items = new List<IntelliPromptMemberListItem>(2000);
            var impl = syntaxEditor.IntelliPrompt.MemberList;
            // Indexes into SyntaxEditor.ReflectionImageList: 15 for functions, 19 for properties,
            // 52 for the "[%" snippets.
            var imageIndex = 15;

            //get the token before to decide if the user has type a '.'
            var offset = syntaxEditor.Caret.Offset - 1;

            var token = syntaxEditor.Document.Tokens.GetTokenAtOffset(offset);

            //get the tokenText
            var tokenTxt = syntaxEditor.Document.GetTokenText(token);

            //disable auto prompt
            if (token.ID == (int)(Tokens.ReservedWord) ||
                token.ID == (int)(Tokens.Operator) ||
                token.ID == (int)(Tokens.Whitespace) ||
                token.ID == (int)(Tokens.DoubleQuoteStringDefault) ||
                token.ID == (int)(Tokens.SingleQuoteStringDefault))
            {
                return true;
            }

            //name of the previous token, to decide which entries to show
            var lastTokenNameBeforPoint = "";
            // Finds the identifier in front of the dot. After an identifier the stream steps back
            // one token. If that token is punctuation, it steps back once more and keeps the text
            // if it is an identifier. Otherwise it steps back two more tokens and keeps whatever
            // text is there. Right after a typed ".", it steps back two tokens and keeps an
            // identifier.
            if ((token.ID == (int)(Tokens.Punctuation)) ||
                (token.ID == (int)(Tokens.Identifier)))
            {
                var ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);

                if (token.ID == (int)(Tokens.Identifier))
                {
                    ts.GoToPreviousToken();
                    if (ts.Token.ID != (int)(Tokens.Punctuation))
                    {
                        ts.GoToPreviousToken();
                        ts.GoToPreviousToken();
                        lastTokenNameBeforPoint = ts.TokenText;
                    }
                    else
                    {
                        ts.GoToPreviousToken();
                        if (ts.Token.ID == (int) (Tokens.Identifier))
                        {
                            lastTokenNameBeforPoint = ts.TokenText;
                        }
                    }
                }
                else if ((token.ID == (int)(Tokens.Punctuation)))
                {
                    ts.GoToPreviousToken();
                    ts.GoToPreviousToken();
                    if (ts.Token.ID == (int)(Tokens.Identifier))
                    {
                        lastTokenNameBeforPoint = ts.TokenText;
                    }
                }

            }

            // The list is shown over the span of the token just typed, so a typed "." would be
            // replaced by the chosen item. Prefixing it keeps the dot, for example ".title".
            var preText = "";
            if (token.ID == (int)(Tokens.Punctuation))
            {
                preText = ".";
            }
            // The match is exact and case-sensitive through string.Equals. For "document" the list
            // gets 13 properties and 5 functions.
            if ("document".Equals(lastTokenNameBeforPoint))
            {
                imageIndex = 19;
                // The last two constructor arguments are the text placed before and after the
                // caret. A function item therefore leaves the caret between "(" and ")".
                items.AddRange(_documentInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str)));
                imageIndex = 15;
                items.AddRange(_documentFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if ("window".Equals(lastTokenNameBeforPoint))
            {
                imageIndex = 19;
                items.AddRange(_windowInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str)));
                imageIndex = 15;
                items.AddRange(_windowFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if ("location".Equals(lastTokenNameBeforPoint))
            {
                imageIndex = 19;
                items.AddRange(_locationInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str)));
                imageIndex = 15;
                items.AddRange(_locationFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if ("navigator".Equals(lastTokenNameBeforPoint))
            {
                imageIndex = 19;
                items.AddRange(_navigatorInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str)));
                imageIndex = 15;
                items.AddRange(_navigatorFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if ("screen".Equals(lastTokenNameBeforPoint))
            {
                // Screen has no functions, so this branch adds properties only.
                imageIndex = 19;
                items.AddRange(_screenInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str)));
            }
            else if ("history".Equals(lastTokenNameBeforPoint))
            {
                imageIndex = 19;
                items.AddRange(_historyInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str)));
                imageIndex = 15;
                items.AddRange(_historyFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
            }
            else if (token.ID == (int)(Tokens.Identifier))
            {
                var ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
                var ts1 = ts.ReadTokenReverse();

                // The walk stops at the first whitespace, punctuation, open parenthesis,
                // double-quote start or single-quoted string body token. It ends with null when it
                // runs past the start of the document.
                while ((ts1 != null) && 
                    (ts1.ID != (int) Tokens.Whitespace) &&
                    (ts1.ID != (int) Tokens.Punctuation) && 
                    (ts1.ID != (int) Tokens.OpenParenthesis) && 
                    (ts1.ID != (int) Tokens.DoubleQuoteStringStart) &&
                    (ts1.ID != (int)Tokens.SingleQuoteStringDefault)
                    )
                {
                    ts1 = ts.ReadTokenReverse();
                }


                // The basic words are added only when the walk stopped on whitespace and the check
                // on lastTokenNameBeforPoint also passes.
                if ((ts1 != null) && 
                    ts1.ID == (int) Tokens.Whitespace && 
                    (!"();\"'".Contains(lastTokenNameBeforPoint))
                    )
                {
                    imageIndex = 19;
                    items.AddRange(_basicInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str)));
                    imageIndex = 15;
                    items.AddRange(_basicFunctionsInfo.Select(str => new IntelliPromptMemberListItem(str, imageIndex, null, preText + str + "(", ")")));
                }
            }


            imageIndex = 52;
            // A typed token containing '[', '%' or ']' offers the "[% %]" pair with the caret
            // between the markers.
            if (tokenTxt.IndexOfAny("[%]".ToCharArray()) != -1)
            {
                items.Add(new IntelliPromptMemberListItem("[% %]", imageIndex, null, "[% ", " %]"));
            }

            // The typed token text is tested as a case-insensitive substring of either marker
            // line. For example, "Beg" matches the first, "End" matches the second, and "Un"
            // matches both; each offers the block with the caret on the blank middle line.
            if ("[% Begin Unverified Perl".IndexOf(tokenTxt, StringComparison.OrdinalIgnoreCase) != -1 ||
                "End Unverified %]".IndexOf(tokenTxt, StringComparison.OrdinalIgnoreCase) != -1)
            {
                items.Add(new IntelliPromptMemberListItem("[% Begin Unverified Perl   End Unverified %]", imageIndex, null,
                    "[% Begin Unverified Perl\r\n", "\r\nEnd Unverified %]"));
            }


            // Abort and Clear close and empty any list left open by the previous key, so stale
            // items are not mixed with the new ones.
            impl.Abort();
            impl.Clear();

            impl.ImageList = SyntaxEditor.ReflectionImageList;
            // The default allowed characters are extended with the comma, parentheses, space,
            // percent and square brackets that occur in the item texts.
            impl.ResetAllowedCharacters();
            impl.AllowedCharacters.Add(',');
            impl.AllowedCharacters.Add('(');
            impl.AllowedCharacters.Add(')');
            impl.AllowedCharacters.Add(' ');
            impl.AllowedCharacters.Add('%');
            impl.AllowedCharacters.Add('[');
            impl.AllowedCharacters.Add(']');
            impl.RequiresExactMatch = false;
            impl.AddRange(items.ToArray());

            // The list opens only when at least one item was collected, over the range of the
            // token before the caret.
            if (impl.Count > 0)
                impl.Show(token.StartOffset, token.Length);


            // The method returns true on every path, including the early return.
            return true;
        }

        /// <summary>
        /// add the custom navigation into the outlining guys
        /// </summary>
        /// <param name="tokenStream"></param>
        /// <param name="outliningKey"></param>
        /// <param name="tokenAction"></param>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
            // Peek reads the next token key without consuming it. Only these four keys set an
            // action; for any other token, outliningKey and tokenAction keep the values passed in.
            // Start and end share one key, "CodeBlock" or "MultiLineComment", so they form a pair.
            var tokenKey = tokenStream.Peek().Key;
            switch (tokenKey)
            {
                case "OpenCurlyBraceToken": //punctuators
                    outliningKey = "CodeBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "CloseCurlyBraceToken":
                    outliningKey = "CodeBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
                case "MultiLineCommentStartToken":
                    outliningKey = "MultiLineComment";
                    tokenAction = OutliningNodeAction.Start;
                    break;
                case "MultiLineCommentEndToken":
                    outliningKey = "MultiLineComment";
                    tokenAction = OutliningNodeAction.End;
                    break;
            }
        }

        /// <summary>
        /// Resets the LineCommentDelimiter property to its default string.
        /// </summary>
        public override void ResetLineCommentDelimiter()
        {
            // This method and ShouldSerializeLineCommentDelimiter both treat "//" as the default,
            // so the delimiter is serialized only when it differs from "//".
            base.LineCommentDelimiter = "//";
        }

        /// <summary>
        /// Determines whether the LineCommentDelimiter property should be serialized to source code.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the property should be serialized; otherwise, <b>false</b>.
        /// </returns>
        public override bool ShouldSerializeLineCommentDelimiter()
        {
            return (base.LineCommentDelimiter != "//");
        }

        /// <summary>
        /// For comment tokens, auto set the collapsed text to /**/ so every language has the same collapsed text
        /// </summary>
        /// <param name="node"></param>
        public override void SetOutliningNodeCollapsedText(OutliningNode node)
        {
            //since the collapsed text likes to use the collapsed text of nested children, we want to intercept a comment token and make it /*...*/
            //otherwise it can become something crazy.

            var tokens = node.Document.Tokens;
            // Looks up the token that starts at the node's offset. Nodes that start with any other
            // token keep whatever collapsed text they already had, since base is not called.
            var index = tokens.IndexOf(node.StartOffset);
            if (tokens[index].Key == "MultiLineCommentStartToken")
            {
                node.CollapsedText = "/**/";
            }
        }

        /// <summary>
        /// We override the method for adding special behavior when a key is pressed.
        /// </summary>
        /// <param name="syntaxEditor">The target <see cref="SyntaxEditor"/></param>
        /// <param name="e">A <see cref="KeyTypedEventArgs"/> that contains the event data.</param>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            // The settings are reloaded from storage on every keystroke, so a changed option takes
            // effect on the next key.
            LoadSettings();

            if (DisablePromptANDHighlight)
            {
                // Turning lexical parsing off removes the highlighting. Returning before the base
                // handler also skips bracket completion and the list. Parsing is switched back on
                // by the next key typed after the setting is cleared.
                syntaxEditor.Document.LexicalParsingEnabled = false;
                return;
            }
            if (!syntaxEditor.Document.LexicalParsingEnabled)
                syntaxEditor.Document.LexicalParsingEnabled = true;

            // Skips the base handler and every step below, including bracket completion, not only
            // the member list.
            if (DisablePrompt) return;

            base.OnSyntaxEditorKeyTyped(syntaxEditor, e);

            // The string comparisons catch combinations the set misses: the ToString of
            // ShiftKey|Shift, and Ctrl+Z and Ctrl+Y, so undo and redo are not followed by
            // completion or a prompt.
            if (_ignoreKeys.Contains(e.KeyData) || _ignoreKeys.Contains(e.KeyData & Keys.KeyCode) || e.KeyData.ToString().Equals("ShiftKey, Shift") || e.KeyData.ToString().Equals("Z, Control") || e.KeyData.ToString().Equals("Y, Control"))
            {
                return;
            }


            #region prepare OPEN CURLY BRACE AND <Ctrl><Enter> TO SPLIT INTO THREE LINES
            // Walks backward from the caret over whitespace and line terminators toward a "{",
            // counting line breaks in index. Any other token ends the walk and leaves tokenTemp on
            // that token, so the "{" test below fails.
            var tsTemp = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);

            var index = 0;
            var tokenTemp = tsTemp.ReadTokenReverse();
            while ((tokenTemp != null) &&
                   (tokenTemp.ID != (int)(Tokens.OpenCurlyBrace)))
            {
                if (tokenTemp.ID == (int)(Tokens.LineTerminator))
                {
                    index++;
                }

                if ((tokenTemp.ID != (int)(Tokens.Whitespace)) &
                    (tokenTemp.ID != (int)(Tokens.LineTerminator)))
                {
                    break;
                }

                tokenTemp = tsTemp.ReadTokenReverse();
            }


            // tokenBeforeCaret holds the token at Caret.Offset and tokenAfterCaret the token at
            // Caret.Offset - 1.
            var tokenBeforeCaret = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset);
            var tokenAfterCaret = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);

            // Moves tokenAfterCaret back one offset at a time while it is whitespace, stopping
            // before a negative offset. With the caret at 10, it checks 9, then 8, 7 and so on
            // down to 0.
            var lookBack = 2;
            while (tokenAfterCaret.ID == (int) Tokens.Whitespace)
            {
                if (syntaxEditor.Caret.Offset - (lookBack) < 0)
                {
                    break;
                }
                tokenAfterCaret = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - (lookBack++));
            }

            // This matches an Enter pressed between braces: exactly one line break back to "{", a
            // newline as the last non-whitespace before the caret, and "}" at the caret. "{|}"
            // becomes "{\n|}", and the insert below splits it into three lines.
            if (index == 1 && tokenTemp != null && tokenBeforeCaret != null &&
                syntaxEditor.Document.GetTokenText(tokenAfterCaret).Equals("\n") &&
                    syntaxEditor.Document.GetTokenText(tokenTemp).Equals("{") &&
                    syntaxEditor.Document.GetTokenText(tokenBeforeCaret).Equals("}"))
            {
                var tokenOpenBraces = syntaxEditor.Document.GetTokenText(tokenTemp);
                // Reads the token in front of the "{". If it ends in a tab, its length sets the
                // indentation of the "}" line. For a line "\t\t{", the token is "\t\t", so the
                // caret line gets a tab and "}" is moved to a new line after two tabs.
                var tokenTabBeforeBrackets = tsTemp.ReadTokenReverse();
                var tokenBeforeCaretText = syntaxEditor.Document.GetTokenText(tokenTabBeforeBrackets);
                if (new[] { "{" }.Contains(tokenOpenBraces))
                {
                    if (tokenBeforeCaretText.EndsWith("\t"))
                    {
                        syntaxEditor.SelectedView.InsertSurroundingText("\t", "\n" + new string('\t', tokenBeforeCaretText.Length));
                    }
                    else
                    {
                        syntaxEditor.SelectedView.InsertSurroundingText("\t", "\n");
                    }
                }
            }
            #endregion

            #region add ({}) parenthesis curly braces and quotation marks



            // Only brackets are completed; the '"' case does nothing.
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
                case '"':
                    break;
            }



            #endregion


            // The list is refreshed after every key that got past the filters above.
            ShowIntelliPromptMemberList(syntaxEditor);
        }

        private void LoadSettings()
        {
            // Load runs before each read, so GetSetting sees the current stored values; false is
            // the default when a setting is absent.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            DisablePromptANDHighlight = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(
                SectionSettingKey + "." + NoColorPromptSettingKey, false);

            if (!DisablePromptANDHighlight)
            {
                DisablePrompt = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(
                    SectionSettingKey + "." + NoJSPromptSettingKey, false);
            }
        }

        /// <summary>
        /// fills the item lists shown in the member list
        /// </summary>
        private void LoadJScriptFunctionInfo()
        {
            // The word lists are fixed in code.
            _documentInfo = new[]
            {
                "anchors",
                "applets",
                "body",
                "cookie",
                "domain",
                "forms",
                "images",
                "lastModified",
                "links",
                "readyState",
                "referrer",
                "title",
                "URL",
            };
            _documentFunctionsInfo = new[]
            {
                "open",
                "close",
                "getElementsByName",
                "write",
                "writeln",
            };
            _windowInfo = new[]
            {
                "closed",
                "document",
                "frames",
                "history",
                "innerHeight",
                "innerWidth",
                "length",
                "location",
                "name",
                "navigator",
                "opener",
                "outerHeight",
                "outerWidth",
                "parent",
                "screen",
                "self",
                "top",
            };
            _windowFunctionsInfo = new[]
            {
                "close",
                "open",
                "print",
                "clearInterval",
                "focus",
                "moveBy",
                "moveTo",
                "resizeTo",
                "scrollBy",
                "scrollTo",
            };
            _locationInfo = new[]
            {
                "hash",
                "host",
                "hostname",
                "href",
                "pathname",
                "port",
                "protocol",
                "search",
            };
            _locationFunctionsInfo = new[]
            {
                "assign",
                "reload",
                "replace",
            };
            _navigatorInfo = new[]
            {
                "appCodeName",
                "appName",
                "appVersion",
                "cookieEnabled",
                "platform",
                "userAgent",
            };
            _navigatorFunctionsInfo = new[]
            {
                "javaEnabled",
            };

            _screenInfo = new[]
            {
                "availHeight",
                "availWidth",
                "colorDepth",
                "height",
                "width",
            };

            _historyInfo = new[]
            {
                "length",
            };

            _historyFunctionsInfo = new[]
            {
                "back",
                "forward",
                "go",
            };

            // These six names are exactly the object names ShowIntelliPromptMemberList branches
            // on. Choosing one and typing "." then brings up that object's members.
            _basicInfo = new[]
            {
                "document",
                "window",
                "location",
                "navigator",
                "screen",
                "history",
            };

            _basicFunctionsInfo = new[]
            {
                "alert",
                "clearInterval",
                "clearTimeout",
                "confirm",
                "prompt",
                "scroll",
                "setInterval",
                "setTimeout",
            };
        }

        /// <summary>
        /// Runs after the base handler has inserted the typed brace. A "}" typed in front of an
        /// existing "}" does not leave two braces: Backspace and Delete remove both, and
        /// InsertSurroundingText puts one back before the caret. "{|}" plus "}" gives "{}|". A
        /// typed "{" gets a "}" after the caret unless the token at Caret.Offset + 1 is already
        /// "}".
        /// </summary>
        private void AddReplaceCurlyBraces(SyntaxEditor syntaxEditor, char c)
        {
            if( c == '}')
            {
                var hasClosingBrace = syntaxEditor.Document.GetTokenText(
                                        syntaxEditor.Document.Tokens.GetTokenAtOffset(
                                          syntaxEditor.Caret.Offset)).Equals("}");

                if (hasClosingBrace)
                {
                    //remove the previous added '}' - be aware of http://www.actiprosoftware.com/Support/Forums/topic/6808.aspx
                    syntaxEditor.SelectedView.Backspace();
                    //dirty workaround for the actipro bug
                    syntaxEditor.SelectedView.Delete();

                    //here the workaround for the actipro bug is used.
                    syntaxEditor.SelectedView.InsertSurroundingText("}", "");

                    return;
                }
            }

            if ( c == '{')
            {
                if( !syntaxEditor.Document.GetTokenText(
                                        syntaxEditor.Document.Tokens.GetTokenAtOffset(
                                            syntaxEditor.Caret.Offset + 1)).Equals("}"))
                {
                  syntaxEditor.SelectedView.InsertSurroundingText("", "}");
                }
            }
        }

        /// <summary>
        /// Works like AddReplaceCurlyBraces for parentheses. "foo(" becomes "foo(|)", and typing
        /// ")" there gives "foo()|" rather than "foo())".
        /// </summary>
        private void AddReplaceParen(SyntaxEditor syntaxEditor, char c)
        {
            if (c == ')')
            {
                var hasClosingBrace = syntaxEditor.Document.GetTokenText(
                                        syntaxEditor.Document.Tokens.GetTokenAtOffset(
                                          syntaxEditor.Caret.Offset)).Equals(")");

                if (hasClosingBrace)
                {
                    //remove the previous added ')' - be aware of http://www.actiprosoftware.com/Support/Forums/topic/6808.aspx
                    syntaxEditor.SelectedView.Backspace();
                    //dirty workaround for the actipro bug
                    syntaxEditor.SelectedView.Delete();

                    //here the workaround for the actipro bug is used.
                    syntaxEditor.SelectedView.InsertSurroundingText(")", "");

                    return;
                }
            }

            if (c == '(')
            {
                if (!syntaxEditor.Document.GetTokenText(
                                        syntaxEditor.Document.Tokens.GetTokenAtOffset(
                                            syntaxEditor.Caret.Offset + 1)).Equals(")"))
                {
                    syntaxEditor.SelectedView.InsertSurroundingText("", ")");
                }
            }
        }
    }
}
