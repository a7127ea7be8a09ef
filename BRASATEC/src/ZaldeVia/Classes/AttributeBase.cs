/*
 * Holds one conjoint attribute: its display text, an optional friendly label, an a priori rank
 * order and an ordered list of Level objects. The level list is private and changes only through
 * the index-based methods. Enumeration and GetStudyNodeChildren let callers and visitors read it.
 * The same data leaves the class by four paths: GetQstObject builds a QstObject for the Perl
 * writer, PrintToFile writes a readable report, GetElement and SetElement round-trip it through
 * clipboard XML, and Save and Load use the versioned study file stream. Levels are written and
 * read by their own Level methods, so each path nests level data inside the attribute's.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using IClipboardXml = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IClipboardXml;

namespace BRASATEC.ZaldeVia.Classes
{
	public class AttributeBase : IEnumerable<Level>, IFriendlyDisplayable, IClipboardXml, ICloneable<AttributeBase>, ICloneable, IStudyNode, IPersistProjectData
	{
		/// <summary>
		/// Set only by the eventManager constructor and handed on by Clone; the parameterless
		/// constructor leaves it null.
		/// </summary>
		private readonly IEventManager _eventManager;
		private readonly List<Level> _levels;
		/// <summary>
		/// Written as the version attribute of the clipboard element; SetElement ignores any
		/// element whose version differs, so after raising it, elements carrying the old value are
		/// skipped.
		/// </summary>
		private const string ClipboardXmlCurrentVersion = "1";
		public const string ClipboardXmlElementName = "attribute";
		public AttributeBase()
		{
			_levels = new List<Level>();
			DisplayText = string.Empty;
			FriendlyLabel = string.Empty;
			APrioriRanking = AttributeRankOrder.None;
		}

		public AttributeBase(IEventManager eventManager)
			: this()
		{
			_eventManager = eventManager;
		}

		/// <summary>
		/// Version number that Save writes first; Load treats any lower number as needing
		/// conversion and asks the study file before reading.
		/// </summary>
		private const int CurrentVersion = 3;

		/// <summary>
		/// Prefers FriendlyLabel; when that is null or empty, DisplayText is used after passing
		/// through StringHelpers.ReplaceWhitespaceCharactersWithSpaces.
		/// </summary>
		public string FriendlyLabelOrDisplayTextIfNone => !string.IsNullOrEmpty(FriendlyLabel) ? FriendlyLabel : StringHelpers.ReplaceWhitespaceCharactersWithSpaces(DisplayText);

		public AttributeRankOrder APrioriRanking { get; set; }

		public int LevelCount => _levels.Count();

		/// <summary>
		/// Indexes straight into the list, so an index outside 0..LevelCount-1 throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public Level GetLevel(int index)
		{
			return _levels[index];
		}

		public void SetLevel(int index, Level level)
		{
			_levels[index] = level;
		}

		public void AddLevel(Level oLevel)
		{
			_levels.Add(oLevel);
		}

		/// <summary>
		/// Returns the index of the first level flagged NullLevel, or -1 when there is none; for
		/// levels [A, B(null), C(null)] it returns 1.
		/// </summary>
		public int GetNullLevel()
		{
			for (var i = 0; i < _levels.Count; i++)
			{
				if (_levels[i].NullLevel)
				{
					return i;
				}
			}

			return -1;
		}

		public bool HasNullLevel()
		{
			return _levels.Any(lvl => lvl.NullLevel);
		}

		/// <summary>
		/// lIndex may equal LevelCount to append at the end; List.Insert throws for a negative or
		/// larger index.
		/// </summary>
		public void InsertLevel(Level oLevel, int lIndex)
		{
			_levels.Insert(lIndex, oLevel);
		}

		public void MoveLevelDown(int lIndex)
		{
			_levels.MoveDown(lIndex);
		}

		public void MoveLevelUp(int lIndex)
		{
			_levels.MoveUp(lIndex);
		}

		public void RemoveAllLevels()
		{
			_levels.Clear();
		}

		public void RemoveLevel(int lIndex)
		{
			_levels.RemoveAt(lIndex);
		}

		/// <summary>
		/// Builds the item tree the Perl writer reads: a QstObject of type "Attribute" with the
		/// attribute name, the rank order as a legacy index, and the level texts in list order. The
		/// name and each level text go through EmbeddedScriptToEmbeddedPerl with the same symbol
		/// table and configuration.
		/// </summary>
		public IQstItem GetQstObject(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			var factory = new QstItemFactory();
			var att = new QstObject { QstType = "Attribute" };

			att.AddItem("name", factory.GetNewString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(DisplayText, symbolTable, configuration)));
			att.AddItem("type", factory.GetNewLong(APrioriRanking.AttributeRankOrderToLegacyIndex()));

			var levels = new QstItemList();

			foreach (var level in _levels)
			{
				levels.AddItem(factory.GetNewString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(level.DisplayText, symbolTable, configuration)));
			}

			att.AddItem("levels", levels);

			return att;
		}

		/// <summary>
		/// Writes a report section headed "Attribute " plus lAttIndex. If dictSettings has the
		/// PS_ATTRIBUTES_AND_LEVELS_LABELS key, whatever its value, both the attribute line and
		/// every level line use the friendly-label-or-text form instead of DisplayText.
		/// </summary>
		public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce, int lAttIndex)
		{
			var lstLevels = new List<string>();
			oFile.Label2("Attribute " + lAttIndex);
			oFile.WriteLine("");
			if (!dictSettings.ContainsKey(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS))
			{
				oFile.TabbedText(DisplayText);
			}
			else
			{
				oFile.TabbedText(FriendlyLabelOrDisplayTextIfNone);
			}
			oFile.WriteLine("");

			oFile.Label2("Levels");
			// None adds no ranking note; only the two ordered rankings write a line.
			if (APrioriRanking == AttributeRankOrder.BestToWorst)
			{
				oFile.WriteText("(Best to Worst Ranking)");
			}
			else if (APrioriRanking == AttributeRankOrder.WorstToBest)
			{
				oFile.WriteText("(Worst to Best Ranking)");
			}

			for (var i = 0; i < _levels.Count; i++)
			{
				if (!dictSettings.ContainsKey(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTES_AND_LEVELS_LABELS))
				{
					lstLevels.Add(_levels[i].DisplayText);
				}
				else
				{
					lstLevels.Add(_levels[i].FriendlyLabelOrDisplayTextIfNone);
				}
			}
			// The order of the level list is the numbering order in the report.
			oFile.NumberedList(lstLevels);
		}

		public IEnumerator<Level> GetEnumerator()
		{
			return _levels.GetEnumerator();
		}

		public string DisplayText { get; set; }

		public string FriendlyLabel { get; set; }

		#region IClipboardXml Members

		public string ElementName => ClipboardXmlElementName;

		/// <summary>
		/// Produces an attribute element with version "1" and label, text and aPrioriRanking
		/// children, where the ranking is stored as its enum name. One child per level follows, as
		/// built by Level.GetElement.
		/// </summary>
		public XElement GetElement()
		{
			var element = new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("label", FriendlyLabel),
				new XElement("text", DisplayText),
				new XElement("aPrioriRanking", APrioriRanking));
			foreach (var level in _levels)
			{
				element.Add(level.GetElement());
			}
			return element;
		}

		/// <summary>
		/// Reads only an element named attribute whose version attribute equals the current
		/// clipboard version; any other element leaves the object unchanged. Only children named
		/// level become levels, and they are appended after the levels already held. Call it on a
		/// fresh instance to get an exact copy.
		/// </summary>
		public void SetElement(XElement xml)
		{
			if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
			{
				FriendlyLabel = XElementHelper.Text(xml.Element("label"));
				DisplayText = XElementHelper.Text(xml.Element("text"));
				// Enum.Parse takes the enum name that GetElement wrote.
				APrioriRanking = (AttributeRankOrder)Enum.Parse(typeof(AttributeRankOrder), xml.Element("aPrioriRanking").Value);
				foreach (var levelElement in xml.Elements("level"))
				{
					var level = new Level();
					level.SetElement(levelElement);
					AddLevel(level);
				}
			}
		}

		#endregion

		#region ICloneable<Attribute> Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Copies the scalar properties and clones each level, so the copy's level list can change
		/// without touching this one; the event manager reference is shared.
		/// </summary>
		public AttributeBase Clone()
		{
			var attribute = new AttributeBase(_eventManager)
			{
				APrioriRanking = APrioriRanking,
				DisplayText = DisplayText,
				FriendlyLabel = FriendlyLabel
			};

			foreach (var level in _levels)
			{
				attribute.AddLevel(level.Clone());
			}

			return attribute;
		}

		#endregion

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Yields levels lazily, so a visitor sees the list as it is while enumeration runs;
		/// changing the levels during that walk makes List's enumerator throw.
		/// </summary>
		public IEnumerable<IStudyNode> GetStudyNodeChildren()
		{
			foreach (var child in _levels)
			{
				yield return child;
			}
		}

		public void AcceptVisitor(IStudyNodeVisitor visitor)
		{
			visitor.Visit(this);
		}

		#region IPersistProjectData

		/// <summary>
		/// The explicit interface methods forward to the public ones; the dependency dictionary
		/// arrives in the params array as a single element.
		/// </summary>
		void IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			Load(studyFile, projectConversion, dependencies);
		}

		void IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
		{
			Save(studyFile, dependencies);
		}

		/// <summary>
		/// Reads the version line first. Any version below 3, including zero or a negative number,
		/// calls ShouldConvert before the switch and throws StudyConversionCancelException if that
		/// is declined. Versions above 3 skip that check and fail in the default branch.
		/// </summary>
		public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
		{
			var version = studyFile.Stream.ReadLineInt32();

			if (version < CurrentVersion && !studyFile.ShouldConvert(projectConversion))
			{
				throw new StudyConversionCancelException("The study load has been canceled.");
			}

			switch (version)
			{
				case 3:
					ReadVersion3(studyFile, projectConversion);
					break;
				case 2:
					ReadVersion2(studyFile, projectConversion);
					break;
				case 1:
					ReadVersion1(studyFile, projectConversion);
					break;
				default:
					throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
			}
		}

		/// <summary>
		/// Writes the version 3 layout: the version line, then a settings dictionary whose
		/// LevelCount tells ReadVersion3 how many level records follow, then each level's own
		/// record in list order. Null texts are saved as empty strings.
		/// </summary>
		public void Save(StudyFile studyFile, params object[] dependencies)
		{
			studyFile.Stream.WriteLine(CurrentVersion.ToString());

			var settings = new Dictionary<string, string>
			{
				{ nameof(DisplayText), DisplayText ?? string.Empty },
				{ nameof(FriendlyLabel), FriendlyLabel ?? string.Empty },
				{ "RankOrder", APrioriRanking.ToString() },
				{ "LevelCount", _levels.Count.ToString() }
			};

			studyFile.Stream.WriteSettingsDictionary(settings);

			for (var i = 0; i < _levels.Count; i++)
			{
				_levels[i].Save(studyFile, dependencies);
			}
		}

		/// <summary>
		/// Missing keys fall back to empty text, None and zero levels. If the dictionary is null
		/// nothing more is read, not even level records, and the current values stay.
		/// </summary>
		private void ReadVersion3(StudyFile studyFile, IProjectConversion projectConversion)
		{
			var settings = studyFile.Stream.ReadSettingsDictionary();

			if (settings != null)
			{
				DisplayText = settings.GetValueAsType(nameof(DisplayText), string.Empty);
				FriendlyLabel = settings.GetValueAsType(nameof(FriendlyLabel), string.Empty);
				APrioriRanking = settings.GetValueAsType("RankOrder", AttributeRankOrder.None.ToString()).FromString<AttributeRankOrder>();
				var count = settings.GetValueAsType("LevelCount", 0);
				// Clearing first makes Load replace the levels instead of appending to them.
				_levels.Clear();

				for (var i = 0; i < count; i++)
				{
					var level = new Level();
					level.Load(studyFile, projectConversion);
					_levels.Add(level);
				}
			}
		}

		/// <summary>
		/// Version 2 layout: a text block, a friendly label line, a numeric rank code, a level
		/// count, then that many Level records.
		/// </summary>
		private void ReadVersion2(StudyFile studyFile, IProjectConversion projectConversion)
		{
			DisplayText = studyFile.Stream.ReadTextBlock();
			FriendlyLabel = studyFile.Stream.ReadLine();
			// Legacy codes: 0 None, 1 WorstToBest, 2 BestToWorst; any other value stops the load.
			APrioriRanking = (studyFile.Stream.ReadLineInt32()) switch
			{
				0 => AttributeRankOrder.None,
				1 => AttributeRankOrder.WorstToBest,
				2 => AttributeRankOrder.BestToWorst,
				_ => throw new InvalidOperationException("Unknown rank order."),
			};
			var numLevels = studyFile.Stream.ReadLineInt32();
			_levels.Clear();

			for (var j = 0; j < numLevels; j++)
			{
				var level = new Level();

				level.Load(studyFile, projectConversion);
				_levels.Add(level);
			}
		}

		/// <summary>
		/// Version 1 had no friendly label, so FriendlyLabel keeps its current value. Each level
		/// was only a text block, not a full Level record, so levels are built from text alone and
		/// other Level fields keep their defaults.
		/// </summary>
		private void ReadVersion1(StudyFile studyFile, IProjectConversion projectConversion)
		{
			DisplayText = studyFile.Stream.ReadTextBlock();

			APrioriRanking = (studyFile.Stream.ReadLineInt32()) switch
			{
				0 => AttributeRankOrder.None,
				1 => AttributeRankOrder.WorstToBest,
				2 => AttributeRankOrder.BestToWorst,
				_ => throw new InvalidOperationException("Unknown rank order."),
			};
			var numLevels = studyFile.Stream.ReadLineInt32();
			_levels.Clear();

			for (var j = 0; j < numLevels; j++)
			{
				var level = new Level
				{
					DisplayText = studyFile.Stream.ReadTextBlock()
				};

				_levels.Add(level);
			}
		}

		#endregion
	}
}
