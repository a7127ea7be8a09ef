/*
 * Reads, writes, imports and exports MaxDiff design files. Each file has a binary header: format
 * version, exercise id, design id, an origin byte, a designer version byte, then four shorts for
 * versions, items, sets per respondent and items per set, and a width flag. Zero-based item
 * indices follow version by version and set by set, and descriptive text comes last.
 * ReadDesignFile loads the header into the public properties and the items into a private array,
 * which GetVersion and ExportDesignFile then read. The three writers all produce format version 2;
 * they differ in the origin byte and in where the item indices come from.
 */
using System;
using System.Text;
using Alphaleonis.Win32.Filesystem;
using BRASATEC.Data.MaxDiff;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Forms;
using BRASATEC.Forms.Managers;

namespace BRASATEC.ZaldeVia.Classes
{
	public class MaxDiffDesignFile {
	
		/// <summary>
		/// Format version stamped by every writer here; the readers also accept version 1 files.
		/// </summary>
		private const int m_lCurrentVersion = 2;
		/// <summary>
		/// Origin value before any file is read; it matches no real origin, so IsDemoPreview and
		/// IsGenerated return false on a fresh instance.
		/// </summary>
		private const byte m_bytUninitialized = 255;
		private const byte m_bytGenerated = 0;
		private const byte m_bytImported = 1;
		private const byte m_bytDemoPreview = 2;
		/// <summary>
		/// Designer version byte written for demo/preview files.
		/// </summary>
		private const byte m_bytDesignerVersionNotApplicable = 0;
	
		private byte      m_bytDesignOrigin;
		/// <summary>
		/// Indexed as [version, set * NumItemsPerSet + position], all zero-based. For example, with
		/// 4 items per set, the third item of the second set sits in column 1*4+2 = 6.
		/// </summary>
		private int[,]    m_aalDesign;
	
		public int DesignId { get; private set; }
		public int DesignerVersion { get; private set; }
		public int ExerciseId { get; private set; }
		public int NumItems { get; private set; }
		public int NumItemsPerSet { get; private set; }
		public int NumSetsPerResp { get; private set; }
		public int NumVersions { get; private set; }
	
		public MaxDiffDesignFile() {
			NumVersions = 0;
			NumSetsPerResp = 0;
			NumItemsPerSet = 0;
			NumItems = 0;
			ExerciseId = 0;
			DesignerVersion = 0;
			DesignId = 0;
			m_bytDesignOrigin = m_bytUninitialized;
		}
	
		/// <summary>
		/// Reads only the header, without changing this instance. Version 2 files store the
		/// designer version in the byte after the origin. Version 1 files lack that byte, so it is
		/// derived: a generated origin gives 1, any other origin gives 0.
		/// </summary>
		public int DesignerVersionOfDesignFile(string strDesignFile) {
			BinaryFile oFile = new BinaryFile();
			oFile.OpenForRead(strDesignFile);
			try {
				int lFileVersion = oFile.ReadInt();
				int lDesignerVersion;
				if (lFileVersion == 2) {
					// Skips the exercise id and design id, whose values are not needed here.
					oFile.ReadInt();
					oFile.ReadInt();
					oFile.ReadByte();
					lDesignerVersion = oFile.ReadByte();
				}
				else if (lFileVersion == 1) {
					oFile.ReadInt();
					oFile.ReadInt();
					if (oFile.ReadByte() == m_bytGenerated) {
						lDesignerVersion = 1;
					}
					else {
						lDesignerVersion = 0;
					}
				}
				else {
					throw new Exception("Invalid design file version.");
				}
				oFile.Close();
				return (lDesignerVersion);
			}
			catch(Exception) {
				// Closes the handle before rethrowing; the bare throw keeps the original stack
				// trace.
				oFile.Close();
				throw;
			}
		}
		
