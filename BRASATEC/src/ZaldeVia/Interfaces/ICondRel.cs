using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Application.Abstractions;
using System.Collections;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
	/// <summary>
	/// A conditional relationship: text or values that depend on combinations of levels from
	/// several attributes.
	/// </summary>
	public interface ICondRel : BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData
	{
		// Attributes.
		int AttributeCount { get; }
		/// <summary>
		/// Maps a position within this relationship to the exercise's attribute index.
		/// </summary>
		int GetAttributeIndex(int lIndex);

		// Attribute label.
		string AttributeLabel { get; set; }

		// Conditional text.
		string GetConditionalText(IntegerTuple oTuple);
		/// <summary>
		/// The tuple holds one level index per attribute in the relationship.
		/// </summary>
		void SetConditionalText(IntegerTuple oTuple, string strValue);

		int GetConditionalTextQstOffset(IntegerTuple oTuple);
		void SetConditionalTextQstOffset(IntegerTuple oTuple, int lValue);

		// Attribute references.
		bool GetContainsAttribute(int lAttributeIndex);
		bool GetContainsLevel(int lAttributeIndex, int lLevelIndex);

		// Relationship type.
		ConditionalRelationshipType RelationshipType { get; }

		// Attribute forwarding - used when you are replacing an attribute.
		int ReplacedAttributeIdx { get; set; }

		// Cloning.
		ICondRel Clone();

		// Iterating through the attributes.
		bool GetNextText(ref IntegerTuple oTuple, ref string strText);

		// Get the number of rows the conditional text takes up.
		int GetNumConditionalTextRows(AttributeManager oAttMgr, IExercise exercise);

		// Handlers for inserting, moving, and removing atts and levels.
		void HandleInsertAttribute(int lAttributeIndex);
		/// <summary>
		/// The Handle methods keep stored level tuples in step with edits to attributes and levels;
		/// skipping one leaves text under the wrong level.
		/// </summary>
		void HandleInsertLevel(int lAttIdx, int lLevIdx);
		void HandleMoveAttributeDown(int lIdx);
		void HandleMoveAttributeUp(int lIdx);
		void HandleMoveLevelDown(int lAttIdx, int lLevIdx);
		void HandleMoveLevelUp(int lAttIdx, int lLevIdx);
		void HandleRemoveAtt(int lIdx);
		void HandleRemoveLev(int lAttIdx, int lLevIdx);

		// Initialization.
		void InitializeTable(IList<int> colAttributeIndices);

		/// <summary>
		/// Initialize the text iterator by providing the number of levels for each attribute.
		/// </summary>
		/// <param name="levelCounts">The number of levels for each attribute.</param>
		void InitializeTextIterator(IList<int> levelCounts);

		bool IsAttributeBeingReplaced(int lAttributeIndex);

		// Returns an object representing the attributes and conditional text.
		IQstItem GetQstObject(IList<int> oLevelCounts, IExercise oEx);
		
		/// <summary>
		/// Get the QST representation of all condrels which depend on attribute labels with specific values
		/// this should only be set on condrels that need to be studied against datarecord data
		/// </summary>
		IQstItem GetQstObjectWithAttributeLabels(IList<int> oLevelCounts, ICalvaVelManager scriptManager, IExercise oExercise);

		/// <summary>
		/// bForce writes the output even when the settings would otherwise skip it.
		/// </summary>
		void PrintToFile(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile oFile, Hashtable dictSettings, bool bForce);

		/// <summary>
		/// Adds problems to errorQueryResults, with errorPrefix put before each message.
		/// </summary>
		void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix);
	}
}
