/*
 * Fills a WritePerlSymbolTable with the names a CalvaVel script may refer to. Analysis variables
 * come from data infos or ready declarations. Authoring variables come from a project's questions,
 * exercises, lists, survey access fields and loops, and quota cells become constants. Lists and
 * questions go through a SymbolTableBuilder that wraps the table; its DefaultVarDefType and
 * MaxDotNotation decide whether a name is declared as a loop variable and with which dot-notation
 * limits. An unsupported data or list type throws InvalidOperationException partway through, and
 * this code does not remove symbols registered before the throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace LighthouseStudio.Core.Classes.Extensions;

internal static class WritePerlSymbolTableExtensions
{
	/// <summary>
	/// Converts each DataInfo into a variable declaration. Numeric and integer both map to a
	/// nullable number, and text maps to a non-null string.
	/// </summary>
	internal static void AddAnalysisVariables(this WritePerlSymbolTable symbolTable, IEnumerable<DataInfo> dataInfos)
	{
		foreach (DataInfo info in dataInfos)
		{
			// Only numeric and text data types are supported; any other type stops registration
			// with an exception.
			CalvaVelType type = info.DataType switch
			{
				LegacyDataType.Numeric or LegacyDataType.Integer => CalvaVelType.NullableNumber,
				LegacyDataType.Text => CalvaVelType.NonNullString,
				_ => throw new InvalidOperationException("Support more CalvaVelTypes for analysis variables.")
			};

			// The empty array means this symbol accepts no extra pointer types, unlike the survey
			// access fields registered further down.
			symbolTable.AddVariableSymbol(new VariableDeclaration(info.Name, type, Array.Empty<CalvaVelType>()));
		}
	}

	/// <summary>
	/// Registers declarations that are already built, unchanged and in enumeration order.
	/// </summary>
	internal static void AddAnalysisVariables(this WritePerlSymbolTable symbolTable, IEnumerable<VariableDeclaration> variables)
	{
		foreach (VariableDeclaration variable in variables)
		{
			symbolTable.AddVariableSymbol(variable);
		}
	}

    /// <summary>
    /// Registers questions, then exercises, lists, survey access fields and loops, in that order.
    /// How a name repeated across these groups is handled depends on AddVariableSymbol.
    /// </summary>
    internal static void AddAuthoringVariables(this WritePerlSymbolTable symbolTable, ILighthouseProject lighthouseProject)
	{
		// The filter accepts every question, so all questions are registered.
		AddQuestionVariables(symbolTable, q => true, lighthouseProject);
		AddExerciseVariables();
		AddListVariables();
		AddQasVariables();
		AddLoopVariables();

		// Each exercise name gets the spec-rule type of the manager it comes from, so the same
		// name in two managers is registered twice.
		void AddExerciseVariables()
		{
			foreach (IExercise exercise in lighthouseProject.AcaManager)
			{
				symbolTable.AddVariableSymbol(new VariableDeclaration(exercise.Name, CalvaVelType.AcaSpecRule, Array.Empty<CalvaVelType>()));
			}
			foreach (IExercise exercise in lighthouseProject.AcbcManager)
			{
				symbolTable.AddVariableSymbol(new VariableDeclaration(exercise.Name, CalvaVelType.AcbcSpecRule, Array.Empty<CalvaVelType>()));
			}
			foreach (IExercise exercise in lighthouseProject.MaxDiffManager)
			{
				symbolTable.AddVariableSymbol(new VariableDeclaration(exercise.Name, CalvaVelType.MaxDiffSpecRule, Array.Empty<CalvaVelType>()));
			}
		}

		void AddListVariables()
		{
			// All lists share one builder, so the MaxDotNotation set at the first constructed list
			// applies to every later AddVarDef call.
			var symbolTableBuilder = new SymbolTableBuilder(symbolTable);

			// Set on the first constructed list, so loop depth and dot-notation limits are
			// computed once for the whole project.
			bool alreadyAddedPredefnedListDotNotations = false;
			bool listsAreAssociatedWithLoop = false;

			// Lists are handled in manager order, and this order decides which constructed lists
			// come before the loop check.
			for (int i = 0; i < lighthouseProject.ListManager.Count; i++)
			{
				IQList list = lighthouseProject.ListManager[i];

				switch (list.ListType)
				{
					case QListType.Predefined:
						symbolTableBuilder.AddVarDef(list.Name, SymbolTableBuilder.VariableDeclarationType.VariableDeclaration, CalvaVelType.List, Array.Empty<CalvaVelType>());
						break;

					case QListType.Constructed:
						if (!alreadyAddedPredefnedListDotNotations)
						{
							alreadyAddedPredefnedListDotNotations = true;

							// With a depth of 0 the flag stays false, so every constructed list is
							// a plain variable and MaxDotNotation keeps the builder's default.
							int maxLoopDepth = lighthouseProject.QuestionManager.GetMaximumLoopDepth();
							if (maxLoopDepth > 0)
							{
								listsAreAssociatedWithLoop = true;

								// Max throws if there are no predefined lists. Every nesting level
								// gets the largest predefined list count; with depth 2 and largest
								// count 8 this is [8, 8].
								int max = lighthouseProject.ListManager.Where(x => x.ListType == QListType.Predefined).Max(x => ((PredefinedList)x).Count);
								symbolTableBuilder.MaxDotNotation = Enumerable.Repeat(max, maxLoopDepth).ToList();
							}
						}

						// Lists that come before a constructed list are added as plain variables;
						// once loops exist, this and every later constructed list is a loop
						// variable.
						var type = listsAreAssociatedWithLoop ? SymbolTableBuilder.VariableDeclarationType.LoopVariableDeclaration : SymbolTableBuilder.VariableDeclarationType.VariableDeclaration;
						symbolTableBuilder.AddVarDef(list.Name, type, CalvaVelType.List, Array.Empty<CalvaVelType>());
						break;

					default:
						throw new InvalidOperationException("support more list types");
				}
			}
		}

		// Respondent identifiers, merged fields and link variables all use the same text and
		// number mapping through the extension methods below.
		void AddQasVariables()
		{
			AddRespondentIdentifiers(symbolTable, lighthouseProject.SurveyAccessManager.RespondentIdentifiers);
			AddMergedFields(symbolTable, lighthouseProject.SurveyAccessManager.MergedFields);
			AddLinkVariables(symbolTable, lighthouseProject.SurveyAccessManager.LinkVariables);
		}

		// Each loop in the question manager is registered under its own name with the Loop type.
		void AddLoopVariables()
		{
			foreach (Loop loop in lighthouseProject.QuestionManager.Loops)
			{
				symbolTable.AddVariableSymbol(new VariableDeclaration(loop.Name, CalvaVelType.Loop, Array.Empty<CalvaVelType>()));
			}
		}
	}

	/// <summary>
	/// Only entries of type QuotaQuestion are taken from the question manager, and all other
	/// questions are skipped.
	/// </summary>
	internal static void AddAuthoringConstants(this WritePerlSymbolTable symbolTable, ILighthouseProject lighthouseProject)
	{
		// Each quota cell name becomes a constant holding that cell's value.
		foreach (QuotaQuestion quotaQuestion in lighthouseProject.QuestionManager.Where(q => q is QuotaQuestion).Cast<QuotaQuestion>())
		{
			for (int i = 0; i < quotaQuestion.QuotaCells.Count; i++)
			{
				QuotaCell quotaCell = quotaQuestion.QuotaCells[i];
				symbolTable.AddConstant(quotaCell.Name, quotaCell.Value);
			}
		}
	}

	/// <summary>
	/// Processing stops at the first unsupported data type; identifiers earlier in the sequence are
	/// already in the table by then.
	/// </summary>
	internal static void AddRespondentIdentifiers(this WritePerlSymbolTable symbolTable, IEnumerable<RespondentIdentifier> identifiers)
	{
		foreach (RespondentIdentifier identifier in identifiers)
		{
			switch (identifier.DataType)
			{
				case LegacyDataType.Text:
					// Text fields also accept string pointers, number fields number pointers; the
					// same mapping repeats for merged fields and link variables.
					symbolTable.AddVariableSymbol(new VariableDeclaration(identifier.Name, CalvaVelType.NonNullString, new[] { CalvaVelType.StringPointer }));
					break;

				case LegacyDataType.Numeric:
				case LegacyDataType.Integer:
					symbolTable.AddVariableSymbol(new VariableDeclaration(identifier.Name, CalvaVelType.NullableNumber, new[] { CalvaVelType.NumberPointer }));
					break;

				default:
					throw new InvalidOperationException("Support more data types.");
			}
		}
	}

	/// <summary>
	/// Uses the same mapping and throwing rule as AddRespondentIdentifiers, applied to merged
	/// fields.
	/// </summary>
	internal static void AddMergedFields(this WritePerlSymbolTable symbolTable, IEnumerable<MergedField> mergedFields)
	{
		foreach (MergedField mergedField in mergedFields)
		{
			switch (mergedField.DataType)
			{
				case LegacyDataType.Text:
					symbolTable.AddVariableSymbol(new VariableDeclaration(mergedField.Name, CalvaVelType.NonNullString, new[] { CalvaVelType.StringPointer }));
					break;

				case LegacyDataType.Numeric:
				case LegacyDataType.Integer:
					symbolTable.AddVariableSymbol(new VariableDeclaration(mergedField.Name, CalvaVelType.NullableNumber, new[] { CalvaVelType.NumberPointer }));
					break;

				default:
					throw new InvalidOperationException("Support more data types.");
			}
		}
	}

	/// <summary>
	/// Uses the same mapping and throwing rule as AddRespondentIdentifiers, applied to link
	/// variables.
	/// </summary>
	internal static void AddLinkVariables(this WritePerlSymbolTable symbolTable, IEnumerable<LinkVariable> linkVariables)
	{
		foreach (LinkVariable linkVariable in linkVariables)
		{
			switch (linkVariable.DataType)
			{
				case LegacyDataType.Text:
					symbolTable.AddVariableSymbol(new VariableDeclaration(linkVariable.Name, CalvaVelType.NonNullString, new[] { CalvaVelType.StringPointer }));
					break;

				case LegacyDataType.Numeric:
				case LegacyDataType.Integer:
					symbolTable.AddVariableSymbol(new VariableDeclaration(linkVariable.Name, CalvaVelType.NullableNumber, new[] { CalvaVelType.NumberPointer }));
					break;

				default:
					throw new InvalidOperationException("Support more data types.");
			}
		}
	}

	/// <summary>
	/// The filter is checked for each question by index, and the same index is used to look up that
	/// question's enclosing loops.
	/// </summary>
	internal static void AddQuestionVariables(this WritePerlSymbolTable symbolTable, Predicate<IQuestion> filter, ILighthouseProject lighthouseProject)
	{
		for (int i = 0; i < lighthouseProject.QuestionManager.Count; i++)
		{
			if (filter(lighthouseProject.QuestionManager[i]))
			{
				// A new builder per question, so loop settings from one question never carry into
				// the next.
				var symbolTableBuilder = new SymbolTableBuilder(symbolTable)
				{
					DefaultVarDefType = SymbolTableBuilder.VariableDeclarationType.VariableDeclaration
				};

				// A null or empty result leaves the builder with plain declarations and its
				// default dot-notation limits.
				var questionLoops = lighthouseProject.QuestionManager.GetLoopsGivenIndex(i);
				if (questionLoops is not null && questionLoops.Count > 0)
				{
					symbolTableBuilder.DefaultVarDefType = SymbolTableBuilder.VariableDeclarationType.LoopVariableDeclaration;
					symbolTableBuilder.MaxDotNotation = new List<int>();

					// Loops are walked from the last to the first, so dot-notation limits are
					// added in reverse order; loops whose list has no parent add no limit.
					for (var li = questionLoops.Count - 1; li >= 0; li--)
					{
						PredefinedList parentList = lighthouseProject.ListManager.GetParentListByNameOrDefault(questionLoops[li].ListName);
						if (parentList is not null)
						{
							symbolTableBuilder.MaxDotNotation.Add(parentList.Count);
						}
					}
				}

				// The builder is passed by ref, so the question may replace it; this method does
				// not read it afterwards.
				lighthouseProject.QuestionManager[i].AddVariablesToSymbolTable(lighthouseProject, ref symbolTableBuilder);
			}
		}
	}
}
