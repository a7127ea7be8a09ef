/*
 * Holds the settings for generating a MaxDiff design, together with its list of prohibited item
 * pairs, and keeps them in step with edits to the item list. Each item add, delete or move stamps
 * a new design ID and then renumbers the prohibitions the same way. Clone copies every setting,
 * including a deep copy of the prohibitions, while Equals compares only the generation settings
 * and prohibitions. Save writes a versioned line-by-line record, and Load reads versions 1 to 4 of
 * it, passing the item count stored by versions 1 and 2 to the project conversion.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using LighthouseStudio.Core.Classes.MaxDiff;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

namespace BRASATEC.ZaldeVia.Classes
{
	public class MaxDiffDesignParams : ICloneable<MaxDiffDesignParams>, IEquatable<MaxDiffDesignParams>, IPersistProjectData
	{
		/// <summary>
		/// Version that Save writes. Load treats lower numbers as older formats that need
		/// conversion, and rejects any version it has no case for.
		/// </summary>
		const int CurrentFileVersion = 4;

		public MaxDiffDesignParams()
		{
            GenerationType = MaxDiffDesignGenerationType.Pregenerated;
			NumItemsPerSet = 5;
			NumVersions = 300;
			NumIterations = 1000;
			DesignSeed = 1;
			MaxAppearances = 5;
			AllowLackingConnectivity = false;
			Prohibitions = new MaxDiffDesignProhibitionList();
			ItemOrder = MaxDiffDesignItemOrder.Random;
			ShowAdvanced = false;

			// Stamps the new instance with a time-based ID. Clone and Load then overwrite it with
			// the copied or stored value.
			NewDesignID();
		}

		public MaxDiffDesignGenerationType GenerationType { get; set; }
        public int NumItemsPerSet { get; set; }
		public int NumVersions { get; set; }
        public bool ShowAdvanced { get; set; }
		public int NumIterations { get; set; }
		public int DesignSeed { get; set; }
		public bool AllowLackingConnectivity { get; set; }
		public MaxDiffDesignItemOrder ItemOrder { get; set; }
		public int MaxAppearances { get; set; }
		public MaxDiffDesignProhibitionList Prohibitions { get; set; }
		public long DesignId { get; set; }

		// Regenerate the design ID whenever items are added, removed or moved.
		public void HandleAddItems(int lInsertIdx, int lNumItems)
        {
			NewDesignID();
			Prohibitions.HandleAddItems(lInsertIdx, lNumItems);
		}
		public void HandleDeleteItem(int lItem)
        {
			NewDesignID();
			Prohibitions.HandleDeleteItem(lItem);
		}
		public void HandleMoveItemDown(int lItem)
        {
			NewDesignID();
			Prohibitions.HandleMoveItemDown(lItem);
		}
		public void HandleMoveItemUp(int lItem)
        {
			NewDesignID();
			Prohibitions.HandleMoveItemUp(lItem);
		}
		
		// Design ID is the current UTC time in Unix seconds.
		//  Anything that should trigger a new MD design should call this. 
		public void NewDesignID()
        {
			// Resolution is one second, so calls made within the same second give the same ID.
			DesignId = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		object ICloneable.Clone() => Clone();

		public MaxDiffDesignParams Clone()
		{
			// Prohibitions is deep-copied, so edits to the clone's pairs don't reach this
			// instance. DesignId is carried over rather than regenerated.
			var cloned= new MaxDiffDesignParams
			{
				GenerationType = GenerationType,
				NumItemsPerSet = NumItemsPerSet,
				NumVersions = NumVersions,
				NumIterations = NumIterations,
				DesignSeed = DesignSeed,
				MaxAppearances = MaxAppearances,
				AllowLackingConnectivity = AllowLackingConnectivity,
				Prohibitions = Prohibitions.Clone(),
				ShowAdvanced = ShowAdvanced,
				DesignId = DesignId,
				ItemOrder = ItemOrder
			};
			return cloned;
		}

		public bool Equals(MaxDiffDesignParams designParams)
        {
			if(designParams!=null)
            {
				// ShowAdvanced and DesignId are left out, so two sets that differ only in their ID
				// or their advanced-view flag still compare equal.
				return  designParams.GenerationType == GenerationType&&
						designParams.NumItemsPerSet == NumItemsPerSet &&
						designParams.NumVersions == NumVersions &&
						designParams.NumIterations == NumIterations &&
						designParams.DesignSeed == DesignSeed &&
						designParams.MaxAppearances == MaxAppearances &&
						designParams.AllowLackingConnectivity == AllowLackingConnectivity &&
						designParams.ItemOrder == ItemOrder &&
						Prohibitions.Equals(designParams.Prohibitions);
			}
			return false;
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
		{
			var iFileVersion = reader.ReadLineInt32();

			// Older files load only if the reader agrees to convert; otherwise the load is
			// cancelled. Versions below 1 also stop here when conversion is declined.
			if (iFileVersion < CurrentFileVersion && !reader.ShouldConvert())
			{
				throw new ProjectConversionCanceledException();
			}

			switch (iFileVersion)
			{
				// Values are read by position, one per line, so this order must match Save
				// exactly. The prohibitions' own versioned block sits between MaxAppearances and
				// ShowAdvanced.
				case CurrentFileVersion:
					{
						GenerationType = (MaxDiffDesignGenerationType)reader.ReadLineInt32();
						NumItemsPerSet = reader.ReadLineInt32();
						NumVersions = reader.ReadLineInt32();
						NumIterations = reader.ReadLineInt32();
						DesignSeed = reader.ReadLineInt32();
						AllowLackingConnectivity = reader.ReadLineBoolean();
						MaxAppearances = reader.ReadLineInt32();
						Prohibitions.Load(reader, projectConversion, dependencies);
						ShowAdvanced = reader.ReadLineBoolean();
						DesignId = reader.ReadLineInt64();
						ItemOrder = (MaxDiffDesignItemOrder)reader.ReadLineInt32();
					}
					break;

				// Version 3 has no ItemOrder line, so ItemOrder keeps its constructor default of
				// Random.
				case 3:
					{
						GenerationType = (MaxDiffDesignGenerationType)reader.ReadLineInt32();
						NumItemsPerSet = reader.ReadLineInt32();
						NumVersions = reader.ReadLineInt32();
						NumIterations = reader.ReadLineInt32();
						DesignSeed = reader.ReadLineInt32();
						AllowLackingConnectivity = reader.ReadLineBoolean();
						MaxAppearances = reader.ReadLineInt32();
						Prohibitions.Load(reader, projectConversion, dependencies);
						ShowAdvanced = reader.ReadLineBoolean();
						DesignId = reader.ReadLineInt64();
					}
					break;

				case 2:
					{
						// Versions 2 and 1 start with the item count instead of the generation
						// type. GenerationType and MaxAppearances are not stored in them, so they
						// keep the constructor defaults Pregenerated and 5.
						var items = reader.ReadLineInt32();
						HandleLoadAddItems(projectConversion, items);
						NumItemsPerSet = reader.ReadLineInt32();
						NumVersions = reader.ReadLineInt32();
						NumIterations = reader.ReadLineInt32();
						DesignSeed = reader.ReadLineInt32();
						AllowLackingConnectivity = reader.ReadLineBoolean();
						Prohibitions.Load(reader, projectConversion, dependencies);
						ShowAdvanced = reader.ReadLineBoolean();
						DesignId = reader.ReadLineInt64();
					}
					break;

				case 1:
					{
						var items = reader.ReadLineInt32();
						HandleLoadAddItems(projectConversion, items);
						NumItemsPerSet = reader.ReadLineInt32();
						NumVersions = reader.ReadLineInt32();
						NumIterations = reader.ReadLineInt32();
						DesignSeed = reader.ReadLineInt32();
						// Version 1 holds an extra boolean here. It is read and discarded so that
						// the following lines stay aligned.
						reader.ReadLineBoolean();
						AllowLackingConnectivity = reader.ReadLineBoolean();
						Prohibitions.Load(reader, projectConversion, dependencies);
						ShowAdvanced = reader.ReadLineBoolean();
						DesignId = reader.ReadLineInt64();
					}
					break;

				default:
					// Reached for versions above 4, or for versions below 1 when conversion was
					// accepted.
					throw new InvalidFileVersionException(reader.Line);
			}
		}

		// Older design files stored the item count; record it for the conversion.
		private void HandleLoadAddItems(IProjectConversion projectConversion, int numberOfItems)
        {
			// Grab the ID of the maxdiff that this design is for so that we can store the item count for that maxdiff. 
			projectConversion.TryGetConversionCacheItem<string>("LatestMaxDiffExerciseId", out var maxdiffId);
			// Counts accumulate in one shared list under a fixed cache key, each paired with the
			// exercise ID read just above. Several old-format designs loaded in one conversion
			// therefore each add an entry.
			if(projectConversion.TryGetConversionCacheItem<IList<(string, int)>>("MaxDiffNumberOfItems", out var itemCounts))
				itemCounts.Add((maxdiffId, numberOfItems));
            else
            {
				projectConversion.AddConversionCacheItem("MaxDiffNumberOfItems", new List<(string, int)> { (maxdiffId, numberOfItems) });
			}

			// The event is requested on every call, which means once for each old-format design
			// loaded.
			projectConversion.RequestPostConversionEvent(new MaxDiffNumberOfItemsConversionEvent());
		}

		public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
		{
			// Always writes the current version, so a project loaded from an older format is saved
			// in the version 4 layout.
			writer.WriteLine(CurrentFileVersion);
			writer.WriteLine((int)GenerationType);
			writer.WriteLine(NumItemsPerSet);
			writer.WriteLine(NumVersions);
			writer.WriteLine(NumIterations);
			writer.WriteLine(DesignSeed);
			writer.WriteLine(AllowLackingConnectivity);
			writer.WriteLine(MaxAppearances);
			Prohibitions.Save(writer, dependencies);
			writer.WriteLine(ShowAdvanced);
			writer.WriteLine(DesignId.ToString());
			writer.WriteLine((int)ItemOrder);
        }
	}
}
