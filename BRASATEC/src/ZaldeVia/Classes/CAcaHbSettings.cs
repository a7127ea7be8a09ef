/*
 * Holds the ACA/HB estimation settings: fit model, burn-in and draw counts, random seed, the
 * attributes left unconstrained and the selected output file options. These settings move through
 * four paths: a versioned line-by-line text layout shared by study and project files, a keyed
 * string dictionary, .NET serialization, and cloning. The text reader picks a reader for each
 * version from the first line, and it asks permission before loading an older version.
 * GetConstrainedAtts and SetConstrainedAtts translate between the stored unconstrained indices and
 * their complement. Equality compares every setting, with collections compared in order.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.ZaldeVia.Classes
{
  [Serializable]
  public class CAcaHbSettings : ICloneable<CAcaHbSettings>, ICloneable, IPersistant, ISerializable
  {
    public void Load( StudyFile studyFile )
    {
      // ShouldConvert is passed as a delegate, so it is only invoked when the file holds an older
      // version.
      Load( studyFile.Stream, studyFile.ShouldConvert );
    }

    /// <summary>
    /// Reads the same layout as the study file, from the project file's reader.
    /// </summary>
    public void Load( TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies )
    {
      // The project reader is wrapped as a read-only TextStream; projectConversion and
      // dependencies are not used.
      Load( new TextStream( reader, null ), reader.ShouldConvert );
    }

    private void Load( TextStream stream, Func<bool> shouldConvert )
    {
      // The first line is the layout version, and it selects which reader parses the remaining
      // lines.
      int studyFileVersion = stream.ReadLineInt32();

      Action<TextStream> loadStudyFileVersionMethod;
      bool willConvert = true;
      switch( studyFileVersion )
      {
        case 3:
          loadStudyFileVersionMethod = ReadStudyFileCurrentVersion;
          willConvert = false; // If we're the current version, we shouldn't convert anything.
          break;
        case 2:
          loadStudyFileVersionMethod = ReadStudyFileVersion2;
          break;
        case 1:
          loadStudyFileVersionMethod = ReadStudyFileVersion1;
          break;
        default:
          throw new Exception( string.Format( "Invalid study file version on line {0}.", stream.Line ) );
      }
      
      // Versions 1 and 2 continue only if shouldConvert returns true. The check runs before any
      // field is read, so a cancelled load leaves the settings untouched. An unknown version has
      // already thrown, naming the stream line.
      if( willConvert && !shouldConvert() )
      {
        throw new StudyConversionCancelException( "The study load has been canceled." );
      }

      loadStudyFileVersionMethod( stream );
    }

    public void Save( StudyFile studyFile )
    {
      Save( studyFile.Stream );
    }

    public void Save( TextStreamWriter writer, IDictionary<string, object> dependencies )
    {
      Save( new TextStream( null, writer ) );
    }

    private void Save( TextStream stream )
    {
      // Fields are written in exactly the order ReadStudyFileCurrentVersion reads them, so
      // changing one order without the other breaks loading.
      stream.WriteLine( CurrentVersion );
      
      // FitModel is written as its integer value, and Enum.Parse on the reading side accepts
      // numeric strings, so the value round-trips.
      stream.WriteLine( (int)FitModel );
      stream.WriteLine( NumBurnInIters );
      stream.WriteLine( NumDraws );
      stream.WriteLine( RandomStartingSeed );

      stream.WriteLineInt32Array( UnconstrainedAtts.ToArray() );
      // Options are written as their underlying integers and cast back to the enum types when
      // read.
      stream.WriteLineInt32Array( FileWriteReportOptions.Cast<int>().ToArray() );
      stream.WriteLineInt32Array( FileWriteUtilityOptions.Cast<int>().ToArray() );
      stream.WriteLineInt32Array( FileWriteMiscOptions.Cast<int>().ToArray() );
    }

    public IDictionary<string, string> ToSettingsDictionary( string key, params object[] dependencies )
    {
      // The Version entry here is always "1", independent of CurrentVersion, and
      // LoadFromSettingsDictionary does not read it.
      return new Dictionary<string, string>
      {
        [SerializationSettingHelpers.CreateKey( key, "Version" )] = "1",
        [SerializationSettingHelpers.CreateKey( key, "FitModel" )] = SerializationSettingHelpers.Serialize( FitModel ),
        [SerializationSettingHelpers.CreateKey( key, "NumBurnInIters" )] = SerializationSettingHelpers.Serialize( NumBurnInIters ),
        [SerializationSettingHelpers.CreateKey( key, "NumDraws" )] = SerializationSettingHelpers.Serialize( NumDraws ),
        [SerializationSettingHelpers.CreateKey( key, "RandomStartingSeed" )] = SerializationSettingHelpers.Serialize( RandomStartingSeed ),
        [SerializationSettingHelpers.CreateKey( key, "UnconstrainedAtts" )] = SerializationSettingHelpers.Serialize<int>( UnconstrainedAtts ),
        [SerializationSettingHelpers.CreateKey( key, "FileWriteReportOptions" )] = SerializationSettingHelpers.Serialize<ReportFileOptions>( FileWriteReportOptions ),
        [SerializationSettingHelpers.CreateKey( key, "FileWriteUtilityOptions" )] = SerializationSettingHelpers.Serialize<UtilityFileOptions>( FileWriteUtilityOptions ),
        [SerializationSettingHelpers.CreateKey( key, "FileWriteMiscOptions" )] = SerializationSettingHelpers.Serialize<MiscFileOptions>( FileWriteMiscOptions ),
      };
    }

    public void LoadFromSettingsDictionary( string key, IDictionary<string, string> settings, params object[] dependencies )
    {
      // Replaces every setting from the keys written by ToSettingsDictionary and wraps the
      // collections in new ObservableCollections.
      FitModel = SerializationSettingHelpers.Get<EAcaHbFitModel.Enum>( settings, SerializationSettingHelpers.CreateKey( key, "FitModel" ) );
      NumBurnInIters = SerializationSettingHelpers.GetInt32( settings, SerializationSettingHelpers.CreateKey( key, "NumBurnInIters" ) );
      NumDraws = SerializationSettingHelpers.GetInt32( settings, SerializationSettingHelpers.CreateKey( key, "NumDraws" ) );
      RandomStartingSeed = SerializationSettingHelpers.GetInt32( settings, SerializationSettingHelpers.CreateKey( key, "RandomStartingSeed" ) );
      UnconstrainedAtts = SerializationSettingHelpers.GetInt32Collection( settings, SerializationSettingHelpers.CreateKey( key, "UnconstrainedAtts" ) ).ToList();
      FileWriteReportOptions = new ObservableCollection<ReportFileOptions>( SerializationSettingHelpers.GetCollection<ReportFileOptions>( settings, SerializationSettingHelpers.CreateKey( key, "FileWriteReportOptions" ) ) );
      FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>( SerializationSettingHelpers.GetCollection<UtilityFileOptions>( settings, SerializationSettingHelpers.CreateKey( key, "FileWriteUtilityOptions" ) ) );
      FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>( SerializationSettingHelpers.GetCollection<MiscFileOptions>( settings, SerializationSettingHelpers.CreateKey( key, "FileWriteMiscOptions" ) ) );
    }

    private void ReadStudyFileCurrentVersion( TextStream stream )
    {
      FitModel = (EAcaHbFitModel.Enum)Enum.Parse( typeof( EAcaHbFitModel.Enum ), stream.ReadLine() );
      NumBurnInIters = stream.ReadLineInt32();
      NumDraws = stream.ReadLineInt32();
      RandomStartingSeed = stream.ReadLineInt32();

      UnconstrainedAtts = stream.ReadLineInt32Array().ToList();
      FileWriteReportOptions = new ObservableCollection<ReportFileOptions>( stream.ReadLineInt32Array().Select( v => ( ReportFileOptions )v ) );
      FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>( stream.ReadLineInt32Array().Select( v => ( UtilityFileOptions )v ) );
      FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>( stream.ReadLineInt32Array().Select( v => ( MiscFileOptions )v ) );
    }

    /// <summary>
    /// Version 2 layouts end after UnconstrainedAtts, so the three file-option collections keep
    /// their current values. For a new instance these are the empty collections from the
    /// constructor.
    /// </summary>
    private void ReadStudyFileVersion2( TextStream stream )
    {
      FitModel = (EAcaHbFitModel.Enum)Enum.Parse( typeof( EAcaHbFitModel.Enum ), stream.ReadLine() );
      NumBurnInIters = stream.ReadLineInt32();
      NumDraws = stream.ReadLineInt32();
      RandomStartingSeed = stream.ReadLineInt32();

      UnconstrainedAtts = stream.ReadLineInt32Array().ToList();
    }

    /// <summary>
    /// Version 1 has an extra count line between the seed and the attribute list. It is read and
    /// discarded so the stream stays aligned.
    /// </summary>
    private void ReadStudyFileVersion1( TextStream stream )
    {
      FitModel = (EAcaHbFitModel.Enum)Enum.Parse( typeof( EAcaHbFitModel.Enum ), stream.ReadLine() );
      NumBurnInIters = stream.ReadLineInt32();
      NumDraws = stream.ReadLineInt32();
      RandomStartingSeed = stream.ReadLineInt32();

      // Read in and ignore the number of utilities left unconstrained.
      stream.ReadLineInt32();

      UnconstrainedAtts = stream.ReadLineInt32Array().ToList();
    }

    public List<int> UnconstrainedAtts { get; set; } // Indices of attributes that will be left unconstrained (estimated from the data).
    public EAcaHbFitModel.Enum FitModel { get; set; }
    public int NumBurnInIters { get; set; }
    public int NumDraws { get; set; }
    public int RandomStartingSeed { get; set; }
    public ObservableCollection<ReportFileOptions> FileWriteReportOptions { get; set; }
    public ObservableCollection<UtilityFileOptions> FileWriteUtilityOptions { get; set; }
    public ObservableCollection<MiscFileOptions> FileWriteMiscOptions { get; set; }

    public CAcaHbSettings Clone()
    {
      // The lists and collections are copied into new instances, and their elements are ints or
      // enums, so editing the clone's collections leaves the original unchanged.
      return new CAcaHbSettings
      {
        UnconstrainedAtts = new List<int>( UnconstrainedAtts ),
        FitModel = FitModel,
        NumBurnInIters = NumBurnInIters,
        NumDraws = NumDraws,
        RandomStartingSeed = RandomStartingSeed,
        FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>( FileWriteMiscOptions ),
        FileWriteReportOptions = new ObservableCollection<ReportFileOptions>( FileWriteReportOptions ),
        FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>( FileWriteUtilityOptions )
      };
    }

    object ICloneable.Clone()
    {
      return Clone();
    }
    
      /// <summary>
      /// Maps from the user-facing list of unconstrained attributes to a list of constrained attributes.
      /// </summary>
    public List<int> GetConstrainedAtts( AttributeManager oAttMgr )
    {
      // Returns every index from 0 to Count-1 that is not in UnconstrainedAtts, walking both in
      // step, so UnconstrainedAtts must be ascending. Example with 5 attributes and
      // UnconstrainedAtts [1,3]: 0 is added; 1 matches and the pointer moves to 3; 2 is added; 3
      // matches and the pointer stays on the last entry; 4 is added. The result is [0,2,4]. An
      // empty list makes every attribute constrained.
      int numAtts = oAttMgr.Count;
      var constrainedAtts = new List<int>();

      if( !UnconstrainedAtts.Any() )
      {
        for( int i = 0; i < numAtts; i++ )
        {
          constrainedAtts.Add( i );
        }
      }
      else
      {
        int unconst = 0;
        for( int i = 0; i < numAtts; i++ )
        {
          if( UnconstrainedAtts[unconst] == i )
          {
            // The pointer stops on the last entry instead of running past the end, so later
            // indices are still compared against it and never match again.
            if( unconst < UnconstrainedAtts.Count - 1 ) unconst++;
          }
          else
          {
            constrainedAtts.Add( i );
          }
        }
      }

      return constrainedAtts;
    }

      /// <summary>
      /// Set from a list of constrained attributes.
      /// </summary>
    public void SetConstrainedAtts( List<int> oAtts, AttributeManager oAttMgr )
		{
			// Stores the complement of oAtts as UnconstrainedAtts, using the same ascending walk,
			// so oAtts must be sorted. An empty oAtts marks every attribute unconstrained. For 4
			// attributes and oAtts [0,2], UnconstrainedAtts becomes [1,3].
			int numAtts = oAttMgr.Count;
			UnconstrainedAtts = new List<int>();

			if( oAtts.Count == 0 )
			{
				for( int i = 0; i < numAtts; i++ )
				{
					UnconstrainedAtts.Add( i );
				}
			}
			else
			{
				int unconst = 0;
				for( int i = 0; i < numAtts; i++ )
				{
					if( oAtts[unconst] == i )
					{
						if( unconst < oAtts.Count - 1 ) unconst++;
					}
					else
					{
						UnconstrainedAtts.Add( i );
					}
				}
			}
		}

    public CAcaHbSettings()
    {
      // Defaults are the Pairs fit model, 10000 burn-in iterations and draws, seed 1, no
      // unconstrained attributes and no output files selected.
      UnconstrainedAtts = new List<int>();
      FitModel = EAcaHbFitModel.Enum.PAIRS;
      NumBurnInIters = 10000;
      NumDraws = 10000;
      RandomStartingSeed = 1;
      FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
      FileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
      FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
    }

    public CAcaHbSettings( SerializationInfo info, StreamingContext context )
    {
      // Reads the same keys GetObjectData writes, so renaming a key on one side breaks
      // deserialization of stored objects.
      UnconstrainedAtts = (List<int>)info.GetValue( "UnconstrainedAtts", typeof( List<int> ) );
      FitModel = (EAcaHbFitModel.Enum)info.GetValue( "FitModel", typeof( EAcaHbFitModel.Enum ) );
      NumBurnInIters = info.GetInt32( "NumBurnInIters" );
      NumDraws = info.GetInt32( "NumDraws" );
      RandomStartingSeed = info.GetInt32( "RandomStartingSeed" );
      FileWriteMiscOptions = (ObservableCollection<MiscFileOptions>)info.GetValue( "FileWriteMiscOptions", typeof( ObservableCollection<MiscFileOptions> ) );
      FileWriteReportOptions = (ObservableCollection<ReportFileOptions>)info.GetValue( "FileWriteReportOptions", typeof( ObservableCollection<ReportFileOptions> ) );
      FileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue( "FileWriteUtilityOptions", typeof( ObservableCollection<UtilityFileOptions> ) );
    }

    public void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      info.AddValue( "UnconstrainedAtts", UnconstrainedAtts );
      info.AddValue( "FitModel", FitModel );
      info.AddValue( "NumBurnInIters", NumBurnInIters );
      info.AddValue( "NumDraws", NumDraws );
      info.AddValue( "RandomStartingSeed", RandomStartingSeed );
      info.AddValue( "FileWriteMiscOptions", FileWriteMiscOptions );
      info.AddValue( "FileWriteReportOptions", FileWriteReportOptions );
      info.AddValue( "FileWriteUtilityOptions", FileWriteUtilityOptions );
    }

    public override bool Equals( object obj )
    {
      CAcaHbSettings other = obj as CAcaHbSettings;
      if( other == null )
      {
        return false;
      }
      // SequenceEqual is order-sensitive, so the same options in a different order make two
      // settings objects unequal.
      return UnconstrainedAtts.SequenceEqual( other.UnconstrainedAtts )
             && FitModel == other.FitModel
             && NumBurnInIters == other.NumBurnInIters
             && NumDraws == other.NumDraws
             && RandomStartingSeed == other.RandomStartingSeed
             && FileWriteMiscOptions.SequenceEqual( other.FileWriteMiscOptions )
             && FileWriteReportOptions.SequenceEqual( other.FileWriteReportOptions )
             && FileWriteUtilityOptions.SequenceEqual( other.FileWriteUtilityOptions );
    }

    public override int GetHashCode()
    {
      return 71
             * UnconstrainedAtts.GetHashCode()
             * FitModel.GetHashCode()
             * NumBurnInIters.GetHashCode()
             * NumDraws.GetHashCode()
             * RandomStartingSeed.GetHashCode()
             * FileWriteMiscOptions.GetHashCode()
             * FileWriteReportOptions.GetHashCode()
             * FileWriteUtilityOptions.GetHashCode();
    }

    public ObservableCollection<BasicSettingViewModel> GetAnalysisSettingsSummary()
    {
      // Builds the label and value rows shown for these settings. The seed row appears only when
      // the seed differs from the default of 1, and any fit model other than Pairs is labelled
      // "Pairs and priors".
      var rVal = new ObservableCollection<BasicSettingViewModel>();

      // HB Settings Tab
      rVal.Add( new BasicSettingViewModel { Label = "Number of burn in interations", Value = NumBurnInIters.ToString() } );
      rVal.Add( new BasicSettingViewModel { Label = "Number of draws", Value = NumDraws.ToString() } );
      if( RandomStartingSeed != 1 )
      {
        rVal.Add( new BasicSettingViewModel { Label = "Random seed", Value = RandomStartingSeed.ToString() } );
      }
      rVal.Add( new BasicSettingViewModel { Label = "Fit model", Value = FitModel == EAcaHbFitModel.Enum.PAIRS ? "Pairs" : "Pairs and priors" } );

      return rVal;
    }
            
      /// <summary>
      /// Save writes this value, and Load's case 3 matches it. A new layout needs a new reader case
      /// and this value raised together.
      /// </summary>
      private const int CurrentVersion = 3;
  }
}
