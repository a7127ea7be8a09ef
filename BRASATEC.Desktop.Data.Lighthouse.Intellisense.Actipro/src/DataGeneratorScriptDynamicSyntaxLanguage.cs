/*
 * Adds IntelliPrompt support to a dynamic syntax language for data generator scripts: a member
 * list of script functions, authoring variables and an unverified Perl block snippet, parameter
 * info for the enclosing call, and quick info on hover or on request. Each typed key or trigger
 * first rereads two editor settings, which can switch off the prompts or also syntax highlighting.
 * Lookups go through DynamicLanguageResources rows: column 0 is the name, column 1 a description
 * or, for authoring variables, a type, column 2 one signature string per overload and column 3 one
 * string per overload and parameter. Parameter info keeps the shown function name in its Context
 * so that a reshow for the same function keeps the chosen overload.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Authoring.Abstractions;

#endregion

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
    [ ExcludeFromCodeCoverage ]
    public class DataGeneratorScriptDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        /// <summary>
        /// LoadSettings joins the section and a key with a dot, giving names such as
        /// TextEditorOptions.DisableColorPrompt.
        /// </summary>
        private const string SectionSettingKey = "TextEditorOptions";
        private const string NoColorPromptSettingKey = "DisableColorPrompt";
        private const string NoBrasatecPromptSettingKey = "DisableBRASATECPrompt";

        /// <summary>
        /// Lexer token IDs for the start and end of an unverified Perl block; they lie outside the
        /// Tokens values, so the key handler casts them to compare.
        /// </summary>
        private const int PerlBlockStartTokenId = 19;
        private const int PerlBlockEndTokenId = 20;

        /// <summary>
        /// Set only while UpdateParameterInfoSelectedText assigns SelectedIndex; if that assignment
        /// raises the index-changed handler again, the nested call returns false at once instead of
        /// recursing.
        /// </summary>
        private bool _updatingParamInfo;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataGeneratorScriptDynamicSyntaxLanguage" /> type.
        /// </summary>
        public DataGeneratorScriptDynamicSyntaxLanguage()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DataGeneratorScriptDynamicSyntaxLanguage" /> type.
        /// </summary>
        /// <param name="key">The key used to identify the language uniquely within an application.</param>
        /// <param name="secure">
        ///     <see langword="true" /> to enable support for recognizing secure content; otherwise,
        ///     <see langword="false" />.
        /// </param>
        public DataGeneratorScriptDynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure)
        {
        }

        /// <summary>
        /// Overwritten by LoadSettings on every typed key and trigger, so a value set from outside
        /// holds only until the next such event.
        /// </summary>
        public bool DisablePromptAndHighlight { get; set; }

        public bool DisablePrompt { get; set; }

        public override bool IntelliPromptMemberListSupported => true;
        public override bool IntelliPromptParameterInfoSupported => true;

        public override bool IntelliPromptQuickInfoSupported => true;

        /// <summary>
        /// Leaves both ref arguments unchanged, so no token of this language opens or closes an
        /// outlining node.
        /// </summary>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
        {
        }

        /// <summary>
        /// Builds the member list for the word just before the caret and shows it over that word;
        /// returns true even when nothing matched and no list is shown.
        /// </summary>
        public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            List<IntelliPromptMemberListItem> memberList = new List<IntelliPromptMemberListItem>(6);

            // Reads the token ending at the caret, i.e. the word being typed, not the one after
            // it.
            IToken currentToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
            IntelliPromptMemberList m = syntaxEditor.IntelliPrompt.MemberList;
            string word = syntaxEditor.Document.GetTokenText(currentToken);

            int intIconIndex = 12; //BlueMethod;

            // Offers the Perl block snippet when the typed word is part of its phrase,
            // case-insensitively: "be" or "perl" match at index 0 or 17, "xyz" gives -1 and adds
            // nothing.
            if ("Begin Unverified Perl".IndexOf(word, StringComparison.OrdinalIgnoreCase) != -1)
            {
                // Choosing this item inserts the opening line before the caret and a line break
                // plus the closing line after it, so the caret ends up inside the block.
                memberList.Add(new IntelliPromptMemberListItem("Begin Unverified Perl", intIconIndex, string.Empty, "Begin Unverified Perl\r\n", "\r\nEnd Unverified"));
            }

            memberList.AddRange(DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.DataGeneratorScript, word)
                                                        .Select(d => new IntelliPromptMemberListItem(d.Field<string>(0), intIconIndex, d.Field<string>(1)))
                                                        .ToArray());

            // Authoring variables are offered only once their loading has finished; until then the
            // list holds script functions and the snippet alone.
            if (DynamicLanguageResources.AuthoringVariables.IsCompleted)
            {
                intIconIndex = 54; //OrangePublicProperty;

                memberList.AddRange(DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.AuthoringVariables, word)
                                                            .Select(d => new IntelliPromptMemberListItem(d.Field<string>(0), intIconIndex, "Type: " + d.Field<QuickInfoTypes>(1).EnumToString(), d.Field<string>(0), null))
                                                            .ToArray());
            }

            // Any open list is aborted and its allowed characters reset before refilling, so items
            // and characters from an earlier call never pile up.
            m.Abort();

            m.ResetAllowedCharacters();

            m.AllowedCharacters.Add(',');
            m.AllowedCharacters.Add('(');
            m.AllowedCharacters.Add(')');
            m.AllowedCharacters.Add(' ');

            m.RequiresExactMatch = false;
            m.ImageList = SyntaxEditor.ReflectionImageList;
            m.Clear();
            m.AddRange(memberList.ToArray());

            // An empty list is not shown, so typing a word that matches nothing opens no popup.
            if (m.Count > 0)
            {
                // Anchoring at the token's start and length makes a chosen item replace the whole
                // partial word.
                m.Show(currentToken.StartOffset, currentToken.Length);
            }

            return true;
        }

        /// <summary>
        /// Walks back token by token from the caret, at most 500 characters (a caret at 1200 stops
        /// at 700), to the open parenthesis of the call the caret is inside, then shows parameter
        /// info from just after it.
        /// </summary>
        public override bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
        {
            int iMinOffset = Math.Max(0, syntaxEditor.Caret.Offset - 500);
            int iParameterSep = -1;

            TextStream ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            ts.GoToCurrentTokenStart();

            bool bFoundIt = false;
            while (ts.Offset > iMinOffset && !bFoundIt)
            {
                IToken token = ts.ReadTokenReverse();
                switch ((Tokens) token.ID)
                {
                    case Tokens.OpenParenthesis:
                        iParameterSep = token.EndOffset;
                        bFoundIt = true;
                        break;

                    // A closed inner call such as Bar(2) is jumped over to its own open
                    // parenthesis, so that parenthesis is not taken for the enclosing call's.
                    case Tokens.CloseParenthesis:
                        ts.GoToPreviousMatchingToken(token, (int) Tokens.OpenParenthesis);
                        break;
                }
            }

            // Returns false when no open parenthesis lies within the window, or when
            // ShowParameterInfoCore rejects the position.
            return iParameterSep != -1 && ShowParameterInfoCore(syntaxEditor, iParameterSep);
        }

        /// <summary>
        /// The second lookup at caret minus one lets a caret just after a word still find it. It
        /// only runs when the first lookup found nothing and the offset is above zero.
        /// </summary>
        public override bool ShowIntelliPromptQuickInfo(SyntaxEditor syntaxEditor)
        {
            int offset = syntaxEditor.Caret.Offset;
            string result = GetQuickInfo(syntaxEditor, ref offset);
            if (result == null && offset > 0)
            {
                offset = syntaxEditor.Caret.Offset - 1;
                result = GetQuickInfo(syntaxEditor, ref offset);
            }

            if (result != null)
            {
                // On success GetQuickInfo has moved offset to the token's start, so the tip is
                // anchored at the start of the word.
                syntaxEditor.IntelliPrompt.QuickInfo.Show(offset, result);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the settings gate, the base handling, parenthesis pairing and then one prompt
        /// chosen by the kind of token that now ends at the caret.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            // Settings are reread from the store on every key, so a changed option takes effect on
            // the next keystroke.
            LoadSettings();

            if (DisablePromptAndHighlight)
            {
                // Turning lexical parsing off removes highlighting as well as prompts; the check
                // just below turns it back on once the option is cleared.
                syntaxEditor.Document.LexicalParsingEnabled = false;

                return;
            }
            if (!syntaxEditor.Document.LexicalParsingEnabled)
                syntaxEditor.Document.LexicalParsingEnabled = true;

            // With only prompts disabled, highlighting stays on but the base handler and all
            // custom prompts are skipped.
            if (DisablePrompt)
            {
                return;
            }

            base.OnSyntaxEditorKeyTyped(syntaxEditor, e);

            if (e.IsNonEditingKey())
            {
                //ctrl.Key, Shift.Key, etc.
                return;
            }

            IToken activeToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);

            // Pairing runs before the token switch, so the switch sees the text after any
            // parenthesis was added or replaced.
            if (e.KeyChar == '(' || e.KeyChar == ')')
            {
                AddReplaceParen(syntaxEditor, e.KeyChar);
            }

            switch ((Tokens) activeToken.ID)
            {
                case Tokens.Identifier:
                    ShowIntelliPromptMemberList(syntaxEditor);
                    break;

                case Tokens.OpenParenthesis:
                    if (syntaxEditor.Caret.Offset > 1 && e.KeyChar == '(')
                    {
                        // Only a typed '(' opens parameter info right at the caret; an open
                        // parenthesis reached by other means falls through without a popup.
                        ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
                    }

                    break;

                case Tokens.CloseParenthesis:
                    if (syntaxEditor.Caret.Offset > 1)
                    {
                        // After a ')' the caret may be back inside an outer call, so the backward
                        // scan finds that call's parameter info again.
                        ShowIntelliPromptParameterInfo(syntaxEditor);
                    }

                    break;

                case Tokens.Punctuation:
                    // Punctuation reopens parameter info only when it is hidden, leaving a visible
                    // popup's overload choice alone.
                    if (!syntaxEditor.IntelliPrompt.ParameterInfo.Visible && syntaxEditor.Caret.Offset > 1)
                    {
                        ShowIntelliPromptParameterInfo(syntaxEditor);
                    }

                    break;

                case (Tokens) PerlBlockStartTokenId:
                {
                    TextStream ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1);

                    // The closing line is inserted only when no block end follows, so typing the
                    // start line above an existing end does not add a second one.
                    if (!ts.GoToNextMatchingToken(activeToken, PerlBlockEndTokenId))
                    {
                        syntaxEditor.SelectedView.InsertSurroundingText(default(DocumentModificationType), "\r\n", "\r\nEnd Unverified");

                        // The snippet has already been completed here, so a member list opened by
                        // the same key is closed.
                        if (syntaxEditor.IntelliPrompt.MemberList.Visible)
                        {
                            syntaxEditor.IntelliPrompt.MemberList.Abort();
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Applies the same settings gate as the key handler, but does not turn lexical parsing
        /// back on; triggers other than the two named below are ignored.
        /// </summary>
        protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
        {
            LoadSettings();

            if (DisablePromptAndHighlight)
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
                case "AutoReplaceTrigger":
                    base.OnSyntaxEditorTriggerActivated(syntaxEditor, e);

                    break;

                case "MemberListTrigger":
                    ShowIntelliPromptMemberList(syntaxEditor);

                    break;
            }
        }

        /// <summary>
        /// Both index-changed handlers rebuild the current overload's text and resize the popup at
        /// its present location, but only when the text actually changed.
        /// </summary>
        protected override void OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
        {
            if (UpdateParameterInfoSelectedText(syntaxEditor))
            {
                syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
            }
        }

        protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
        {
            if (UpdateParameterInfoSelectedText(syntaxEditor))
            {
                syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
            }
        }

        protected override void OnSyntaxEditorViewMouseHover(SyntaxEditor syntaxEditor, EditorViewMouseEventArgs e)
        {
            // Leaves the tooltip alone when the mouse is over no token or another handler already
            // set a tip.
            if (e.HitTestResult.Token == null || e.ToolTipText != null)
            {
                return;
            }

            int offset = e.HitTestResult.Token.StartOffset;

            // A null result leaves ToolTipText null, so hovering over anything but a known
            // variable or script function shows nothing.
            e.ToolTipText = GetQuickInfo(syntaxEditor, ref offset);
        }

        /// <summary>
        /// When DisableColorPrompt is true, DisablePrompt keeps its last value; both event handlers
        /// return before reading it in that case.
        /// </summary>
        private void LoadSettings()
        {
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();

            DisablePromptAndHighlight = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + '.' + NoColorPromptSettingKey, false);

            if (!DisablePromptAndHighlight)
            {
                DisablePrompt = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting(SectionSettingKey + '.' + NoBrasatecPromptSettingKey, false);
            }
        }

        /// <summary>
        /// Pairs parentheses as they are typed: '(' gets a ')' after the caret, and a ')' typed in
        /// front of an existing one replaces it.
        /// </summary>
        private void AddReplaceParen(SyntaxEditor syntaxEditor, char c)
        {
            if (c == ')')
            {
                // With "Foo(x|)" and ')' typed, the new ')' sits before the old one; backspace
                // removes the new one, delete the old one, and one ')' is put back before the
                // caret, giving "Foo(x)|".
                if (syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)).Equals(")"))
                {
                    //Take one out if replacing typed...Something like Ctrl-Space triggered.
                    syntaxEditor.SelectedView.Backspace(); //back over
                    syntaxEditor.SelectedView.Delete(); //delete, reinsert
                    syntaxEditor.SelectedView.InsertSurroundingText(")", string.Empty);
                }
            }
            else if (c == '(')
            {
                // Typing '(' in "Foo|" gives "Foo(|)" unless a ')' already follows.
                if (!syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)).Equals(")"))
                {
                    syntaxEditor.SelectedView.InsertSurroundingText(string.Empty, ")");
                }
            }
        }

        /// <summary>
        /// Shows parameter info for the call whose argument text starts at iOffset, which must
        /// follow directly on a script function name and '('; returns false otherwise, with the
        /// popup already hidden and cleared.
        /// </summary>
        private bool ShowParameterInfoCore(SyntaxEditor syntaxEditor, int iOffset)
        {
            IntelliPromptParameterInfo parameterInfo = syntaxEditor.IntelliPrompt.ParameterInfo;

            // Selected overload and shown function are saved before the reset so they can be
            // restored when the same function is shown again.
            int selectedIndex = parameterInfo.SelectedIndex;
            string context = parameterInfo.Context as string;

            parameterInfo.Hide();
            parameterInfo.Info.Clear();

            parameterInfo.SelectedIndex = 0;

            TextStream ts = syntaxEditor.Document.GetTextStream(iOffset);

            // Moving to the token start first makes the previous-token steps land on the '(' and
            // the name, not on part of the current token.
            if (!ts.IsAtTokenStart)
            {
                ts.GoToCurrentTokenStart();
            }

            ts.GoToPreviousToken();

            if (ts.Token.ID != (int) Tokens.OpenParenthesis)
            {
                return false;
            }

            ts.GoToPreviousToken();

            // Whitespace between name and '(' makes this token not a script word, so "Foo (" gets
            // no parameter info.
            if (ts.Token.ID != (int) Tokens.DgScriptWord)
            {
                return false;
            }

            IToken containingFunc = GetContainingFunction(syntaxEditor, iOffset);
            if (containingFunc != null)
            {
                string funcName = syntaxEditor.Document.GetTokenText(containingFunc);
                ts.Offset = iOffset - 1;

                TextRange validTextRange;
                // The popup stays valid from iOffset to just past the matching ')' or, with no
                // match, to one past the end of the line.
                if (ts.GoToNextMatchingToken(ts.Token, (int) Tokens.CloseParenthesis))
                {
                    validTextRange = new TextRange(iOffset, ts.Offset + 1);
                }
                else
                {
                    //Everything after caret offset for this line:
                    int crntLineIndex = syntaxEditor.Document.Lines.IndexOf(iOffset);
                    validTextRange = new TextRange(iOffset, Math.Max(iOffset, syntaxEditor.Document.Lines[crntLineIndex].EndOffset) + 1);
                }

                parameterInfo.ValidTextRange = validTextRange;
                parameterInfo.CloseDelimiterCharacter = ')';

                DataRow textRowFuncInfo = DynamicLanguageResources.FindInfo(funcName, LanguageResourcesFunctionInfoType.DataGeneratorScript);
                // Column 2 holds one signature string per overload, the shape
                // DynamicFunctionDeclaration.GetMemberListInfo returns.
                parameterInfo.Info.AddRange(textRowFuncInfo.Field<string[]>(2));
                parameterInfo.Context = funcName;

                if (funcName == context)
                {
                    //Same function:
                    parameterInfo.SelectedIndex = selectedIndex;
                }

                // Lets the popup work out which argument the caret is on, which raises the
                // index-changed handling that picks the overload text.
                parameterInfo.UpdateParameterIndex();

                parameterInfo.HideOnParentFormDeactivate = true;
                parameterInfo.Show(iOffset);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the script function name whose parentheses hold iOffset, looking back no further
        /// than the last Perl directive end before it (offset 0 if there is none).
        /// </summary>
        private IToken GetContainingFunction(SyntaxEditor syntaxEditor, int iOffset)
        {
            IToken result = null;
            TextStream ts = syntaxEditor.Document.GetTextStream(iOffset);

            int iScriptOpenToken = 0;
            if (ts.GoToPreviousTokenWithID((int) Tokens.PerlDirectiveEnd))
            {
                iScriptOpenToken = ts.Offset;
            }

            ts = syntaxEditor.Document.GetTextStream(iOffset);

            if (!ts.IsAtTokenStart)
            {
                ts.GoToCurrentTokenStart();
            }

            while (ts.GoToPreviousTokenWithID((int) Tokens.OpenParenthesis) && ts.Offset > iScriptOpenToken)
            {
                IToken openParen = ts.Token;
                result = ts.ReadTokenReverse();

                // An open parenthesis not directly after a script word clears the result and the
                // search goes on further back.
                if (result.ID != (int) Tokens.DgScriptWord)
                {
                    result = null;
                }
                else if (!ts.GoToNextMatchingToken(openParen, (int) Tokens.CloseParenthesis) || (openParen.StartOffset <= iOffset && iOffset <= ts.Offset))
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns quick info for the token at offset, or null; only on success is offset moved to
        /// the token's start, which the callers use as the anchor.
        /// </summary>
        private string GetQuickInfo(SyntaxEditor syntaxEditor, ref int offset)
        {
            TextStream ts = syntaxEditor.Document.GetTextStream(offset);

            if (!ts.IsAtTokenStart)
            {
                ts.GoToCurrentTokenStart();
            }

            DataRow textRowDsFunc;

            switch ((Tokens) ts.Token.ID)
            {
                case Tokens.Identifier:
                    // Variables are looked up only once authoring variables have loaded; before
                    // that an identifier yields null.
                    if (!DynamicLanguageResources.AuthoringVariables.IsCompleted)
                    {
                        break;
                    }

                    textRowDsFunc = DynamicLanguageResources.FindInfo(ts.TokenText, LanguageResourcesFunctionInfoType.AuthoringVariables);

                    if (textRowDsFunc != null)
                    {
                        offset = ts.Offset;

                        return "Type: " + textRowDsFunc.Field<QuickInfoTypes>(1).EnumToString();
                    }

                    break;

                case Tokens.DgScriptWord:

                    textRowDsFunc = DynamicLanguageResources.FindInfo(ts.TokenText, LanguageResourcesFunctionInfoType.DataGeneratorScript);

                    if (textRowDsFunc != null)
                    {
                        offset = ts.Offset;

                        return textRowDsFunc.Field<string>(1);
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Picks the overload text for the current argument and writes it into the popup; returns
        /// true only when it changed something, which the callers use to decide on a resize.
        /// </summary>
        private bool UpdateParameterInfoSelectedText(SyntaxEditor syntaxEditor)
        {
            if (_updatingParamInfo)
            {
                return false;
            }

            IntelliPromptParameterInfo parameterInfo = syntaxEditor.IntelliPrompt.ParameterInfo;
            if (parameterInfo.Visible)
            {
                DataRow textRowFuncInfo = DynamicLanguageResources.FindInfo(parameterInfo.Context, LanguageResourcesFunctionInfoType.DataGeneratorScript);

                if (textRowFuncInfo != null)
                {
                    // Column 3 holds one string per overload and parameter, the shape
                    // DynamicFunctionDeclaration.GetParameterListInfo returns; an overload with no
                    // parameters has one entry.
                    string[][] funcInfos = textRowFuncInfo.Field<string[][]>(3);

                    if (parameterInfo.SelectedIndex < funcInfos.Length)
                    {
                        //Search for a overload that has the number of params we are on.
                        int i = parameterInfo.SelectedIndex;
                        // Moves forward from the selected overload to the first one with more
                        // parameters than the current argument index: with overloads of 1 and 3
                        // parameters, overload 0 selected and argument index 1, overload 1 is
                        // chosen.
                        while (i < funcInfos.Length)
                        {
                            if (funcInfos[i].Length > parameterInfo.ParameterIndex)
                            {
                                break;
                            }

                            ++i;
                        }

                        // No later overload has enough parameters, so the popup is left as it is.
                        if (i == funcInfos.Length)
                        {
                            return false;
                        }

                        _updatingParamInfo = true;

                        parameterInfo.SelectedIndex = i;

                        _updatingParamInfo = false;

                        // The chosen overload's entry is replaced with the text that bolds the
                        // current parameter.
                        parameterInfo.Info[i] = funcInfos[i][parameterInfo.ParameterIndex];

                        return true;
                    }
                }
            }

            return false;
        }

        #region Enums

        /// <summary>
        /// Token IDs compared with the lexer's token IDs throughout this class.
        /// </summary>
        public enum Tokens
        {
            Whitespace = 501,
            LineTerminator = 502,
            OpenParenthesis = 503,
            CloseParenthesis = 504,
            Punctuation = 505,
            DgScriptWord = 506,
            Identifier = 507,
            RealNumber = 508,
            IntegerNumber = 509,
            StringStart = 510,
            StringEnd = 511,
            StringEscapedCharacter = 512,
            StringDefault = 513,
            PerlDirectiveStart = 514,
            PerlDirectiveEnd = 515
        }

        #endregion Enums
    }
}
