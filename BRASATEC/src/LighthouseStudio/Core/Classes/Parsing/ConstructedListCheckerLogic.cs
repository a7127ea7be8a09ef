using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Core;
using BRASATEC.Shared.CalvaVel.Verifier;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using LanguageResourcesFunctionInfoType = BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro.LanguageResourcesFunctionInfoType;

namespace LighthouseStudio.Core.Classes.Parsing;

/// <summary>
/// Provides list related logic to the CalvaVel parser.
/// </summary>
internal class ConstructedListCheckerLogic : IConstructedListCheckerLogic
{
	#region Fields

	/// <summary>
	/// The Lighthouse project that is being parsed.
	/// </summary>
	private readonly ILighthouseProject _lighthouseProject;

	/// <summary>
	/// The set of functions allowed inside of CalvaVel.
	/// </summary>
	private readonly ISet<string> _allowedFunctions;

	#endregion

	#region Constructors

	/// <summary>
	/// Creates a new instance of ConstructedListCheckerLogic.
	/// </summary>
	public ConstructedListCheckerLogic(ILighthouseProject lighthouseProject)
	{
		_lighthouseProject = lighthouseProject;
		// Function names are matched case-insensitively, so IsAllowedFunction accepts any casing
		// of a CalvaVel function name.
		_allowedFunctions = new HashSet<string>(DynamicLanguageResources.GetFunctionNames(LanguageResourcesFunctionInfoType.CalvaVel), StringComparer.OrdinalIgnoreCase);
	}

	#endregion

	/// <summary>
	/// Gets the function name used to get the parent list or loop from a given list or loop.
	/// </summary>
	public string ParentListNameFunctionName => "ParentListName";

	/// <summary>
	/// Gets the function name used to get the mirror point of a loop.
	/// </summary>
	public string MirrorFunctionName => "Mirror";

	/// <summary>
	/// Gets the count of the given list.
	/// </summary>
	public int GetListCount(string listName)
	{
		// List names are compared with ordinal case-sensitive equality here, unlike the loop
		// lookup, which ignores case.
		IQList qList = _lighthouseProject.ListManager.FirstOrDefault(x => x.Name == listName);

		if (qList is PredefinedList list)
		{
			// List is predefined
			return list.Count;
		}

		// A list that exists but is not predefined has no fixed count, so it is rejected rather
		// than reported as zero; only an unknown name yields 0.
		if (qList is not null)
		{
			// List isn't a predefined list
			throw new ArgumentException(listName + " is not a predefined list.");
		}

		// List is undefined
		return 0;
	}

	/// <summary>
	/// Gets the name of the list associated with the provided loop.
	/// </summary>
	public string GetListNameFromLoopSymbol(string symbol)
	{
		// Lookup ignores case; if no loop matches, the index is not a valid position and the
		// indexer below throws.
		int index = _lighthouseProject.QuestionManager.Loops.IndexOf(x => x.Name.Equals(symbol, StringComparison.OrdinalIgnoreCase));

		return _lighthouseProject.QuestionManager.Loops[index].ListName;
	}

	/// <summary>
	/// Gets the name of the list associated with the provided question.
	/// </summary>
	/// <remarks>
	/// Returns an empty string if the question name isn't valid.
	/// </remarks>
	public string GetListNameFromQuestionSymbol(string symbol)
	{
		string listName = "";

		// A found question that is not a list question yields null here, so an empty string
		// is returned.
		IQListQuestion question = _lighthouseProject.QuestionManager.GetQuestionFromSymbol(_lighthouseProject, symbol) as IQListQuestion;

		if (question is not null)
		{
			listName = question.GetListName(_lighthouseProject, symbol);
		}

		return listName;
	}

	/// <summary>
	/// Gets the loop variable from the given argument. Returns the argument
	/// if it doesn't contain question variable format.
	/// </summary>
	/// <remarks>
	/// This is primarily used for getting the loop variable as it is usually
	/// specified like: Multipunch[LOOPLIST_loop1]
	/// This allows us to just get loop1.
	/// </remarks>
	/// <param name="argument">The argument to the function.</param>
	/// <returns>The loop variable name</returns>
	public string GetLoopSymbol(string argument)
	{
		string loopList = argument;
		System.Text.RegularExpressions.Match token = LoopingVariableConstants.LoopingVariable.Match(loopList);

		// Group 1 holds the inner name, so "Multipunch[LOOPLIST_loop1]" yields "loop1"; input that
		// does not match is returned unchanged.
		if (token.Success)
		{
			// Looping variable format
			loopList = token.Groups[1].Value;
		}

		return loopList;
	}

	/// <summary>
	/// Gets the parent list name from the given list name.
	/// </summary>
	public string GetParentListNameFromListName(string list)
	{
		IQList parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(list);

		// Null when the list has no parent or is unknown.
		return parentList?.Name;
	}

	/// <summary>
	/// Queries whether the given function is allowed inside CalvaVel.
	/// </summary>
	public bool IsAllowedFunction(string function)
	{
		return _allowedFunctions.Contains(function);
	}

	/// <summary>
	/// Queries whether the given function is used for directed looping.
	/// </summary>
	public bool IsLoopFunction(string functionName)
	{
		// Suffix match, so any function name ending in "LOOPLIST" counts as a loop function.
		return functionName.EndsWith("LOOPLIST", TokenUtilities.StringComparison);
	}
}
