using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Keys are "list.question.index" built by GetRecodeKey; values are export codes. A question
	/// key equal to the list name means a list-wide recode.
	/// </summary>
	public class RecodeMap : Dictionary<string, int>, ICloneable<RecodeMap>, ICloneable, IClipboardXml, IPersistProjectData, IStudyNode
	{
		#region ClipboardXml Implementation

		private const string ClipboardXmlCurrentVersion = "1";

		public const string ClipboardXmlElementName = "recodemap";

		public string ElementName => ClipboardXmlElementName;

		public XElement GetElement()
		{
			// If a change is made to the clipboard XML format, please consider the conversion of project files in version 5.2
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("name", Name),
				new XElement("comment", Comment),
				new XElement("useotherspecify", UseOtherSpecify),
				new XElement("otherspecify", OtherSpecify),
				new XElement("usenoneoftheabove", UseNoneoftheAbove),
				new XElement("noneoftheabove", NoneoftheAbove),
				new XElement("comment", Comment),

				from kvp in this
				select
					new XElement("recodeitem",
						new XElement("recodekey", kvp.Key),
						new XElement("recodevalue", kvp.Value)
					)
			);
		}

		public void SetElement(XElement xml)
		{
			if (xml.Name != ClipboardXmlElementName)
			{
				return;
			}


			// Only version "1" is read; any other version leaves the map unchanged, and a missing
			// version attribute throws.
			if (xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
			{
				Clear();

				// GetElement writes "comment" twice; Element returns the first, which holds the
				// same value.
				Name = xml.Element("name").ToPCNewLine() ?? "";
				Comment = xml.Element("comment").ToPCNewLine() ?? "";
				UseOtherSpecify = bool.Parse(xml.Element("useotherspecify").Value);
				OtherSpecify = int.Parse(xml.Element("otherspecify").Value);
				UseNoneoftheAbove = bool.Parse(xml.Element("usenoneoftheabove").Value);
				NoneoftheAbove = int.Parse(xml.Element("noneoftheabove").Value);

				foreach (var item in xml.Elements("recodeitem"))
				{
					var key = item.Element("recodekey").ToPCNewLine();
					int value = int.Parse(item.Element("recodevalue").Value);

					// The indexer lets a repeated key keep the last value instead of throwing.
					this[key] = value;
				}
			}
		}

		#endregion

		#region Load and Save Implementation

		private const int CurrentFileVersion = 1;

		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var version = reader.ReadLineInt32();
			// Versions below 1 go on only if the reader agrees to convert; otherwise the whole
			// load is cancelled. Such versions still end in the default branch below.
			if (version < 1 && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			switch (version)
			{
				case 1:
					{
						// Read in exactly the order Save writes the fields; changing either order
						// breaks existing project files.
						Name = reader.ReadLine();
						Comment = reader.ReadLine();
						UseOtherSpecify = reader.ReadLineBoolean();
						OtherSpecify = reader.ReadLineInt32();
						UseNoneoftheAbove = reader.ReadLineBoolean();
						NoneoftheAbove = reader.ReadLineInt32();

						Clear();
						var count = reader.ReadLineInt32();
						for (var i = 0; i < count; ++i)
						{
							var key = reader.ReadLine();
							var value = reader.ReadLineInt32();
							this[key] = value;
						}
					}
					break;

				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		/// <summary>
		/// Saves the data in an instance of <see cref="RecodeMap" /> class to a file.
		/// </summary>
		/// <param name="writer">The file to save the data to.</param>
		/// <param name="dependencies">Dependencies needed to complete the save.</param>
		public void Save(BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// If a change is made to the file format, please consider the conversion of project files in version 5.2
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(Name);
			writer.WriteLine(Comment);
			writer.WriteLine(UseOtherSpecify);
			writer.WriteLine(OtherSpecify);
			writer.WriteLine(UseNoneoftheAbove);
			writer.WriteLine(NoneoftheAbove);
			writer.WriteLine(Count);
			foreach (var kvp in this)
			{
				writer.WriteLine(kvp.Key);
				writer.WriteLine(kvp.Value);
			}
		}

		#endregion

		#region IStudyNode Implementation

		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			return Enumerable.Empty<IStudyNode>();
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}

		#endregion

		public string Name { get; set; }
		public string Comment { get; set; }

		public bool UseOtherSpecify { get; set; }
		public int OtherSpecify { get; set; }

		public bool UseNoneoftheAbove { get; set; }
		public int NoneoftheAbove { get; set; }

		/// <summary>
		/// Sets the recode value for a loop iteration of a list or add the recode value if it doesn't already exist.
		/// </summary>
		public void SetRecodeValue(string strListName, string strQuestName, int iListIndex, int iValue)
		{
			this[GetRecodeKey(strListName, strQuestName, iListIndex)] = iValue;
		}

		/// <summary>
		/// Retrieves the recode value for a loop iteration of a list already added.
		/// </summary>
		public Recoding GetRecodeValue(PredefinedList oList, string strQuestName, int iListIndex)
		{
			// This check is required to handle arrays that were delimited with commas in <= v5. In v6, the survey will most
			// likely be placed back on the server and reimported because the user will automatically be redirected (which sets
			// the arrays with commas to 3 iterations).
			if (iListIndex >= oList.Count)
			{
				// An index past the end of the list keeps its 1-based position as the code, e.g.
				// index 3 gives 4.
				return new Recoding(ExportRecodeValue.NoRecode, iListIndex + 1);
			}

			Recoding oRecodeResult;

			// Entries can for a specific question loop, a list (for all other loops ( > )'ing the list), or ignored all together
			var strListRecodeKey = GetRecodeKey(oList.Name, strQuestName, iListIndex);
			var strRCRecodeKey = GetRecodeKey(oList.Name, oList.Name, iListIndex);

			// Lookup order: a question-specific entry, then the list-wide entry, then
			// none-of-the-above, then other-specify, then the 1-based position.
			if (ContainsKey(strListRecodeKey))
			{
				// When the question name equals the list name, the entry is the list-wide one and
				// is reported as List.
				oRecodeResult = oList.Name == strQuestName ? new Recoding(ExportRecodeValue.List, this[strListRecodeKey])
					: new Recoding(ExportRecodeValue.Question, this[strListRecodeKey]);
			}
			else if (ContainsKey(strRCRecodeKey))
			{
				oRecodeResult = new Recoding(ExportRecodeValue.List, this[strRCRecodeKey]);
			}
			else
			{
				// An item that is both exclusive and respondent-specify gets the none-of-the-above
				// code when that option is on.
				if (oList[iListIndex].IsExclusive && UseNoneoftheAbove)
				{
					oRecodeResult = new Recoding(ExportRecodeValue.NoneOfTheAbove, NoneoftheAbove);

				}
				else if (oList[iListIndex].IsRespondentSpecify && UseOtherSpecify)
				{
					oRecodeResult = new Recoding(ExportRecodeValue.OtherSpecify, OtherSpecify);
				}
				else
				{
					oRecodeResult = new Recoding(ExportRecodeValue.NoRecode, iListIndex + 1);
				}
			}

			return oRecodeResult;
		}

		/// <summary>
		/// Removes the recode value for a loop iteration of a list already added.
		/// </summary>
		public void RemoveRecodeValue(string strListName, string strQuestName, int iListIndex)
		{
			Remove(GetRecodeKey(strListName, strQuestName, iListIndex));
		}

		/// <summary>
		/// Recodes the loop suffix of a Question so that loops and lists that reference other loops are recoded correctly.
		/// </summary>
		public string RecodeLoopSuffix(ILighthouseProject lighthouseProject, string strQName, string strLoopSuffix)
		{
			if (strLoopSuffix != "")
			{
				var qName = strQName;

				//remove suffix e.g. "Q1_1" => "Q1"
				var lastIndex = qName.LastIndexOf('_');
				// Strips only the last "_" part, e.g. "Q1_1" becomes "Q1"; a name with no
				// underscore is looked up as it is.
				if (lastIndex != -1)
				{
					qName = qName.Substring(0, lastIndex);
				}

				var qIndex = lighthouseProject.QuestionManager.IndexOf(x => x.Name == qName);
				if (qIndex == -1)
				{
					return strLoopSuffix;
				}

				var loops = lighthouseProject.QuestionManager.GetLoopsGivenQuestionName(lighthouseProject.QuestionManager[qIndex].Name);
				var loopParts = strLoopSuffix.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

				var loopCounter = 0;
				// Suffix parts are recoded from the last one backwards, pairing the last part with
				// the first loop, and stop when either loops or parts run out. Parts are 1-based
				// numbers; int.Parse throws on anything else.
				for (var i = loopParts.Length - 1; loopCounter < loops.Count && i >= 0; i--)
				{
					var pList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == loops[loopCounter].ListName);
					if (pList == null)
					{
						throw (new Exception("The loop '" + loops[loopCounter].Name + "' does not have an assigned list."));
					}

					// A constructed list is recoded through its parent list, whose positions the
					// suffix refers to.
					if (pList.ListType == QListType.Constructed)
					{
						pList = lighthouseProject.ListManager.GetParentListByNameOrDefault(loops[loopCounter].ListName);
						if (pList == null)
						{
							throw (new Exception("The list assigned to loop '" + loops[loopCounter].Name + "' does not have an assigned parent list."));
						}
					}

					// Uses the list name as the question name, so only list-wide entries and the
					// defaults apply here.
					var iLoopSuffixRecode = GetRecodeValue((PredefinedList)pList, pList.Name, int.Parse(loopParts[i]) - 1).RecodeValue;
					loopParts[i] = iLoopSuffixRecode.ToString();
					loopCounter++;
				}
				// Empty parts are dropped by the split, so "..2" comes back as ".<code>".
				strLoopSuffix = "." + string.Join(".", loopParts);
			}

			return strLoopSuffix;
		}

		public RecodeMap Clone()
		{
			var map = new RecodeMap
			{
				Name = Name,
				Comment = Comment,
				UseOtherSpecify = UseOtherSpecify,
				OtherSpecify = OtherSpecify,
				UseNoneoftheAbove = UseNoneoftheAbove,
				NoneoftheAbove = NoneoftheAbove
			};

			map.AddRange(this);
			return map;
		}
		object ICloneable.Clone()
		{
			return Clone();
		}

		private static string GetRecodeKey(string strListName, string strQuestName, int iListIndex)
		{
			return strListName + "." + strQuestName + "." + iListIndex;
		}

		public class Recoding
		{
			public ExportRecodeValue RecodeType { get; private set; }
			public int RecodeValue { get; }

			public Recoding()
			{
				RecodeType = ExportRecodeValue.NoRecode;
				// int.MinValue marks a Recoding made without a value.
				RecodeValue = int.MinValue;
			}

			public Recoding(ExportRecodeValue recodeType, int recodeValue)
			{
				RecodeType = recodeType;
				RecodeValue = recodeValue;
			}
		}
	}
}
