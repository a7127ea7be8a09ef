using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using BRASATEC.Desktop.Data.Lighthouse.Authoring.Abstractions;
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro
{
	/// <summary>
	/// Editor language for data-generation scripts: member list from authoring and provider
	/// variables, parameter hints and quick info from a fixed built-in function table, and paren
	/// auto-closing.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class LanguageAuthoringNoSystemDynamicSyntaxLanguage : DynamicOutliningSyntaxLanguage
    {
		
		#region Fields

		// Function info table
		private DataTable _dgFunctionInfo;
		/// <summary>
		/// Set while this class assigns SelectedIndex itself, so the resulting SelectedIndexChanged
		/// callback does not re-enter the overload update.
		/// </summary>
		private bool _updatingParamInfo;
		private IVariableNameProvider _variableNameProvider;
		private AuthoringVariables _authoringVariables;

		#endregion

		#region Tokens

		/// <summary>
		/// Token IDs used by the language definition.
		/// </summary>
		public enum Tokens : int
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
		}

		#endregion
           		
        /// <summary>Initializes a new instance of the <see cref="LanguageAuthoringNoSystemDynamicSyntaxLanguage"/> class.</summary>
        public LanguageAuthoringNoSystemDynamicSyntaxLanguage()
        {
			// Setup the function info table
			this.LoadDgFunctionInfo();
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="LanguageAuthoringNoSystemDynamicSyntaxLanguage"/> class.
		/// </summary>
		/// <param name="key">The local key to assign to this language.</param>
		/// <param name="secure">Whether the assigned key is secure, and cannot be changed without special permission.</param>
		public LanguageAuthoringNoSystemDynamicSyntaxLanguage(string key, bool secure) : base(key, secure)
        {
			// Setup the function info table
			this.LoadDgFunctionInfo();
		}

		/// <summary>
		/// Must be called before typing or hovering reaches the member list or quick info, which
		/// dereference both fields without a null check.
		/// </summary>
		public void Initialize(IVariableNameProvider variableNameProvider, AuthoringVariables authoringVariables)
        {
			_variableNameProvider = variableNameProvider;
			_authoringVariables = authoringVariables;
		}

		#region IntelliPrompt Code

		/// <summary>
		/// Gets whether this language provides member list support.
		/// </summary>
		/// <value>
		/// <c>true</c> if member list is supported; otherwise, <c>false</c>.
		/// </value>
		public override bool IntelliPromptMemberListSupported => true;

		/// <summary>
		/// Gets whether this language provides parameter info support.
		/// </summary>
		/// <value>
		/// <c>true</c> if parameter info is supported; otherwise, <c>false</c>.
		/// </value>
		public override bool IntelliPromptParameterInfoSupported => true;

		/// <summary>
		/// Gets whether this language provides quick info support.
		/// </summary>
		/// <value>
		/// <c>true</c> if quick info is supported; otherwise, <c>false</c>.
		/// </value>
		public override bool IntelliPromptQuickInfoSupported => true;

		/// <summary>
		/// Returns the outlining action that should be taken when the specified token is encountered in a language.  This method must be implemented in derived language classes in order to support outlining.
		/// </summary>
		/// <param name="tokenStream">The current token stream.</param>
		/// <param name="outliningKey">[Out] A string key that uniquely identifies a specific outlining location type.</param>
		/// <param name="tokenAction">[Out] An <see cref="OutliningNodeAction"/> value indicating the outlining action to perform when the token is encountered.</param>
		public override void GetTokenOutliningAction(TokenStream tokenStream, ref string outliningKey, ref OutliningNodeAction tokenAction)
		{ }

		/// <summary>
		/// Shows the IntelliPrompt member list.
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor"/>.</param>
		/// <returns>
		/// <c>true</c> if the member list was shown
		/// </returns>
		public override bool ShowIntelliPromptMemberList(SyntaxEditor syntaxEditor)
		{
			// Capacity is only a starting size; the list grows to hold every matching variable.
			var registeredItemsList = new System.Collections.Generic.List<IntelliPromptMemberListItem>(capacity: 6);
			IToken lastWordToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);
			IntelliPromptMemberList intelliPromptMemberList = syntaxEditor.IntelliPrompt.MemberList;			

			// Don't look for usable variables when there are still Interview Requests running.
			var lastWordTokenString = syntaxEditor.Document.GetTokenText(lastWordToken);
			// Variable info is only read once authoring variables report completion; until then
			// the list is left empty and no popup opens.
			if (_authoringVariables.IsCompleted)
            {
				registeredItemsList.AddRange(DynamicLanguageResources.FindAllRowsWithAll(_authoringVariables.VariableInfo, lastWordTokenString).Select(foundRow =>
							new IntelliPromptMemberListItem(foundRow.Field<string>(0), 54, $"Type: {foundRow.Field<QuickInfoTypes>(1).EnumToString()}", foundRow.Field<string>(0))
						).ToArray());

				registeredItemsList.AddRange(_variableNameProvider.MergedVariableNames.Select(mergedVar => new IntelliPromptMemberListItem(mergedVar, 54)));
				registeredItemsList.AddRange(_variableNameProvider.SegmentVariableNames.Select(s => new IntelliPromptMemberListItem(s, 54)));
			}

			// Show the member list
			intelliPromptMemberList.Abort();
			// Comma, parens and space are added as allowed characters, so typing them does not
			// commit or close the list while arguments are written.
			intelliPromptMemberList.ResetAllowedCharacters();
			intelliPromptMemberList.AllowedCharacters.Add(',');
			intelliPromptMemberList.AllowedCharacters.Add('(');
			intelliPromptMemberList.AllowedCharacters.Add(')');
			intelliPromptMemberList.AllowedCharacters.Add(' ');
			intelliPromptMemberList.RequiresExactMatch = false;
			intelliPromptMemberList.ImageList = SyntaxEditor.ReflectionImageList;
			intelliPromptMemberList.Clear();
			intelliPromptMemberList.AddRange(registeredItemsList.ToArray());
			// Showing an empty list would open a blank popup, so it is only shown when at least
			// one item matched; true is returned either way.
			if (intelliPromptMemberList.Count > 0)
			{
                intelliPromptMemberList.Show(lastWordToken.StartOffset, lastWordToken.Length);
            }

			return true;
		}

		/// <summary>
		/// Shows the IntelliPrompt parameter info.
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor" />.</param>
		/// <returns>
		/// <c>true</c> if the parameter info was shown
		/// </returns>
		public override bool ShowIntelliPromptParameterInfo(SyntaxEditor syntaxEditor)
        {
			// Bounds the backward scan to 500 characters, so a caret deep in a long script costs
			// at most that much walking; an open paren further back is not found.
			int maxOffset = Math.Max(0, syntaxEditor.Caret.Offset - 500);
			int offset = -1;
			TextStream textStream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
			textStream.GoToCurrentTokenStart();
			bool done = false;
			while ((textStream.Offset > maxOffset) && (!done))
			{
				// Reads backward token by token; a close paren jumps to its matching open paren so
				// nested calls like f(g(x), | resolve to f rather than g.
				IToken token = textStream.ReadTokenReverse();
				switch (token.ID)
				{
					case (int)Tokens.OpenParenthesis:
						offset = token.EndOffset;
						done = true;
						break;
					case (int)Tokens.CloseParenthesis:
						textStream.GoToPreviousMatchingToken(token, (int)Tokens.OpenParenthesis);
						break;
				}
			}

			return ((offset != -1) && this.ShowParameterInfoCore(syntaxEditor, offset));
		}

		/// <summary>
		/// Shows the IntelliPrompt quick info.
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor"/>.</param>
		/// <returns>
		/// <c>true</c> if the quick info was shown
		/// </returns>
		public override bool ShowIntelliPromptQuickInfo(SyntaxEditor syntaxEditor)
		{
			int offset = syntaxEditor.Caret.Offset;
			// Tries the token at the caret first; when that finds nothing and offset is positive,
			// it retries at the character before the caret.
			string quickInfo = GetQuickInfo(syntaxEditor, ref offset);

			if (quickInfo == null && offset > 0)
			{
				offset = syntaxEditor.Caret.Offset - 1;
				quickInfo = GetQuickInfo(syntaxEditor, ref offset);
			}

			// Did we find any quick info?
			if (quickInfo != null)
			{
				syntaxEditor.IntelliPrompt.QuickInfo.Show(offset, quickInfo);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Called when a <see cref="KeyTyped" /> event occurs on a <see cref="SyntaxEditor" />.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> that fired the event.</param>
		/// <param name="e">An <see cref="KeyTypedEventArgs"/> that contains the event data.</param>
		protected override void OnSyntaxEditorKeyTyped(SyntaxEditor syntaxEditor, KeyTypedEventArgs e)
		{
			// Derived classes must call base
			base.OnSyntaxEditorKeyTyped(syntaxEditor, e);

			// Navigation and other non-editing keys must not retrigger popups or the paren
			// auto-close.
			if (KeyEventExtensions.IsNonEditingKey(e))
				return;

			// Handle syntax-specific intelliprompt
			IToken lastWordToken = syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset - 1);

			// Paren handling runs before the token switch, so the switch sees the document after
			// any inserted or skipped paren.
			var keyKeyChar = e.KeyChar;
			if (keyKeyChar == '(' || keyKeyChar == ')')
            {
				AddReplaceParen(syntaxEditor, e.KeyChar);
			}

			switch (lastWordToken.ID)
			{
				case (int)Tokens.Identifier:
					ShowIntelliPromptMemberList(syntaxEditor);
					break;
				case (int)Tokens.OpenParenthesis:
					if ((syntaxEditor.Caret.Offset > 1) && (e.KeyChar == '('))
						ShowParameterInfoCore(syntaxEditor, syntaxEditor.Caret.Offset);
					break;
				case (int)Tokens.CloseParenthesis:
					if (syntaxEditor.Caret.Offset > 1)
						ShowIntelliPromptParameterInfo(syntaxEditor);
					break;
				case (int)Tokens.Punctuation:
					// Punctuation such as a comma only reopens parameter info when it is hidden,
					// so an open tooltip keeps its chosen overload.
					if ((!syntaxEditor.IntelliPrompt.ParameterInfo.Visible) && (syntaxEditor.Caret.Offset > 1))
						ShowIntelliPromptParameterInfo(syntaxEditor);
					break;
			}
		}

		/// <summary>
		/// Called when a trigger is activated.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> that fired the event.</param>
		/// <param name="e">An <see cref="TriggerEventArgs"/> that contains the event data.</param>
		protected override void OnSyntaxEditorTriggerActivated(SyntaxEditor syntaxEditor, TriggerEventArgs e)
		{
			// Call base for AutoReplaceTrigger triggers and return
			switch (e.Trigger.Key)
			{
				// Only auto-replace is passed to the base class; other triggers are handled here,
				// and unknown keys are ignored.
				case "AutoReplaceTrigger":
					base.OnSyntaxEditorTriggerActivated(syntaxEditor, e);
					return;
				case "MemberListTrigger":
					this.ShowIntelliPromptMemberList(syntaxEditor);
					break;
			}
		}

		/// <summary>
		/// Occurs when the <see cref="IntelliPromptParameterInfo.SelectedIndex"/> is changed.
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor"/>.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnSyntaxEditorIntelliPromptParameterInfoSelectedIndexChanged(
			SyntaxEditor		syntaxEditor, 
			EventArgs			e)
		{
			// Resizes only when the overload text changed, keeping the popup at its current
			// location.
			if (this.UpdateParameterInfoSelectedText(syntaxEditor))
				syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
		}

		/// <summary>
		/// Occurs when the <see cref="IntelliPromptParameterInfo.ParameterIndex"/> is changed.
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor"/>.</param>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnSyntaxEditorIntelliPromptParameterInfoParameterIndexChanged(
			SyntaxEditor		syntaxEditor, 
			EventArgs			e)
		{
			if (this.UpdateParameterInfoSelectedText(syntaxEditor))
				syntaxEditor.IntelliPrompt.ParameterInfo.MeasureAndResize(syntaxEditor.IntelliPrompt.ParameterInfo.Bounds.Location);
		}

		/// <summary>
		/// Called when the mouse hovers over a <see cref="EditorView" /> in a <see cref="SyntaxEditor" />.
		/// </summary>
		/// <param name="syntaxEditor">The <see cref="SyntaxEditor"/> that fired the event.</param>
		/// <param name="e">An <see cref="EditorViewMouseEventArgs" /> that contains the event data.</param>
		protected override void OnSyntaxEditorViewMouseHover(SyntaxEditor syntaxEditor, EditorViewMouseEventArgs e)
		{
			// Is a token involved?
			if (e.HitTestResult.Token == null) return;

			// Has anybody handled the ToolTipText yet?  Does the current token have a tooltip?
			if (e.ToolTipText != null) return;

			// Attempt to acquire quick info for the token under the mouse
			int offset = e.HitTestResult.Token.StartOffset;
			// Hover shows quick info for the token's start, leaving an already assigned tooltip
			// untouched.
			e.ToolTipText = GetQuickInfo(syntaxEditor, ref offset);
		}

		#endregion

		/// <summary>
		/// Inserts an open-paren and close-paren together and places the cursor inbetween if an open-paren is always typed.
		/// If there is a close paren already and you type the ')', the cursor moves out of the way of the close-paren.
		/// </summary>
		/// <param name="syntaxEditor"></param>
		/// <param name="c"></param>
		private void AddReplaceParen(SyntaxEditor syntaxEditor, char c)
        {
			// Move cursor between parens
			if (c == ')' && syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset)) == ")")
			{
				// Move cursor over the existing close-paren
				syntaxEditor.SelectedView.Backspace();
				// Backspace removes the just-typed paren and Delete the existing one; reinserting
				// one paren before the caret leaves a single ')' with the caret after it.
				syntaxEditor.SelectedView.Delete();
				syntaxEditor.SelectedView.InsertSurroundingText(")", "");
			}
			else if (c == '(' && syntaxEditor.Document.GetTokenText(syntaxEditor.Document.Tokens.GetTokenAtOffset(syntaxEditor.Caret.Offset + 1)) != ")")
            {
				// Add adjacent close-paren
				syntaxEditor.SelectedView.InsertSurroundingText("", ")");
			}
		}
		
		/// <summary>
		/// Show the Parameter Info with a context of syntaxEditor.Caret.Offset.
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor" />.</param>
		/// <param name="iOffset">The offset where the parameter info is to show.</param>
		private bool ShowParameterInfoCore(SyntaxEditor syntaxEditor, int iOffset)
		{
			IntelliPromptParameterInfo intelliPromptParameterInfo = syntaxEditor.IntelliPrompt.ParameterInfo;
			int intelliPromptPI_selectedIndex = intelliPromptParameterInfo.SelectedIndex;
			string intelliPromptPI_context = intelliPromptParameterInfo.Context as string;


			// Selection and context are saved before Hide and Clear so the same function can keep
			// its overload when the hint is rebuilt.
			intelliPromptParameterInfo.Hide();
			intelliPromptParameterInfo.Info.Clear();
			intelliPromptParameterInfo.SelectedIndex = 0;

			TextStream textStream = syntaxEditor.Document.GetTextStream(iOffset);
			if (!textStream.IsAtTokenStart)
				textStream.GoToCurrentTokenStart();

			// Verify function name and open parenthesis
			textStream.GoToPreviousToken();
			// Parameter info applies only when the tokens just before the offset are a known
			// script word followed by '('.
			if (textStream.Token.ID != (int)Tokens.OpenParenthesis)
				return false;
			textStream.GoToPreviousToken();
			if (textStream.Token.ID != (int)Tokens.DgScriptWord)
				return false;

			IToken token = this.GetContainingFunction(syntaxEditor, iOffset);
			if (token != null)
			{
				// Looks good, show the parameter info
				string context = syntaxEditor.Document.GetTokenText(token);

				// Determine the valid text range (stop at the close-parenthesis)
				textStream.Offset = iOffset - 1;
				TextRange validTextRange;
				if (textStream.GoToNextMatchingToken(textStream.Token, (int)Tokens.CloseParenthesis))
				{
					// Found close-parenthesis
					validTextRange = new TextRange(iOffset, textStream.Offset + 1);
				}
				else
				{
					// Not found, so span to end of line
					int lineIndex = syntaxEditor.Document.Lines.IndexOf(iOffset);
					// Without a matching ')' the valid range runs to the line end plus one, so the
					// hint stays open to the end of the line.
					validTextRange = new TextRange(iOffset, Math.Max(iOffset, syntaxEditor.Document.Lines[lineIndex].EndOffset) + 1);
				}

				// Fill and show the parameter info
				intelliPromptParameterInfo.ValidTextRange = validTextRange;
				intelliPromptParameterInfo.CloseDelimiterCharacter = ')';
				DataRow row = _dgFunctionInfo.Rows.Find(context);
				// Rows.Find returns null for names absent from the function table; this line
				// assumes every script word has a row.
				intelliPromptParameterInfo.Info.AddRange(row.Field<string[]>(2));
				intelliPromptParameterInfo.Context = context;

				// Restores the previous overload only when reopening for the same function name.
				if (context == intelliPromptPI_context)
				{
					intelliPromptParameterInfo.SelectedIndex = intelliPromptPI_selectedIndex;
				}

				intelliPromptParameterInfo.UpdateParameterIndex();
				intelliPromptParameterInfo.HideOnParentFormDeactivate = true;
				intelliPromptParameterInfo.Show(iOffset);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the token at a specified offset in the current document.
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor" />.</param>
		/// <param name="iOffset">The offset of the token to return.</param>
		/// <returns>
		/// The <see cref="IToken"/> at the specified offset, or <c>null</c> if there is no container function.
		/// </returns>
		private IToken GetContainingFunction(SyntaxEditor syntaxEditor, int iOffset)
		{
			IToken token = null;

			// Go the containing close parenthesis
			TextStream textStream = syntaxEditor.Document.GetTextStream(iOffset);
            if (!textStream.IsAtTokenStart)
                textStream.GoToCurrentTokenStart();
            // Walks outward through enclosing open parens, stopping at the first script word whose
            // paren span contains the offset or whose close paren is missing.
            while (textStream.GoToPreviousTokenWithID((int)Tokens.OpenParenthesis) && textStream.Offset > 0)
            {
				IToken foundToken = textStream.Token;
				token = textStream.ReadTokenReverse();
				if (token.ID != (int)Tokens.DgScriptWord)
					token = null;
				else if (!textStream.GoToNextMatchingToken(foundToken, (int)Tokens.CloseParenthesis) || 
					(foundToken.StartOffset <= iOffset && iOffset <= textStream.Offset))
					break;
			} 

			return token;
		}

		/// <summary>
		/// Returns the quick info specified by the offset
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor" />.</param>
		/// <param name="offset">Offset of the quick info to perform.</param>
		/// <returns>The text of the quick info to display, or <c>null</c> if there is none.</returns>
		private string GetQuickInfo(SyntaxEditor syntaxEditor, ref int offset)
		{
			TextStream textStream = syntaxEditor.Document.GetTextStream(offset);
			if (!textStream.IsAtTokenStart)
				textStream.GoToCurrentTokenStart();

			DataRow row;
            switch (textStream.Token.ID)
            {
				case (int)Tokens.DgScriptWord:
					row = _dgFunctionInfo.Rows.Find(textStream.TokenText);
					if(row != null)
					{
						// On success offset is moved to the token start so the popup anchors to
						// the word, not the caret.
						offset = textStream.Offset;
						return row.Field<string>(1);
					}
					break;
				case (int)Tokens.Identifier:
					if (_authoringVariables.IsCompleted)
					{
						row = _authoringVariables.VariableInfo.Rows.Find(textStream.TokenText);
						if (row != null)
						{
							offset = textStream.Offset;
							return $"Type: {row.Field<QuickInfoTypes>(1).EnumToString()}";
						}
					}
					break;
            }
			return null;
		}

		/// <summary>
		/// Dynamically updates the parameter info to show the current overload, if applicable.
		/// </summary>
		/// <param name="syntaxEditor">The source <see cref="SyntaxEditor"/>.</param>
		private bool UpdateParameterInfoSelectedText(SyntaxEditor syntaxEditor)
		{
			if (_updatingParamInfo)
				return false;

			IntelliPromptParameterInfo parameterInfo = syntaxEditor.IntelliPrompt.ParameterInfo;
			if (parameterInfo.Visible)
			{
				DataRow row = _dgFunctionInfo.Rows.Find(parameterInfo.Context);
				if (row != null)
				{
					string[][] parameterList = row.Field<string[][]>(3);

					// Advances from the current overload to the first with more parameters than
					// the current parameter index; if none has, the text is left unchanged.
					if (parameterInfo.SelectedIndex < parameterList.Length)
					{
						int newIndex = parameterInfo.SelectedIndex;
						while(newIndex < parameterList.Length
							&& parameterList[newIndex].Length <= parameterInfo.ParameterIndex)
                        {
							newIndex++;
                        }

						if (newIndex == parameterList.Length)
							return false;

						_updatingParamInfo = true;
						parameterInfo.SelectedIndex = newIndex;
						_updatingParamInfo = false;
						// Replaces the overload's shown text with the version that highlights the
						// current parameter.
						parameterInfo.Info[newIndex] = parameterList[newIndex][parameterInfo.ParameterIndex];
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Loads the dataCollection function info into a <see cref="DataTable"/> for searching later.
		/// </summary>
        private void LoadDgFunctionInfo()
        {
			// Setup table columns
			DataColumn colFnName = new DataColumn
			{
				ColumnName = "function-name",
				DataType = typeof(string),
				Unique = true
			};
			// Column order is relied on by index elsewhere: 1 quick info, 2 member-list strings
			// per overload, 3 per-overload per-parameter strings.
			DataColumn colFnQuickInfo = new DataColumn("function-info", typeof(string));
			DataColumn colFnMemberInfo = new DataColumn("member-info", typeof(string[]));
			DataColumn colFnParameterInfo = new DataColumn("parameter-info", typeof(string[][]));
			var functionList = new System.Collections.Generic.List<DynamicFunctionDeclaration>(capacity: 6);

			// Build data table
			_dgFunctionInfo = new DataTable();
			_dgFunctionInfo.Columns.AddRange(new[] { colFnName, colFnQuickInfo, colFnMemberInfo, colFnParameterInfo });
			// Name is the primary key so Rows.Find can look up functions by exact name; a
			// duplicate name would fail to load.
			_dgFunctionInfo.PrimaryKey = new DataColumn[] { colFnName };
			// BeginInit and EndInit bracket the row loads, and AcceptChanges then marks all rows
			// unchanged.
			_dgFunctionInfo.BeginInit();

			// Load a quick data table with Function Declarations
			functionList.Add(new DynamicFunctionDeclaration
				(
					"Decimal",
					"Create a random number between a specified range with a specified number of decimal places.",
					new[]
					{
						new DynamicFunctionOverload
						(
							$"Create a random number between Num1 and Num2 with number of Decimals.",
							new[]
							{
								new DynamicFunctionParameter("Num1", "a number"),
								new DynamicFunctionParameter("Num2", "a number"),
								new DynamicFunctionParameter("Decimals", "number of decimal places in the return value.")
						}
						)
					}
				)
			);

			functionList.Add(new DynamicFunctionDeclaration
				(
					"Ignore",
					"Do not answer this field unless it is required.",
					new[]
					{
						new DynamicFunctionOverload
						(
							$"Do not answer this field unless it is required.",
							Array.Empty<DynamicFunctionParameter>()
						)
					}
				)
			);
                        
            functionList.Add(new DynamicFunctionDeclaration
                (
                    "Mask",
                    "Create random input based on a specified mask format.",
                    new[]
                    {
                        new DynamicFunctionOverload
                        (
                            $"Create random input based on a specified Pattern format.",
                            new[]
                            {
                                new DynamicFunctionParameter
                                    (
                                        "Pattern",
                                        "a formatting mask.<br/>" +
                                        "<strong>#</strong>  Any number<br/>" +
                                        "<strong>U</strong>  Any upper case letter<br/>" +
                                        "<strong>L</strong>  Any lower case letter<br/>" +
                                        "<strong>A</strong>  Any letter<br/>" +
                                        "<strong>?</strong>  Any letter or number<br/>" +
                                        "<strong>*</strong>  Anything<br/>" +
                                        "<strong>\\</strong>  Escape character, used to escape any of the previous formatting characters."
                                    )
                            }
                        )
                    }
                )
            );

            functionList.Add(new DynamicFunctionDeclaration
                (
                    "Regex",
                    "Create random input that matches a specified regular expression.",
                    new[]
                    {
                        new DynamicFunctionOverload
                        (
                            $"Create a random input that matches a Pattern.",
                            new[]
                            {
                                new DynamicFunctionParameter
                                    (
                                        "Pattern",
                                        "a regular expression."
                                    )
                            }
                        )
                    }
                )
            );

            functionList.Add(new DynamicFunctionDeclaration
				(
					"Stop",
					"Halt data generation for this respondent.",
					new[]
					{
						new DynamicFunctionOverload
						(
							$"Halt data generation for this respondent when this field is encountered.",
							Array.Empty<DynamicFunctionParameter>()
						)
					}
				)
			);

			functionList.Add(new DynamicFunctionDeclaration
				(
					"Value",
					"Copy the answer given from another field.",
					new[]
					{
						new DynamicFunctionOverload
						(
							$"Copy the answer given from another Field.",
							new[] { new DynamicFunctionParameter("Field", "field name to duplicate the answer.") }
						)
					}
				)
			);

			// Add function info to the Datatable
			foreach (var function in functionList)
				_dgFunctionInfo.LoadDataRow(new object[]
				{
					function.Name, function.QuickInfo, function.GetMemberListInfo(), function.GetParameterListInfo()
				}, true);

            _dgFunctionInfo.EndInit();
			_dgFunctionInfo.AcceptChanges();
		}
	}
}