		/// <summary>
		/// Calls ReadDesignFile first, so this instance's properties and design are replaced by the
		/// file's. The CSV has a header row "Version,Set,Item1..ItemN", then one row per set of
		/// each version, with all numbers 1-based. That is the row shape ImportDesignFile parses
		/// when told to skip the first row.
		/// </summary>
		public void ExportDesignFile(string strDesignFile, string strExportFile) {
			ReadDesignFile(strDesignFile);
			Utf8File oFile = new Utf8File();
			oFile.Create(strExportFile, false);
			oFile.Write("Version,Set");
			for (int ii = 0; ii <= NumItemsPerSet-1; ii++) {
				oFile.Write(",Item" + (ii+1));
			}
			oFile.WriteLine("");
			for (int ii = 0; ii < NumVersions; ii++) {
				for (int jj = 0; jj < NumSetsPerResp; jj++) {
					// Evaluates left to right, so ii+1 is added before concatenation: ii=0, jj=2
					// writes "1,3".
					oFile.Write(ii+1 + "," + (jj+1));
					for (int kk = 0; kk <= NumItemsPerSet-1; kk++) {
						// Converts the stored zero-based index to the 1-based item number shown to
						// users.
						oFile.Write("," + (m_aalDesign[ii,jj*NumItemsPerSet+kk]+1));
					}
					oFile.WriteLine("");
				}
			}
			oFile.Close();
		}
		
		/// <summary>
		/// Needs ReadDesignFile to have run; lVersion is zero-based. Returns rows as sets and
		/// columns as positions, unflattening the stored row in set order.
		/// </summary>
		public int[,] GetVersion(int lVersion) {
			int[,] aResult = new int[NumSetsPerResp,NumItemsPerSet];
			int pos = 0;
			for (int ii = 0; ii < NumSetsPerResp; ii++) {
				for (int jj = 0; jj < NumItemsPerSet; jj++) {
					aResult[ii,jj] = m_aalDesign[lVersion,pos++];
				}
			}
			return(aResult);
		}
		
