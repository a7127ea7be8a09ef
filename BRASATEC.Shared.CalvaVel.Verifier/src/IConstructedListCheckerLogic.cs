namespace BRASATEC.Shared.CalvaVel.Verifier
{
	public interface IConstructedListCheckerLogic
	{
		string ParentListNameFunctionName { get; }
		string MirrorFunctionName { get; }
		/// <summary>
		/// Selects how arguments are resolved: through GetLoopSymbol and GetListNameFromLoopSymbol
		/// instead of by symbol type.
		/// </summary>
		bool IsLoopFunction(string functionName);
		string GetLoopSymbol(string argument);
		string GetListNameFromLoopSymbol(string symbol);
		string GetListNameFromQuestionSymbol(string symbol);
		/// <summary>
		/// Get the name of the parent list on a constructed list
		/// </summary>
		/// <param name="list">list identifier</param>
		/// <returns>The constructed list's parent</returns>
		string GetParentListNameFromListName(string list);
		/// <summary>
		/// Compared between parents only for MIRROR calls.
		/// </summary>
		int GetListCount(string list);
		/// <summary>
		/// Returning false records an inconsistency but does not stop argument checks.
		/// </summary>
		bool IsAllowedFunction(string function);
	}
}
