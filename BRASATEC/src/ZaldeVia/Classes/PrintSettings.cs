/*
 * Holds a check state and an expand state, which start as checked and collapsed. It moves them
 * between a CheckTreeViewNode, clipboard XML and the project text stream, and each route copies
 * both values and nothing else.
 */
using System;
using System.Xml.Linq;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
	public class PrintSettings : ICloneable<PrintSettings>, System.ICloneable, IClipboardXml, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData
	{
		private const string ClipboardXmlCurrentVersion = "1";
		public const string ClipboardXmlElementName = "printSettings";
		private const int CurrentFileVersion = 1;

		public PrintSettings()
		{
			Checked = true;
			Expanded = false;
		}

		public bool Checked { get; set; }

		public bool Expanded { get; set; }

		public CheckTreeViewNode GetCheckTreeViewNode()
		{
			return new CheckTreeViewNode
			{
				Checked = Checked,
				Expanded = Expanded
			};
		}

		/// <summary>
		/// Copies both flags from the node and returns true if either one differed, so callers can
		/// tell whether anything changed.
		/// </summary>
		public bool SetCheckTreeViewNode(CheckTreeViewNode node)
		{
			bool changed = false;

			if (Checked != node.Checked)
			{
				Checked = node.Checked;
				changed = true;
			}
			if (Expanded != node.Expanded)
			{
				Expanded = node.Expanded;
				changed = true;
			}

			return changed;
		}
		object System.ICloneable.Clone()
		{
			return Clone();
		}
		public PrintSettings Clone()
		{
			return new PrintSettings
			{
				Checked = Checked,
				Expanded = Expanded
			};
		}

		#region IClipboardXml Members

		public string ElementName
		{
			get { return ClipboardXmlElementName; }
		}

		public XElement GetElement()
		{
			// The version goes on the root element as an attribute and both flags become child
			// elements, which SetElement reads back.
			var element = new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
				new XElement("checked", Checked),
				new XElement("expanded", Expanded)
			);
			return element;
		}

		public void SetElement(XElement xml)
		{
			// An element with another name or version is ignored and leaves both flags as they
			// were. The (bool) casts use XElement's explicit boolean conversion on the child text.
			if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
			{
				Checked = (bool)xml.Element("checked");
				Expanded = (bool)xml.Element("expanded");
			}
		}

		#endregion

		#region IPersistProjectData Members

		public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var readVersion = reader.ReadLineInt32();
			if (readVersion < CurrentFileVersion && !reader.ShouldConvert())
				throw new ProjectConversionCanceledException();

			switch (readVersion)
			{
				case 1:
					new Action(() =>
					{
						Checked = reader.ReadLineBoolean();
						Expanded = reader.ReadLineBoolean();
					})();
					break;
				default:
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Writes version 1 followed by the two flags, in the order that the version 1 case of
			// Load reads them.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine(Checked);
			writer.WriteLine(Expanded);
		}

		#endregion
	}
}