		/// <summary>
		/// The dimensions come from the exercise and its questions, not from the CSV; the CSV is
		/// checked against them. Only after every row passes is the binary file created, marked as
		/// imported with designer byte 0.
		/// </summary>
		public void ImportDesignFile(string strImportFile, bool bIgnoreFirstRow, string strDesignFile, MaxDiffExercise oExercise) {
	
			int[,] aDesign = null;

		    var qm = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");

			int lNumItems;
			ListManager lm = (ListManager) GlobalVariablesSingleton.EventManager.GetListener("ListManager");
			// -1 means the item count comes from the exercise's parent list. If that list is
			// missing the count is 0, so the range check rejects every item on the first data row.
			if (oExercise.DesignParams.NumItems != -1) {
				lNumItems = oExercise.DesignParams.NumItems;
			}
			else {
				PredefinedList oList = lm.GetParentListByName(oExercise.ListName);
				if (oList != null) {
					lNumItems = oList.Count;
				}
				else {
					lNumItems = 0;
				}
			}
	
			int lNumVersions = oExercise.DesignParams.NumVersions;
			// Sets per respondent equals the number of questions whose names start with the
			// exercise name plus an underscore.
			int lNumSetsPerResp = qm.GetNumQuestionsWithPrefix(oExercise.Name + "_");
			int lNumItemsPerSet = oExercise.DesignParams.NumItemsPerSet;
	
			aDesign = new int[lNumVersions,lNumSetsPerResp * lNumItemsPerSet];
	
			// The set counter starts at 0 so that the first increment yields version 1, set 1.
			// With 3 sets per respondent, the fourth row wraps to version 2, set 1.
			int lCurrentVersionNum = 1;
			int lCurrentSetNum = 0;
	
			BinaryFile oFile = null;
			Utf8File oCSVFile = new Utf8File();
			try {
				oCSVFile.OpenForRead(strImportFile);
				if (bIgnoreFirstRow) {
					oCSVFile.ReadLine();
				}
				int lNumRowsOfDesignData = lNumVersions * lNumSetsPerResp;
				for (int ii = 0; ii <= lNumRowsOfDesignData-1; ii++) {
					string strRow;
					// Blank or whitespace-only lines are skipped and don't count as rows. Running
					// out of lines before the expected row count throws.
					while (true) {
						if ((oCSVFile.AtEndOfFile() == false)) {
							strRow = oCSVFile.ReadLine();
						}
						else {
							throw new Exception("The end of the file was reached before reading a complete design.  The file should have " + lNumRowsOfDesignData + " rows.");
						}
						strRow = strRow.Trim();
						if (strRow != "") {
							break;
						}
					}
					lCurrentSetNum++;
					if (lCurrentSetNum > lNumSetsPerResp) {
						lCurrentSetNum = 1;
						lCurrentVersionNum++;
					}
					string[] straParts = strRow.Split(',');
					// GetUpperBound(0) is the field count minus one, so a row must have exactly 2
					// + items-per-set fields. With 4 items per set, that is 6 fields.
					if (straParts.GetUpperBound(0) != 2 + lNumItemsPerSet - 1) {
						throw new Exception("There are an incorrect number of items on row " + oCSVFile.LineNum + ".  The file should have " + (2 + lNumItemsPerSet) + " values on each row.");
					}
					for (int jj = 0; jj <= straParts.GetUpperBound(0); jj++) {
						// Each field must be numeric with no decimal point, so a value such as 2.5
						// is rejected here before int.Parse.
						if (!(NumericHelpers.IsDouble(straParts[jj], false) && straParts[jj].IndexOf('.') < 0)) {
							throw new Exception("The value on row " + oCSVFile.LineNum + " position " + (jj + 1) + " is not a numeric value.");
						}
					}
					// Rows must appear in strict version and set order; any gap or reordering
					// throws with the expected number.
					if (int.Parse(straParts[0]) != lCurrentVersionNum) {
						throw new Exception("The value on row " + oCSVFile.LineNum + " position 1 (the version number) is " + straParts[0] + ".  The expected value is " + lCurrentVersionNum + ".");
					}
					if (int.Parse(straParts[1]) != lCurrentSetNum) {
						throw new Exception("The value on row " + oCSVFile.LineNum + " position 2 (the set number) is " + straParts[1] + ".  The expected value is " + lCurrentSetNum + ".");
					}
					for (int jj = 2; jj <= straParts.GetUpperBound(0); jj++) {
						int lItemNum = int.Parse(straParts[jj]);
						if (lItemNum < 1 || lItemNum > lNumItems) {
							throw new Exception("The value on row " + oCSVFile.LineNum + " position " + (jj + 1) + " (an item number) is " + lItemNum + ".  The value  must be between 1 and  " + lNumItems + ".");
						}
						// Stored zero-based in the flattened layout ReadDesignFile uses, at column
						// (set-1)*itemsPerSet + position.
						aDesign[lCurrentVersionNum - 1,lNumItemsPerSet * (lCurrentSetNum - 1) + (jj - 2)] = lItemNum - 1;
					}
				}
	
				// Trailing blank lines are allowed, but any non-blank line after the expected rows
				// throws.
				while (oCSVFile.AtEndOfFile() == false) {
					if (oCSVFile.ReadLine().Trim() != "") {
						throw new Exception("The file has more rows than expected.  The file should have " + lNumRowsOfDesignData + " rows.");
					}
				}
	
				// Nulled after closing so the finally block won't close it a second time.
				oCSVFile.Close();
				oCSVFile = null;
	
				oFile = new BinaryFile();
				oFile.Create(strDesignFile);
	
				//Just write the design itself, don't bother about prohibitions or anything else
				oFile.WriteInt(m_lCurrentVersion);
				oFile.WriteInt(oExercise.ExerciseId);
				oFile.WriteInt(Convert.ToInt32(oExercise.DesignParams.DesignId));
				oFile.WriteByte((byte)m_bytImported);
				oFile.WriteByte((byte) 0);
				oFile.WriteShort((short)lNumVersions);
				oFile.WriteShort((short)lNumItems);
				oFile.WriteShort((short)lNumSetsPerResp);
				oFile.WriteShort((short)lNumItemsPerSet);
				// Width flag: 1 means one byte per item, 2 means a short. With 256 items the
				// largest zero-based index is 255, which still fits in a byte.
				if (lNumItems <= 256) {
					oFile.WriteByte((byte)1);
				}
				else {
					oFile.WriteByte((byte)2);
				}
				for (int ii = 0; ii <= lNumVersions-1; ii++) {
					for (int jj = 0; jj <= lNumSetsPerResp-1; jj++) {
						for (int kk = 0; kk <= lNumItemsPerSet-1; kk++) {
							int lItem = aDesign[ii,jj*lNumItemsPerSet+kk];
							if (lNumItems <= 256) {
								oFile.WriteByte((byte)lItem);
							}
							else {
								oFile.WriteShort((short)lItem);
							}
						}
					}
				}
	
				Alphaleonis.Win32.Filesystem.FileInfo oFileInfo = new Alphaleonis.Win32.Filesystem.FileInfo(strImportFile);
				// This text follows the item data. The readers stop after the items, so it doesn't
				// affect ReadDesignFile.
				string strText = System.Environment.NewLine + "\n\nThis MaxDiff design file was imported from the file " + strImportFile + (System.Environment.NewLine);
				strText += "Imported file date (at time of import):  " + oFileInfo.LastWriteTime.ToShortDateString() + (System.Environment.NewLine);
				strText += "Number of Items (Attributes):  " + lNumItems + (System.Environment.NewLine);
				strText += "Number of Items per Set (Question):  " + lNumItemsPerSet + (System.Environment.NewLine);
				strText += "Number of Sets (Questions) per Respondent:  " + lNumSetsPerResp + (System.Environment.NewLine);
				strText += "Number of Design Versions:  " + lNumVersions;
				
				oFile.WriteString(strText);
				oFile.Close();
				oFile = null;
	
			}
			finally {
				// Reached on success and failure alike. Each file handle is nulled once closed, so
				// only one still open because of an exception is closed here.
				if (oCSVFile != null) {
					oCSVFile.Close();
				}
				if (oFile != null) {
					oFile.Close();
				}
			}
		}
		
