namespace BRASATEC.ZaldeVia.Classes
{
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// Summary description for DataGeneratorScriptSyntaxLanguage.
/// </summary>
public class DataGeneratorScriptDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
{
    const string StrSection = "TextEditorOptions";
    const string StrNoColorPrompt = "DisableColorPrompt";
    const string StrNoBrasatecPrompt = "DisableBRASATECPrompt";

    /// <summary>
    /// Raw token IDs for the unverified Perl block start and end; they sit outside the Tokens enum
    /// range, which begins at 501.
    /// </summary>
    const int PerlBlockStartTokenId = 19;
    const int PerlBlockEndTokenId = 20;

    /// <summary>
    /// Re-entrancy guard: setting ParameterInfo.SelectedIndex inside
    /// UpdateParameterInfoSelectedText raises the selected-index event again, which calls back into
    /// that method.
    /// </summary>
    private bool m_bUpdatingParamInfo;

    public DataGeneratorScriptDynamicSyntaxLanguage() : base()
    {
    }

    public DataGeneratorScriptDynamicSyntaxLanguage(string key, bool secure) : base(key, secure)
    {
    }

    /// <summary>
    /// Reloads the settings store on every call, so a change to the options takes effect on the
    /// next keystroke or trigger without a restart.
    /// </summary>
    private void LoadSettings()
    {
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Load();
        this.DisablePromptAndHighlight = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(StrSection + "." + StrNoColorPrompt, false);
        // DisablePrompt is read only when highlighting is still on. When both are off,
        // DisablePrompt keeps its earlier value, but the callers test DisablePromptAndHighlight
        // first, so that value is never used.
        if (this.DisablePromptAndHighlight == false)
        {
            this.DisablePrompt = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<bool>(StrSection + "." + StrNoBrasatecPrompt, false);
        }
    }
    
    /// <summary>
    /// Disable BRASATEC Prompt and Highlight Intellisense
    /// </summary>
    public bool DisablePromptAndHighlight { get; set; }
    /// <summary>
    /// Disable BRASATEC Prompt Intellisense
    /// </summary>
    public bool DisablePrompt { get; set; }

    #region Overridden Methods

    /// <summary>
    /// Gets the information about the outlining key for this token.
    /// </summary>
    /// <param name="tokenStream"></param>
    /// <param name="outliningKey"></param>
    /// <param name="tokenAction"></param>
    public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction) { }

    /// <summary>
    /// Gets a value indicating whether the <see cref="SyntaxLanguage"/> supports IntelliPrompt member list lookups.
    /// </summary>
    /// <value><c>true</c> if the <see cref="SyntaxLanguage"/> supports IntelliPrompt member list lookups; otherwise, <c>false</c>.</value>
    public override bool IntelliPromptMemberListSupported { get { return true; } }

    /// <summary>
    /// Gets a value indicating whether the <see cref="SyntaxLanguage"/> supports IntelliPrompt parameter information lookups.
    /// </summary>
    /// <value>
    /// <c>true</c> if the <see cref="SyntaxLanguage"/> supports IntelliPrompt parameter information lookups; otherwise, <c>false</c>.
    /// </value>
    public override bool IntelliPromptParameterInfoSupported { get { return true; } }

    /// <summary>
    /// Gets a value indicating whether the <see cref="SyntaxLanguage"/> supports IntelliPrompt quick info lookups.
    /// </summary>
    /// <value><c>true</c> if the <see cref="SyntaxLanguage"/> supports IntelliPrompt quick info lookups; otherwise, <c>false</c>.</value>
    public override bool IntelliPromptQuickInfoSupported { get { return true; } }

    /// <summary>
    /// Builds the completion list from the token just before the caret. It holds the Perl block
    /// snippet, the matching script functions and, once they are loaded, the authoring variables.
    /// Always returns true, even when nothing was shown.
    /// </summary>
    public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
    {
        var memberList = new List<IntelliPromptMemberListItem>(6);
        // Caret.Offset - 1 reads the token the user has just typed into, not the one after the
        // caret.
        IToken hitTokensAtCaret = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
        IntelliPromptMemberList intelliMemberList = syntaxEditor.IntelliPrompt.MemberList;
        string word = syntaxEditor.Document.GetTokenText(hitTokensAtCaret);

        int imageIndex = 12;
        // Substring test on the fixed phrase, so a partial word such as "beg" or "Perl" also
        // offers the block snippet. An empty word matches too, because IndexOf("") returns 0.
        if ("Begin Unverified Perl".IndexOf(word, StringComparison.OrdinalIgnoreCase) != -1)
        {
            // The pre and post text wrap the caret, so accepting the item leaves it between "Begin
            // Unverified Perl" and "End Unverified".
            memberList.Add(new IntelliPromptMemberListItem("Begin Unverified Perl", imageIndex, "", 
                "Begin Unverified Perl\r\n", "\r\nEnd Unverified"));
        }

        // Iterate over each function and add it to the list
        memberList.AddRange(
            (from d in DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.DataGeneratorScript, word)
            select new IntelliPromptMemberListItem(d.Field<string>(0), imageIndex, d.Field<string>(1))).ToArray());

