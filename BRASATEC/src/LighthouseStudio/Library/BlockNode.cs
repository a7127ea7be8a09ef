using System;
using System.IO;
using System.Text.RegularExpressions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.LighthouseStudio.Library
{
	/// <summary>
	/// Defines a folder item that represents a library block.
	/// </summary>
	public class BlockNode : FolderNode
	{
		/// <summary>
		/// Prefix added to all block names for internal identification purposes.
		/// </summary>
		public static string BlockPrefix = "~~BLOCK~~";
		public static readonly Regex BlockStartRegex = new Regex("^" + BlockPrefix + "(.*)$", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

		public BlockNode(string itemName, FolderNode parent) : base(itemName, parent)
		{
		}

		public override LibraryNodeType NodeType => LibraryNodeType.Block;

		public override string Name
		{
			get
			{
				// StartsWith here is case-sensitive, so only an exact "~~BLOCK~~" prefix is
				// stripped, e.g. "~~BLOCK~~Intro" shows as "Intro".
				if (RawName.StartsWith(BlockPrefix))
				{
					var match = BlockStartRegex.Match(RawName);

					if (match.Success)
					{
						return match.Groups[1].Value;
					}
				}

				return RawName;
			}
			set => base.Name = value;
		}

		public override void Rename(string newName)
		{
			// Renaming does nothing when the block folder is missing. The stored name always
			// carries the prefix.
			if (Directory.Exists(FolderPath))
			{
				Name = BlockPrefix + newName;
			}
		}
	}
}