		/// <summary>
		/// Reflects the origin from the last ReadDesignFile call on this instance.
		/// </summary>
		public bool IsDemoPreview() {
			bool bIsDemo = false;
			if (m_bytDesignOrigin == m_bytDemoPreview) {
				bIsDemo = true;
			}
			return(bIsDemo);
		}
	
		/// <summary>
		/// Reads the origin straight from the file header; this instance's state is untouched.
		/// </summary>
		public bool IsDemoPreviewDesignFile(string strDesignFile) {
			return(DesignOrigin(strDesignFile) == m_bytDemoPreview);
		}
		
		public bool IsGenerated() {
			bool bIsGenerated = false;
			if (m_bytDesignOrigin == m_bytGenerated) {
				bIsGenerated = true;
			}
			return(bIsGenerated);
		}
		
		public bool IsImportedDesignFile(string strDesignFile) {
			return(DesignOrigin(strDesignFile) == m_bytImported);
		}
		
		/// <summary>
		/// Both formats share a layout, except that version 1 has no designer version byte and
		/// derives it from the origin. On success, every public property and the design array are
		/// replaced. A width flag of 1 reads bytes; any other value reads shorts.
		/// </summary>
		public void ReadDesignFile(string strDesignFile) {
			BinaryFile oFile = new BinaryFile();
			oFile.OpenForRead(strDesignFile);
			try {
				int lFileVersion = oFile.ReadInt();
				int lNumItemsPerVersion;
				if (lFileVersion == 2) {
					ExerciseId = oFile.ReadInt();
					DesignId = oFile.ReadInt();
					m_bytDesignOrigin = oFile.ReadByte();
					DesignerVersion = oFile.ReadByte();
					NumVersions = oFile.ReadShort();
					NumItems = oFile.ReadShort();
					NumSetsPerResp = oFile.ReadShort();
					NumItemsPerSet = oFile.ReadShort();
					// Despite its name, this holds the width flag the writers emit (1 for bytes, 2
					// for shorts).
					lNumItemsPerVersion = oFile.ReadByte();
					m_aalDesign = new int[NumVersions,NumSetsPerResp*NumItemsPerSet];
					for (int ii = 0; ii < NumVersions; ii++) {
						for (int jj = 0; jj < NumSetsPerResp; jj++) {
							for (int kk = 0; kk < NumItemsPerSet; kk++) {
								if (lNumItemsPerVersion == 1) {
									m_aalDesign[ii,jj*NumItemsPerSet+kk] = oFile.ReadByte();
								}
								else {
									m_aalDesign[ii,jj*NumItemsPerSet+kk] = oFile.ReadShort();
								}
							}
						}
					}
				}
				else if (lFileVersion == 1) {
					ExerciseId = oFile.ReadInt();
					DesignId = oFile.ReadInt();
					m_bytDesignOrigin = oFile.ReadByte();
					if (m_bytDesignOrigin == m_bytGenerated) {
						DesignerVersion = 1;
					}
					else {
						DesignerVersion = 0;
					}
					NumVersions = oFile.ReadShort();
					NumItems = oFile.ReadShort();
					NumSetsPerResp = oFile.ReadShort();
					NumItemsPerSet = oFile.ReadShort();
					lNumItemsPerVersion = oFile.ReadByte();
					m_aalDesign = new int[NumVersions,NumSetsPerResp*NumItemsPerSet];
					for (int ii = 0; ii < NumVersions; ii++) {
						for (int jj = 0; jj < NumSetsPerResp; jj++) {
							for (int kk = 0; kk < NumItemsPerSet; kk++) {
								if (lNumItemsPerVersion == 1) {
									m_aalDesign[ii,jj*NumItemsPerSet+kk] = oFile.ReadByte();
								}
								else {
									m_aalDesign[ii,jj*NumItemsPerSet+kk] = oFile.ReadShort();
								}
							}
						}
					}
				}
				else {
					throw new Exception("Invalid design file version.");
				}
				oFile.Close();
			}
			catch(Exception) {
				oFile.Close();
				throw;
			}
		}
		
