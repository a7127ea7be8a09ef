/*
 * Supplies a SyntaxEditor language for a scripting dialect with embedded Perl blocks: it marks
 * curly-brace tokens as outlining blocks and drives the member list, parameter info and quick info
 * popups from rows looked up in DynamicLanguageResources. The key and trigger handlers reload two
 * application settings on every event, and these can turn off prompts, or prompts and lexical
 * parsing together, before anything else runs. Typed characters are dispatched by the ID of the
 * token ending at the caret: identifiers open the member list, parentheses auto-close and open
 * parameter info, and commas reopen it. Parameter info is built by walking tokens backward to the
 * enclosing '(' and the script word before it. UpdateParameterInfoSelectedText then refines it per
 * parameter, and a re-entrancy flag keeps it from recursing through the index-changed events.
 */
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Data.Lighthouse.Authoring.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ExcludeFromCodeCoverage]
    public class CalvaVelDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        #region Data Types

        /// <summary>
        /// Values start at 401 and each member is one higher, so OpenParenthesis is 403,
        /// CloseParenthesis 404 and BRASATECScriptWord 407. Inserting or reordering a member shifts
        /// every later ID the lexer must match.
        /// </summary>
        internal enum Tokens
        {
            Whitespace = 401,
            LineTerminator,
            OpenParenthesis,
            CloseParenthesis,
            Punctuation,
            ReservedWordOperator,
            BRASATECScriptWord,
            Identifier,
            Operator,
            RealNumber,
            IntegerNumber,
            HexIntegerNumber,

            StringStart,
            StringEnd,
            StringEscapedCharacter,
            StringDefault,

            CommentStart,
            CommentEnd,
            CommentStart2,
            CommentDefault,

            /// <summary>
            /// PerlDirectiveEnd (422) bounds the backward search in GetContainingFunction, so a
            /// function name before the previous directive end never supplies parameter info.
            /// </summary>
            PerlDirectiveStart,
            PerlDirectiveEnd,
        }

        #endregion

        #region Constructors

        public CalvaVelDynamicSyntaxLanguage()
        {
        }

        /// <summary>
        /// Passes key and secure unchanged to the base class; the parameterless constructor keeps
        /// the base defaults.
        /// </summary>
        public CalvaVelDynamicSyntaxLanguage(String key, Boolean secure)
            : base(key, secure)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// All three IntelliPrompt features report support unconditionally; whether anything is
        /// shown is decided by the settings flags checked in the event handlers.
        /// </summary>
        public override Boolean IntelliPromptMemberListSupported
        {
            get { return true; }
        }

        public override Boolean IntelliPromptParameterInfoSupported
        {
            get { return true; }
        }

        public override Boolean IntelliPromptQuickInfoSupported
        {
            get { return true; }
        }

        #endregion

        #region GetTokenOutliningAction

        /// <summary>
        /// Only the token at the stream's position is inspected, via Peek, so the stream is not
        /// advanced. Curly-brace tokens open and close a node under the shared key "CodeBlock". Any
        /// other token leaves outliningKey and tokenAction as the caller passed them.
        /// </summary>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref String outliningKey, ref OutliningNodeAction tokenAction)
        {
            switch (tokenStream.Peek().Key)
            {
                case "OpenCurlyBraceToken":
                    outliningKey = "CodeBlock";
                    tokenAction = OutliningNodeAction.Start;
                    break;

                case "CloseCurlyBraceToken":
                    outliningKey = "CodeBlock";
                    tokenAction = OutliningNodeAction.End;
                    break;
            }
        }

        #endregion

        #region Member Functions

        /// <summary>
        /// This literal must agree with the one in ShouldSerializeLineCommentDelimiter; changing
        /// only one makes a reset value count as non-default and get serialized.
        /// </summary>
        public override void ResetLineCommentDelimiter()
        {
            //  Resets the LineCommentDelimiter property to its default value.
            LineCommentDelimiter = "'";
        }

        public override Boolean ShouldSerializeLineCommentDelimiter()
        {
            //  Determines whether the LineCommentDelimiter property has been set to a non-default value and should be serialized.
            return (this.LineCommentDelimiter != "'");
        }

        /// <summary>
        /// Builds the list from the token just before the caret and matches by substring rather
        /// than prefix: a keyword is offered when the typed text appears anywhere in it, ignoring
        /// case, so typing "o" offers "Mod", "Not" and "Or". Always returns true, even when nothing
        /// ends up shown.
        /// </summary>
        public override Boolean ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            var itemList = new List<IntelliPromptMemberListItem>(2000);

            var currentToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
            var memberList = syntaxEditor.IntelliPrompt.MemberList;
            var imageIndex = 51;
            var tokenText = syntaxEditor.Document.GetTokenText(currentToken);
            // Plain keywords use image 51; "End Unverified" is the closing word for the block that
            // the snippet below opens.
            var npwords = new[] { "And", "Mod", "Not", "Or", "End Unverified" };
            foreach (var npword in npwords)
            {
                if (npword.IndexOf(tokenText, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    itemList.Add(new IntelliPromptMemberListItem(npword, imageIndex));
                }
            }
            // The whole phrase is tested against the typed text, so a fragment such as "perl" or
            // "unv" offers it; the item puts the phrase plus a line break before the caret and a
            // closing "End Unverified" after it.
            if ("Begin Unverified Perl".IndexOf(tokenText, StringComparison.OrdinalIgnoreCase) != -1)
            {
                itemList.Add(new IntelliPromptMemberListItem("Begin Unverified Perl",
                    imageIndex, "", "Begin Unverified Perl\r\n", "\r\nEnd Unverified"));
            }

            imageIndex = 15; // image index for "BRASATEC functions"
            // In these rows field 0 is the name, field 1 the description and field 3 the
            // per-overload parameter texts read by CreateIntelliPromptListItem.
            itemList.AddRange(DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.CalvaVel, tokenText)
                .Select(d => CreateIntelliPromptListItem(d, imageIndex))
                .ToArray());
            // List rows are added only while IncludeListBuilding is set and reuse image 15; they
            // get a name and description but never the "()" completion that CalvaVel rows may get.
            if (DynamicLanguageResources.IncludeListBuilding)
            {
                itemList.AddRange(DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.List, tokenText)
                    .Select(d => new IntelliPromptMemberListItem(d.Field<String>(0), imageIndex, d.Field<String>(1)))
                    .ToArray());
            }

            // Variables are added only once AuthoringVariables reports IsCompleted, so building
            // the list does not wait on them; until then they are left out. Field 1 of these rows
            // is a QuickInfoTypes value shown as "Type: …".
            if (DynamicLanguageResources.AuthoringVariables.IsCompleted)
            {
                imageIndex = 54; // image index for "BRASATEC Variables"
                itemList.AddRange(DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.AuthoringVariables, tokenText)
                    .Select(d => new IntelliPromptMemberListItem(d.Field<String>(0), imageIndex,
                        "Type: " + d.Field<QuickInfoTypes>(1).EnumToString())));
            }

            // Any list already open is aborted before refilling. Allowing a space lets multi-word
            // items such as "End Unverified" be typed without closing the list, and exact matching
            // is turned off so the typed text need not equal an item.
            memberList.Abort();
            memberList.ResetAllowedCharacters();
            memberList.AllowedCharacters.Add(' ');
            memberList.RequiresExactMatch = false;

            memberList.ImageList = SyntaxEditor.ReflectionImageList;

            memberList.Clear();
            memberList.AddRange(itemList.ToArray());
            // On selection the chosen item replaces the current token's span, given by its start
            // offset and length; an empty list is never shown.
            if (memberList.Count > 0)
            {
                memberList.Show(currentToken.StartOffset, currentToken.Length);
            }

            return true;
        }

        /// <summary>
        /// Scans backward from the caret token for the nearest open parenthesis that is still
        /// unclosed, jumping over complete (...) groups, and shows parameter info for the text
        /// after it. The scan is bounded by lowOffset: the position of the previous token with ID
        /// 17 if there is one, otherwise 500 characters before the caret, floored at 0.
        /// </summary>
        public override Boolean ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
        {
            var stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1 /* Inside params */);
            var previousParenToken = stream.GoToPreviousTokenWithID(17);
            var lowOffset = previousParenToken ? stream.Offset : Math.Max(0, syntaxEditor.Caret.Offset - 500);

            var paramStartOffset = -1;
            stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            stream.GoToCurrentTokenStart();
            var KeepLooping = true;
            // The loop ends at lowOffset or at the first unmatched '('. Example: in "f(a, g(b), "
            // read backward, the ')' of g(b) makes the stream jump to g's '(', and the scan
            // continues until it reaches f's '('.
            while (stream.Offset > lowOffset && KeepLooping)
            {
                var token = stream.ReadTokenReverse();
                switch (token.ID)
                {
                    case (Int32)Tokens.OpenParenthesis:
                        // Found open paren
                        paramStartOffset = token.EndOffset;
                        KeepLooping = false;
                        break;
                    case (Int32)Tokens.CloseParenthesis:
                        // We ended a different set off, so we need to go back to the beginning of that set
                        stream.GoToPreviousMatchingToken(token, (Int32)Tokens.OpenParenthesis);
                        break;
                }
            }

            // Short-circuit: ShowParameterInfoCore runs only when an open parenthesis was found;
            // paramStartOffset is that token's end offset, the first position inside the
            // parentheses.
            return paramStartOffset != -1 && ShowParameterInfoCore(syntaxEditor, paramStartOffset);
        }

        /// <summary>
        /// Tries the caret offset first and then one character back, so quick info works both with
        /// the caret inside a word and just after its last character. GetQuickInfo moves iOffset to
        /// the token start, which is where the tip is anchored.
        /// </summary>
        public override Boolean ShowIntelliPromptQuickInfo(SyntaxEditor syntaxEditor)
        {
            var iOffset = syntaxEditor.Caret.Offset;
            var info = GetQuickInfo(syntaxEditor, ref iOffset);
            if (info == null && iOffset > 0) // we might just be past the token, so try back one
            {
                iOffset = syntaxEditor.Caret.Offset - 1;
                info = GetQuickInfo(syntaxEditor, ref iOffset);
            }

            if (info != null)
            {
                syntaxEditor.IntelliPrompt.QuickInfo.Show(iOffset, info);
                return true;
            }
            return false;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Settings are reloaded on every keystroke. When prompts and highlighting are both
        /// disabled, lexical parsing is switched off and nothing else runs, not even the base
        /// handling. When only prompts are disabled, parsing is switched back on, but the base
        /// handling and all prompts are skipped.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            LoadSettings();
            if (_disablePromptANDHighlight)
            {
                syntaxEditor.Document.LexicalParsingEnabled = false;
            }
            else
            {
                if (!syntaxEditor.Document.LexicalParsingEnabled)
                    syntaxEditor.Document.LexicalParsingEnabled = true;
                if (_disablePrompt)
                {
                    return;
                }

                base.OnSyntaxEditorKeyTyped(syntaxEditor, e);

                // Navigation, modifier and deletion keys, plus Ctrl+Z and Ctrl+Y, stop here so
                // that moving the caret or undoing does not pop up prompts. Keys.ToString on a
                // combined value yields text such as "Z, Control", which is what the string checks
                // match.
                if (_ignoreKeys.Contains(e.KeyData) || e.KeyData.ToString().Equals("ShiftKey, Shift") || e.KeyData.ToString().Equals("ControlKey, Control") || e.KeyData.ToString().Equals("Z, Control") || e.KeyData.ToString().Equals("Y, Control"))
                {
                    return;
                }
                // The token ending just before the caret, read after the base handling, decides
                // which prompt the switch below opens.
                var currentToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);

                // Typing '(' inserts a ')' after the caret unless one already follows, and typing
                // ')' before an existing ')' overtypes it. This runs before the token switch,
                // which still uses the token read above.
                switch (e.KeyChar)
                {
                    case '(':
                    case ')':
                        AddReplaceParen(syntaxEditor, e.KeyChar);
                        break;
                }

                switch (currentToken.ID)
                {
                    case (Int32)Tokens.Identifier:
                        ShowIntelliPromptMemberList(syntaxEditor);
                        break;


                    // The caret offset itself is passed as the parameter start, since the caret
                    // sits right after the '(' just typed.
                    case (Int32)Tokens.OpenParenthesis: // We're inside an open param token
                        if (syntaxEditor.Caret.Offset > 1 && e.KeyChar == '(')
                        {
                            // We want param info before they even type the first inner char
                            ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
                        }
                        break;

                    case (Int32)Tokens.CloseParenthesis:
                        if (syntaxEditor.Caret.Offset > 1)
                        {
                            ShowIntelliPromptParameterInfo(syntaxEditor);
                        }
                        break;
                    // After a comma, parameter info is reopened only if it is hidden and only in
                    // the lexer's DefaultState, so commas inside strings or comments do not
                    // trigger it.
                    case (Int32)Tokens.Punctuation: // after a comma
                        if (!syntaxEditor.IntelliPrompt.ParameterInfo.Visible
                            && syntaxEditor.Caret.Offset > 1
                            && syntaxEditor.SelectedView.GetCurrentToken().LexicalState == LexicalStates["DefaultState"])
                        {
                            ShowIntelliPromptParameterInfo(syntaxEditor);
                        }
                        break;
                    // The literal token ID 19 is paired with a forward search for ID 20 from the
                    // current token. When no ID 20 follows, a line break and a closing "End
                    // Unverified" are wrapped around the caret, and any open member list is
                    // closed.
                    case 19:
                        {
                            var stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1);
                            var end = stream.GoToNextMatchingToken(currentToken, 20);
                            if (!end)
                            {
                                // No end.  Add it..  perl has to be ended with an custom control word End Unverified
                                syntaxEditor.SelectedView.InsertSurroundingText(default(DocumentModificationType), "\r\n", "\r\nEnd Unverified");
                                if (syntaxEditor.IntelliPrompt.MemberList.Visible)
                                {
                                    syntaxEditor.IntelliPrompt.MemberList.Abort();
                                }
                            }

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Uses the same settings gate as OnSyntaxEditorKeyTyped, except that parsing is never
        /// switched back on here. Only AutoReplaceTrigger reaches the base handler,
        /// MemberListTrigger opens this class's list, and any other trigger is ignored.
        /// </summary>
        protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
        {
            LoadSettings();
            if (_disablePromptANDHighlight)
            {
                syntaxEditor.Document.LexicalParsingEnabled = false;
            }
            else
            {
                if (_disablePrompt)
                {
                    return;
                }

                switch (e.Trigger.Key)
                {
                    case "AutoReplaceTrigger":
                        base.OnSyntaxEditorTriggerActivated(syntaxEditor, e);
                        break;
                    case "MemberListTrigger":
                        ShowIntelliPromptMemberList(syntaxEditor);
                        break;
                }
            }
        }

        /// <summary>
        /// Changing the overload refreshes the parameter text and then resizes the popup at its
        /// current location, since the new text can change its size; nothing is resized when the
        /// update made no change.
        /// </summary>
        protected override void OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
        {
            if (UpdateParameterInfoSelectedText(syntaxEditor))
            {
                syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
            }
        }

        /// <summary>
        /// Works the same as the overload handler; moving to a parameter the current overload lacks
        /// can also switch the selection to a later overload.
        /// </summary>
        protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
        {
            if (UpdateParameterInfoSelectedText(syntaxEditor))
            {
                syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
            }
        }

        /// <summary>
        /// Skips when the pointer is over no token or another handler has already set a tooltip.
        /// The tooltip is the quick info text looked up from the hovered token's start, and a null
        /// result leaves no tooltip.
        /// </summary>
        protected override void OnSyntaxEditorViewMouseHover(SyntaxEditor syntaxEditor, EditorViewMouseEventArgs e)
        {
            if (e.HitTestResult.Token == null || e.ToolTipText != null)
            {
                return;
            }

            var iOffset = e.HitTestResult.Token.StartOffset;
            e.ToolTipText = GetQuickInfo(syntaxEditor, ref iOffset);
        }

        /// <summary>
        /// Settings read by LoadSettings: the first disables both prompts and highlighting, the
        /// second disables only prompts.
        /// </summary>
        private const String NoColorPromptSettingKey = "TextEditorOptions.DisableColorPrompt";
        private const String NoBRASATECPromptSettingKey = "TextEditorOptions.DisableBRASATECPrompt";
        /// <summary>
        /// _disablePrompt is reloaded only while _disablePromptANDHighlight is false, so otherwise
        /// it keeps its last value; every handler tests the combined flag first, so that stale
        /// value is not read.
        /// </summary>
        private Boolean _disablePromptANDHighlight;
        private Boolean _disablePrompt;

        /// <summary>
        /// KeyData values are matched exactly, so a key combined with a modifier, such as
        /// Shift+Left, is a different value and is not in the set.
        /// </summary>
        private readonly HashSet<Keys> _ignoreKeys = new HashSet<Keys> { 
            Keys.Shift, Keys.ShiftKey,
            Keys.Control, Keys.ControlKey, 
            Keys.Capital, Keys.Alt,
            Keys.Delete, Keys.Home, Keys.End, Keys.Escape, Keys.Insert, Keys.Left, Keys.Right,
            Keys.Up, Keys.Down, Keys.Next, Keys.Prior, Keys.Back
        };

        /// <summary>
        /// Calls Load before each read, so a setting changed elsewhere takes effect on the next
        /// keystroke or trigger; both settings default to false, meaning prompts and highlighting
        /// are on.
        /// </summary>
        private void LoadSettings()
        {
            //We need to re-load cuz anyone can change this during the application
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            _disablePromptANDHighlight = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<Boolean>(NoColorPromptSettingKey, false);
            if (!_disablePromptANDHighlight)
            {
                _disablePrompt = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<Boolean>(NoBRASATECPromptSettingKey, false);
            }
        }

        /// <summary>
        /// Overtype for ')': when the token at the caret is already ')', Backspace and Delete
        /// remove the characters on both sides of the caret and one ')' is inserted before the
        /// caret, so the pair collapses to one. For '(' the token one character past the caret is
        /// checked instead.
        /// </summary>
        private void AddReplaceParen(SyntaxEditor syntaxEditor, Char c)
        {
            // Close Paren? Remove it & just advance
            var parenToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset);
            var parenToko = syntaxEditor.Document.GetTokenText(parenToken);
            switch (c)
            {
                case ')':
                    if (parenToko.Equals(")"))
                    {
                        syntaxEditor.SelectedView.Backspace();
                        syntaxEditor.SelectedView.Delete();
                        syntaxEditor.SelectedView.InsertSurroundingText(")", "");
                        return;
                    }
                    break;
                case '(':
                    parenToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1);
                    parenToko = syntaxEditor.Document.GetTokenText(parenToken);
                    break;
            }

            // For '(' a ')' is inserted after the caret unless the checked token is ')'. A ')'
            // that was not overtyped inserts nothing, because c is not '('.
            if (c == '(' && !parenToko.Equals(")"))
            {
                syntaxEditor.SelectedView.InsertSurroundingText("", ")");
            }
        }

        /// <summary>
        /// Set only around the SelectedIndex assignment in UpdateParameterInfoSelectedText, to keep
        /// the index-changed handlers from re-entering it.
        /// </summary>
        private Boolean _updatingParamInfo;

        /// <summary>
        /// iOffset is the first position inside the parentheses. The popup is hidden and cleared
        /// first, so every false return leaves parameter info closed. The previous overload index
        /// and function name are saved beforehand, so showing the same function again keeps the
        /// overload the user picked.
        /// </summary>
        private Boolean ShowParameterInfoCore(SyntaxEditor syntaxEditor, Int32 iOffset)
        {
            var parameterInfo = syntaxEditor.IntelliPrompt.ParameterInfo;
            var lastIndex = parameterInfo.SelectedIndex;
            var functionName = parameterInfo.Context as String;
            parameterInfo.Hide();
            parameterInfo.Info.Clear();
            parameterInfo.SelectedIndex = 0;

            var stream = syntaxEditor.Document.GetTextStream(iOffset);
            if (!stream.IsAtTokenStart)
            {
                stream.GoToCurrentTokenStart();
            }
            // The token just before iOffset must be the '(' and the one before that a script word;
            // anything else means there is no function call to describe.
            stream.GoToPreviousToken();

            if (stream.Token.ID != (Int32)Tokens.OpenParenthesis)
            {
                return false;
            }

            stream.GoToPreviousToken();
            if (stream.Token.ID != (Int32)Tokens.BRASATECScriptWord)
            {
                return false;
            }

            // GetContainingFunction works out the innermost function word enclosing iOffset, and
            // its text becomes the lookup key.
            var functionToken = GetContainingFunction(syntaxEditor, iOffset);
            if (functionToken != null)
            {
                var name = syntaxEditor.Document.GetTokenText(functionToken);

                // Starting from the '(' at iOffset - 1, the valid range runs to stream.Offset + 1
                // at the matching ')'; with no match it runs to one past the end of iOffset's
                // line. The popup is tied to this range.
                stream.Offset = iOffset - 1;
                TextRange range;
                if (stream.GoToNextMatchingToken(stream.Token, (Int32)Tokens.CloseParenthesis))
                {
                    range = new TextRange(iOffset, stream.Offset + 1);
                }
                else
                {
                    var line = syntaxEditor.Document.Lines.IndexOf(iOffset);
                    range = new TextRange(iOffset, Math.Max(iOffset, syntaxEditor.Document.Lines[line].EndOffset) + 1);
                }
                parameterInfo.ValidTextRange = range;
                parameterInfo.CloseDelimiterCharacter = ')';

                // CalvaVel entries take precedence over List entries with the same name; field 2
                // holds one signature string per overload.
                var functionInfo = DynamicLanguageResources.FindInfo(name, LanguageResourcesFunctionInfoType.CalvaVel) ??
                                   DynamicLanguageResources.FindInfo(name, LanguageResourcesFunctionInfoType.List);
                if (functionInfo == null)
                {
                    return false;
                }

                parameterInfo.Info.AddRange(functionInfo.Field<String[]>(2));
                parameterInfo.Context = name;
                // The previous overload is restored only for the same function; a different
                // function starts at overload 0.
                if (name == functionName)
                {
                    parameterInfo.SelectedIndex = lastIndex;
                }
                parameterInfo.UpdateParameterIndex();

                parameterInfo.HideOnParentFormDeactivate = true;
                parameterInfo.Show(iOffset);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks backward over open parentheses from iOffset, never past the previous
        /// PerlDirectiveEnd token, or offset 0 when there is none. A '(' not preceded by a script
        /// word resets the result to null. The walk stops at a script word before a '(' whose
        /// matching ')' is missing or lies at or after iOffset.
        /// </summary>
        private IToken GetContainingFunction(SyntaxEditor syntaxEditor, Int32 iOffset)
        {
            var textStream = syntaxEditor.Document.GetTextStream(iOffset);
            IToken returnToken = null;

            // Keep track of the previous perl directive end
            var lowOffset = 0;
            if (textStream.GoToPreviousTokenWithID((Int32)Tokens.PerlDirectiveEnd))
            {
                lowOffset = textStream.Offset;
            }

            textStream = syntaxEditor.Document.GetTextStream(iOffset);
            if (!textStream.IsAtTokenStart)
            {
                textStream.GoToCurrentTokenStart();
            }

            while (textStream.GoToPreviousTokenWithID((Int32)Tokens.OpenParenthesis) && // Go until the inner-most enclosing paren
                   textStream.Offset > lowOffset) // don't cross the perl directive end
            {
                var openTokenStart = textStream.Token;
                returnToken = textStream.ReadTokenReverse();
                if (returnToken.ID != (Int32)Tokens.BRASATECScriptWord)
                {
                    returnToken = null;
                }
                else if (!textStream.GoToNextMatchingToken(openTokenStart, (Int32)Tokens.CloseParenthesis) // no end found
                         || (openTokenStart.StartOffset <= iOffset && iOffset <= textStream.Offset)) // it covers our offset
                {
                    break;
                }
            }
            return returnToken;
        }

        /// <summary>
        /// For a script word, returns its description (CalvaVel first, then List); for a known
        /// authoring variable, returns "Type: …". On success offset is moved to the token start;
        /// any other token, an unknown name or variables not yet loaded return null and leave
        /// offset unchanged.
        /// </summary>
        private String GetQuickInfo(SyntaxEditor syntaxEditor, ref Int32 offset)
        {
            var stream = syntaxEditor.Document.GetTextStream(offset);
            if (!stream.IsAtTokenStart)
            {
                stream.GoToCurrentTokenStart();
            }

            DataRow functionInfo;
            switch (stream.Token.ID)
            {
                case (Int32)Tokens.BRASATECScriptWord:
                {
                    functionInfo = DynamicLanguageResources.FindInfo(stream.TokenText, LanguageResourcesFunctionInfoType.CalvaVel)
                                   ?? DynamicLanguageResources.FindInfo(stream.TokenText, LanguageResourcesFunctionInfoType.List);
                    if (functionInfo != null)
                    {
                        offset = stream.Offset;
                        return functionInfo.Field<String>(1);
                    }

                    break;
                }
                case (Int32)Tokens.Identifier:
                {
                    if (DynamicLanguageResources.AuthoringVariables.IsCompleted)
                    {
                        functionInfo = DynamicLanguageResources.FindInfo(stream.TokenText, LanguageResourcesFunctionInfoType.AuthoringVariables);
                        if (functionInfo != null)
                        {
                            offset = stream.Offset;
                            return "Type: " + functionInfo.Field<QuickInfoTypes>(1).EnumToString();
                        }
                    }

                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// Field 3 holds, per overload, the display text for each parameter position. Starting at
        /// the selected overload, overloads with no entry for the current parameter index are
        /// skipped. Example: with overloads of 1 and 3 parameters, selection 0 and ParameterIndex
        /// 2, overload 0 has length 1, which is at most 2, so index 1 is chosen and its third entry
        /// becomes that overload's text.
        /// </summary>
        private Boolean UpdateParameterInfoSelectedText(SyntaxEditor syntaxEditor)
        {
            if (_updatingParamInfo)
            {
                return false;
            }

            var info = syntaxEditor.IntelliPrompt.ParameterInfo;
            if (info.Visible)
            {
                var functionInfo = DynamicLanguageResources.FindInfo(info.Context, LanguageResourcesFunctionInfoType.CalvaVel) ??
                               DynamicLanguageResources.FindInfo(info.Context, LanguageResourcesFunctionInfoType.List);
                if (functionInfo != null)
                {
                    var allParamInfo = functionInfo.Field<String[][]>(3);

                    if (info.SelectedIndex < allParamInfo.Length) // A selected item
                    {
                        var selectedParamInfo = info.SelectedIndex;
                        while (selectedParamInfo < allParamInfo.Length && allParamInfo[selectedParamInfo].Length <= info.ParameterIndex)
                        {
                            // Not enough params for overload (ie, variadic method) so skip
                            selectedParamInfo++;
                        }

                        // When no later overload has enough parameters, the selection and text are
                        // left unchanged and false is returned, so no resize happens.
                        if (selectedParamInfo == allParamInfo.Length)
                        {
                            // No match after all
                            return false;
                        }
                        _updatingParamInfo = true; // b/c changing the selected index causes this method to be rerun!
                        info.SelectedIndex = selectedParamInfo;
                        _updatingParamInfo = false;

                        // The overload's shown text is replaced by its per-parameter variant,
                        // which is why the callers resize the popup afterward.
                        info.Info[selectedParamInfo] = allParamInfo[selectedParamInfo][info.ParameterIndex];
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A function with a single overload whose first parameter text contains "()" after its
        /// first character is treated as taking no arguments and completes as its name plus "()";
        /// every other function completes as the bare name. Example: a lone overload "F()"
        /// completes to "F()".
        /// </summary>
        private static IntelliPromptMemberListItem CreateIntelliPromptListItem(DataRow d, Int32 imageIndex)
        {
            var allInfo = d.Field<String[][]>(3);
            var key = d.Field<String>(0);
            var description = d.Field<String>(1);
            if (allInfo.Length == 1 && allInfo[0][0].IndexOf("()") > 0) // zero param function
            {
                return new IntelliPromptMemberListItem(key, imageIndex, description, key + "()", "");
            }

            return new IntelliPromptMemberListItem(key, imageIndex, description);
        }
        #endregion
    }
}