        // Variables are offered only after their loading has finished; until then only functions
        // appear.
        if (DynamicLanguageResources.AuthoringVariablesAreCompleted)
        {
            imageIndex = 54;
            memberList.AddRange(
                (from d in DynamicLanguageResources.FindAllRowsWithAll(LanguageResourcesFunctionInfoType.AuthoringVariables, word)
                 select new IntelliPromptMemberListItem(d.Field<string>(0), imageIndex, "Type: " + QuickInfoType.EnumToString(d.Field<QuickInfoType.Enum>(1)), d.Field<string>(0), null)).ToArray());
        }

        // Suppose we have typed '.', this will cause intelliMemberList to hide
        intelliMemberList.Abort();
        // These characters are added as allowed while the list is open, so typing a comma, bracket
        // or space does not close it.
        intelliMemberList.ResetAllowedCharacters();
        intelliMemberList.AllowedCharacters.Add(',');
        intelliMemberList.AllowedCharacters.Add('(');
        intelliMemberList.AllowedCharacters.Add(')');
        intelliMemberList.AllowedCharacters.Add(' ');
        intelliMemberList.RequiresExactMatch = false;
        intelliMemberList.ImageList = SyntaxEditor.ReflectionImageList;
        intelliMemberList.Clear();

        // Add the items
        intelliMemberList.AddRange(memberList.ToArray());

        // If there is something to show, let's go!
        if (intelliMemberList.Count > 0)
        {
            // The token's start and length set the text range that an accepted item replaces.
            intelliMemberList.Show(hitTokensAtCaret.StartOffset, hitTokensAtCaret.Length);
        }