		/// <summary>
		/// Items come from oDesigner.GetVersion(ii), read as [set, position] with zero-based
		/// indices. The file is marked as generated with designer byte 4, which
		/// DesignerVersionOfDesignFile later returns. Item and set counts are resolved the same way
		/// ImportDesignFile resolves them.
		/// </summary>
		public void WriteDesignFile(string strFile, IMaxDiffDesigner oDesigner, MaxDiffExercise oExercise) {
	
			int lNumItems = 0;
			ListManager lm = (ListManager) GlobalVariablesSingleton.EventManager.GetListener("ListManager");
			if (oExercise.DesignParams.NumItems != -1) {
				lNumItems = oExercise.DesignParams.NumItems;
			}
			else {
				PredefinedList oList = lm.GetParentListByName(oExercise.ListName);
				if (oList != null) {
					lNumItems = oList.Count;
				}
				else {
					lNumItems = 0;
				}
			}
		    var qm = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");

			int lNumVersions = oExercise.DesignParams.NumVersions;
			int lNumSetsPerResp = qm.GetNumQuestionsWithPrefix(oExercise.Name + "_");
			int lNumItemsPerSet = oExercise.DesignParams.NumItemsPerSet;
	
			BinaryFile oFile = new BinaryFile();
			oFile.Create(strFile);
			try {
				oFile.WriteInt(m_lCurrentVersion);
				oFile.WriteInt(oExercise.ExerciseId);
				oFile.WriteInt(Convert.ToInt32(oExercise.DesignParams.DesignId));
				oFile.WriteByte(m_bytGenerated);
				oFile.WriteByte((byte) 4);
				oFile.WriteShort((short)lNumVersions);
				oFile.WriteShort((short)lNumItems);
				oFile.WriteShort((short)lNumSetsPerResp);
				oFile.WriteShort((short)lNumItemsPerSet);
				// Uses the same width rule as the import, keyed on the item count rather than the
				// largest index written.
				if (lNumItems <= 256) {
					oFile.WriteByte((byte)1);
				}
				else {
					oFile.WriteByte((byte)2);
				}
				for (int ii = 0; ii <= lNumVersions-1; ii++) {
					int[,] oVersion = oDesigner.GetVersion(ii);
					for (int jj = 0; jj <= lNumSetsPerResp-1; jj++) {
						for (int kk = 0; kk <= lNumItemsPerSet-1; kk++) {
							int lItem = oVersion[jj,kk];
							if (lNumItems <= 256) {
								oFile.WriteByte((byte)lItem);
							}
							else {
								oFile.WriteShort((short)lItem);
							}
						}
					}
				}
	
				StringBuilder oSB = new StringBuilder();
				oSB.Append(System.Environment.NewLine + "\n\nThis MaxDiff design file was created with the following parameters:" + System.Environment.NewLine + System.Environment.NewLine);
				oSB.Append("Number of Items (Attributes):  " + lNumItems + (System.Environment.NewLine));
				oSB.Append("Number of Items per Set (Question):  " + lNumItemsPerSet + (System.Environment.NewLine));
				oSB.Append("Number of Sets (Questions) per Respondent:  " + lNumSetsPerResp + (System.Environment.NewLine));
				oSB.Append("Number of Design Versions:  " + lNumVersions + (System.Environment.NewLine));
				oSB.Append("Number of Iterations:  " + oExercise.DesignParams.NumIterations + (System.Environment.NewLine));
				oSB.Append("Design Seed:  " + oExercise.DesignParams.DesignSeed + (System.Environment.NewLine));
				oSB.Append("Allow Individual Designs Lacking Connectivity:  ");
				if (oExercise.DesignParams.AllowLackingConnectivity) {
					oSB.Append("Yes" + System.Environment.NewLine);
				}
				else {
					oSB.Append("No" + System.Environment.NewLine);
				}
				// Prohibitions appear only in the trailing text, as 1-based pairs; they are not
				// part of the binary design data.
				var oProhibitions = oExercise.DesignParams.ProhibitionsClone;
				if (oProhibitions.Count == 0) {
					oSB.Append("Prohibitions: None" + System.Environment.NewLine);
				}
				else {
					oSB.Append("Prohibitions:" + System.Environment.NewLine);
					for (int ii = 0; ii <= oProhibitions.Count-1; ii++) {
						int lItem1Pos;
						int lItem2Pos;
						oProhibitions.GetProhibition(ii, out lItem1Pos, out lItem2Pos);
						oSB.Append((lItem1Pos+1) + "," + (lItem2Pos+1) + System.Environment.NewLine);
					}
				}
				oFile.WriteString(oSB.ToString());
			
				oFile.Close();
			}
			catch(Exception) {
				oFile.Close();
				throw;
			}
		}
		
