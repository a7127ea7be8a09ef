using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections;
using System.Collections.Generic;
using BRASATEC.Desktop.Application.Abstractions;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Conditional text shown in a concept at the top, at the bottom or in place of one attribute,
	/// backed by a ConditionalRelationshipTable.
	/// </summary>
	public class ConditionalDisplay : ICondRel, IPersistProjectData, ICloneable<ConditionalDisplay>, System.ICloneable
    {
     // attribute fields
        private int m_lReplacedAttributeIdx;

        // file versions...
		private const int CurrentFileVersion = 2;

		/// <summary>
		/// Explicit interface members forward to the public members of the same name.
		/// </summary>
		int ICondRel.AttributeCount
		{
			get
			{
				return AttributeCount;
			}
		}
		int ICondRel.GetAttributeIndex(int lIndex)
		{
			return GetAttributeIndex(lIndex);
		}
		string ICondRel.AttributeLabel
		{
			get
			{
				return AttributeLabel;
			}
			set
			{
				AttributeLabel = value;
			}
		}
		public string GetConditionalText(IntegerTuple oTuple)
		{
			return CondRelTable.GetConditionalText(oTuple);
		}
		public void SetConditionalText(IntegerTuple oTuple, string value)
		{
			CondRelTable.SetConditionalText(oTuple, value);
		}
		public int GetConditionalTextQstOffset(IntegerTuple oTuple)
		{
			return CondRelTable.GetConditionalTextQstOffset(oTuple);
		}
		public void SetConditionalTextQstOffset(IntegerTuple oTuple, int value)
		{
			CondRelTable.SetConditionalTextQstOffset(oTuple, value);
		}
		public bool GetContainsAttribute(int lAttributeIndex)
		{
			return CondRelTable.GetContainsAttribute(lAttributeIndex);
		}
		public bool GetContainsLevel(int lAttributeIndex, int lLevelIndex)
		{
			return CondRelTable.GetContainsLevel(lAttributeIndex, lLevelIndex);
		}
		public ConditionalRelationshipType RelationshipType
		{
			get
			{
				return ConditionalRelationshipType.Display;
			}
		}
		int ICondRel.ReplacedAttributeIdx
		{
			get
			{
				return ReplacedAttributeIdx;
			}
			set
			{
				ReplacedAttributeIdx = value;
			}
		}

		#region Properties

        /// <summary>
        /// How many attributes make up this table
        /// </summary>
        public int AttributeCount
        {
            get { return CondRelTable.AttributeCount; }
        }

        /// <summary>
        /// Which attribute is in a certain position in the table
        /// </summary>
        /// <param name="lIndex"></param>
        /// <returns></returns>
        public int GetAttributeIndex(int lIndex)
        {
            return CondRelTable.GetAttributeIndex(lIndex);
        }

		/// <summary>
		/// If using display conditional text with an attribute label
		/// </summary>
		public string AttributeLabel { get; set; }

		/// <summary>
		/// The conditional text stuff
		/// </summary>
		public ConditionalRelationshipTable CondRelTable { get; set; }

		/// <summary>
		/// Where the text should be displayed
		/// </summary>
		public ConditionalTextPosition DisplayPosition { get; set; }

		/// <summary>
		/// if displayed on top of an attribute, this is the attribute index
		/// </summary>
		public int ReplacedAttributeIdx
        {
			get { return m_lReplacedAttributeIdx; }
			set { m_lReplacedAttributeIdx = value; }
        }

		#endregion Properties

		#region Cloning
		
		/// <summary>
		/// Clones this object
		/// </summary>
		/// <returns>A copy</returns>
		ICondRel ICondRel.Clone()
		{
            // The cast is redundant because Clone already returns ConditionalDisplay.
            return (ConditionalDisplay)Clone();
		}

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A copy</returns>
        public ConditionalDisplay Clone()
        {
            ConditionalDisplay oCondDisplay = new ConditionalDisplay();
            oCondDisplay.AttributeLabel = AttributeLabel;
            // The table is cloned so edits to the copy's conditional text do not reach this
            // instance.
            oCondDisplay.CondRelTable = CondRelTable.Clone();
            oCondDisplay.DisplayPosition = DisplayPosition;
            oCondDisplay.m_lReplacedAttributeIdx = m_lReplacedAttributeIdx;
            return oCondDisplay;
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A copy</returns>
        object System.ICloneable.Clone()
        {
            return (ConditionalDisplay)Clone();
        }

		#endregion Cloning
		
		#region Iteration
		
		bool ICondRel.GetNextText(ref IntegerTuple oTuple, ref string strText)
		{
			return GetNextText(ref oTuple, ref strText);
		}
		
		#endregion Iteration
		
		#region Methods

		/// <summary>
		/// Get the number of rows in the conditional relationship table or charts 
		/// including missing values
		/// </summary>
		/// <param name="oAttMgr">Passed att mgr</param>
		/// <param name="exercise">The exercise</param>
		/// <returns>The number of rows</returns>
		public int GetNumConditionalTextRows(AttributeManager oAttMgr, IExercise exercise)
		{
			return CondRelTable.GetNumConditionalTextRows(oAttMgr, exercise);
		}

		/// <summary>
		/// Handle what happens to this object when an attribute is inserted
		/// </summary>
		/// <param name="lAttributeIndex">The attribute being inserted</param>
		public void HandleInsertAttribute(int lAttributeIndex)
        {
            // Inserting at or before the replaced attribute shifts it one place, e.g. replaced 2,
            // insert at 2 gives 3.
            if(m_lReplacedAttributeIdx >= lAttributeIndex)
            {
                m_lReplacedAttributeIdx++;
			}
			CondRelTable.HandleInsertAttribute(lAttributeIndex);
		}

		/// <summary>
		/// Handle what happens when a level is inserted
		/// </summary>
		/// <param name="lAttIdx">The attribute index of the attribute of the level that is being inserted</param>
		/// <param name="lLevIdx">The level being inserted</param>
		public void HandleInsertLevel(int lAttIdx, int lLevIdx)
		{
			CondRelTable.HandleInsertLevel(lAttIdx, lLevIdx);
		}

		/// <summary>
		/// Handle what happens when an attribute moves down
		/// </summary>
		/// <param name="lIdx">The attribute index that moves</param>
		public void HandleMoveAttributeDown(int lIdx)
		{
            // Moving down swaps index lIdx with lIdx + 1, so whichever of the two is the replaced
            // attribute takes the other's index.
            if (m_lReplacedAttributeIdx == lIdx)
            {
                m_lReplacedAttributeIdx++;
            }
            else if (m_lReplacedAttributeIdx == lIdx + 1)
            {
                m_lReplacedAttributeIdx--;
            }

			CondRelTable.HandleMoveAttributeDown(lIdx);
		}

		/// <summary>
		/// Handle what happens when an attribute moves up
		/// </summary>
		/// <param name="lIdx">The attribute index that moves</param>
		public void HandleMoveAttributeUp(int lIdx)
		{
            // Moving up swaps index lIdx with lIdx - 1, mirroring the move-down case.
            if (m_lReplacedAttributeIdx == lIdx)
            {
                m_lReplacedAttributeIdx--;
            }
            else if (m_lReplacedAttributeIdx == lIdx - 1)
            {
                m_lReplacedAttributeIdx++;
            }

            CondRelTable.HandleMoveAttributeUp(lIdx);
		}

		/// <summary>
		/// Move a level down
		/// </summary>
		/// <param name="lAttIdx">The attribute index of the attribute of the level being moved</param>
		/// <param name="lLevIdx">the level being moved</param>
		public void HandleMoveLevelDown(int lAttIdx, int lLevIdx)
		{
			CondRelTable.HandleMoveLevelDown(lAttIdx, lLevIdx);
		}

		/// <summary>
		/// Move a level up
		/// </summary>
		/// <param name="lAttIdx">The attribute index of the attribute of the level being moved</param>
		/// <param name="lLevIdx">the level being moved</param>
		public void HandleMoveLevelUp(int lAttIdx, int lLevIdx)
		{
			CondRelTable.HandleMoveLevelUp(lAttIdx, lLevIdx);
		}

		/// <summary>
		/// Remove an attribute
		/// </summary>
		/// <param name="lIdx">The attribute being removed</param>
		public void HandleRemoveAtt(int lIdx)
		{
            // Only later attributes shift down; removing the replaced attribute itself leaves the
            // index unchanged.
            if(m_lReplacedAttributeIdx > lIdx)
            {
                m_lReplacedAttributeIdx--;
			}
			CondRelTable.HandleRemoveAtt(lIdx);
		}

		/// <summary>
		/// Remove a level
		/// </summary>
		/// <param name="lAttIdx">The attribute index of the attribute of the level being removed</param>
		/// <param name="lLevIdx">the level being removed</param>
		public void HandleRemoveLev(int lAttIdx, int lLevIdx)
		{
			CondRelTable.HandleRemoveLev(lAttIdx, lLevIdx);
		}

		/// <summary>
		/// Initializes the table from a list of attribute indices
		/// </summary>
		/// <param name="colAttributeIndices">The list of attribute indices</param>
		public void InitializeTable(IList<int> colAttributeIndices)
		{
			CondRelTable.InitializeTable(colAttributeIndices);
		}

		void ICondRel.InitializeTextIterator(IList<int> oLevelCounts)
		{
			InitializeTextIterator(oLevelCounts);
		}

		/// <summary>
		/// Determines if an attribute is being replaced by this set of conditional text
		/// </summary>
		/// <param name="lAttributeIndex">The attribute to test</param>
		/// <returns>True or false</returns>
		public bool IsAttributeBeingReplaced(int lAttributeIndex)
		{
			bool bReturnValue = false;
			// The replaced index only counts when the position is Attribute; for Top or Bottom it
			// is ignored.
			if (DisplayPosition == ConditionalTextPosition.Attribute)
			{
				if (ReplacedAttributeIdx == lAttributeIndex)
				{
					bReturnValue = true;
				}
			}
			return bReturnValue;
		}

		/// <summary>
		/// Get the QstObject to insert into the qst file
		/// </summary>
		/// <param name="oLevelCounts">The levels counts from the attribute manager</param>
		/// <param name="oExercise">The exercise</param>
		/// <returns>The QstObject</returns>
		public IQstItem GetQstObject(IList<int> oLevelCounts, IExercise oExercise)
		{
			// Position code passed to the table: Attribute gives a 1-based index, e.g. index 2
			// gives 3; Top gives -1 and Bottom gives -2.
			int lInsertAtAttribute = 0;
			switch (DisplayPosition)
			{
				case ConditionalTextPosition.Attribute:
					lInsertAtAttribute = m_lReplacedAttributeIdx + 1;
					break;
				case ConditionalTextPosition.Top:
					lInsertAtAttribute = -1;
					break;
				case ConditionalTextPosition.Bottom:
					lInsertAtAttribute = -2;
					break;
			}

			return CondRelTable.GetQstObject(lInsertAtAttribute, oLevelCounts, oExercise);
		}

		/// <summary>
		/// Get the QstObject needing to have attribute labels substituted
		/// </summary>
		public IQstItem GetQstObjectWithAttributeLabels(IList<int> oLevelCounts, ICalvaVelManager __, IExercise ___)
		{
			return null;
		}

		/// <summary>
		/// Loads the conditional display settings from file.  Previous versions of the file are
		/// read and the settings converted to the new version.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="projectConversion"></param>
		/// <param name="dependencies"></param>
		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
            int version = reader.ReadLineInt32();

			if(version < CurrentFileVersion)
			{
				// Prompt for conversion
				if(!reader.ShouldConvert())
				{
					throw new ProjectConversionCanceledException();
				}
			}
			
            switch (version)
            {
                case 1:
				{
					void v1()
					{
						AttributeLabel = reader.ReadTextBlock();
						DisplayPosition = (ConditionalTextPosition)reader.ReadLineInt32();
						// The replaced index is stored 0-based and is -1 when no attribute is
						// replaced.
						m_lReplacedAttributeIdx = reader.ReadLineInt32();
						CondRelTable.Load(reader, projectConversion, dependencies);
						// The table's indices are adjusted after reading a version 1 table, and a
						// note is added to the conversion report.
						CondRelTable.UpdateIndicesAfterConvert();
						projectConversion.AddConversionNote(
							"This study has one or more exercises with Conditional Display settings.  " +
							"Some design types (alternative-specific or partial profile) have the potential to show a \"missing\" level.  " +
							"Previously there was no way to specify what should be shown for a \"missing\" level.  " +
							"The conditional text specified for level 1 was also used for missing levels.  " +
							"Specifying what text should be shown for the missing level is now possible.  " +
							"We have included a \"0\" in the Conditional Display table to indicate the \"missing\" level.  " +
							"We strongly recommend that you review all Conditional Display tables in this study.");
					}

					v1();
					break;
				}

                case 2:
				{
					void v2()
					{
						AttributeLabel = reader.ReadTextBlock();
						DisplayPosition = (ConditionalTextPosition)reader.ReadLineInt32();
						m_lReplacedAttributeIdx = reader.ReadLineInt32();
						CondRelTable.Load(reader, projectConversion, dependencies);
					}

					v2();
					break;
				}

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
		}
		
		/// <summary>
		/// Saves the conditional display settings to file.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="dependencies"></param>
		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Field order must match the version 2 read in Load.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteTextBlock(AttributeLabel);
			writer.WriteLine((int)DisplayPosition);
			writer.WriteLine(m_lReplacedAttributeIdx);
			CondRelTable.Save(writer, dependencies);
		}
		
		/// <summary>
		/// Print the study settings
		/// </summary>
		/// <param name="oFile">The output file</param>
		/// <param name="dictSettings">Hashtable with all the setting information required</param>
		/// <param name="bForce">Force the print</param>
		public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
		{
            string strValue = "";
            AttributeManager oAttMgr = (AttributeManager)dictSettings[PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER];
            AlternativeSpecificManager oAltSpecMgr = (AlternativeSpecificManager)dictSettings[PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ALTERNATIVE_SPECIFIC_MANAGER];
            // An empty tuple filled by the iterator; each entry holds a level number per table
            // attribute, with 0 for a missing level.
            IntegerTuple oTuple = new IntegerTuple();

            for (int lNum = 0; lNum < AttributeCount; lNum++)
            {
                // Attribute numbers are printed 1-based while indices are 0-based.
                oFile.Label2("Attribute #" + (GetAttributeIndex(lNum) + 1).ToString());
                oFile.WriteLine("");
                oFile.TabbedText(oAttMgr[GetAttributeIndex(lNum)].GetInternalLabelOrDisplayText());
            }

            oFile.WriteLine("");
            oFile.Label2("Display");
            if (DisplayPosition == ConditionalTextPosition.Attribute)
            {
                oFile.WriteLine("Show in Place of Attribute #" + (ReplacedAttributeIdx + 1).ToString());
            }
            else
            {
                switch (DisplayPosition)
                {
                    case ConditionalTextPosition.Top:
                        oFile.WriteLine("Show at Top of Concept");
                        break;

                    case ConditionalTextPosition.Bottom:
                        oFile.WriteLine("Show at Bottom of Concept");
                        break;
                }

                // The attribute label is only printed for Top and Bottom positions, not when
                // replacing an attribute.
                if (AttributeLabel != "")
                {
                    oFile.Label2("Attribute Label");
                    oFile.WriteLine("");
                    oFile.TabbedText(AttributeLabel);
                }
            }
            oFile.WriteLine("");

            oFile.Label2("Conditional Relationships");
            oFile.WriteLine("");

            // The iterator must be reset from the current level counts before GetNextText walks
            // the rows.
            InitializeTextIterator(oAttMgr.GetLevelCounts());
            GetAdvancedDesignSettings(dictSettings, out var endIdx, out var startIdx, out var partProfile, out var altSpec);

            while (GetNextText(ref oTuple, ref strValue))
            {
                // Gathers the table positions whose level is 0, meaning a missing level.
                HashSet<int> indices = new HashSet<int>();
                for (int idx = 0; idx < oTuple.Count; idx++)
                {
                    if (oTuple[idx] == 0)
                    {
                        indices.Add(idx);
                    }
                }
                bool write = true;
                string writeValue = "";
                for (int i = 0; i < CondRelTable.AttributeCount; i++)
                {
                    // A row with a missing level is skipped unless the design type can produce one
                    // for that attribute.
                    if (indices.Contains(i))
                    {
                        // missing levels are only expected in these exercise types, so if there's a missing level that didn't come from 
                        // those designs, we skip this line
                        if (altSpec)
                        {
                            if (!oAltSpecMgr.ContainsConditionalAttribute(this.GetAttributeIndex(i)))
                            {
                                // alternative specific, a missing level is only expected if attribute is conditional alt spec
                                write = false;
                                // Continuing after clearing write only finishes building
                                // writeValue; the row is still not printed.
                                continue;
                            }
                        }
                        else if (partProfile)
                        {
                            if (!IsCBCPartialProfileAttribute(startIdx, endIdx, this.GetAttributeIndex(i)))
                            {
                                // part profile, a missing level is only expected if attribute is in the partial profile region
                                write = false;
                                continue;
                            }
                        }
                        else
                        {
                            // other exercise types don't print rows with missing levels
                            write = false;
                            continue;
                        }
                    }
                    // Rows are printed as bracketed levels per attribute, e.g. levels 1 and 0 give
                    // "[1][0]".
                    writeValue += "[" + oTuple[i].ToString() + "]";
                }
                if (write)
                {
                    oFile.WriteLine(writeValue);
                    oFile.TabbedText(strValue);
                }
            }
        }

        /// <summary>
        /// Gets the advanced study design settings from the HashTable.
        /// </summary>
        /// <param name="dictSettings">HashTable with the design type</param>
        /// <param name="endIdx">CBC Partial Profile End</param>
        /// <param name="startIdx">CBC Partial Profile Start</param>
        /// <param name="partProfile">Is CBC Partial Profile</param>
        /// <param name="altSpec">Is CBC Alternative Specific</param>
        private static void GetAdvancedDesignSettings(Hashtable dictSettings, out int endIdx, out int startIdx, out bool partProfile, out bool altSpec)
        {
            // Defaults when the settings lack these keys: neither design type and an empty partial
            // profile range.
            endIdx = -1;
            startIdx = -1;
            partProfile = false;
            altSpec = false;

            if (dictSettings.Contains("IsCBCAltSpec"))
            {
                altSpec = (bool)dictSettings["IsCBCAltSpec"];
            }

            if (dictSettings.Contains("IsCBCPartialProfile"))
            {
                partProfile = (bool)dictSettings["IsCBCPartialProfile"];
                // When the partial profile flag key is present, the start and end index keys must
                // also be present as ints, or the casts throw.
                startIdx = (int)dictSettings["CBCPartialProfileStartIdx"];
                endIdx = (int)dictSettings["CBCPartialProfileEndIdx"];
            }
        }

        /// <summary>
        /// Checks if the specified index is in the Partial Profile region
        /// </summary>
        /// <param name="startIdx">Index of the first Partial Profile attribute</param>
        /// <param name="endIdx">Index of the last Partial Profile attribute</param>
        /// <param name="idx">Index of the attribute to check</param>
        /// <returns>Is the specified index in the Partial Profile region</returns>
        private bool IsCBCPartialProfileAttribute(int startIdx, int endIdx, int idx)
        {
            // Both ends are inclusive; with the default range of -1 to -1 no real attribute index
            // matches.
            return (idx <= endIdx && idx >= startIdx);
        }
		
		/// <summary>
		/// Verify the display object as part of the study
		/// </summary>
		/// <param name="lighthouseProject">The study engine</param>
		/// <param name="errorQueryResults">The array to collect errors</param>
		/// <param name="errorPrefix">The error prefix</param>
		public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
		{
			CondRelTable.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix);
			// The attribute label is checked as script, and its errors are prefixed so they can be
			// told apart.
			errorQueryResults.AddRange(lighthouseProject.VerifyScript(AttributeLabel, errorPrefix + "Attribute Label - ", true));
		}
		
		#endregion Methods
		
		#region Methods passed to the CondRelTable
		
		/// <summary>
		/// Get the index of an attribute in the table
		/// </summary>
		/// <param name="iAttributeIndex">The actual index of the attribute</param>			
		/// <returns>The 0 based index of the attribute in the table or -1 if not there</returns>
		public int FindAttPosition(int iAttributeIndex)
		{
			return CondRelTable.FindAttPosition(iAttributeIndex);
		}
		
		/// <summary>
		/// Get the next block of conditional text
		/// </summary>
		/// <param name="oTuple">Holder passed containing the text</param>
		/// <param name="strText">If the call returns true, this is the next text in the table</param>
		/// <returns>True/false if more text to get</returns>
		public bool GetNextText(ref IntegerTuple oTuple, ref string strText)
		{
			// Each call moves the table's iterator on; it returns false when no rows remain.
			return CondRelTable.GetNextText(out oTuple, out strText);
		}
		
		/// <summary>
		/// Initialize the iterator so it can retrieve text values from a study
		/// </summary>
		/// <param name="oLevelCounts">The array of level counts from the attribute manager</param>
		public void InitializeTextIterator(IList<int> oLevelCounts)
		{
			CondRelTable.InitializeTextIterator(oLevelCounts);
		}
		
		#endregion Methods passed to the CondRelTable

		#region Construction

		/// <summary>
		/// construct a new conditional display
		/// </summary>
		public ConditionalDisplay()
		{
			DisplayPosition = ConditionalTextPosition.Top;
            // -1 means no attribute is replaced; the default Top position does not use it.
            m_lReplacedAttributeIdx = -1;
			CondRelTable = new ConditionalRelationshipTable();
			AttributeLabel = "";
		}

		#endregion Construction
    }
}