        return true;
    }

    /// <summary>
    /// Finds the innermost unclosed "(" before the caret and shows parameter help for the call it
    /// opens. A closing ")" met on the way makes the scan jump to its matching "(", so nested calls
    /// that are already complete are skipped.
    /// </summary>
    public override bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
    {
        // Only search 500 characters back for the function marker. Avoids
        // scanning the whole document and causing massive performance issues
        const int iCap = 500;
        // Lower bound of the backward scan. Example: with the caret at 1200 the scan stops at 700;
        // with the caret at 300 it stops at 0.
        int iOffset = Math.Max(0, syntaxEditor.Caret.Offset - iCap);
        int iFunctionTokenStartOffset = -1;
        TextStream textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);

        // Go to the current token start
        textStream.GoToCurrentTokenStart();

        // Given the caret offset, go back until we can find an unmatched open parenthesis
        bool bFound = false;
        while (textStream.Offset > iOffset && !bFound)
        {
            IToken token = textStream.ReadTokenReverse();
            switch (token.ID)
            {
                // Check for the closed paren -- update the textStream
                case (int)Tokens.CloseParenthesis:
                    // Scan back to first open paren
                    textStream.GoToPreviousMatchingToken(token, (int)Tokens.OpenParenthesis);
                    break;

                // Check for function start -- end search
                case (int)Tokens.OpenParenthesis:
                    // The "(" token's EndOffset is the first offset inside the argument list,
                    // which is the offset ShowParameterInfoCore expects.
                    iFunctionTokenStartOffset = token.EndOffset;
                    bFound = true;
                    break;

                default:
                    break;
            }
        }

        // Display
        return (iFunctionTokenStartOffset != -1 ? ShowParameterInfoCore(syntaxEditor, iFunctionTokenStartOffset) : false);
    }


    /// <summary>
    /// Shows quick info.
    /// </summary>
    /// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> that will show the quick info.</param>
    public override bool ShowIntelliPromptQuickInfo(SyntaxEditor syntaxEditor)
    {
        // The first lookup uses the token at the caret. Only when it finds nothing and the offset
        // is above 0 is the lookup repeated on the token before the caret.
        int offset = syntaxEditor.Caret.Offset;
        string quickInfoStr = this.GetQuickInfo(syntaxEditor, ref offset);

        // If this is not found search at full offset!
        if (quickInfoStr == null && offset > 0)
        {
            offset = syntaxEditor.Caret.Offset - 1;
            quickInfoStr = this.GetQuickInfo(syntaxEditor, ref offset);
        }



        if (quickInfoStr != null)
        {
            // Shown at offset, which GetQuickInfo has moved to the token start when it found
            // information.
            syntaxEditor.IntelliPrompt.QuickInfo.Show(offset, quickInfoStr);
            return true;
        }

        return false;
    }

    #endregion // Overridden Methods

    #region Events

    /// <summary>
    /// Occurs when a key is typed (and cleared) in the specified <see cref="SyntaxEditor"/> instance.
    /// </summary>
    /// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> instance in which the event occurred.</param>
    /// <param name="e">A <see cref="KeyTypedEventArgs"/> that contains the event data.</param>
    protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
    {
        // Both switches are checked before the base handler runs. When they are on, the base
        // auto-replace handling is also skipped for the keystroke.
        this.LoadSettings();
        if (this.DisablePromptAndHighlight)
        {
            // Turning lexical parsing off is what removes highlighting. Nothing in this class
            // turns it back on.
            syntaxEditor.Document.LexicalParsingEnabled = false;
            return;
        }
        else if (this.DisablePrompt)
        {
            return;
        }
        base.OnSyntaxEditorKeyTyped(syntaxEditor, e);

        // If it is not an alphanumeric character, ignore it
        if (e.IsNonEditingKey())
        {
            return;
        }

        // The token before the caret, that is, the token that holds the character just typed.
        IToken hitTokensAtCaret = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
        char c = e.KeyChar;
        if (c == '(' || c == ')')
        {
            // Runs before the switch, so the switch may still see the token that held the typed
            // bracket even after this call has rewritten the text.
            this.AddReplaceParen(syntaxEditor, e.KeyChar);
        }

        switch (hitTokensAtCaret.ID)
        {
            // Identifier being typed
            case (int)Tokens.Identifier:
                this.ShowIntelliPromptMemberList(syntaxEditor);
                break;

            // parameter separator
            case (int)Tokens.OpenParenthesis:
                // Don't do it at the start of the document
                if (syntaxEditor.Caret.Offset > 1 && e.KeyChar == '(')
                {
                    // The caret is just after "(", which is the argument-start offset
                    // ShowParameterInfoCore expects.
                    this.ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
                }
                break;

            case (int)Tokens.CloseParenthesis:
                // Don't do it at the start of the document
                if (syntaxEditor.Caret.Offset > 1)
                {
                    this.ShowIntelliPromptParameterInfo(syntaxEditor);
                }
                break;

            case (int)Tokens.Punctuation:
                // Punctuation such as a comma only reopens the hint when it is hidden, so moving
                // between arguments does not rebuild a visible popup.
                if (!syntaxEditor.IntelliPrompt.ParameterInfo.Visible && syntaxEditor.Caret.Offset > 1)
                {
                    this.ShowIntelliPromptParameterInfo(syntaxEditor);
                }
                break;

            case PerlBlockStartTokenId:
                TextStream ts = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset - 1);
                // Inserts the closing "End Unverified" only when no matching block end follows, so
                // a block that is already closed gets no second end.
                if (!ts.GoToNextMatchingToken(hitTokensAtCaret, PerlBlockEndTokenId))
                {
                    syntaxEditor.SelectedView.InsertSurroundingText(default(DocumentModificationType), "\r\n", "\r\nEnd Unverified");
                    if (syntaxEditor.IntelliPrompt.MemberList.Visible)
                    {
                        // Closes the completion list the block keyword may have opened, because
                        // the caret now sits inside the new block.
                        syntaxEditor.IntelliPrompt.MemberList.Abort();
                    }
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Called when an IntelliPrompt session is trigger-activated.
    /// </summary>
    /// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> that had the trigger activated.</param>
    /// <param name="e">A <see cref="TriggerEventArgs"/> that contains the event data.</param>
    protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
    {
        this.LoadSettings();
        if (this.DisablePromptAndHighlight)
        {
            syntaxEditor.Document.LexicalParsingEnabled = false;
            return;
        }
        else if (this.DisablePrompt)
        {
            return;
        }
        switch (e.Trigger.Key)
        {
            // Auto replace trigger
            case "AutoReplaceTrigger":
                // Only this trigger reaches the base class; any other trigger key apart from the
                // member list is ignored.
                base.OnSyntaxEditorTriggerActivated(syntaxEditor, e);
                break;
            case "MemberListTrigger":
                this.ShowIntelliPromptMemberList(syntaxEditor);
                break;
        }
    }

    /// <summary>
    /// Called when the the SelectedIndex changes for an IntelliPrompt parameter info item.
    /// </summary>
    /// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> instance in which the event occurred.</param>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
    {
        // The popup is measured again only when the overload text really changed, so it grows to
        // fit the longer markup.
        if (this.UpdateParameterInfoSelectedText(syntaxEditor))
        {
            syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
        }
    }

    /// <summary>
    /// Called when the the ParameterIndex changes for an IntelliPrompt parameter info item.
    /// </summary>
    /// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> instance in which the event occurred.</param>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(SyntaxEditor syntaxEditor, EventArgs e)
    {
        if (this.UpdateParameterInfoSelectedText(syntaxEditor))
        {
            syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
        }
    }

    /// <summary>
    /// Called when the mouse hovers over a view.
    /// </summary>
    /// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> instance in which the event occurred.</param>
    /// <param name="e">A <see cref="EditorViewMouseEventArgs"/> that contains the event data.</param>
    protected override void OnSyntaxEditorViewMouseHover(SyntaxEditor syntaxEditor, EditorViewMouseEventArgs e)
    {
        // Validate that they are hovering over a token 
        if (e.HitTestResult.Token == null)
        {
            return;
        }

        // Don't set the tooltip was already set by special element(spell checker)
        if (e.ToolTipText != null)
        {
            return;
        }

        // Get the hover text for the token
        int offset = e.HitTestResult.Token.StartOffset;
        // Null when the token is not a known function or a loaded variable, which leaves no
        // tooltip.
        e.ToolTipText = this.GetQuickInfo(syntaxEditor, ref offset);
    }

    #endregion // Events

    #region Private Methods

    /// <summary>
    /// This assumes the user clicked on a paren token
    /// If it is a close paren and the next token over is a close paren,
    /// let's just delete the user entered paren and let the system one take over
    /// IF it is an Open paren that does not have a close paren, let's add the close paren
    /// if there is already a close paren there, the user will just enter text and it will be inside these parens
    /// </summary>
    /// <param name="syntaxEditor">The text syntaxEditor</param>
    /// <param name="c">The character that was just typed</param>
    private void AddReplaceParen(SyntaxEditor syntaxEditor, char c)
    {
        // Closed paren
        if (c == ')')
        {
            // If the next one is a Closed paren ...delete the one they typed and let the system take over
            if (syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)).Equals(")"))
            {
                // The typed ")" is removed and the existing one after it is moved over, so the
                // caret steps past it instead of doubling it.
                syntaxEditor.SelectedView.Backspace();
                syntaxEditor.SelectedView.Delete();
                syntaxEditor.SelectedView.InsertSurroundingText(")", "");
            }
        }
        // Open Paren
        // If the next char after the caret <> ) then add ) at the end
        else if (c == '(')
        {
            // Checks the token at Caret.Offset + 1, the position after the character following the
            // caret, not the character right after the "(" just typed.
            if (!syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)).Equals(")"))
            {
                // An empty pre text and ")" as post text place the bracket after the caret,
                // leaving the caret between the brackets.
                syntaxEditor.SelectedView.InsertSurroundingText("", ")");
            }
        }
    }

    /// <summary>
    /// Shows dgScript function parameter info in the specified <see cref="SyntaxEditor"/> for the previous token based on the specified offset.
    /// </summary>
    /// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> that will show the parameter info.</param>
    /// <param name="iOffset">The offset of the token to use to look up parameter information.</param>
    /// <returns><b>true</b> if parameter info was displayed; otherwise <b>false</b>.</returns>
    private bool ShowParameterInfoCore(SyntaxEditor syntaxEditor, int iOffset)
    {
        // Suppose parameter info is already visible, this will cause it to
        // hide and therefore we can't get the selected index on the new item
        IntelliPromptParameterInfo intelliParamInfo = syntaxEditor.IntelliPrompt.ParameterInfo;
        // The overload index and the function name are saved before Hide, because hiding resets
        // them. They let a reopened hint for the same function keep the overload the user had
        // chosen.
        int iCurIndex = intelliParamInfo.SelectedIndex;
        string strCurContext = intelliParamInfo.Context as string;
        intelliParamInfo.Hide();
        intelliParamInfo.Info.Clear();
        intelliParamInfo.SelectedIndex = 0;
        TextStream textStream = syntaxEditor.Document.GetTextStream(iOffset);

        // Go to the current token start
        if (!textStream.IsAtTokenStart)
        {
            textStream.GoToCurrentTokenStart();
        }

        // Search backwards and validate that, before the start of the current token is whitespace
        // and then an open paren.  If it is not abort
        textStream.GoToPreviousToken();
        if (textStream.Token.ID != (int)Tokens.OpenParenthesis)
        {
            return false;
        }

        // Go before the open paren, even if there is only 1 paren, ((
        textStream.GoToPreviousToken();
        // Only a known script function word followed by "(" gets hints; an expression in brackets
        // such as "(a" does not.
        if (textStream.Token.ID != (int)Tokens.DgScriptWord)
        {
            return false;
        }

        // Search backwards for the first open paren to get the function name
        IToken dgScriptFunction = this.GetContainingFunction(syntaxEditor, iOffset);
        if (dgScriptFunction != null)
        {
            string strFunction = syntaxEditor.Document.GetTokenText(dgScriptFunction);

            // Get the text range for the dgScript function (to place after it and find it later)
            textStream.Offset = iOffset - 1; // This will get us back to within the word
            // Sets where the hint stays valid: up to the matching ")" when there is one, or
            // otherwise past the end of the line, so an unclosed call keeps its hint while the
            // user types.
            TextRange textRange;

            // Use the closest ") symbol either this --> func("operand")
            // or the end of the line at --> func("operand"   $
            if (textStream.GoToNextMatchingToken(textStream.Token, (int)Tokens.CloseParenthesis))
            {
                textRange = new TextRange(iOffset, textStream.Offset + 1);
            }
            else
            {
                int line = syntaxEditor.Document.Lines.IndexOf(iOffset);
                // Math.Max keeps the range end at or after iOffset; the + 1 takes in the line's
                // last character.
                textRange = new TextRange(iOffset, Math.Max(iOffset, syntaxEditor.Document.Lines[line].EndOffset) + 1);
            }
            intelliParamInfo.ValidTextRange = textRange;
            intelliParamInfo.CloseDelimiterCharacter = ')';

            // Retrieve the dgScript method information
            DataRow functionHint = DynamicLanguageResources.FindInfo(strFunction, LanguageResourcesFunctionInfoType.DataGeneratorScript);
            // Column 2 holds one markup string per overload, and these become the selectable
            // entries.
            intelliParamInfo.Info.AddRange(functionHint.Field<string[]>(2));

            // Set context to the dgScript function name
            intelliParamInfo.Context = strFunction;

            // Update the selected index if it is the same function
            if (strFunction == strCurContext)
            {
                intelliParamInfo.SelectedIndex = iCurIndex;
            }

            // Computes which argument the caret is in from the valid range, before the popup is
            // shown.
            intelliParamInfo.UpdateParameterIndex();

            // Hide the tooltip if the container loses activation (e.g. focus)
            intelliParamInfo.HideOnParentFormDeactivate = true;

            intelliParamInfo.Show(iOffset);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the function-word token before the innermost "(" that holds iOffset or is still
    /// unclosed. The search never goes back past the previous Perl directive end; it returns null
    /// when there is no such function.
    /// </summary>
    private IToken GetContainingFunction(SyntaxEditor syntaxEditor, int iOffset)
    {
        IToken function = null;
        TextStream textStream = syntaxEditor.Document.GetTextStream(iOffset);

        // Don't look further back than the previous directive end
        int iSearchOffset = 0;
        // The first stream finds the search bound only; a new stream is then opened at iOffset for
        // the actual scan.
        if (textStream.GoToPreviousTokenWithID((int)Tokens.PerlDirectiveEnd))
        {
            iSearchOffset = textStream.Offset;
        }

        textStream = syntaxEditor.Document.GetTextStream(iOffset);

        // Go to the current token start
        if (!textStream.IsAtTokenStart)
        {
            textStream.GoToCurrentTokenStart();
        }
        while (textStream.GoToPreviousTokenWithID((int)Tokens.OpenParenthesis) && (textStream.Offset > iSearchOffset))
        {
            // Get the open paren token
            IToken token = textStream.Token;

            // Validate that the token before the open paren is a function word.
            // If not, ignore and keep going.
            function = textStream.ReadTokenReverse();
            // A "(" that follows a non-function token is skipped and the backward search goes on
            // from there.
            if (function.ID != (int)Tokens.DgScriptWord)
            {
                function = null;
            }
            else if (!textStream.GoToNextMatchingToken(token, (int)Tokens.CloseParenthesis)
                || (token.StartOffset <= iOffset && iOffset <= textStream.Offset))
            {
                // If we are inside a function (or it is not closed) then we are done
                break;
            }
        }

        return function;
    }

    /// <summary>
    /// Gets the quick info string for a token at a specific <see cref="TextStream"/> offset.
    /// </summary>
    /// <param name="syntaxEditor">The syntax editor that is hosting the quick info popup.</param>
    /// <param name="offset">The offset to look at; set to the token start when info is found.</param>
    /// <returns>The quick info text, or null if there is none.</returns>
    private string GetQuickInfo(SyntaxEditor syntaxEditor, ref int offset)
    {
        // Get the token at the caret
        TextStream textStream = syntaxEditor.Document.GetTextStream(offset);
        if (!textStream.IsAtTokenStart)
        {
            textStream.GoToCurrentTokenStart();
        }

        // find the word in our method hints structure                                        
        switch (textStream.Token.ID)
        {
            case (int)Tokens.DgScriptWord:
                DataRow row = DynamicLanguageResources.FindInfo(textStream.TokenText, LanguageResourcesFunctionInfoType.DataGeneratorScript);
                if (row != null)
                {
                    offset = textStream.Offset;
                    return row.Field<string>(1);
                }
                break;

            case (int)Tokens.Identifier:
                if (DynamicLanguageResources.AuthoringVariablesAreCompleted)
                {
                    row = DynamicLanguageResources.FindInfo(textStream.TokenText, LanguageResourcesFunctionInfoType.AuthoringVariables);
                    if (row != null)
                    {
                        offset = textStream.Offset;
                        return "Type: " + QuickInfoType.EnumToString(row.Field<QuickInfoType.Enum>(1));
                    }
                }
                break;

            default:
                // the token at the index is not one we know about.
                break;
        }
        return null;
    }

    /// <summary>
    /// Update the current paren info if it is a different overload to the currently visible one.
    /// </summary>
    /// <param name="syntaxEditor"></param>
    /// <returns>True if the selected item changed, false otherwise.</returns>
    private bool UpdateParameterInfoSelectedText(SyntaxEditor syntaxEditor)
    {
        if (this.m_bUpdatingParamInfo)
        {
            return false;
        }

        IntelliPromptParameterInfo paramInfo = syntaxEditor.IntelliPrompt.ParameterInfo;
        if (paramInfo.Visible)
        {
            DataRow functionHint = DynamicLanguageResources.FindInfo(paramInfo.Context, LanguageResourcesFunctionInfoType.DataGeneratorScript);
            if (functionHint != null)
            {
                string[][] parametersInfo = functionHint.Field<string[][]>(3);
                // Find the next appropriate overload with the updated parameter index.
                if (paramInfo.SelectedIndex < parametersInfo.Length)
                {
                    int i = paramInfo.SelectedIndex;
                    // Moves forward from the current overload to the first one that has more
                    // parameters than the current argument index. Example: at index 2, overloads
                    // with 1, 2 and 3 parameters lead to the third one.
                    while (i < parametersInfo.Length && parametersInfo[i].Length <= paramInfo.ParameterIndex)
                    {
                        ++i;
                    }

                    // No more appropriate overloads
                    if (i == parametersInfo.Length)
                    {
                        return false;
                    }

                    // update the info here
                    // This will raise an event with the guard set, so make sure the guard is true
                    this.m_bUpdatingParamInfo = true;
                    paramInfo.SelectedIndex = i;
                    this.m_bUpdatingParamInfo = false;
                    // Replaces the entry's text with the version that bolds the current argument.
                    // It is set after the guarded index change, so the event raised by that change
                    // cannot overwrite it.
                    paramInfo.Info[i] = parametersInfo[i][paramInfo.ParameterIndex];
                    return true;
                }
            }
        }

        return false;
    }

    #endregion // Private Methods

    #region Token Spaces

    /// <summary>
    /// Describes the tokens for the dgScript language.
    /// </summary>
    public enum Tokens
    {
        /// <summary>The white space token.</summary>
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
        PerlDirectiveEnd = 515,
    }

    #endregion // Token Spaces
}
}