		/// <summary>
		/// Writes one version of lNumSets sets, filled by cycling through item indices 0 to
		/// lNumItems-1. For example, 5 items, 3 per set and 2 sets gives 0,1,2 then 3,4,0.
		/// </summary>
		public void WritePreviewDesignFile(string strFile, MaxDiffExercise oExercise, int lNumSets) {
	
			int lNumItems = 0;
			ListManager lm = (ListManager) GlobalVariablesSingleton.EventManager.GetListener("ListManager");
			if (oExercise.DesignParams.NumItems != -1) {
				lNumItems = oExercise.DesignParams.NumItems;
			}
			else {
				PredefinedList oList = lm.GetParentListByName(oExercise.ListName);
				if (oList != null) {
					lNumItems = oList.Count;
				}
				else {
					lNumItems = 0;
				}
			}
	
			int lNumVersions = 1;
			int lNumSetsPerResp = lNumSets;
			int lNumItemsPerSet = oExercise.DesignParams.NumItemsPerSet;
	
			BinaryFile oFile = new BinaryFile();
			oFile.Create(strFile);
			try {
				oFile.WriteInt(m_lCurrentVersion);
				oFile.WriteInt(oExercise.ExerciseId);
				oFile.WriteInt(Convert.ToInt32(oExercise.DesignParams.DesignId));
				oFile.WriteByte(m_bytDemoPreview);
				oFile.WriteByte(m_bytDesignerVersionNotApplicable);
				oFile.WriteShort((short)lNumVersions);
				oFile.WriteShort((short)lNumItems);
				oFile.WriteShort((short)lNumSetsPerResp);
				oFile.WriteShort((short)lNumItemsPerSet);
				if (lNumItems <= 256) {
					oFile.WriteByte((byte)1);
				}
				else {
					oFile.WriteByte((byte)2);
				}
				for (int ii = 0; ii <= lNumVersions-1; ii++) {
					// The counter is not reset between sets, so the cycle carries on across set
					// boundaries.
					int lNextItem = 0;
					for (int jj = 0; jj <= lNumSetsPerResp-1; jj++) {
						for (int kk = 0; kk <= lNumItemsPerSet-1; kk++) {
							// Wraps back to the first item after the last one. With 0 items it
							// resets at every slot, so every slot gets 0.
							if (lNextItem == lNumItems) {
								lNextItem = 0;
							}
							int lItem = lNextItem;
							if (lNumItems <= 256) {
								oFile.WriteByte((byte)lItem);
							}
							else {
								oFile.WriteShort((short)lItem);
							}
							lNextItem++;
						}
					}
				}
				oFile.WriteString(System.Environment.NewLine + "\n\nThis MaxDiff design file was created using a Demo/Preview design.");
				oFile.Close();
			}
			catch(Exception) {
				oFile.Close();
				throw;
			}
		}
	
		/// <summary>
		/// Used by IsDemoPreviewDesignFile and IsImportedDesignFile. The origin byte follows the
		/// format version and two ints in both formats, so one path serves both, and any other
		/// format version throws.
		/// </summary>
		private byte DesignOrigin(string strDesignFile) {
			BinaryFile oFile = new BinaryFile();
			oFile.OpenForRead(strDesignFile);
			try {
				int lFileVersion = oFile.ReadInt();
				byte bytDesignOrigin = m_bytGenerated;
				if (lFileVersion == 2 || lFileVersion == 1) {
					oFile.ReadInt();
					oFile.ReadInt();
					bytDesignOrigin = oFile.ReadByte();
				}
				else {
					throw new Exception("Invalid design file version.");
				}
				oFile.Close();
				return(bytDesignOrigin);
			}
			catch(Exception) {
				oFile.Close();
				throw;
			}
		}
	}
}
