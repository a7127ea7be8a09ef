/*
 * Supplies editor behaviour for a script language hosted in an Actipro SyntaxEditor: code-block
 * outlining on curly braces, member lists, parameter info, quick info, hover tooltips and
 * automatic pairing of parentheses. Keystrokes and triggers come in through the two event
 * overrides. These reload the user settings every time, then turn lexical parsing off, do nothing,
 * or dispatch on the typed character and the token before the caret. Function and variable
 * descriptions come from DynamicLanguageResources rows, looked up first in the CalvaVel set and
 * then in the List set. ShowParameterInfoCore builds the parameter info popup and
 * UpdateParameterInfoSelectedText refreshes it; the two share the popup's Context and
 * SelectedIndex and the reentrancy flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Modules;
namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Derives from the Actipro outlining language; the event hooks below replace the base
    /// IntelliPrompt handling, and the base is called only where it appears in them.
    /// </summary>
    public class CalvaVelDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
        #region Instance Fields

        /// <summary>
        /// Set only while UpdateParameterInfoSelectedText assigns SelectedIndex, so a nested call
        /// made during that assignment returns false at once instead of updating again.
        /// </summary>
        private bool m_bUpdatingParamInfo;

        #endregion Instance Fields

        #region Public Enums

        /// <summary>
        /// The code casts these values to compare them with token IDs, so the start value 401 and
        /// the order fix each name's ID: OpenParenthesis is 403, CloseParenthesis 404, Punctuation
        /// 405, BRASATECScriptWord 407, Identifier 408 and PerlDirectiveEnd 422. Inserting a name
        /// in the middle shifts every later value.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public enum Tokens
        {
            #region Enum Values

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
            PerlDirectiveStart,
            PerlDirectiveEnd

            #endregion Enum Values
        }

        #endregion Public Enums

        #region Public Properties

        /// <summary>
        /// When true, GetContainingFunction searches back to the last PerlDirectiveEnd token or the
        /// document start. It no longer stops at the previous token with ID 17, and the lack of
        /// such a token no longer ends the search with no result.
        /// </summary>
        public bool IsParentLanguage { get; set; }// in cases of user defined functions, the Parent Language needs this to look up user defined stuff

        #endregion Public Properties

        #region Overriden Properties

        /// <summary>
        /// Each of these three returns true, reporting member list, parameter info and quick info
        /// support to the editor.
        /// </summary>
        public override bool IntelliPromptMemberListSupported
        {
            get { return true; }
        }

        public override bool IntelliPromptParameterInfoSupported
        {
            get { return true; }
        }

        public override bool IntelliPromptQuickInfoSupported
        {
            get { return true; }
        }
        #endregion Overriden Properties

        #region Instance Fields

        /// <summary>
        /// When KeyData matches one of these exactly, OnSyntaxEditorKeyTyped ends after the base
        /// handling, so navigation, deletion and modifier keys never open a prompt. Combined values
        /// such as ShiftKey with Shift are not in the set; the string tests there catch them
        /// instead.
        /// </summary>
        readonly HashSet<Keys> m_oIgnoreKeys = new HashSet<Keys>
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

        #endregion Instance Fields

        #region Constructors and Destructors

        public CalvaVelDynamicSyntaxLanguage()
            : base() {}

        public CalvaVelDynamicSyntaxLanguage(string key, bool secure)
            : base(key, secure) {}

        #endregion Constructors and Destructors
        /// <summary>
        /// The section and entry names are joined with a dot, so the keys read are
        /// TextEditorOptions.DisableColorPrompt and TextEditorOptions.DisableBRASATECPrompt.
        /// </summary>
        private const string m_strSection = "TextEditorOptions";
        private const string m_strNoColorPrompt = "DisableColorPrompt";
        private const string m_strNoBRASATECPrompt = "DisableBRASATECPrompt";
        

        /// <summary>
        /// Reloads the application settings from their store on every call, and it is called on
        /// each keystroke and trigger, so a changed option takes effect on the next key.
        /// DisablePrompt is read only when DisablePromptANDHighlight is false; otherwise it keeps
        /// its previous value, which the callers never look at in that case.
        /// </summary>
        private void LoadSettings()
        {
            LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
            DisablePromptANDHighlight = (LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(m_strSection + "." + m_strNoColorPrompt, false));
            if (!DisablePromptANDHighlight)
            {
                DisablePrompt = (LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(m_strSection + "." + m_strNoBRASATECPrompt, false));
            }
        }
        
        #region IntelliPrompt

        /// <summary>
        /// Both are set by LoadSettings. The first turns off lexical parsing on the next key or
        /// trigger; the second stops all prompting but leaves highlighting on.
        /// </summary>
        public bool DisablePromptANDHighlight { get; set; }
        public bool DisablePrompt { get; set; }
        #region Methods

        /// <summary>
        /// An OpenCurlyBraceToken starts a CodeBlock node and a CloseCurlyBraceToken ends one, so
        /// each brace pair becomes a collapsible region. Any other token leaves both ref arguments
        /// as the caller passed them.
        /// </summary>
        public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey,
                                                     ref OutliningNodeAction tokenAction)
        {
            String strKey = tokenStream.Peek().Key;

            switch (strKey)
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

        /// <summary>
        /// With ShouldSerializeLineCommentDelimiter this makes the apostrophe the default line
        /// comment delimiter: Reset restores it, and the delimiter is serialized only when it
        /// differs.
        /// </summary>
        public override void ResetLineCommentDelimiter()
        {
            LineCommentDelimiter = "'";
        }

        public override bool ShouldSerializeLineCommentDelimiter()
        {
            return (LineCommentDelimiter != "'");
        }

        /// <summary>
        /// Collects candidates from fixed words and from resource rows filtered by
        /// FindAllRowsWithAll with the token text before the caret. It then replaces the editor's
        /// member list with them and shows it over that token. Always returns true, even when
        /// nothing matched and no list is shown.
        /// </summary>
        public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
        {
            // Membership list is very slow
            var memberItems = new List<IntelliPromptMemberListItem>(2000);

            // The offset is either the caret, or the start of the identifier prior to the caret
            IToken ipToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
            IntelliPromptMemberList memberList = syntaxEditor.IntelliPrompt.MemberList;
            int nImageIndex = 51; // key icon.
            string strTokenText = syntaxEditor.Document.GetTokenText(ipToken);
            // A fixed word is kept when the typed text occurs anywhere in it, ignoring case. For
            // the text "or" only "Or" is kept, and an empty token text keeps every word.
            string[] strSpecials = { "And", "Mod", "Not", "Or", "End Unverified" };
            foreach (string s in strSpecials)
            {
                if (s.IndexOf(strTokenText, StringComparison.OrdinalIgnoreCase) != -1)
                    memberItems.Add(new IntelliPromptMemberListItem(s, nImageIndex));
            }

            string strSpecial;
            // Unlike the other fixed words, this item carries text to insert before and after the
            // caret. Choosing it gives a Begin Unverified Perl line, the caret on the next line
            // and an End Unverified line below.
            strSpecial = "Begin Unverified Perl";
            if (strSpecial.IndexOf(strTokenText, StringComparison.OrdinalIgnoreCase) != -1)
                memberItems.Add(new IntelliPromptMemberListItem("Begin Unverified Perl", nImageIndex, "", "Begin Unverified Perl\r\n", "\r\nEnd Unverified"));

            nImageIndex = 15; // Key with hand
            // Script functions come from the CalvaVel set, built by CreateIntelliPromptListItem so
            // that parameterless ones complete with parentheses. List entries use column 0 as text
            // and column 1 as description and appear only when IncludeListBuilding is set; both
            // use image 15.
            memberItems.AddRange(DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.CalvaVel, strTokenText)
                .Select(d => CreateIntelliPromptListItem(d, nImageIndex)).ToArray());

            if ( DynamicLanguageResources.IncludeListBuilding)
                memberItems.AddRange(DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.List, strTokenText)
                    .Select(d => new IntelliPromptMemberListItem(d.Field<string>(0), nImageIndex, d.Field<string>(1))).ToArray());

            if (DynamicLanguageResources.AuthoringVariablesAreCompleted) // this must be done after the authoring variables are initialized
            {
                // Authoring variables show as their description the type from column 1, formatted
                // by QuickInfoType.EnumToString.
                nImageIndex = 54;
                memberItems.AddRange(DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.AuthoringVariables, strTokenText)
                    .Select(d => new IntelliPromptMemberListItem(d.Field<string>(0), nImageIndex, "Type: " + QuickInfoType.EnumToString(d.Field<QuickInfoType.Enum>(1)))).ToArray());
            }
            
            // The list is aborted, cleared and refilled on every call, so entries never pile up
            // across calls. Space is an allowed character so that typing a multiword entry such as
            // End Unverified does not close the list.
            memberList.Abort();
            memberList.ResetAllowedCharacters();
            memberList.AllowedCharacters.Add(' ');
            memberList.RequiresExactMatch = false;
            memberList.ImageList = SyntaxEditor.ReflectionImageList;
            memberList.Clear();
            memberList.AddRange(memberItems.ToArray());

            // Show the memberlist
            if (memberList.Count > 0)
                memberList.Show(ipToken.StartOffset, ipToken.Length);

            return (true);
        }

        /// <summary>
        /// Finds the innermost unclosed open parenthesis before the caret and shows parameter info
        /// for the call it opens. A closing parenthesis makes the walk jump to its matching opener:
        /// in Foo(a, Bar(b), | the call Bar(b) is skipped and the offset just after Foo's
        /// parenthesis is used. Returns false when no such parenthesis lies past the limit.
        /// </summary>
        public override bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
        {
            TextStream ts;

            // Walk backwards looking for the open parenthesis that wasn't closed by a subfunction.  Limit the hunt to within the line.
            ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1);
            // The walk stops at the last token with ID 17 before the caret; when there is none it
            // reaches back 500 characters, clamped at 0. So with the caret at 700 the limit is
            // 200, and at 120 it is 0.
            int nLimit = ts.GoToPreviousTokenWithID(17) ? ts.Offset : Math.Max(0, syntaxEditor.Caret.Offset - 500);
            int nFoundOpenOffset = -1;

            // Move after the start of the token to make sure we grab the complete token text during the backward tokenwalk
            ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
            ts.GoToCurrentTokenStart();

            bool bFoundOpenOffset = false;
            while (ts.Offset > nLimit && !bFoundOpenOffset)
            {
                IToken token = ts.ReadTokenReverse();
                if (token.ID == (int)Tokens.OpenParenthesis)
                {
                    // EndOffset is the offset just after the parenthesis, which is the offset
                    // ShowParameterInfoCore expects.
                    nFoundOpenOffset = token.EndOffset;
                    bFoundOpenOffset = true;
                }
                else if (token.ID == (int)Tokens.CloseParenthesis)
                {
                    // Skip over subfunction
                    ts.GoToPreviousMatchingToken(token, (int)Tokens.OpenParenthesis);
                }
            }

            if (nFoundOpenOffset != -1)
                return (ShowParameterInfoCore(syntaxEditor, nFoundOpenOffset));
            else
                return (false);
        }

        public override bool ShowIntelliPromptQuickInfo(SyntaxEditor syntaxEditor)
        {
            // not using text offset within, so must send Ref
            var offset = syntaxEditor.Caret.Offset;
            // The first lookup is at the caret. Only when it finds nothing and the offset is past
            // zero is the lookup repeated one character back, so a caret just after a word still
            // finds it.
            string quickInfo = GetQuickInfo(syntaxEditor, ref offset);

            if(quickInfo == null && offset>0) {
                offset = syntaxEditor.Caret.Offset - 1;
                 quickInfo = GetQuickInfo(syntaxEditor, ref offset);
            }

            // Show our item if we have it
            if (quickInfo != null)
            {
                // On a match GetQuickInfo moved offset to the start of the token, so the tip is
                // anchored there and not at the caret.
                syntaxEditor.IntelliPrompt.QuickInfo.Show(offset, quickInfo);
                return (true);
            }
            else {
                return false;
            }
        }
        /// <summary>
        /// Runs after each typed key. If highlighting and prompts are both disabled it only turns
        /// lexical parsing off; if only prompts are disabled it returns before the base handling.
        /// Otherwise the base handles the key first, ignored keys stop there, typed parentheses are
        /// paired, and the token before the caret decides which prompt opens.
        /// </summary>
        protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
        {
            LoadSettings();

            if (DisablePromptANDHighlight)
            {
                
                syntaxEditor.Document.LexicalParsingEnabled = false;
            }
            
            else
            {

                if (DisablePrompt)
                {
                    return;
                }
                base.OnSyntaxEditorKeyTyped(syntaxEditor, e);

                // The string tests catch combined KeyData values that the exact set lookup misses,
                // and they also skip prompting after Ctrl+Z and Ctrl+Y.
                if (m_oIgnoreKeys.Contains(e.KeyData) || (e.KeyData.ToString().Equals("ShiftKey, Shift")) ||(e.KeyData.ToString().Equals("ControlKey, Control")) || (e.KeyData.ToString().Equals("Z, Control")) || (e.KeyData.ToString().Equals("Y, Control")))
                    return;

                // The offset is either the caret, or the start of the identifier prior to the caret
                IToken ipToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);

                // THIS FUNCTION IS RESPONSIBLE FOR ALL OF THE "VIRTUAL PROMPTS"
                switch (e.KeyChar)
                {
                    // Pairing runs before the token dispatch. ipToken was read before this edit,
                    // so the dispatch still sees the token that came before the pairing.
                    case '(':
                    case ')':
                        AddReplaceParen(syntaxEditor, e.KeyChar);
                        break;
                }

                switch (ipToken.ID)
                {
                    case (int)Tokens.Identifier:
                        // See if the identifier exists with the given text.
                        ShowIntelliPromptMemberList(syntaxEditor);
                        break;
                    // Typing an opening parenthesis shows parameter info for the call just opened,
                    // starting at the caret; ShowParameterInfoCore checks itself that a script
                    // word comes before the parenthesis.
                    case (int)Tokens.OpenParenthesis:
                        if (syntaxEditor.Caret.Offset > 1 && e.KeyChar == '(')
                            ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
                        break;
                    // After a closing parenthesis the enclosing call is searched again, so once an
                    // inner call closes the popup follows the outer one.
                    case (int)Tokens.CloseParenthesis:
                        if (syntaxEditor.Caret.Offset > 1)
                            ShowIntelliPromptParameterInfo(syntaxEditor);
                        break;
                    // Punctuation reopens parameter info only when the popup is hidden and the
                    // current token is in the DefaultState lexical state.
                    case (int)Tokens.Punctuation:
                        if (!syntaxEditor.IntelliPrompt.ParameterInfo.Visible && syntaxEditor.Caret.Offset > 1 &&
                            syntaxEditor.SelectedView.GetCurrentToken().LexicalState == LexicalStates["DefaultState"])
                            ShowIntelliPromptParameterInfo(syntaxEditor);
                        break;

                    case 19:
                        // only if we are trying to return and complete the unverified
                        // so lets check to make sure there isn't one up there
                        // and there isn't one up there if we are at the top of the doc
                        TextStream tsTest = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1);
                        // Searches forward from before the caret for a token with ID 20 matching
                        // ipToken. The End Unverified text is inserted only when none exists, so
                        // pressing the key again does not add a second one.
                        if (!tsTest.GoToNextMatchingToken(ipToken, 20))
                        {
                            syntaxEditor.SelectedView.InsertSurroundingText(default(DocumentModificationType), "\r\n", "\r\nEnd Unverified");
                            if (syntaxEditor.IntelliPrompt.MemberList.Visible)
                                syntaxEditor.IntelliPrompt.MemberList.Abort();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Pairs parentheses. Typing ')' in front of an existing ')' removes both, then inserts one
        /// ')' before the caret, so Foo(a|) becomes Foo(a)|) and then Foo(a)|. Typing '(' adds a
        /// ')' after the caret unless the token one character past the caret is already ')', so
        /// Foo(| becomes Foo(|).
        /// </summary>
        private void AddReplaceParen(SyntaxEditor syntaxEditor, char c)
        {
            if (c == ')' && (syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset))).Equals(")"))
            {
                // we want to move past  but not doo the parition stuff.
                syntaxEditor.SelectedView.Backspace();
                syntaxEditor.SelectedView.Delete();
                syntaxEditor.SelectedView.InsertSurroundingText(")", "");
            }
            else if (c == '(' && !(syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1))).Equals(")"))
            {
                // we want to put an extra ) there that the user can move past later
                syntaxEditor.SelectedView.InsertSurroundingText("", ")");
            }
        }

        /// <summary>
        /// Applies the same settings gate as key typing. AutoReplaceTrigger goes to the base,
        /// MemberListTrigger opens the member list, and any other trigger is ignored.
        /// </summary>
        protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
        {
            // turning this off? try to do nothing
            LoadSettings();

            if (DisablePromptANDHighlight)
            {
                syntaxEditor.Document.LexicalParsingEnabled = false;
            }
            else
            {

                if (DisablePrompt)
                {
                    return;
                }
                if (e.Trigger.Key == "AutoReplaceTrigger")
                {
                    base.OnSyntaxEditorTriggerActivated(syntaxEditor, e);
                }
                else if (e.Trigger.Key == "MemberListTrigger")
                {
                    ShowIntelliPromptMemberList(syntaxEditor);
                }
            }
        }

        /// <summary>
        /// Both index-changed handlers refresh the shown parameter text, then remeasure the popup
        /// at its current location, so it resizes to the new text without moving. Nothing is
        /// resized when the update returns false, as it does for the nested call made while the
        /// update changes SelectedIndex.
        /// </summary>
        protected override void OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(SyntaxEditor syntaxEditor,
                                                                                             EventArgs e)
        {
            if (UpdateParameterInfoSelectedText(syntaxEditor, true))
                syntaxEditor
                    .IntelliPrompt.ParameterInfo.MeasureAndResize(
                        syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
        }

        protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor,
                                                                                              EventArgs e)
        {
            if (UpdateParameterInfoSelectedText(syntaxEditor, true))
                syntaxEditor
                    .IntelliPrompt.ParameterInfo.MeasureAndResize(
                        syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
        }

        /// <summary>
        /// A tooltip is set only for a hovered token that has no tooltip yet. The token's start
        /// offset goes into a local because GetQuickInfo takes it by ref, and a null result leaves
        /// the tooltip empty.
        /// </summary>
        protected override void OnSyntaxEditorViewMouseHover(SyntaxEditor syntaxEditor,
                                                                                       EditorViewMouseEventArgs e)
        {
            // Don't show a message box if the mouse is hovering over something else.
            if (e.HitTestResult.Token == null ||
                e.ToolTipText != null)
                return;

            int iStartoffset = e.HitTestResult.Token.StartOffset;
            e.ToolTipText = GetQuickInfo(syntaxEditor, ref iStartoffset);
        }

        #endregion IntelliPrompt
        #endregion Methods

        #region Support functions

        #region ParameterInfo Support

        /// <summary>
        /// Rebuilds parameter info for the call whose open parenthesis ends just before iOffset.
        /// The popup is hidden and emptied first, so every false return leaves it closed. The token
        /// before iOffset must be an open parenthesis, and the token before that must be a script
        /// word. The name then comes from GetContainingFunction and the overload texts from column
        /// 2 of the resource row.
        /// </summary>
        private bool ShowParameterInfoCore(SyntaxEditor syntaxEditor, int iOffset)
        {
            IntelliPromptParameterInfo iPPI = syntaxEditor.IntelliPrompt.ParameterInfo;
            int intCurrentParameter = iPPI.ParameterIndex;
            int intCurrentIndex = iPPI.SelectedIndex;

            string strOriginalContext = iPPI.Context as string;

            // Always clear
            iPPI.Hide();
            iPPI.Info.Clear();
            iPPI.SelectedIndex = 0;

            // Must walk backwards to see if this function call is for a script intrinsic or library function or perl function
            var ts = syntaxEditor.Document.GetTextStream(iOffset);
            if (!ts.IsAtTokenStart)
                ts.GoToCurrentTokenStart();

            ts.GoToPreviousToken();								// Moved into function call through completion
            if (ts.Token.ID != (int)Tokens.OpenParenthesis)		// Something got flash, inputs might be wrong
                return (false);
            ts.GoToPreviousToken();
            if (ts.Token.ID != (int)Tokens.BRASATECScriptWord)			// Not a script word
                return (false);

            // This should be the script word previous to the open parenthesis token that got us here.
            IToken t = GetContainingFunction(syntaxEditor, iOffset);

            // Found our function.  Get the info
            if (t != null)
            {
                string strFunc = syntaxEditor.Document.GetTokenText(t);

                // Get the valid text range to paintext
                var tr = new TextRange(iOffset); // Default -- open text range
                // Placing the stream on the open parenthesis makes ts.Token the opener that the
                // forward search matches against.
                ts.Offset = iOffset - 1;
                if (ts.GoToNextMatchingToken(ts.Token, (int)Tokens.CloseParenthesis))
                    tr = new TextRange(iOffset, ts.Offset + 1);
                else
                {
                    // With the parenthesis at 3 and its match at 8, iOffset is 4 and the range
                    // runs from 4 to 9, covering the closing parenthesis. Without a match the
                    // range runs to one past the end of iOffset's line.
                    int nLine = syntaxEditor.Document.Lines.IndexOf(iOffset);
                    tr = new TextRange(iOffset, Math.Max(iOffset, syntaxEditor.Document.Lines[nLine].EndOffset) + 1);
                }

                iPPI.ValidTextRange = tr;
                iPPI.CloseDelimiterCharacter = ')';

                // The CalvaVel set is searched first; List entries are used only when no CalvaVel
                // row exists.
                DataRow row = DynamicLanguageResources.FindInfo(strFunc,
                                                                LanguageResourcesFunctionInfoType.CalvaVel) ??
                              DynamicLanguageResources.FindInfo(strFunc, LanguageResourcesFunctionInfoType.List);

                if (row == null)
                    return (false);

                // Column 2 holds one display string per overload; UpdateParameterInfoSelectedText
                // later replaces an entry with per-parameter text from column 3.
                iPPI.Info.AddRange(row.Field<string[]>(2));

                iPPI.Context = strFunc;
                // Refreshing within one call keeps the overload the user chose instead of
                // resetting to the first; a different function starts at overload 0.
                if (strFunc == strOriginalContext) // Same function, keep selected index of original
                    iPPI.SelectedIndex = intCurrentIndex;
                iPPI.UpdateParameterIndex();

                iPPI.HideOnParentFormDeactivate = true;
                iPPI.Show(iOffset);
                return (true);
            }
            else
                return (false); 
        }

        /// <summary>
        /// Finds the script word whose call contains iOffset by walking back over open parentheses
        /// above a lower limit. Outside the parent language the limit is the previous token with ID
        /// 17, and without one the result is null. At each parenthesis the token before it is read,
        /// and a script word is taken when its parenthesis has no matching close, or when the span
        /// from the parenthesis to its match contains iOffset.
        /// </summary>
        private IToken GetContainingFunction(SyntaxEditor syntaxEditor, int iOffset)
        {
            var ts = syntaxEditor.Document.GetTextStream(iOffset);
            IToken tokenMatch = null;
            // If we aren't the parent language, bound the search by the previous line terminator
            if (!IsParentLanguage)
            {
                if (!ts.GoToPreviousTokenWithID(17))
                {
                    return (tokenMatch);
                }
            }
            int nLimit = IsParentLanguage ? 0 : ts.Offset;
            
            if (IsParentLanguage)
            {
                if (ts.GoToPreviousTokenWithID((int)Tokens.PerlDirectiveEnd))
                {
                    nLimit = ts.Offset;
                }
            }
            ts = syntaxEditor.Document.GetTextStream(iOffset);
            if (!ts.IsAtTokenStart)
                ts.GoToCurrentTokenStart();

            // If we find a script word whose call contains the offset, then we know we have what we need
            while (ts.GoToPreviousTokenWithID((int)Tokens.OpenParenthesis) && ts.Offset > nLimit)
            {
                IToken tokenOpenParen = ts.Token;
                tokenMatch = ts.ReadTokenReverse();
                if (tokenMatch.ID != (int)Tokens.BRASATECScriptWord)
                    tokenMatch = null;
                else if (!ts.GoToNextMatchingToken(tokenOpenParen, (int)Tokens.CloseParenthesis) ||
                         (tokenOpenParen.StartOffset <= iOffset && iOffset <= ts.Offset))
                    break;	// This is our function
            }
            return (tokenMatch);
        }


        #endregion ParameterInfo Support

        #region QuickInfo Support


        /// <summary>
        /// Returns the description of a script word, or the type text of an authoring variable, for
        /// the token at offset, and on a match moves offset to the token's start. Otherwise it
        /// returns null and leaves offset unchanged. Identifiers are looked up only once authoring
        /// variables are completed.
        /// </summary>
        string GetQuickInfo(SyntaxEditor syntaxEditor, ref int offset)
        {
            var ts = syntaxEditor.Document.GetTextStream(offset);
            if (!ts.IsAtTokenStart)
                ts.GoToCurrentTokenStart();
            
            DataRow row = null;
            switch (ts.Token.ID)
            {
                case (int)Tokens.BRASATECScriptWord:
                    row = DynamicLanguageResources.FindInfo(ts.TokenText,
                                                            LanguageResourcesFunctionInfoType.CalvaVel) ??
                          DynamicLanguageResources.FindInfo(ts.TokenText, LanguageResourcesFunctionInfoType.List);
                    if (row != null)
                    {
                        offset = ts.Offset;
                        return (row.Field<string>(1));
                    }
                    break;
                case (int)Tokens.Identifier:
                    if (DynamicLanguageResources.AuthoringVariablesAreCompleted)
                    {
                        row = DynamicLanguageResources.FindInfo(ts.TokenText,
                                                                LanguageResourcesFunctionInfoType.AuthoringVariables);
                        if (row != null)
                        {
                            offset = ts.Offset;
                            return ("Type: " + QuickInfoType.EnumToString(row.Field<QuickInfoType.Enum>(1)));
                        }
                    }
                    break;
            }
            return (null);
        }

        #endregion QuickInfo Support

        #region ParameterInfo Support

        /// <summary>
        /// Shows, for the current parameter, the text of the first overload at or after
        /// SelectedIndex that has more parameters than ParameterIndex. Example: with overloads of
        /// one and three parameters, SelectedIndex 0 and ParameterIndex 1, overload 0 is skipped
        /// because 1 &lt;= 1, overload 1 is selected, and its Info entry becomes the text of its
        /// parameter 1. Returns false when the popup is hidden, no row is found, or no overload has
        /// enough parameters.
        /// </summary>
        private bool UpdateParameterInfoSelectedText(SyntaxEditor syntaxEditor, bool force)
        {
            // Try to avoid the Unknown function test on the Parameter Info each time!
            if (m_bUpdatingParamInfo)
                return (false);

            IntelliPromptParameterInfo iPPI = syntaxEditor.IntelliPrompt.ParameterInfo;
            if (iPPI.Visible)
            {
                // Find the corresponding function
                DataRow row = DynamicLanguageResources.FindInfo(iPPI.Context,
                                                                LanguageResourcesFunctionInfoType.CalvaVel) ??
                              DynamicLanguageResources.FindInfo(iPPI.Context, LanguageResourcesFunctionInfoType.List);
                if (row != null)
                {
                    // Column 3 holds, for each overload, an array with one string per parameter,
                    // indexed the same way as the overloads in Info.
                    var aParamInfo = row.Field<string[][]>(3);

                    // Only bother if the parameter are within our list range
                    if (iPPI.SelectedIndex < aParamInfo.Length)
                    {
                        // Advance the selected index until we find a function that handles that number of paramters.
                        int nIndex = iPPI.SelectedIndex;
                        while (nIndex < aParamInfo.Length &&
                               aParamInfo[nIndex].Length <= iPPI.ParameterIndex)
                            nIndex++;
                        if (nIndex == aParamInfo.Length)
                            return false;

                        // Show the proper parametr info
                        m_bUpdatingParamInfo = true;
                        iPPI.SelectedIndex = nIndex;
                        m_bUpdatingParamInfo = false;
                        // Info is replaced after the guarded assignment, so the entry for the
                        // chosen overload shows the current parameter's text.
                        iPPI.Info[nIndex] = aParamInfo[nIndex][iPPI.ParameterIndex];
                        return (true);
                    }
                }
            }

            return (false);
        }
        #endregion ParameterInfo Support

        #region MemberList Support
        /// <summary>
        /// Builds a member list item from a function row, with the name from column 0 and the
        /// description from column 1. When the function has exactly one overload and its first
        /// string contains "()" after its first character, the item inserts the name followed by
        /// "()", so an entry such as Foo() completes with its parentheses. All other functions
        /// insert only the name.
        /// </summary>
        private static IntelliPromptMemberListItem CreateIntelliPromptListItem(DataRow d, int imageIndex)
        {
            var aParamInfo = d.Field<string[][]>(3);
            var funcName = d.Field<string>(0);
            var funcDescription = d.Field<string>(1);
            if (aParamInfo.Length == 1 && aParamInfo[0][0].IndexOf("()") > 0)
                return new IntelliPromptMemberListItem(funcName, imageIndex, funcDescription, funcName + "()", "");
            else
                return new IntelliPromptMemberListItem(funcName, imageIndex, funcDescription);
        }
        #endregion MemberList Support

        #endregion Support methods
    }
}
