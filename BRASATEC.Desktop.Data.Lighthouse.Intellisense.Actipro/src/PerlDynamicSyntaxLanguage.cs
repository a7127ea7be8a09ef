/*
 * Provides Perl editing support for an Actipro SyntaxEditor: outlining on curly braces, automatic
 * pairing of braces and parentheses, and IntelliPrompt member lists, parameter info, quick info
 * and hover tooltips. Each constructor fills a DataTable of built-in Perl functions keyed by name
 * and a sorted keyword dictionary. These, together with script-word and authoring-variable tables
 * reached through DynamicLanguageResources and chosen by ScriptType, supply every prompt.
 * Key-typed and trigger events first reload two settings, which either turn lexical parsing off or
 * let the handler pair brackets and pick a prompt from the nearest non-blank token before the
 * caret. Parameter info is opened by ShowParameterInfoCore from the offset just after an open
 * parenthesis, and later index-change events refresh the shown signature through
 * UpdateParameterInfoSelectedText, which a flag keeps from re-entering itself.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    using ActiproSoftware.SyntaxEditor;
    using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
    using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
    using BRASATEC.Desktop.Data.Lighthouse.Authoring.Abstractions;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    ///     A Perl enhanced syntax language that is more easily integrated with the Actipro SyntaxEditor.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PerlDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        /// <summary>
        ///     Standard section key is storage.
        /// </summary>
        private const string SectionKey = "TextEditorOptions";

        /// <summary>
        ///     No color prompting section key.
        /// </summary>
        private const string NoColorPromptKey = "DisableColorPrompt";

        /// <summary>
        ///     No Unverified Perl prompting section key.
        /// </summary>
        private const string NoUnverifiedPerlPromptKey = "DisableUnverifiedPerlPrompt";

        /// <summary>
        ///     Indicates when param info is being updated.
        /// </summary>
        private bool _updatingParamInfo;

        /// <summary>
        ///     Perl keyword description information.
        /// </summary>
        private SortedDictionary<string, string> _perlKeywordInfo;

        /// <summary>
        ///     Perl function description information.
        /// </summary>
        private DataTable _perlFunctionInfo;

        /// <summary>
        ///     Keys that never raise IntelliPrompt features.
        /// </summary>
        private readonly Keys[] _ignoreKeys = { Keys.Shift, Keys.ShiftKey, Keys.Control, Keys.ControlKey, Keys.Capital, Keys.Alt, Keys.Delete, Keys.Home, Keys.End, Keys.Escape, Keys.Insert, Keys.Left, Keys.Right, Keys.Up, Keys.Down, Keys.Next, Keys.Prior, Keys.Back };

        /// <summary>
        /// Initializes a new instance of the <see cref="PerlDynamicSyntaxLanguage"/> class.
        /// </summary>
        public PerlDynamicSyntaxLanguage()
        {
            // Both constructors call this first, because _perlFunctionInfo and _perlKeywordInfo
            // stay null until it runs, and member list, parameter info, quick info and hover
            // lookups all read them.
            LoadPerlFunctionInfo();
            // BRASATEC is also the default enum value, so the other constructor gets the same
            // script type without setting it.
            ScriptType = ScriptWords.BRASATEC;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PerlDynamicSyntaxLanguage"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="secure">if set to true [secure].</param>
        public PerlDynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure) =>
            LoadPerlFunctionInfo();

        /// <summary>
        ///     Gets the enum list of default Perl tokens.
        /// </summary>
        public enum Tokens
        {
            /// <summary>
            ///     Whitespace character
            /// </summary>
            Whitespace = 301,

            /// <summary>
            ///     Return or new line character
            /// </summary>
            LineTerminator = 302,

            /// <summary>
            ///     Open Parenthesis ( character
            /// </summary>
            OpenParenthesis = 303,

            /// <summary>
            ///     Close Parenthesis ) character
            /// </summary>
            CloseParenthesis = 304,

            /// <summary>
            ///     Open Curly Brace { character
            /// </summary>
            OpenCurlyBrace = 305,

            /// <summary>
            ///     Close Curly Brace } character
            /// </summary>
            CloseCurlyBrace = 306,

            /// <summary>
            ///     Open Square Brace [ character
            /// </summary>
            OpenSquareBrace = 307,

            /// <summary>
            ///     Close Square Brace ] character
            /// </summary>
            CloseSquareBrace = 308,

            /// <summary>
            ///     Perl Reserved word
            /// </summary>
            ReservedWord = 309,

            /// <summary>
            ///     Perl Reserved Function
            /// </summary>
            ReservedFunction = 310,

            /// <summary>
            ///     Script Reserved Word
            /// </summary>
            ScriptWord = 311,

            /// <summary>
            ///     Scalar Variable
            /// </summary>
            ScalarVariable = 312,

            /// <summary>
            ///     Array Variable
            /// </summary>
            ArrayVariable = 313,

            /// <summary>
            ///     Hash Variable
            /// </summary>
            HashVariable = 314,

            /// <summary>
            ///     Identifier
            /// </summary>
            Identifier = 315,

            /// <summary>
            ///     Operator Symbol
            /// </summary>
            OperatorSymbol = 316,

            /// <summary>
            ///     Operator
            /// </summary>
            Operator = 317,

            /// <summary>
            ///     Floating Number
            /// </summary>
            RealNumber = 318,

            /// <summary>
            ///     Decimal number
            /// </summary>
            IntegerNumber = 319,

            /// <summary>
            ///     Hexadecimal Number
            /// </summary>
            HexIntegerNumber = 320,

            /// <summary>
            ///     Terminator for the beginning of a single quoted string
            /// </summary>
            SingleQuoteStringStart = 321,

            /// <summary>
            ///     Terminator for the ending of a single quoted string
            /// </summary>
            SingleQuoteStringEnd = 322,

            /// <summary>
            ///     Character escaped within a single quoted string
            /// </summary>
            SingleQuoteStringEscapedCharacter = 323,

            /// <summary>
            ///     Whitespace in a single quoted string
            /// </summary>
            SingleQuoteStringWhitespace = 324,

            /// <summary>
            ///     Word in a single quoted string
            /// </summary>
            SingleQuoteStringWord = 325,

            /// <summary>
            ///     Any other character in a single quoted string
            /// </summary>
            SingleQuoteStringDefault = 326,

            /// <summary>
            ///     Terminator for the beginning of a double quoted string
            /// </summary>
            DoubleQuoteStringStart = 327,

            /// <summary>
            ///     Terminator for the ending of a double quoted string
            /// </summary>
            DoubleQuoteStringEnd = 328,

            /// <summary>
            ///     Character escaped within a double quoted string
            /// </summary>
            DoubleQuoteStringEscapedCharacter = 329,

            /// <summary>
            ///     Whitespace in a double quoted string
            /// </summary>
            DoubleQuoteStringWhitespace = 330,

            /// <summary>
            ///     Word in a double quoted string
            /// </summary>
            DoubleQuoteStringWord = 331,

            /// <summary>
            ///     Any other character in a double quoted string
            /// </summary>
            DoubleQuoteStringDefault = 332,

            /// <summary>
            ///     Terminator for the beginning of a comment
            /// </summary>
            CommentStart = 333,

            /// <summary>
            ///     Terminator for the ending of a comment
            /// </summary>
            CommentEnd = 334,

            /// <summary>
            ///     Whitespace in a comment
            /// </summary>
            CommentWhitespace = 335,

            /// <summary>
            ///     Return or new line character contained in a comment.
            /// </summary>
            CommentLineTerminator = 336,

            /// <summary>
            ///     Word in a commend
            /// </summary>
            CommentWord = 337,

            /// <summary>
            ///     Any other character in a comment.
            /// </summary>
            CommentDefault = 338
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to disable prompts and highlight features.
        /// </summary>
        public bool DisablePromptANDHighlight
        {
            // LoadSettings overwrites this from the application settings on every key typed and
            // every trigger, so a value assigned from outside only lasts until the next editor
            // event.
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to disable prompts.
        /// </summary>
        public bool DisablePrompt
        {
            // LoadSettings refreshes this only while DisablePromptANDHighlight is false. When
            // highlighting is disabled it keeps its earlier value, but the handlers never consult
            // it in that case because they test DisablePromptANDHighlight first.
            get;
            set;
        }

        /// <summary>
        ///     Gets a value indicating whether completion-list-style IntelliPrompt features display is supported.
        /// </summary>
        public override bool IntelliPromptMemberListSupported
        {
            get
            {
                // A constant true, so the language reports member-list support at all times;
                // whether a list actually appears depends on the settings checks in the event
                // handlers and on any item matching.
                return true;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether parameter-list-style IntelliPrompt features are supported.
        /// </summary>
        public override bool IntelliPromptParameterInfoSupported
        {
            get
            {
                // A constant true; parameter info is still shown only when ShowParameterInfoCore
                // finds a row for the function before the open parenthesis.
                return true;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether quick-info-style IntelliPrompt features are supported.
        /// </summary>
        public override bool IntelliPromptQuickInfoSupported
        {
            get
            {
                // A constant true; quick info is still shown only when GetQuickInfo finds a row
                // for the token under or just before the caret.
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the type of the script.
        /// </summary>
        /// <value>
        /// The type of the script.
        /// </value>
        public ScriptWords ScriptType
        {
            // Chooses which script-word tables the member list, parameter info, quick info and
            // parameter refresh consult. The parameterless constructor sets BRASATEC explicitly;
            // only BRASATEC and DataGenerator have cases, and GetQuickInfo returns nothing for
            // script words under any other value.
            get;
            set;
        } 

        /// <summary>
        ///     Gets the outlining key and node action to be used when encountering the specified token.
        /// </summary>
        /// <param name="tokenStream">The token stream to peek into for parsing information.</param>
        /// <param name="outliningKey">The new outlining key to be used.</param>
        /// <param name="tokenAction">A new action to use for the token.</param>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
            // Peek looks at the upcoming token without consuming it. The match is on the token's
            // string key from the lexer definition, not on the numeric Tokens IDs used elsewhere
            // in this class.
            switch (tokenStream.Peek().Key)
            {
                // An open brace starts and a close brace ends a node under the same "CodeBlock"
                // key, so braces pair up into collapsible blocks. Any other token falls through
                // the switch and leaves both ref arguments exactly as the caller passed them.
                case "OpenCurlyBraceToken":
                    outliningKey = "CodeBlock";
                    tokenAction = OutliningNodeAction.Start;
                    return;
                case "CloseCurlyBraceToken":
                    outliningKey = "CodeBlock";
                    tokenAction = OutliningNodeAction.End;
                    return;
            }
        }

        /// <summary>
        ///     Resets the LineCommentDelimiter to its default value.
        /// </summary>
        public override void ResetLineCommentDelimiter() => base.LineCommentDelimiter = "#";

        /// <summary>
        ///     Determines whether the LineCommentDelimiter should be serialized.
        /// </summary>
        /// <returns>Whether the property should be serialized</returns>
        public override bool ShouldSerializeLineCommentDelimiter() => base.LineCommentDelimiter != "#";

        /// <summary>
        ///     Displays IntelliPrompt member list.
        /// </summary>
        /// <param name="syntaxEditor">The syntax editor.</param>
        /// <returns>Whether the prompt was successful</returns>
        public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            // Keyword, Perl function, script-word and authoring-variable matches are all gathered
            // into this one list before the popup is filled; the capacity only presizes the
            // backing array and does not cap the count.
            var memberListItems = new List<IntelliPromptMemberListItem>(2000);

            // The token ending just before the caret is the word being typed. Its text filters
            // every group below, and its start and length later tell the popup which span a chosen
            // item replaces.
            IToken tokenCurrent = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
            IntelliPromptMemberList memberList = syntaxEditor.IntelliPrompt.MemberList;

            // Each group of items gets its own index into SyntaxEditor.ReflectionImageList,
            // assigned before that group is built, so keywords, functions, script words and
            // authoring variables show different icons.
            var imageIndex = 51;
            string tokenCurrentText = syntaxEditor.Document.GetTokenText(tokenCurrent);
            // CreateMemberList matches by case-insensitive substring rather than prefix, so typing
            // "ie" lists both "tied" and "untie" from the keyword dictionary.
            memberListItems.AddRange(CreateMemberList(_perlKeywordInfo, tokenCurrentText, imageIndex));

            imageIndex = 12;
            // Rows of the Perl function table become items whose text is column 0, the function
            // name, and whose description is column 1, the quick-info text loaded in
            // LoadPerlFunctionInfo.
            memberListItems.AddRange(
                DynamicLanguageResources.FindAllRowsWithAll(_perlFunctionInfo, tokenCurrentText).Select(
                    d => new IntelliPromptMemberListItem(d.Field<string>(0), imageIndex, d.Field<string>(1))).ToArray());

            // All script-word items share this image index, whichever ScriptType branch adds them.
            imageIndex = 15;

            // Script words depend on ScriptType. BRASATEC also adds the list-building words when
            // they are enabled. Script words are shown in upper case.
            switch (ScriptType)
            {
                // BRASATEC uses the CalvaVel table; names from it are upper-cased before display,
                // while descriptions in column 1 stay as stored.
                case ScriptWords.BRASATEC:
                    memberListItems.AddRange(
                        DynamicLanguageResources.FindAllRowsWithAll(
                                                    LanguageResourcesFunctionInfoType.CalvaVel, tokenCurrentText).Select(
                                                         d => new IntelliPromptMemberListItem(d.Field<string>(0).ToUpper(), imageIndex, d.Field<string>(1)))
                                                .ToArray());

                    // List-building words join the BRASATEC list only while this resource flag is
                    // on; otherwise only CalvaVel words appear among the script words.
                    if (DynamicLanguageResources.IncludeListBuilding)
                    {
                        memberListItems.AddRange(
                            DynamicLanguageResources.FindAllRowsWithAll(
                                LanguageResourcesFunctionInfoType.List, tokenCurrentText).Select(
                                d => new IntelliPromptMemberListItem(d.Field<string>(0).ToUpper(), imageIndex, d.Field<string>(1)))
                                .ToArray());
                    }

                    break;
                // DataGenerator adds two tables back to back, the general DataGeneratorScript
                // words and then the DataGeneratorPerlOnlyScript words, both upper-cased like the
                // BRASATEC words.
                case ScriptWords.DataGenerator:
                    memberListItems.AddRange(
                        DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.DataGeneratorScript, tokenCurrentText).Select(
                                                    d => new IntelliPromptMemberListItem(d.Field<string>(0).ToUpper(), imageIndex, d.Field<string>(1)))
                                            .ToArray());

                    memberListItems.AddRange(
                        DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.DataGeneratorPerlOnlyScript, tokenCurrentText).Select(
                                                    d => new IntelliPromptMemberListItem(d.Field<string>(0).ToUpper(), imageIndex, d.Field<string>(1)))
                                            .ToArray());

                    break;
            }

            // Authoring variables are added only after their load reports completion, so a list
            // opened earlier simply lacks them and no waiting happens here.
            if (DynamicLanguageResources.AuthoringVariables.IsCompleted)
            {
                imageIndex = 54;
                // For variables the description is "Type: " plus the QuickInfoTypes value in
                // column 1 turned into text, and the extra string argument carries the variable
                // name wrapped in double quotes.
                memberListItems.AddRange(
                    DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.AuthoringVariables, tokenCurrentText).Select(
                        d => new IntelliPromptMemberListItem(
                                 d.Field<string>(0),
                                 imageIndex,
                                 "Type: " + d.Field<QuickInfoTypes>(1).EnumToString(),
                                 "\"" + d.Field<string>(0) + "\"",
                                 null)).ToArray());
            }

            // Abort closes any list already on screen before its settings and contents are
            // replaced, so the new allowed characters, match mode and items apply to a freshly
            // shown list.
            memberList.Abort();
            // The allowed-character set is reset and then extended with comma, both parentheses
            // and space on every call, so repeated calls do not pile up duplicate entries.
            memberList.ResetAllowedCharacters();
            memberList.AllowedCharacters.Add(',');
            memberList.AllowedCharacters.Add('(');
            memberList.AllowedCharacters.Add(')');
            memberList.AllowedCharacters.Add(' ');
            // With exact matching off, the list does not require the typed text to equal an item
            // before one can be chosen, which suits the substring filtering used above.
            memberList.RequiresExactMatch = false;
            // The image indexes assigned to each group above refer to this shared image list.
            memberList.ImageList = SyntaxEditor.ReflectionImageList;

            // Clear empties the previous contents so only this call's matches are shown.
            memberList.Clear();
            memberList.AddRange(memberListItems.ToArray());

            // The popup opens only when something matched, anchored over the typed token so
            // choosing an item replaces it. The method returns true either way, including when
            // nothing matched and no list appears.
            if (memberList.Count > 0)
            {
                memberList.Show(tokenCurrent.StartOffset, tokenCurrent.Length);
            }

            return true;
        }

        /// <summary>
        ///     Displays IntelliPrompt parameter info.
        /// </summary>
        /// <param name="syntaxEditor">The syntax editor.</param>
        public override bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
        {
            // Make sure enough info is available
            TextStream stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1);
            // If a token with ID 421 lies before the caret, the backward search for an open
            // parenthesis stops at its offset; otherwise it looks back at most 500 characters,
            // clamped at the document start. With the caret at 320 and no such token the bound is
            // 0; with the caret at 1200 it is 700.
            int lowerBounds = stream.GoToPreviousTokenWithID(421)
                                  ? stream.Offset
                                  : Math.Max(0, syntaxEditor.Caret.Offset - 500);

            // A value of -1 means no enclosing open parenthesis was found; the return statement
            // treats it as failure without calling ShowParameterInfoCore.
            int functionStartOffset = -1;

            // Try to locate current function being parsed (we cannot use syntax parsing since we are in the middle of a script block potentially)
            // Move back through the document looking for the last chunk of parameter info
            stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            // Starting from a token boundary lets ReadTokenReverse step back one whole token per
            // loop pass.
            stream.GoToCurrentTokenStart();
            var isDone = false;
            // The loop ends at the first unmatched open parenthesis or when the stream reaches the
            // lower bound, whichever comes first.
            while ((stream.Offset > lowerBounds) && (!isDone))
            {
                IToken tempToken = stream.ReadTokenReverse();
                switch (tempToken.ID)
                {
                    // A closing parenthesis means a finished inner call, so the stream jumps back
                    // to its matching open parenthesis. With the caret after "join(',', sort(@a),
                    // " the "(@a)" group is skipped and the open parenthesis of join is found
                    // next.
                    case (int)Tokens.CloseParenthesis:
                        // We don't recurse through ( ) but for quick and dirty we will jump outside of it
                        stream.GoToPreviousMatchingToken(tempToken, (int)Tokens.OpenParenthesis);
                        break;
                    // The first open parenthesis without a match is the call the caret sits in.
                    // Its EndOffset is the offset just after it, which is what
                    // ShowParameterInfoCore expects.
                    case (int)Tokens.OpenParenthesis:
                        functionStartOffset = tempToken.EndOffset;
                        isDone = true;
                        break;
                }
            }

            // ShowParameterInfoCore runs only when a start offset was found; its own result
            // becomes the return value.
            return (functionStartOffset != -1) && ShowParameterInfoCore(syntaxEditor, functionStartOffset);
        }

        /// <summary>
        ///     Displays IntelliPrompt quick info.
        /// </summary>
        /// <param name="syntaxEditor">The syntax editor.</param>
        /// <returns>Whether the prompt was successful</returns>
        public override bool ShowIntelliPromptQuickInfo(SyntaxEditor syntaxEditor)
        {
            // GetQuickInfo moves this offset to the start of the matched token only when it finds
            // something, so after a miss it still equals the caret offset.
            int offset = syntaxEditor.Caret.Offset;
            var quickInfo = this.GetQuickInfo(syntaxEditor, ref offset);
            // Only when that finds nothing and offset is positive, a second lookup at caret - 1 is
            // tried, so a caret just after a word still finds it.
            if (quickInfo == null && offset > 0)
            {
                offset = syntaxEditor.Caret.Offset - 1;
                quickInfo = this.GetQuickInfo(syntaxEditor, ref offset);
            }

            if (quickInfo != null)
            {
                // The popup is anchored at the start of the token that produced the text, because
                // GetQuickInfo moved offset there on success.
                syntaxEditor.IntelliPrompt.QuickInfo.Show(offset, quickInfo);

                return true;
            }

            return false;
        }

        /// <summary>
        ///     Raises the SyntaxEditorKeyTyped event.
        /// </summary>
        /// <param name="syntaxEditor">The source <see cref="SyntaxEditor" /> object.</param>
        /// <param name="e">The <see cref="KeyTypedEventArgs" /> instance containing the event data.</param>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            // Settings are reloaded from storage on each keystroke, so a change to either option
            // takes effect at the next key without reopening the editor.
            this.LoadSettings();

            if (this.DisablePromptANDHighlight)
            {
                // Turns off lexical parsing, which removes colouring and with it every prompt.
                syntaxEditor.Document.LexicalParsingEnabled = false;
            }
            else
            {
                // Turns parsing back on if an earlier keystroke switched it off, so colouring
                // returns as soon as the combined setting is cleared.
                if (!syntaxEditor.Document.LexicalParsingEnabled)
                    syntaxEditor.Document.LexicalParsingEnabled = true;
                // When prompts are disabled the whole branch is skipped, including the base
                // handler, bracket pairing and all prompts; only the parsing switch above still
                // runs.
                if (!this.DisablePrompt)
                {
                    // The base handler runs before the ignore check below, so it still sees every
                    // key, including those that end this method early.
                    base.OnSyntaxEditorKeyTyped(syntaxEditor, e);

                    // Is Control key/shift hold down. Eg. Ctrl+Z which indicates Undo. Second - When shift button is pressed along with keyboard Arrow keys,
                    // Home, End - it indicates text selection in the editor, so IntelliPrompt window does not rise.
                    if (this._ignoreKeys.Contains(e.KeyData) || e.KeyData.ToString().Equals("ShiftKey, Shift")
                        || e.KeyData.ToString().Equals("ControlKey, Control") || e.KeyData.ToString().Equals("Z, Control")
                        || e.KeyData.ToString().Equals("Y, Control") || e.KeyData.ToString().Equals("Up, Shift")
                        || e.KeyData.ToString().Equals("Down, Shift") || e.KeyData.ToString().Equals("Left, Shift")
                        || e.KeyData.ToString().Equals("Right, Shift") || e.KeyData.ToString().Equals("Home, Shift") 
                        || e.KeyData.ToString().Contains("Control"))
                    {
                        // Leaving here skips both bracket pairing and every prompt. The last test
                        // in the condition catches any key text containing "Control", such as "S,
                        // Control", on top of the specific combinations listed before it.
                        return;
                    }

                    // The stream starts at the caret, after the typed character is already in the
                    // document, so reading backward begins with the token just before the caret.
                    var stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
                    // Counts the line terminators passed while walking back from the caret; the
                    // value 1 below marks a caret on the line right after an opening brace.
                    int endCurlyCount = 0;
                    // Walks back over whitespace and line terminators and stops on the first other
                    // token, which stays in currToken. For "{\n\t" before the caret it reads the
                    // tab, then the line terminator (count 1), then "{", leaving currToken on the
                    // brace.
                    IToken currToken = stream.ReadTokenReverse();
                    while (currToken != null && currToken.ID != (int)Tokens.OpenCurlyBrace)
                    {
                        if (currToken.ID == (int)Tokens.LineTerminator)
                        {
                            endCurlyCount++;
                        }

                        if (currToken.ID != (int)Tokens.Whitespace && currToken.ID != (int)Tokens.LineTerminator)
                        {
                            break;
                        }

                        currToken = stream.ReadTokenReverse();
                    }

                    // Don't show member list if user presses new line. Because this would interfere with upon-new-line
                    // added padding to pad with an additional '\t'
                    var nextToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset);
                    // Finds the nearest non-whitespace token before the caret by stepping back one
                    // character at a time; index starts at 2 because the token at caret minus 1
                    // has just been read.
                    var temp = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
                    int index = 2;
                    while (temp.ID == (int)Tokens.Whitespace)
                    {
                        // Stops at the document start so GetTokenAtOffset is never given a
                        // negative offset from inside this loop.
                        if (syntaxEditor.Caret.Offset - index < 0)
                        {
                            break;
                        }

                        temp = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - index);
                        ++index;
                    }

                    // Matches the Enter key pressed between a brace pair: one line break since
                    // "{", the last non-whitespace token before the caret is the line break
                    // itself, and "}" sits right at the caret. For "{|}" pressing Enter gives
                    // "{\n|}", which satisfies all five tests.
                    if (endCurlyCount == 1 && syntaxEditor.Document.GetTokenText(temp).Equals("\n")
                        && currToken != null && syntaxEditor.Document.GetTokenText(currToken).Equals("{") && syntaxEditor.Document.GetTokenText(nextToken).Equals("}"))
                    {
                        string currCurrentTokenText = syntaxEditor.Document.GetTokenText(currToken);
                        // After the loop stopped on "{", the stream sits before the brace, so this
                        // reads the token in front of it, usually the indentation whitespace of
                        // the brace's line.
                        var tempTok = stream.ReadTokenReverse();
                        string currCurrentText = syntaxEditor.Document.GetTokenText(tempTok);
                        if (new[] { "{" }.Contains(currCurrentTokenText))
                        {
                            // insert an indenting tab before the caret and a new line after it
                            if (currCurrentText.EndsWith("\t"))
                            {
                                // When the token before the brace ends in a tab, a tab goes before
                                // the caret and the closing brace moves to a new line padded with
                                // one tab per character of that token. With "\t\t" before the
                                // brace, the caret line gets one extra tab and "}" is indented by
                                // two tabs.
                                syntaxEditor.SelectedView.InsertSurroundingText("\t", "\n" + new string('\t', currCurrentText.Length));
                            }
                            else
                            {
                                // Without tab indentation before the brace, the caret line gets
                                // one tab and the closing brace simply moves to the next line.
                                syntaxEditor.SelectedView.InsertSurroundingText("\t", "\n");
                            }
                        }
                    }

                    // Pairing runs after the Enter handling above and before the prompts below, so
                    // the prompt logic works on a document that already holds any inserted closing
                    // character.
                    switch (e.KeyChar)
                    {
                        case '"':
                            this.AddReplaceQuotes(syntaxEditor);
                            break;
                        // Both parentheses go to the same helper, which inserts a closing
                        // parenthesis for "(" and steps over an existing one for ")".
                        case '(':
                        case ')':
                            this.AddReplaceParen(syntaxEditor, e.KeyChar);
                            break;
                        // Both braces go to the same helper, which inserts a closing brace for "{"
                        // and steps over an existing one for "}".
                        case '{':
                        case '}':
                            this.AddReplaceCurlyBraces(syntaxEditor, e.KeyChar);
                            break;
                    }

                    // currToken is null when the backward walk ran past the document start, and
                    // the null-conditional then matches no case, so no prompt opens.
                    switch (currToken?.ID)
                    {
                        // Typing next to an identifier refreshes the member list with items
                        // filtered by that identifier's text.
                        case (int)Tokens.Identifier:

                            // Pop up member list imminently
                            this.ShowIntelliPromptMemberList(syntaxEditor);

                            break;
                        // Parameter info opens only when the typed key was "(" itself; the caret
                        // offset then lies just after that parenthesis, which is the start offset
                        // ShowParameterInfoCore expects.
                        case (int)Tokens.OpenParenthesis:

                            // Pop up parameter info imminently
                            if ((syntaxEditor.Caret.Offset > 1) && (e.KeyChar == '('))
                            {
                                this.ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
                            }

                            break;
                        // After a closing parenthesis the full backward search runs again, so if
                        // the caret is still inside an outer call that call's parameter info is
                        // shown.
                        case (int)Tokens.CloseParenthesis:

                            // Pop up parameter info imminently
                            if (syntaxEditor.Caret.Offset > 1)
                            {
                                this.ShowIntelliPromptParameterInfo(syntaxEditor);
                            }

                            break;
                        // A comma reopens parameter info only when none is visible and the token
                        // at the caret is in the DefaultState lexical state, so commas typed
                        // inside strings or comments do not trigger it.
                        case (int)Tokens.OperatorSymbol:

                            // Pop up param info on commas
                            if ((syntaxEditor.Document.GetTokenText(currToken) == ",")
                                && !syntaxEditor.IntelliPrompt.ParameterInfo.Visible && (syntaxEditor.Caret.Offset > 1)
                                && syntaxEditor.SelectedView.GetCurrentToken().LexicalState == this.LexicalStates["DefaultState"])
                            {
                                this.ShowIntelliPromptParameterInfo(syntaxEditor);
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        ///     Raises the SyntaxEditorTriggerActivated event.
        /// </summary>
        /// <param name="syntaxEditor">The source <see cref="SyntaxEditor" /> object.</param>
        /// <param name="e">The <see cref="TriggerEventArgs" /> instance containing the event data.</param>
        protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
        {
            // Settings are reloaded here as in the key handler, so triggers follow the same two
            // options.
            this.LoadSettings();

            if (this.DisablePromptANDHighlight)
            {
                syntaxEditor.Document.LexicalParsingEnabled = false;
            }
            else
            {
                if (!this.DisablePrompt)
                {
                    // Only two trigger keys are handled: AutoReplaceTrigger is passed to the base
                    // class and MemberListTrigger opens the member list; any other trigger is
                    // ignored.
                    switch (e.Trigger.Key)
                    {
                        case "AutoReplaceTrigger":
                            base.OnSyntaxEditorTriggerActivated(syntaxEditor, e);
                            break;
                        case "MemberListTrigger":
                            this.ShowIntelliPromptMemberList(syntaxEditor);
                            break;
                    }
                }
            }
        }

        /// <summary>
        ///     Raises the SyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged event.
        /// </summary>
        /// <param name="syntaxEditor">The source <see cref="SyntaxEditor" /> object.</param>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
        {
            // After the user switches overloads the shown text is refreshed, and the popup is
            // remeasured at its current location only if the text actually changed.
            if (UpdateParameterInfoSelectedText(syntaxEditor, true))
            {
                syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(
                    syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
            }
        }

        /// <summary>
        ///     Raises the SyntaxEditorIntelliPromptParameterInfoParameterIndexChanged event.
        /// </summary>
        /// <param name="syntaxEditor">The source <see cref="SyntaxEditor" /> object.</param>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
        {
            // The same refresh runs when the current parameter index changes, so the shown text
            // moves along with the argument being typed.
            if (UpdateParameterInfoSelectedText(syntaxEditor, true))
            {
                syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(
                    syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
            }
        }

        /// <summary>
        ///     Occurs when the mouse pauses over the view element.
        /// </summary>
        /// <param name="syntaxEditor">The syntax editor.</param>
        /// <param name="e">An <see cref="EditorViewMouseEventArgs" /> that contains the event data.</param>
        protected override void OnSyntaxEditorViewMouseHover(SyntaxEditor syntaxEditor, EditorViewMouseEventArgs e)
        {
            // Only fills a tooltip when the mouse is over a token and nothing has set tooltip text
            // yet; a null result from GetQuickInfo leaves no tooltip.
            if ((e.HitTestResult.Token != null) && (e.ToolTipText == null))
            {
                // Looking up from the token's start offset makes GetQuickInfo read the hovered
                // token itself rather than a neighbour.
                int offset = e.HitTestResult.Token.StartOffset;
                e.ToolTipText = this.GetQuickInfo(syntaxEditor, ref offset);
            }
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        private void LoadSettings()
        {
            // The settings store is reloaded on each call, so values saved elsewhere are read
            // fresh; this runs once per key typed.
            LighthouseApplicationSingleton.Instance.ApplicationSettings
                .Load();
            // The setting key is "TextEditorOptions.DisableColorPrompt", formed from the two
            // constants; a missing setting reads as false, leaving highlighting and prompts on.
            this.DisablePromptANDHighlight =
                LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(SectionKey + "." + NoColorPromptKey, false);

            // Prompts are only re-read while highlighting is on; when both are off the handlers
            // never look at DisablePrompt.
            if (!this.DisablePromptANDHighlight)
            {
                // Read from "TextEditorOptions.DisableUnverifiedPerlPrompt", also false when
                // missing.
                this.DisablePrompt =
                    LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(SectionKey + "." + NoUnverifiedPerlPromptKey, false);
            }
        }

        /// <summary>
        /// Adds the and replaces curly braces.
        /// </summary>
        /// <param name="syntaxEditor">The svntax editor.</param>
        /// <param name="c">The character that's just been entered.</param>
        private void AddReplaceCurlyBraces(SyntaxEditor syntaxEditor, char c)
        {
            // Typing "}" right before an existing "}" steps over it: the typed brace is removed,
            // the existing one deleted, and a single "}" inserted before the caret. For "{|}"
            // typing "}" goes "{}|}", then "{|}", then "{|", then "{}|".
            if (c == '}' && syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)).Equals("}"))
            {
                syntaxEditor.SelectedView.Backspace();
                syntaxEditor.SelectedView.Delete();
                syntaxEditor.SelectedView.InsertSurroundingText("}", string.Empty);
            }
            else if (c == '{' && !syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)).Equals("}"))
            {
                // Inserts "}" after the caret, leaving the caret between the braces, unless the
                // token one character past the caret is already "}". For "if (x) {" the result is
                // "if (x) {|}".
                syntaxEditor.SelectedView.InsertSurroundingText(string.Empty, "}");
            }
        }

        /// <summary>
        /// Adds and replaces parentheses.
        /// </summary>
        /// <param name="syntaxEditor">The svntax editor.</param>
        /// <param name="c">The character that's just been entered.</param>
        private void AddReplaceParen(SyntaxEditor syntaxEditor, char c)
        {
            // Typing ")" right before an existing ")" steps over it in the same three moves as for
            // braces, so "f(a|)" becomes "f(a)|" rather than "f(a))".
            if (c == ')' && syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)).Equals(")"))
            {
                syntaxEditor.SelectedView.Backspace();
                syntaxEditor.SelectedView.Delete();
                syntaxEditor.SelectedView.InsertSurroundingText(")", string.Empty);
            }
            else if (c == '(' && !syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)).Equals(")"))
            {
                // Inserts ")" after the caret unless the token one character past the caret is
                // already ")", so "abs(" becomes "abs(|)".
                syntaxEditor.SelectedView.InsertSurroundingText(string.Empty, ")");
            }
        }

        /// <summary>
        /// Adds and replaces quotes.
        /// </summary>
        /// <param name="syntaxEditor">A reference to the syntax editor.</param>
        private void AddReplaceQuotes(SyntaxEditor syntaxEditor)
        {
        }

        /// <summary>
        ///     Shows IntelliPrompt parameter info core functionality.
        /// </summary>
        /// <param name="syntaxEditor">The syntax editor.</param>
        /// <param name="iOffset">The start location of the function.</param>
        private bool ShowParameterInfoCore(SyntaxEditor syntaxEditor, int iOffset)
        {
            // The previous overload index and function name are saved before clearing, so
            // reopening on the same function can bring back the overload the user had chosen.
            IntelliPromptParameterInfo paramInfo = syntaxEditor.IntelliPrompt.ParameterInfo;
            int selectedIndex = paramInfo.SelectedIndex;
            string lastContext = paramInfo.Context as string;
            // The popup is hidden and emptied before any checks, so a false return from any path
            // below leaves no parameter info showing.
            paramInfo.Hide();
            paramInfo.Info.Clear();
            paramInfo.SelectedIndex = 0;

            // Make sure enough info is available
            TextStream stream = syntaxEditor.Document.GetTextStream(iOffset);
            // Aligning to the token start lets GoToPreviousToken step exactly one token back to
            // the character before iOffset.
            if (!stream.IsAtTokenStart)
            {
                stream.GoToCurrentTokenStart();
            }

            // iOffset must lie just after an open parenthesis; any other preceding token ends the
            // method with false.
            stream.GoToPreviousToken();
            if (stream.Token.ID != (int)Tokens.OpenParenthesis)
            {
                return false;
            }

            // The token before the parenthesis must be a Perl reserved function or a script word;
            // any other token skips the switch and returns false.
            stream.GoToPreviousToken();

            // Look for a signature template
            switch (stream.Token.ID)
            {
                case (int)Tokens.ReservedFunction:
                case (int)Tokens.ScriptWord:

                    // Found current function
                    IToken currFunction = this.GetContainingFunction(syntaxEditor, iOffset);
                    if (currFunction != null)
                    {
                        // Use methods to find function name
                        string functionName = syntaxEditor.Document.GetTokenText(currFunction);

                        // Calculate the text range in which param info may be valid
                        // We want new param info shown on a comma even if cursor is in
                        // middle of closing parenthese
                        stream.Offset = iOffset - 1;
                        TextRange validTextRange;
                        int validTextEnd;
                        // With a matching close parenthesis the valid range covers the arguments
                        // and the close parenthesis itself. For "abs(x)" starting at 0, iOffset is
                        // 4 and ")" is at 5, giving the range 4 to 6.
                        if (stream.GoToNextMatchingToken(stream.Token, (int)Tokens.CloseParenthesis))
                        {
                            validTextEnd = stream.Offset;
                            validTextRange = new TextRange(iOffset, validTextEnd + 1);
                        }
                        else
                        {
                            // Without a close parenthesis the range runs from iOffset to one past
                            // the end of its line; Math.Max keeps the end from falling before
                            // iOffset.
                            int iStartLine = syntaxEditor.Document.Lines.IndexOf(iOffset);
                            validTextRange = new TextRange(iOffset, Math.Max(iOffset, syntaxEditor.Document.Lines[iStartLine].EndOffset) + 1);
                        }

                        // Parameter info stays valid only while the caret is inside this range;
                        // CloseDelimiterCharacter marks ")" as the character that ends the call.
                        paramInfo.ValidTextRange = validTextRange;
                        paramInfo.CloseDelimiterCharacter = ')';

                        // Get function parameter info
                        // _perlFunctionInfo would have been populated correctly so a lookup based on context is fine too
                        // But we will use backgroundinfo to store parameter lists rather than built-in Actipro param list info
                        DataRow foundRow = null;
                        // The function token's ID decides which table is searched: the local Perl
                        // function table for reserved functions, resource tables chosen by
                        // ScriptType for script words.
                        switch (currFunction.ID)
                        {
                            case (int)Tokens.ReservedFunction:
                                // Rows.Find works because function-name is the table's primary
                                // key.
                                foundRow = this._perlFunctionInfo.Rows.Find(functionName);
                                break;
                            case (int)Tokens.ScriptWord:
                            {
                                switch (this.ScriptType)
                                {
                                    // BRASATEC looks in CalvaVel first and falls back to the List
                                    // table only when CalvaVel has no row.
                                    case ScriptWords.BRASATEC:
                                        foundRow = DynamicLanguageResources.FindInfo(
                                                       functionName, LanguageResourcesFunctionInfoType.CalvaVel) ?? DynamicLanguageResources
                                                                                                                            .FindInfo(
                                                                                                                                functionName,
                                                                                                                                LanguageResourcesFunctionInfoType
                                                                                                                                    .List);
                                        break;
                                    // DataGenerator looks in DataGeneratorScript first and falls
                                    // back to DataGeneratorPerlOnlyScript.
                                    case ScriptWords.DataGenerator:
                                        foundRow = DynamicLanguageResources.FindInfo(
                                                       functionName, LanguageResourcesFunctionInfoType.DataGeneratorScript) ?? DynamicLanguageResources
                                                                                                                                .FindInfo(
                                                                                                                                    functionName,
                                                                                                                                    LanguageResourcesFunctionInfoType
                                                                                                                                        .DataGeneratorPerlOnlyScript);

                                        break;
                                }

                                break;
                            }
                        }

                        // Was found?
                        if (foundRow != null)
                        {
                            // Column 2, the string array from GetMemberListInfo, becomes the
                            // popup's list of entries. Its positions line up with the outer array
                            // in column 3 that UpdateParameterInfoSelectedText indexes by the same
                            // selected index.
                            paramInfo.Info.AddRange(foundRow.Field<string[]>(2));

                            // The function name is stored as Context;
                            // UpdateParameterInfoSelectedText looks the row up again from it, and
                            // the next call here compares it to restore the overload.
                            paramInfo.Context = functionName;

                            // The earlier overload choice is kept only when the same function is
                            // reopened; a different function starts at index 0, set above.
                            if (functionName == lastContext)
                            {
                                paramInfo.SelectedIndex = selectedIndex;
                            }

                            // Recomputes which parameter the caret is on before showing, so the
                            // first display already reflects the current argument.
                            paramInfo.UpdateParameterIndex();

                            // The popup hides when its parent form deactivates and is shown at
                            // iOffset, just after the open parenthesis.
                            paramInfo.HideOnParentFormDeactivate = true;
                            paramInfo.Show(iOffset);
                            return true;
                        }
                    }

                    break;
            }

            return false;
        }

        /// <summary>
        ///     Gets the start token of the current Perl function starting from the bottom.
        /// </summary>
        /// <param name="syntaxEditor">The syntax editor.</param>
        /// <param name="iOffset">The location to start looking from.</param>
        /// <returns>A <see cref="IToken" /></returns>
        private IToken GetContainingFunction(SyntaxEditor syntaxEditor, int iOffset)
        {
            // Move back through the document looking for the last chunk of parameter info
            TextStream stream = syntaxEditor.Document.GetTextStream(iOffset);
            // Stays null when no qualifying function name is found before iOffset.
            IToken foundFunction = null;

            // The scan goes ahead only if a token with ID 19 or 421 lies before iOffset, or the
            // stream already sits on a token with ID 19, 421 or 514; the stream's offset then
            // becomes the lower limit of the search.
            if (stream.GoToPreviousTokenWithID(19) || stream.GoToPreviousTokenWithID(421)
                || (stream.Token.ID == 19) || (stream.Token.ID == 421) || (stream.Token.ID == 514))
            {
                int functionStopLocation = stream.Offset;
                // A fresh stream is opened at iOffset because the checks above may have moved the
                // previous one.
                stream = syntaxEditor.Document.GetTextStream(iOffset);
                if (!stream.IsAtTokenStart)
                {
                    stream.GoToCurrentTokenStart();
                }

                // Each pass moves back to an earlier open parenthesis and stops once the stream
                // falls to the stop location.
                while (stream.GoToPreviousTokenWithID((int)Tokens.OpenParenthesis)
                       && (stream.Offset > functionStopLocation))
                {
                    // Holds the open-parenthesis token, whose matching close parenthesis is
                    // searched for below.
                    IToken currFunction = stream.Token;

                    // Found next function
                    foundFunction = stream.ReadTokenReverse();
                    // A parenthesis not preceded by a function name is skipped and the search goes
                    // on further back.
                    if ((foundFunction.ID != (int)Tokens.ReservedFunction) && (foundFunction.ID != (int)Tokens.ScriptWord))
                    {
                        foundFunction = null;
                    }
                    else if (!stream.GoToNextMatchingToken(currFunction, (int)Tokens.CloseParenthesis)
                             || ((currFunction.StartOffset <= iOffset) && (iOffset <= stream.Offset)))
                    {
                        break;
                    }
                }
            }

            // The token returned is the name token itself; callers read its text and ID.
            return foundFunction;
        }

        /// <summary>
        ///     Helper method for GetQuickInfo.
        /// </summary>
        /// <param name="syntaxEditor">The syntax editor.</param>
        /// <param name="offset">The start location.</param>
        /// <returns>System.String of the quick info.</returns>
        private string GetQuickInfo(SyntaxEditor syntaxEditor, ref int offset)
        {
            // Aligning to the token start makes stream.Token and stream.TokenText refer to the
            // whole token at offset, even when offset falls mid-token.
            TextStream stream = syntaxEditor.Document.GetTextStream(offset);
            if (!stream.IsAtTokenStart)
            {
                stream.GoToCurrentTokenStart();
            }

            DataRow thisRow;

            // Only three token kinds produce quick info: Perl functions, script words and
            // identifiers; keyword descriptions are used by the member list only.
            switch (stream.Token.ID)
            {
                // The token text is looked up by the function-name primary key and column 1, the
                // function's quick-info text, is returned.
                case (int)Tokens.ReservedFunction:
                    thisRow = this._perlFunctionInfo.Rows.Find(stream.TokenText);
                    if (thisRow != null)
                    {
                        // On a hit the ref offset is moved to the token start;
                        // ShowIntelliPromptQuickInfo then anchors the popup there.
                        offset = stream.Offset;
                        return thisRow.Field<string>(1);
                    }

                    break;
                case (int)Tokens.ScriptWord:
                    // BRASATEC tries CalvaVel and then List; DataGenerator consults only
                    // DataGeneratorScript here; any other ScriptType finds nothing.
                    switch (this.ScriptType)
                    {
                        case ScriptWords.BRASATEC:
                            thisRow = DynamicLanguageResources.FindInfo(stream.TokenText, LanguageResourcesFunctionInfoType.CalvaVel)
                                      ?? DynamicLanguageResources.FindInfo(stream.TokenText, LanguageResourcesFunctionInfoType.List);
                            break;
                        case ScriptWords.DataGenerator:
                            thisRow = DynamicLanguageResources.FindInfo(stream.TokenText, LanguageResourcesFunctionInfoType.DataGeneratorScript);
                            break;
                        default:
                            thisRow = null;
                            break;
                    }

                    if (thisRow != null)
                    {
                        offset = stream.Offset;
                        return thisRow.Field<string>(1);
                    }

                    break;
                // Identifiers are resolved only against authoring variables, and only after they
                // have finished loading; the answer is the variable's type rather than a
                // description.
                case (int)Tokens.Identifier:
                    if (DynamicLanguageResources.AuthoringVariables.IsCompleted)
                    {
                        thisRow = DynamicLanguageResources.FindInfo(stream.TokenIndex, LanguageResourcesFunctionInfoType.AuthoringVariables);
                        if (thisRow != null)
                        {
                            offset = stream.Offset;
                            return "Type: " + thisRow.Field<QuickInfoTypes>(1).EnumToString();
                        }
                    }

                    break;
            }

            // A null result means nothing to show; ShowIntelliPromptQuickInfo then tries caret
            // minus 1 or gives up, and the hover handler leaves the tooltip empty.
            return null;
        }

        /// <summary>
        ///     Update the selected text of the current visible parameter info tip.
        /// </summary>
        /// <param name="syntaxEditor">The syntax editor.</param>
        /// <param name="force">
        ///     if set to <c>true</c> the code will forceably update. We need this because the underlying
        ///     control does not provide enough information when needed.
        /// </param>
        /// <returns><c>true</c> if the text is updated; <c>false</c> otherwise.</returns>
        private bool UpdateParameterInfoSelectedText(SyntaxEditor syntaxEditor, bool force)
        {
            // Setting SelectedIndex below can raise the selected-index event, whose handler calls
            // this method again; the flag makes that nested call return false at once.
            if (this._updatingParamInfo)
            {
                return false;
            }

            IntelliPromptParameterInfo paramInfo = syntaxEditor.IntelliPrompt.ParameterInfo;
            // Nothing is updated while the popup is hidden.
            if (paramInfo.Visible)
            {
                // Context holds the function name stored by ShowParameterInfoCore, so the Perl
                // function table is tried first and the script tables only on a miss.
                DataRow foundRow = this._perlFunctionInfo.Rows.Find(paramInfo.Context);
                if (foundRow == null)
                {
                    // This could be a loop, if condition
                    switch (this.ScriptType)
                    {
                        // BRASATEC tries CalvaVel then List; every other ScriptType, DataGenerator
                        // included, tries DataGeneratorScript then DataGeneratorPerlOnlyScript.
                        case ScriptWords.BRASATEC:
                            foundRow = DynamicLanguageResources.FindInfo(paramInfo.Context, LanguageResourcesFunctionInfoType.CalvaVel) ?? DynamicLanguageResources
                                                                                                                                                    .FindInfo(
                                                                                                                                                        paramInfo.Context,
                                                                                                                                                        LanguageResourcesFunctionInfoType
                                                                                                                                                            .List);
                            break;
                        default:
                            foundRow = DynamicLanguageResources.FindInfo(paramInfo.Context, LanguageResourcesFunctionInfoType.DataGeneratorScript) ?? DynamicLanguageResources
                                                                                                                                                    .FindInfo(
                                                                                                                                                        paramInfo.Context,
                                                                                                                                                        LanguageResourcesFunctionInfoType
                                                                                                                                                            .DataGeneratorPerlOnlyScript);
                            break;
                    }
                }

                if (foundRow != null)
                {
                    // Column 3 is indexed first by signature entry, matching the positions added
                    // to the popup's Info, then by parameter index.
                    var paramList = foundRow.Field<string[][]>(3);
                    var selectedIndex = paramInfo.SelectedIndex;
                    // A selected index past the end of the array changes nothing and the method
                    // returns false.
                    if (paramInfo.SelectedIndex < paramList.Length)
                    {
                        // Moves forward to the first entry with more items than the current
                        // parameter index. If paramList[0] has 2 items and paramList[1] has 3,
                        // ParameterIndex 2 moves the selection from 0 to 1.
                        while ((selectedIndex < paramList.Length)
                               && (paramList[selectedIndex].Length <= paramInfo.ParameterIndex))
                        {
                            ++selectedIndex;
                        }

                        // When no entry is long enough the popup is left untouched and false tells
                        // the caller not to resize.
                        if (selectedIndex == paramList.Length)
                        {
                            return false;
                        }

                        // The flag is raised only around this assignment, the one step here that
                        // can loop back into this method.
                        this._updatingParamInfo = true;
                        paramInfo.SelectedIndex = selectedIndex;
                        this._updatingParamInfo = false;

                        // The selected entry's text is replaced with the text for the current
                        // parameter; true makes the caller remeasure the popup.
                        paramInfo.Info[selectedIndex] =
                            paramList[selectedIndex][paramInfo.ParameterIndex];
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///     Creates the perl function info.
        /// </summary>
        private void LoadPerlFunctionInfo()
        {
            // Marking function-name unique and making it the primary key lets Rows.Find look
            // functions up by name everywhere in this class.
            var nameColumn = new DataColumn { ColumnName = "function-name", DataType = typeof(string), Unique = true };
            var quickInfoColumn = new DataColumn("function-info", typeof(string));
            // member-info holds one string per signature shown in the popup; parameter-info holds,
            // per signature, the strings swapped in as the caret moves between arguments.
            var memberListColumn = new DataColumn("member-info", typeof(string[]));
            var parameterListColumn = new DataColumn("parameter-info", typeof(string[][]));

            // Only presizes the list of declarations before they are turned into rows.
            var functions = new List<DynamicFunctionDeclaration>(200);

            // Add all Perl functions
            this._perlFunctionInfo = new DataTable();
            this._perlFunctionInfo.Columns.AddRange(
                new[]
                {
                    nameColumn,
                    quickInfoColumn,
                    memberListColumn,
                    parameterListColumn
                });
            // The primary key must be in place before rows are loaded so LoadDataRow can match on
            // it.
            this._perlFunctionInfo.PrimaryKey = new[] { nameColumn };
            // BeginInit and EndInit bracket the whole load, including the keyword dictionary and
            // the declarations built in between.
            this._perlFunctionInfo.BeginInit();

            // Load Perl Keywords
            // Maintain the information in a Name-Value data structure for future use
            this._perlKeywordInfo = new SortedDictionary<string, string>
                                 {
                                    { "continue", "Continue is actually a flow control statement rather than a function. If there is a continue block attached to a block (typically in a while or foreach ), it is always executed just before the conditional is about to be evaluated again. Thus it can be used to increment a loop variable, even when the loop has been continued via the next statement." },
                                    { "defined", "Test whether a value, variable, or function is defined." },
                                    { "delete", "Deletes a value from a hash." },
                                    { "do", "Turn a BLOCK into a TERM." },
                                    { "each", "Retrieve the next key/value pair from a hash." },
                                    { "else", "Default conditional block to run only if all previous conditional statements are false." },
                                    { "elsif", "Conditional block to run only if all previous conditional statements are false." },
                                    { "exists", "Test whether a hash key is present." },
                                    { "for", "Execute a code block a given number of times or until the condition is false or iterate over an array object." },
                                    { "foreach", "Iterate over an array object." },
                                    { "goto", "Create spaghetti code." },
                                    { "if", "Conditionally execute a block of code if the statement is true." },
                                    { "keys", "Retrieve list of indices from a hash." },
                                    { "last", "Exit a block prematurely." },
                                    { "local", "Create a temporary value for a global variable (dynamic scoping)." },
                                    { "m//", "Match a string with a regular expression pattern." },
                                    { "my", "Declare and assign a local variable (lexical scoping)." },
                                    { "next", "Iterate a block prematurely." },
                                    { "no", "Unimport some module symbols or semantics at compile time." },
                                    { "our", "Declare and assign a package variable (lexical scoping)." },
                                    { "q//", "Singly quote a string." },
                                    { "qq//", "Doubly quote a string." },
                                    { "qr//", "Compile a regular expression pattern." },
                                    { "qw//", "Quote a list of words." },
                                    { "qx//", "Backquote quote a string." },
                                    { "redo", "Start this loop iteration over again." },
                                    { "ref", "Find out the type of object being referenced." },
                                    { "return", "Get out of a function early." },
                                    { "reverse", "Flip a string or a list." },
                                    { "s///", "Replace a regular expression pattern with a string." },
                                    { "scalar", "Force a scalar context." },
                                    { "study", "Optimize input data for repeated searches." },
                                    { "sub", "Declare a subroutine, possibly anonymously." },
                                    { "tell", "Get current seekpointer on a filehandle." },
                                    { "telldir", "Get current seekpointer on a directory handle." },
                                    { "tie", "Bind a variable to an object class." },
                                    { "tied", "Get a reference to the object underlying a tied variable." },
                                    { "time", "Return number of seconds since 1970." },
                                    { "tr///", "Transliterate a string." },
                                    { "undef", "Remove a variable or function definition." },
                                    { "unless", "Conditionally execute a code block if the statement is false" },
                                    { "untie", "Break a tie binding to a variable." },
                                    { "until", "Execute a code block a given number of times or until the condition is true." },
                                    { "use", "Load in a module at compile time." },
                                    { "values", "Return a list of the values in a hash." },
                                    { "wantarray", "Get void vs. scalar vs. list context of current subroutine call." },
                                    { "while", "Execute a block continually while the statement is true." },
                                    { "y///", "Transliterate a string." },
                                    { "__FILE__", "Represents the current file name." },
                                    { "__LINE__", "Represents the current line number." },
                                    { "-r", "Returns true if file is readable by effective uid/gid." },
                                    { "-w", "Returns true if file is writable by effective uid/gid." },
                                    { "-x", "Returns true if file is executable by effective uid/gid." },
                                    { "-o", "Returns true if file is owned by effective uid." },
                                    { "-R", "Returns true if file is readable by real uid/gid." },
                                    { "-W", "Returns true if file is writable by real uid/gid." },
                                    { "-X", "Returns true if file is executable by real uid/gid." },
                                    { "-O", "Returns true if file is owned by real uid." },
                                    { "-e", "Returns true if file exists." },
                                    { "-z", "Returns true if file has zero size (is empty)." },
                                    { "-s", "Test if file has nonzero size (returns size in bytes)." },
                                    { "-f", "Returns true if file is a plain file." },
                                    { "-d", "Returns true if file is a directory." },
                                    { "-l", "Returns true if file is a symbolic link." },
                                    { "-S", "Returns true if file is a socket." },
                                    { "-b", "Returns true if file is a block special file." },
                                    { "-c", "Returns true if file is a character special file." },
                                    { "-T", "Returns true if file is an ASCII text file." },
                                    { "-B", "Returns true if file is a binary file." }
                                 };

            // Prepare Perl function information 
            // ("Name", "Description", New Object() {Overload1 Parameters{Parameter1 Name, Parameter2 Name}, Overload2 Parameters{Parameter1 Name, Parameter2 Name}})
            functions.Add(new DynamicFunctionDeclaration("abs", "Returns the absolute value of an argument.", new[] { new DynamicFunctionOverload("Returns the absolute value of $_."), new DynamicFunctionOverload("Returns the absolute value of X.", new DynamicFunctionParameter("X", "a number.")) }));
            // A function with a single signature and no parameterless form; a parameterless form,
            // as with abs, is written as an overload without parameters.
            functions.Add(new DynamicFunctionDeclaration("atan2", "Returns the arctangent of Y/X in the range -PI to PI.", new[] { new DynamicFunctionOverload("Returns the arctangent of Y/X in the range -PI to PI.", new DynamicFunctionParameter("Y", "a number."), new DynamicFunctionParameter("X", "a number.")) }));
            functions.Add(new DynamicFunctionDeclaration("binmode", "Arranges for a file handle to be read or written in \"binary\" or \"text\" mode on systems where the run-time libraries distinguish between binary and text files.", new[] { new DynamicFunctionOverload("Arranges for FILEHANDLE to be read or written in \"binary\" or \"text\" mode on systems where the run-time libraries distinguish between binary and text files.", new DynamicFunctionParameter("FILEHANDLE", "a file handle object. If FILEHANDLE is an expression, the value is taken as the name of the file handle.")), new DynamicFunctionOverload("Arranges for FILEHANDLE to be read or written in \"binary\" or \"text\" mode with multiple directives specified by LAYER<br/>which alter the behavior of the FILEHANLDE on systems where the run-time libraries distinguish between binary and text files.", new DynamicFunctionParameter("FILEHANDLE", "a file handle object. If FILEHANDLE is an expression, the value is taken as the name of the file handle."), new DynamicFunctionParameter("LAYER", "a single string that may contain multiple directives to alter the behavior of FILEHANDLE.")) }));
            functions.Add(new DynamicFunctionDeclaration("bless", "This function tells the specified object referenced that it is now an object in the specified package.", new[] { new DynamicFunctionOverload("This function tells the object referenced by REF that it is now an object in the current package.", new DynamicFunctionParameter("REF", "a perl object.")), new DynamicFunctionOverload("This function tells the object referenced by REF that it is now an object in the CLASSNAME package.", new DynamicFunctionParameter("REF", "a perl object."), new DynamicFunctionParameter("CLASSNAME", "the package name to be given to REF.")) }));
            functions.Add(new DynamicFunctionDeclaration("caller", "Returns the context of the current subroutine call.", new[] { new DynamicFunctionOverload("Returns the context of the current subroutine call."), new DynamicFunctionOverload("Returns the context of the current subroutine call. With EXPR, it returns some extra information that the debugger uses to print a stack trace.", new DynamicFunctionParameter("EXPR", "indicates how many call frames to go back before the current one.")) }));
            functions.Add(new DynamicFunctionDeclaration("chdir", "Changes the working directory to the specified argument, if possible.  It returns true on success, false otherwise.", new[] { new DynamicFunctionOverload("Changes to the directory specified by $ENV{HOME} , if set; if not, changes to the directory specified by $ENV{LOGDIR}."), new DynamicFunctionOverload("Changes the working directory to EXPR, if possible.  It returns true on success, false otherwise.", new DynamicFunctionParameter("EXPR", "the working directory to be change.")) }));
            functions.Add(new DynamicFunctionDeclaration("chmod", "Changes the permissions of a list of files.", new[] { new DynamicFunctionOverload("Changes the permissions of a list of files. Returns the number of files successfully changed.", new DynamicFunctionParameter("MODE", "the numeric mode which should probably be an octal number, and which definitely should not be a string of octal digits: 0644 is okay, but \"0644\" is not."), new DynamicFunctionParameter("FILES", "the file names to be changed.")) }));
            functions.Add(new DynamicFunctionDeclaration("chomp", "Removes any trailing string that corresponds to the current value of $/. It returns the total number of characters removed from all its arguments.", new[] { new DynamicFunctionOverload("Removes any trailing string that corresponds to the current value of $/ from $_. It returns the total number of characters removed."), new DynamicFunctionOverload("Removes any trailing string that corresponds to the current value of $/ from VARIABLE. It returns the total number of characters removed from all its arguments.<br/>If VARIABLE is a hash, it chomps the hash's values, but not its keys.<br/>If VARIABLE is a list, each element is chomped, and the total number of characters removed is returned.", new DynamicFunctionParameter("VARIABLE", "the perl variable to be chomped.")) }));
            functions.Add(new DynamicFunctionDeclaration("chop", "Chops off the last character of a string and returns the character chopped.", new[] { new DynamicFunctionOverload("Chops off the last character of $_ and returns the character chopped."), new DynamicFunctionOverload("Chops off the last character of VARIABLE and returns the character chopped. If VARIABLE is a hash, it chops the hash's values, but not its keys.<br/>If VARIABLE is a list, each element is chopped. Only the value of the last chop is returned.", new DynamicFunctionParameter("VARIABLE", "the perl variable to be chopped.")) }));
            functions.Add(new DynamicFunctionDeclaration("chown", "Changes the owner (and group) of a list of files. Returns the number of files successfully changed.", new[] { new DynamicFunctionOverload("Changes the owner (and group) of LIST to UID and GID. Returns the number of files successfully changed.", new DynamicFunctionParameter("UID", "the uid number to be changed. -1 is interpreted to leave it unchanged."), new DynamicFunctionParameter("GID", "the gid number to be changed. -1 is interpreted to leave it unchanged."), new DynamicFunctionParameter("LIST", "the list of files to be changed.")) }));
            functions.Add(new DynamicFunctionDeclaration("chr", "Returns the character represented by a number in the character set.", new[] { new DynamicFunctionOverload("Returns the character represented by $_ in the character set."), new DynamicFunctionOverload("Returns the character represented by NUMBER in the character set.", new DynamicFunctionParameter("NUMBER", "the number to have its ASCII or Unicode character retrieved.")) }));
            functions.Add(new DynamicFunctionDeclaration("close", "Closes the file or pipe associated with the file handle, flushes the IO buffers, and closes the system file descriptor. Returns true if those operations succeed and if no error was reported by any PerlIO layer.", new[] { new DynamicFunctionOverload("Closes the current file or pipe associated, flushes the IO buffers, and closes the system file descriptor. Returns true if those operations succeed and if no error was reported by any PerlIO layer."), new DynamicFunctionOverload("Closes FILEHANDLE and flushes the IO buffers, and closes the system file descriptor. Returns true if those operations succeed and if no error was reported by any PerlIO layer.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to be closed.")) }));
            functions.Add(new DynamicFunctionDeclaration("closedir", "Closes a directory opened by \"opendir\" and returns the success of that system call.", new[] { new DynamicFunctionOverload("Closes DIRHANDLE opened by \"opendir\" and returns the success of that system call.", new DynamicFunctionParameter("DIRHANDLE", "the directory handle to be closed.")) }));
            functions.Add(new DynamicFunctionDeclaration("cos", "Returns the cosine of and expression (expressed in radians).", new[] { new DynamicFunctionOverload("Returns the cosine of $_ (expressed in radians)."), new DynamicFunctionOverload("Returns the cosine of EXPR (expressed in radians).", new DynamicFunctionParameter("EXPR", "the expression to compute cosine.")) }));
            // Descriptions contain <br/> and <em> tags, which are stored unchanged and reach the
            // quick info and member list as written.
            functions.Add(new DynamicFunctionDeclaration("die", "Raises an exception.", new[] { new DynamicFunctionOverload("Raises an exception and exists with a non-zero value.  Inside an \"eval\" the error message is stuffed into $@ and the \"eval\" is terminated."), new DynamicFunctionOverload("Raises an exception and prints LIST to STDERR and exits with a non-zero value. Inside an \"eval\" the error message is stuffed into $@ and the \"eval\" is terminated.", new DynamicFunctionParameter("LIST", "the list of strings or string to be printed.")) }));
            functions.Add(new DynamicFunctionDeclaration("eof", "Returns true if the next read on a file handle will return end of file or is not open.", new[] { new DynamicFunctionOverload("Returns true if the next read on STDIN will return end of file or is not open."), new DynamicFunctionOverload("Returns true if the next read on FILEHANDLE will return end of file or is not open.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to be tested.")) }));
            // eval has three signatures, one without parameters, one taking EXPR and one taking
            // BLOCK, so parameter info offers three entries.
            functions.Add(new DynamicFunctionDeclaration("eval", "The value of expression is parsed and executed as if it were a little Perl program or is used to trap exceptions.", new[] { new DynamicFunctionOverload("$_ is parsed and executed as if it were a little Perl program."), new DynamicFunctionOverload("EXPR is parsed and executed as if it were a little Perl program.", new DynamicFunctionParameter("EXPR", "the string to be parsed and executed.")), new DynamicFunctionOverload("Trap exceptions in BLOCK and $@ is set to the error message.", new DynamicFunctionParameter("BLOCK", "the block of perl code to trap exceptions.")) }));
            functions.Add(new DynamicFunctionDeclaration("exp", "Returns <em>e</em> (the natural logarithm base) to the power of an expression.", new[] { new DynamicFunctionOverload("Returns <em>e</em> (the natural logarithm base) to the power of $_."), new DynamicFunctionOverload("Returns <em>e</em> (the natrual logarithm base) to the power of EXPR", new DynamicFunctionParameter("EXPR", "the number that specifies a power.")) }));
            functions.Add(new DynamicFunctionDeclaration("flock", "Apply an advisory lock on an open file. Returns true for success, false on failure.", new[] { new DynamicFunctionOverload("Apply an advisory OPERATION on FILEHANDLE. Returns true for success, false on failure.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to apply the lock."), new DynamicFunctionParameter("OPERATION", "the type of lock to apply to FILEHANDLE. One of LOCK_SH, LOCK_EX, LOCK_UN, or LOCK_NB.")) }));
            functions.Add(new DynamicFunctionDeclaration("fork", "Create a new process just like this one.", new[] { new DynamicFunctionOverload("Create a new process just like this one.") }));
            functions.Add(new DynamicFunctionDeclaration("getc", "Get\tthe next character from the file handle.", new[] { new DynamicFunctionOverload("Get the next character from STDIN."), new DynamicFunctionOverload("Gets the next character from FILEHANDLE, or the undefined value at end of file.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to retrieve the next character.")) }));
            functions.Add(new DynamicFunctionDeclaration("glob", "Expand filenames using wildcards.", new[] { new DynamicFunctionOverload("Expand filenames specified in $_ using wildcards."), new DynamicFunctionOverload("Expand filenames specified in EXPR using wildcards. In list context, returns a (possibly empty) list of filename expansions on the value of EXPR", new DynamicFunctionParameter("EXPR", "the filenames to be expanded.")) }));
            functions.Add(new DynamicFunctionDeclaration("gmtime", "Convert UNIX time into a record or string using Greenwich time.", new[] { new DynamicFunctionOverload("Convert unix time return from \"time\" into record or string using Greenwich time."), new DynamicFunctionOverload("Convert UNIX time into record or string using Greenwich time.", new DynamicFunctionParameter("UNIX", "a unix time stamp.")) }));
            functions.Add(new DynamicFunctionDeclaration("grep", "Locate elements in a list and test if true against a given criterion.", new[] { new DynamicFunctionOverload("Locate elements in LIST using EXPR to test if true against a given criterion.", new DynamicFunctionParameter("EXPR", "a regular expression for testing array elements."), new DynamicFunctionParameter("LIST", "the perl array to be tested.")), new DynamicFunctionOverload("Locate elements in LIST using BLOCK to test if true against a given criterion.", new DynamicFunctionParameter("BLOCK", "perl function or block of code that returns true if the array elements match the condition, false otherwise."), new DynamicFunctionParameter("LIST", "the perl array to be tested.")) }));
            functions.Add(new DynamicFunctionDeclaration("hex", "Convert a string to a hexadecimal number.", new[] { new DynamicFunctionOverload("Convert string stored in $_ to a hexadecimal number."), new DynamicFunctionOverload("Convert EXPR to a hexadecimal number.", new DynamicFunctionParameter("EXPR", "the perl string to be interpreted.")) }));
            functions.Add(new DynamicFunctionDeclaration("index", "Returns the position of the first occurrence of a substring in a string at or after a position.", new[] { new DynamicFunctionOverload("Returns the position of the first occurrence of SUBSTR in STR starting at the beginning.", new DynamicFunctionParameter("STR", "the string to be searched."), new DynamicFunctionParameter("SUBSTR", "the string to be found.")), new DynamicFunctionOverload("Returns the position of the first occurrence of SUBSTR in STR starting at POSITION.", new DynamicFunctionParameter("STR", "the string to be searched."), new DynamicFunctionParameter("SUBSTR", "the string to be found."), new DynamicFunctionParameter("POSITION", "the start position to begin searching.")) }));
            functions.Add(new DynamicFunctionDeclaration("int", "Get the integer portion of a number.", new[] { new DynamicFunctionOverload("Get the integer portion of a $_.<br/>You should not use this function for rounding: one because it truncates towards 0, and two because machine representations of floating-point numbers can sometimes produce counterintuitive results."), new DynamicFunctionOverload("Get the integer portion of EXPR.<br/>You should not use this function for rounding: one because it truncates towards 0, and two because machine representations of floating-point numbers can sometimes produce counterintuitive results.", new DynamicFunctionParameter("EXPR", "the expression to retrieve the integer portion.")) }));
            functions.Add(new DynamicFunctionDeclaration("join", "Join a list into a string using a separator.", new[] { new DynamicFunctionOverload("Join LIST into a string EXPR.", new DynamicFunctionParameter("EXPR", "the delimiter to be inserted between each item in LIST."), new DynamicFunctionParameter("LIST", "a perl array to be joined.")) }));
            functions.Add(new DynamicFunctionDeclaration("lc", "Return lower-case version of a string.", new[] { new DynamicFunctionOverload("Return lower-case version of $_."), new DynamicFunctionOverload("Return lower-case version of EXPR", new DynamicFunctionParameter("EXPR", "the string to be lower-cased.")) }));
            functions.Add(new DynamicFunctionDeclaration("lcfirst", "Return a string with just the next letter in lower case.", new[] { new DynamicFunctionOverload("Return a string with just the next letter in lower case from $_."), new DynamicFunctionOverload("Return a string with just the next letter in lower case from EXPR.", new DynamicFunctionParameter("EXPR", "the string to lower-case the first letter.")) }));
            functions.Add(new DynamicFunctionDeclaration("length", "Return the number of bytes in a string.", new[] { new DynamicFunctionOverload("Return the number of bytes in $_."), new DynamicFunctionOverload("Return the number of bytes in EXPR.", new DynamicFunctionParameter("EXPR", "a perl string.")) }));
            functions.Add(new DynamicFunctionDeclaration("localtime", "Convert UNIX time into a record or string using local time.", new[] { new DynamicFunctionOverload("Convert Unix time return from \"time\" into a record or string using local time."), new DynamicFunctionOverload("Convert UNIX time into a record or string using local time", new DynamicFunctionParameter("UNIX", "a unix time stamp.")) }));
            functions.Add(new DynamicFunctionDeclaration("log", "Retrieve the natural logarithm (base <em>e</em>) for a number.", new[] { new DynamicFunctionOverload("Retrieve the natural logarithm for $_."), new DynamicFunctionOverload("Returns the natural logarithm (base <em>e</em>) of EXPR.", new DynamicFunctionParameter("EXPR", "the expression to compute the natural logarithm.")) }));
            functions.Add(new DynamicFunctionDeclaration("map", "Apply a change to a list to get back a new list with the changes.", new[] { new DynamicFunctionOverload("Evaluates the BLOCK for each element of LIST.", new DynamicFunctionParameter("BLOCK", "a block of perl code or a perl function."), new DynamicFunctionParameter("LIST", "the perl array to enumerate.")) }));
            functions.Add(new DynamicFunctionDeclaration("oct", "Convert a string to an octal number.", new[] { new DynamicFunctionOverload("Convert $_ to an octal number."), new DynamicFunctionOverload("Convert EXPR to an octal number.", new DynamicFunctionParameter("EXPR", "a perl expression to be interpreted as an octal string.<br/>If EXPR happens to start off with 0x , interprets it as a hex string. If EXPR starts off with 0b, it is interpreted as a binary string. Leading whitespace is ignored in all three cases.")) }));
            functions.Add(new DynamicFunctionDeclaration("open", "Open a file, pipe, or descriptor.", new[] { new DynamicFunctionOverload("Opens the file in read mode whose filename is given by EXPR, and associates it with FILEHANDLE.", new DynamicFunctionParameter("FILEHANDLE", "the file handle name."), new DynamicFunctionParameter("EXPR", "the file name to be opened.")), new DynamicFunctionOverload("Opens the file with MODE whose filename is given by EXPR, and associates it with FILEHANDLE.", new DynamicFunctionParameter("FILEHANDLE", "the file handle name."), new DynamicFunctionParameter("MODE", "the mode for the file to be opened with."), new DynamicFunctionParameter("EXPR", "the file name to be opened.")) }));
            functions.Add(new DynamicFunctionDeclaration("opendir", "Open a directory.", new[] { new DynamicFunctionOverload("Open a directory given by EXPR, and associates it with DIRHANDLE.", new DynamicFunctionParameter("DIRHANDLE", "the directory handle name"), new DynamicFunctionParameter("EXPR", "the directory name to be opened.")) }));
            functions.Add(new DynamicFunctionDeclaration("ord", "Find a character's numeric representation.", new[] { new DynamicFunctionOverload("Find the numeric representation for $_."), new DynamicFunctionOverload("Find the numeric representation for EXPR. If EXPR is an empty string, returns 0.", new DynamicFunctionParameter("EXPR", "a perl string.")) }));
            functions.Add(new DynamicFunctionDeclaration("pack", "Convert a list into a binary representation.", new[] { new DynamicFunctionOverload("Takes a LIST of values and converts it into a string using the rules given by the TEMPLATE. The resulting string is the concatenation of the converted values.", new DynamicFunctionParameter("TEMPLATE", "a sequence of characters that give the order and type of values."), new DynamicFunctionParameter("LIST", "the perl string to convert.")) }));
            functions.Add(new DynamicFunctionDeclaration("pop", "Remove the last element from an array and return it.", new[] { new DynamicFunctionOverload("Remove the last element from @_ and return it."), new DynamicFunctionOverload("Remove the last element from LIST and return it.", new DynamicFunctionParameter("LIST", "a perl array.")) }));
            functions.Add(new DynamicFunctionDeclaration("pos", "Find or set the offset for the last/next m//g search.", new[] { new DynamicFunctionOverload("Returns the offset of where the last m//g search left off for $_."), new DynamicFunctionOverload("Returns the offset of where the last m//g search left off for SCALAR.", new DynamicFunctionParameter("SCALAR", "a perl string.")) }));
            // print has three signatures; the second takes only FILEHANDLE, so once a second
            // argument is typed the refresh moves past it to a longer entry.
            functions.Add(new DynamicFunctionDeclaration("print", "Output a list to a file handle.", new[] { new DynamicFunctionOverload("Prints LIST to STDOUT.<br/>The current value of $, (if any) is printed between each LIST item. The current value of $\\ (if any) is printed after the entire LIST has been printed.", new DynamicFunctionParameter("LIST", "a string or a list of strings.")), new DynamicFunctionOverload("Prints $_ to FILEHANDLE.<br/>The current value of $, (if any) is printed between each list item. The current value of $\\ (if any) is printed after the entire list has been printed.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to send the output.")), new DynamicFunctionOverload("Prints LIST to FILEHANDLE.<br/>The current value of $, (if any) is printed between each LIST item. The current value of $\\ (if any) is printed after the entire LIST has been printed.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to send the output."), new DynamicFunctionParameter("LIST", "a string or a list of strings.")) }));
            functions.Add(new DynamicFunctionDeclaration("printf", "Output a formatted list to a file handle.", new[] { new DynamicFunctionOverload("Prints LIST to STDOUT using a format. The first argument of the list will be interpreted as the format.<br/>The current value of $, (if any) is printed between each LIST item.", new DynamicFunctionParameter("LIST", "a string or a list of strings.")), new DynamicFunctionOverload("Prints LIST to STDOUT using FORMAT.<br/>The current value of $, (if any) is printed between each list item.", new DynamicFunctionParameter("FORMAT", "the format to be used for each list item."), new DynamicFunctionParameter("LIST", "a string or a list of strings.")), new DynamicFunctionOverload("Prints LIST to FILEHANDLE using FORMAT.<br/>The current value of $, (if any) is printed between each LIST item.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to send the output."), new DynamicFunctionParameter("FORMAT", "the format to be used for each list item."), new DynamicFunctionParameter("LIST", "a string or a list of strings.")) }));
            functions.Add(new DynamicFunctionDeclaration("push", "Append one or more elements to an array.", new[] { new DynamicFunctionOverload("Append LIST to the end of ARRAY.", new DynamicFunctionParameter("ARRAY", "the perl array to be increased."), new DynamicFunctionParameter("LIST", "the values to be appended.")) }));
            functions.Add(new DynamicFunctionDeclaration("quotemeta", "Returns the value of an expression with all non-\"word\" characters back slashed.", new[] { new DynamicFunctionOverload("Returns the value of EXPR with all non-\"word\" characters back slashed.", new DynamicFunctionParameter("EXPR", "the expression to be escaped.")) }));
            functions.Add(new DynamicFunctionDeclaration("rand", "Retrieve the next pseudorandom number.", new[] { new DynamicFunctionOverload("Retrieve the next pseudorandom number between 0 and 1."), new DynamicFunctionOverload("Retrieve the next pseudorandom number between 0 and EXPR", new DynamicFunctionParameter("EXPR", "the exclusive upper bound of the random number returned.")) }));
            functions.Add(new DynamicFunctionDeclaration("read", "Fixed-length buffered input from a file handle.", new[] { new DynamicFunctionOverload("Attempts to read LENGTH characters of data into the beginning of variable SCALAR from the specified FILEHANDLE. Returns the number of characters actually read, 0 at end of file, or undef if there was an error.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to be read."), new DynamicFunctionParameter("SCALAR", "the variable to store the bytes read."), new DynamicFunctionParameter("LENGTH", "the number of characters to be read.")), new DynamicFunctionOverload("Attempts to read LENGTH characters of data into variable SCALAR starting at OFFSET from the specified FILEHANDLE. Returns the number of characters actually read, 0 at end of file, or undef if there was an error", new DynamicFunctionParameter("FILEHANDLE", "the file handle to be read."), new DynamicFunctionParameter("SCALAR", "the variable to store the bytes read."), new DynamicFunctionParameter("LENGTH", "the number of characters to be read."), new DynamicFunctionParameter("OFFSET", "the start position in SCALAR.<br/>A negative OFFSET specifies placement at that many characters counting backwards from the end of the string. A positive OFFSET greater than the length of SCALAR results in the string being padded to the required size with \"\0\" bytes before the result of the read is appended.")) }));
            functions.Add(new DynamicFunctionDeclaration("readdir", "Get a directory from a directory handle.", new[] { new DynamicFunctionOverload("Returns the next directory entry for DIRHANDLE.", new DynamicFunctionParameter("DIRHANDLE", "the directory handle to be read.")) }));
            functions.Add(new DynamicFunctionDeclaration("readline", "Fetch a record from a file.", new[] { new DynamicFunctionOverload("Fetch a record from FILEHANDLE until end-of-file is reached, whereupon the subsequent call returns undef.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to be read.")) }));
            functions.Add(new DynamicFunctionDeclaration("readpipe", "Execute a system command and collect standard output.", new[] { new DynamicFunctionOverload("EXPR is executed as a system command. The collected standard output of the command is returned. In scalar context, it comes back as a single (potentially multi-line) string. In list context, returns a list of lines.", new DynamicFunctionParameter("EXPR", "the system command and arguments to be executed.")) }));
            // rename, require and rewinddir declare a single overload with no parameters.
            functions.Add(new DynamicFunctionDeclaration("rename", "Change a filename.", new[] { new DynamicFunctionOverload("Change a filename.") }));
            functions.Add(new DynamicFunctionDeclaration("require", "Load in external functions from a library at runtime.", new[] { new DynamicFunctionOverload("Load in external functions from a library at runtime.") }));
            functions.Add(new DynamicFunctionDeclaration("rewinddir", "Reset directory handle.", new[] { new DynamicFunctionOverload("Reset directory handle.") }));
            functions.Add(new DynamicFunctionDeclaration("rindex", "Works just like \"index\" except that it returns the position of the last occurrence of a substring in a string beginning at or before a specified position.", new[] { new DynamicFunctionOverload("Works just like \"index\" except that it returns the position of the last occurrence of a substring in a string beginning at or before a specified position.") }));
            functions.Add(new DynamicFunctionDeclaration("rmdir", "Remove a directory if that directory is empty.", new[] { new DynamicFunctionOverload("Deletes the directory specified by $_ if that directory is empty. Returns true on success, false otherwise."), new DynamicFunctionOverload("Deletes the directory specified by FILENAME if that directory is empty. Returns true on success, false otherwise.", new DynamicFunctionParameter("FILENAME", "the empty directory to be deleted.")) }));
            functions.Add(new DynamicFunctionDeclaration("seek", "Reposition file pointer for random-access I/O.", new[] { new DynamicFunctionOverload("Reposition FILEHANDLE pointer to POSITION relative to WHENCE.", new DynamicFunctionParameter("FILEHANDLE", "the file handle to move the I/O pointer."), new DynamicFunctionParameter("POSITION", "number of bytes to move the I/O pointer."), new DynamicFunctionParameter("WHENCE", " 0 to set the new position in bytes to POSITION; 1 to set it to the current position plus POSITION; and 2 to set it to EOF plus POSITION, typically negative.")) }));
            functions.Add(new DynamicFunctionDeclaration("seekdir", "Reposition directory pointer.", new[] { new DynamicFunctionOverload("Reposition DIRHANDLE pointer to POSITION.", new DynamicFunctionParameter("DIRHANDLE", "the directory handle to move the I/O pointer."), new DynamicFunctionParameter("POSITION", "offset to move the I/O pointer.")) }));
            functions.Add(new DynamicFunctionDeclaration("shift", "Remove the first element of an array, and return it.", new[] { new DynamicFunctionOverload("Remove the first element in @_, and return it, shortening the array by 1 and moving everything down."), new DynamicFunctionOverload("Remove the first element in ARRAY, and return it, shortening the array by 1 and moving everything down.", new DynamicFunctionParameter("ARRAY", "the perl array to be shifted.")) }));
            functions.Add(new DynamicFunctionDeclaration("sin", "Return the sine of a number.", new[] { new DynamicFunctionOverload("Return the sine of $_."), new DynamicFunctionOverload("Return the sine of EXPR", new DynamicFunctionParameter("EXPR", "a number to compute the sine.")) }));
            functions.Add(new DynamicFunctionDeclaration("sleep", "Wait for some number of seconds.", new[] { new DynamicFunctionOverload("Wait forever."), new DynamicFunctionOverload("Wait for EXPR seconds.", new DynamicFunctionParameter("EXPR", "an integer.")) }));
            functions.Add(new DynamicFunctionDeclaration("sort", "Sort a list of values.", new[] { new DynamicFunctionOverload("Sort LIST of values in standard string comparison order.", new DynamicFunctionParameter("LIST", "the perl array to be sorted.")), new DynamicFunctionOverload("Sort LIST of values based on result from BLOCK.", new DynamicFunctionParameter("LIST", "the perl array to be sorted."), new DynamicFunctionParameter("BLOCK", "the name of a subroutine or an anonymous, in-line sort subroutine that returns an integer less than, equal to, or greater than 0 , depending on how the elements of the list are to be ordered.")) }));
            // splice lists four signatures with one, two, three and four parameters, so each added
            // argument can move the selection to the next signature.
            functions.Add(new DynamicFunctionDeclaration("splice", "Add or remove elements anywhere in an array.", new[] { new DynamicFunctionOverload("Remove all elements from ARRAY and returns the elements removed.", new DynamicFunctionParameter("ARRAY", "the perl array to be cleared.")), new DynamicFunctionOverload("Removes all elements from ARRAY beginning at and after OFFSET and returns the elements removed.", new DynamicFunctionParameter("ARRAY", "the perl array to be cleared."), new DynamicFunctionParameter("OFFSET", "the index to be begin removing elements.")), new DynamicFunctionOverload("Removes LENGTH elements from ARRAY beginning at and after OFFSET and returns the elements removed.", new DynamicFunctionParameter("ARRAY", "the perl array to be cleared."), new DynamicFunctionParameter("OFFSET", "the index to be begin removing elements."), new DynamicFunctionParameter("LENGTH", "the number of elements to remove.")), new DynamicFunctionOverload("Removes LENGTH elements from ARRAY beginning at and after OFFSET and replaces them with LIST and returns the elements removed.", new DynamicFunctionParameter("ARRAY", "the perl array to be cleared."), new DynamicFunctionParameter("OFFSET", "the index to be begin removing elements."), new DynamicFunctionParameter("LENGTH", "the number of elements to remove."), new DynamicFunctionParameter("LIST", "the perl array whose elements will be inserted.")) }));
            // split has four signatures, starting with one that takes no parameters.
            functions.Add(new DynamicFunctionDeclaration("split", "Split up a string using a regular expression delimiter.", new[] { new DynamicFunctionOverload("Splits $_ base on whitespace (after skipping any leading whitespace) and returns that list."), new DynamicFunctionOverload("Splits $_ based on PATTERN and returns that list.", new DynamicFunctionParameter("PATTERN", "the regular expression for matching delimiting characters. Anything matching PATTERN is taken to be a delimiter separating the fields.")), new DynamicFunctionOverload("Splits EXPR based on PATTERN and returns that list.", new DynamicFunctionParameter("PATTERN", "the regular expression for matching delimiting characters. Anything matching PATTERN is taken to be a delimiter separating the fields."), new DynamicFunctionParameter("EXPR", "the string to be split into a list.")), new DynamicFunctionOverload("Splits EXPR based on PATTERN into LIMIT fields and returns that list.", new DynamicFunctionParameter("PATTERN", "the regular expression for matching delimiting characters. Anything matching PATTERN is taken to be a delimiter separating the fields."), new DynamicFunctionParameter("EXPR", "the string to be split into a list."), new DynamicFunctionParameter("LIMIT", "the maximum number of fields the EXPR will be split into.")) }));
            functions.Add(new DynamicFunctionDeclaration("sprintf", "Formatted print into a string.", new[] { new DynamicFunctionOverload("Returns a string FORMAT of EXPR.", new DynamicFunctionParameter("FORMAT", "the format to be used on EXPR."), new DynamicFunctionParameter("EXPR", "the string to be formatted.")) }));
            functions.Add(new DynamicFunctionDeclaration("sqrt", "Square root function.", new[] { new DynamicFunctionOverload("Return the positive square root of $_."), new DynamicFunctionOverload("Return the positive square root of EXPR.", new DynamicFunctionParameter("EXPR", "the number to be square rooted.")) }));
            functions.Add(new DynamicFunctionDeclaration("srand", "Seed the random number generator.", new[] { new DynamicFunctionOverload("Sets EXPR as the random number seed for the \"rand\" operator and returns it.", new DynamicFunctionParameter("EXPR", "the random number seed.")) }));
            functions.Add(new DynamicFunctionDeclaration("stat", "Get a file's status information.", new[] { new DynamicFunctionOverload("Returns a 13-element list giving the status info for a file with name $_."), new DynamicFunctionOverload("Returns a 13-element list giving the status info for a file with name EXPR.", new DynamicFunctionParameter("EXPR", "the name of the file to return it's status.")), new DynamicFunctionOverload("Returns a 13-element list giving the status info for FILEHANDLE", new DynamicFunctionParameter("FILEHANDLE", "an open file handle.")), new DynamicFunctionOverload("Returns a 13-element list giving the status info for DIRHANDLE", new DynamicFunctionParameter("DIRHANDLE", "an open directory handle.")) }));
            functions.Add(new DynamicFunctionDeclaration("substr", "Get or alter a portion of a string.", new[] { new DynamicFunctionOverload("Extracts a substring out of EXPR starting at OFFSET to the end of the string and returns it.", new DynamicFunctionParameter("EXPR", "the string to extract a substring."), new DynamicFunctionParameter("OFFSET", "the index to begin extracting.")), new DynamicFunctionOverload("Extracts a substring out of EXPR that is LENGTH characters long starting at OFFSET.", new DynamicFunctionParameter("EXPR", "the string to extract a substring."), new DynamicFunctionParameter("OFFSET", "the index to begin extracting."), new DynamicFunctionParameter("LENGTH", "the number of characters to extract.")), new DynamicFunctionOverload("Replaces LENGTH characters in EXPR starting at OFFSET with REPLACEMENT and returns the removed substring.", new DynamicFunctionParameter("EXPR", "the string to extract a substring."), new DynamicFunctionParameter("OFFSET", "the index to begin extracting."), new DynamicFunctionParameter("LENGTH", "the number of characters to extract."), new DynamicFunctionParameter("REPLACEMENT", "the string to be inserted.")) }));
            functions.Add(new DynamicFunctionDeclaration("system", "Run a separate program.", new[] { new DynamicFunctionOverload("Run a separate PROGRAM.", new DynamicFunctionParameter("PROGRAM", "a string or list of commands to be executed.")) }));
            functions.Add(new DynamicFunctionDeclaration("truncate", "Shorten a file.", new[] { new DynamicFunctionOverload("Truncates the file named by EXPR, to the specified LENGTH.", new DynamicFunctionParameter("EXPR", "the name of the file to be truncated."), new DynamicFunctionParameter("LENGTH", "the new file length in bytes.")), new DynamicFunctionOverload("Truncates the file opened on FILEHANDLE to the specified LENGTH. The position in the file of FILEHANDLE is left unchanged.", new DynamicFunctionParameter("FILEHANDLE", "an open file handle."), new DynamicFunctionParameter("LENGTH", "the new file length in bytes.")) }));
            functions.Add(new DynamicFunctionDeclaration("uc", "Return upper-case version of a string.", new[] { new DynamicFunctionOverload("Returns an uppercased version of $_."), new DynamicFunctionOverload("Returns an uppercased version of EXPR.", new DynamicFunctionParameter("EXPR", "the string to be uppercased.")) }));
            functions.Add(new DynamicFunctionDeclaration("ucfirst", "Return a string with just the next letter in upper case.", new[] { new DynamicFunctionOverload("Returns the value of $_ with the first character in uppercase."), new DynamicFunctionOverload("Returns the value of EXPR with the first character in uppercase.", new DynamicFunctionParameter("EXPR", "the string to have the first character in uppercase.")) }));
            functions.Add(new DynamicFunctionDeclaration("unlink", "Deletes a list of files.", new[] { new DynamicFunctionOverload("Deletes LIST of files.", new DynamicFunctionParameter("LIST", "names of files to be deleted.")) }));
            functions.Add(new DynamicFunctionDeclaration("unpack", "Convert binary structure into normal perl variables.", new[] { new DynamicFunctionOverload("Takes a binary EXPR and converts it into normal perl variables using the rules given by the TEMPLATE. The string is broken into chunks described by the TEMPLATE. Each chunk is converted separately to a perl value.", new DynamicFunctionParameter("TEMPLATE", "a sequence of characters that give the order and type of values."), new DynamicFunctionParameter("EXPR", "the binary structure to divide into converted chunks.")) }));
            // unshift is the last declaration; everything above is copied into the table by the
            // loop that follows.
            functions.Add(new DynamicFunctionDeclaration("unshift", "Prepend more elements to the beginning of a list.", new[] { new DynamicFunctionOverload("Prepend LIST to the beginning of ARRAY.", new DynamicFunctionParameter("ARRAY", "the array to insert more elements."), new DynamicFunctionParameter("LIST", "the list of items to be inserted.")) }));
            
            // Add all the Perl Functions and their respective metadata to a DataTable
            foreach (DynamicFunctionDeclaration function in functions)
            {
                // Each declaration becomes one row in column order: name, quick info, member-list
                // strings and parameter-list arrays. Passing true accepts each row as it loads,
                // and with a primary key set, a repeated name updates the existing row instead of
                // adding a second one.
                this._perlFunctionInfo.LoadDataRow(
                    new object[] { function.Name, function.QuickInfo, function.GetMemberListInfo(), function.GetParameterListInfo() }, 
                    true);
            }

            // EndInit closes the initialization opened by BeginInit before the table is used.
            this._perlFunctionInfo.EndInit();
            // Marks every row as unchanged, so the table starts with no pending edits.
            this._perlFunctionInfo.AcceptChanges();
        }

        /// <summary>
        /// Creates the member list.
        /// </summary>
        /// <param name="oInfo">The o information.</param>
        /// <param name="strTokenText">The string token text.</param>
        /// <param name="imageIndex">Index of the image.</param>
        /// <returns></returns>
        private IEnumerable<IntelliPromptMemberListItem> CreateMemberList(IDictionary<string, string> oInfo, string strTokenText, int imageIndex)
        {
            // Keys are matched case-insensitively anywhere in the text, so an empty token text
            // matches every key and "ea" lists "each". Items come out in the dictionary's sorted
            // key order and are materialized into an array at once.
            return
                oInfo.Where(kvp => kvp.Key.IndexOf(strTokenText, StringComparison.OrdinalIgnoreCase) != -1).Select(
                    kvp => new IntelliPromptMemberListItem(kvp.Key, imageIndex, kvp.Value)).ToArray();
        }

        /// <summary>
        /// The types of scripts supported.
        /// </summary>
        public enum ScriptWords
        {
            /// <summary>
            /// BRASATEC script
            /// </summary>
            BRASATEC,
            /// <summary>
            /// Data generator script
            /// </summary>
            DataGenerator
        }
    }
}
