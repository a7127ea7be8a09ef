/*
 * Holds an ordered list of anchors, each a text plus an alignment, and builds two parallel lists
 * of quoted items from it: one with each anchor's text converted by the script manager, and one
 * with each alignment. It also checks each anchor's text as a script and reads and writes the list
 * in a versioned text format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	public class AnchorList : List<Anchor>, IPersistProjectData
	{
		private const int CurrentFileVersion = 1;

		public AnchorList()
		{
		}

		/// <summary>
		/// Each element of the copy is the anchor's own Clone result rather than the same instance,
		/// so the copy's elements can be edited without touching this list's anchors.
		/// </summary>
		public AnchorList Clone()
		{
			var clone = new AnchorList();
			clone.AddRange(this.Select(x => x.Clone()));
			return clone;
		}

		public void Add(string anchorText, ElementAlignment anchorAlign)
        {
            Add(new Anchor {Text = anchorText, Align = anchorAlign});
        }

        public IQstItem GetQstObjectText(ICalvaVelManager scriptManager)
		{
			QstItemList retObj = new QstItemList();
			for (int i = 0; i < Count; i++)
			{
				// Each text goes through the embedded-script conversion using the manager's
				// authoring symbol table and configuration, and item i of the result always
				// matches anchor i.
				retObj.Add(new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this[i].Text, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
			}
			return retObj;
		}

		public IQstItem GetQstObjectAlign()
		{
			QstItemList retObj = new QstItemList();
			for (int i = 0; i < Count; i++)
			{
				// DEFAULT alignment becomes an empty string, and any other value is written as the
				// lowercased result of ToDescription. Entries stay index-aligned with
				// GetQstObjectText.
				retObj.Add(new QstString((this[i].Align == ElementAlignment.DEFAULT) ? "" : this[i].Align.ToDescription().ToLower()));
			}
			return retObj;
		}

		public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
		{
			for (int i = 0; i < Count; i++)
			{
				// Anchors are numbered from 1 in the message prefix, so the first one reports as
				// "Label 1 - ".
				errorQueryResults.AddRange(lighthouseProject.VerifyScript(this[i].Text, $"{errorPrefix}Label {i + 1} - "));
			}
		}

		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var fileVersion = reader.ReadLineInt32();
			// Versions older than 1 are read only if the reader agrees to convert; otherwise the
			// load is cancelled.
			if (fileVersion < 1 && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			Action performLoad;
			// The version is checked before performLoad runs, so an unknown version throws without
			// clearing the current anchors.
			if (fileVersion == 1)
			{
				performLoad = () =>
				{
					Clear();

					var numElements = reader.ReadLineInt32();
					for (var i = 0; i < numElements; i++)
					{
						var element = new Anchor();
						element.Load(reader, projectConversion, dependencies);
						Add(element);
					}
				};
			}
			else
			{
				throw new InvalidFileVersionException(reader.Line);
			}

			performLoad();
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Writes the version, then the count, then each anchor, in the same order Load reads
			// them back.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(Count);

			for (int i = 0; i < Count; i++)
			{
				this[i].Save(writer, dependencies);
			}
		}
	}
}
