/*
 * Turns a CVA exercise's respondent data into a build file for HB, OLS or monotone regression
 * estimation, plus a text report of who was included and excluded. Build keeps the exercise and
 * model in fields, caches the included tasks, checks the design file's id, and opens a
 * CvaBuildFileWriter. For each respondent record it caches design id, version and answered tasks,
 * validates them, and rebuilds each answered task's concepts from that respondent's design
 * version. The same instance doubles as the OLS and monotone regression settings, deriving
 * constraints from the fields Build sets, so Build must run before those settings are read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Windows;
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Analysis.Build.Cva.Legacy;
using BRASATEC.Analysis.Cva.Constraints;
using BRASATEC.Analysis.Cva.MonotoneRegression;
using BRASATEC.Analysis.Cva.Ols.Abstractions;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.MemoryFile;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// The explicit interface members near the end read _cvaExercise and _analysisModel, which only
    /// Build assigns; reading them on a fresh instance hits null fields.
    /// </summary>
    class CvaBuildAdapter : ICvaOlsSettings, ICvaMonotoneRegressionSettings
    {
        readonly ILighthouseProject _lighthouseProject;
        readonly Func<string> _createBuildFile;
        /// <summary>
        /// Set at the start of each Build call and read by the private helpers, so one instance
        /// should not run two builds at once.
        /// </summary>
        AnalysisType _analysisType;
        CvaExercise _cvaExercise;
        CvaExerciseAnalysisModel _analysisModel;
        /// <summary>
        /// Collects the data summary and one line per excluded respondent; returned in
        /// CvaBuildResult.BuildReport and shown in a window when nobody is included.
        /// </summary>
        StringBuilder _buildReport;

        // Working data cached per respondent.
        List<string> _respTasksByName;
        /// <summary>
        /// Kept parallel with _respTasksByName and _respTaskResponses: the same index refers to the
        /// same answered task.
        /// </summary>
        List<int> _respTasksByNumber;
        List<double> _respTaskResponses;
        /// <summary>
        /// Built once per Build by CacheIncludedTasks and parallel to _tasksIncludedByNumber; these
        /// names are the data columns read for every respondent.
        /// </summary>
        List<string> _tasksIncludedByName;
        List<int> _tasksIncludedByNumber;
        string _respDesignId;
        int _respVersion;

        /// <summary>
        /// Without a factory, Path.GetTempFileName supplies the build file path, which creates an
        /// empty temp file on disk at that point.
        /// </summary>
        public CvaBuildAdapter( ILighthouseProject lighthouseProject, Func<string> createBuildFile = null )
        {
            _lighthouseProject = lighthouseProject;
            _createBuildFile   = createBuildFile ?? Path.GetTempFileName;
        }

        /// <summary>
        /// Returns Success with the build file path and report, or throws; a failure after the
        /// report is started deletes the build file before rethrowing.
        /// </summary>
        public OperationResult<CvaBuildResult> Build( AnalysisType analysisType,
                                                     CvaExercise cvaExercise,
                                                     CvaExerciseAnalysisModel analysisModel,
                                                     IProgress<ProgressUpdate> progress )
        {
            _analysisType = analysisType;
            _cvaExercise  = cvaExercise;
            _analysisModel = analysisModel;

            // register cleanup actions (build file deleted on any exception)
            var tempFileCreated   = false;
            var buildReportNeeded = false;
            // Called before the try, so a factory failure leaves nothing to clean up.
            var cvaBuildFile      = _createBuildFile();

            try
            {
                // Equal bounds are treated as unset and replaced by the exercise's own scale, e.g.
                // a model with 0..0 becomes whatever GetScaleMinMax returns.
                if( _analysisModel.ScaleMin == _analysisModel.ScaleMax )
                {
                    _cvaExercise.GetScaleMinMax( out var min, out var max );
                    _analysisModel.ScaleMin = min;
                    _analysisModel.ScaleMax = max;
                }

                // setup build report preamble
                _buildReport = new StringBuilder();
                _buildReport.AppendLine( "** Data Summary **" );
                // From here on the catch deletes the build file if a later step throws.
                buildReportNeeded = true;

                CacheIncludedTasks();
                var designId = cvaExercise.DesignParams.DesignId;
                var designFile = new CvaDesignFile();
                var designPath = _cvaExercise.GetDesignFilePath( false, null, null );
                try
                {
                    designFile.ReadDesignFile( designPath );
                }
                catch( Exception )
                {
                    // The original exception is replaced by a message naming only the design file.
                    throw new Exception( $"An error occurred during estimation. The design file {Path.GetFileName(designPath)} is missing or could not be opened.");
                }

                // A design file regenerated since fielding has a new id, and its versions would no
                // longer match the respondents' answers.
                if( designId != designFile.DesignId )
                    throw new Exception("Incorrect design file version.");

                var attributeModel = _cvaExercise.GetAttributeModel();

                // HB and OLS get dummy coding with the first level omitted; monotone regression
                // gets no variable coding; any other type throws before the writer is opened.
                var variableCodingMethod = _analysisType switch 
                {
                    AnalysisType.CvaHb                => VariableCodingMethod.CategoricalDummyFirstOmitted,
                    AnalysisType.CvaOls               => VariableCodingMethod.CategoricalDummyFirstOmitted,
                    AnalysisType.CvaMonotoneRegression => VariableCodingMethod.None,
                    _ => throw new NotImplementedException( "unsupported analysis type" ),
                };
                var useResponses = _analysisType.IsOneOf( AnalysisType.CvaOls, AnalysisType.CvaHb );
                
                // Monotone regression passes the default response coding, since only OLS and HB
                // use the responses' coding.
                var responseCoding = useResponses ? _analysisModel.ResponseCoding : default( CvaResponseCoding );

                var scaleMin = _analysisModel.ScaleMin;
                var scaleMax = _analysisModel.ScaleMax;
                // A reversed scale hands the writer swapped bounds, e.g. a 1..9 scale goes in as
                // 9..1; the range check in IsRespondentValid still uses the unswapped model
                // values.
                if( _analysisModel.ScaleDirection == CvaScaleDirection.Reversed )
                { scaleMin = _analysisModel.ScaleMax; scaleMax = _analysisModel.ScaleMin; }

                // Only HB gets a serialized engine settings block; OLS and monotone regression
                // read their settings through this class's interface members.
                var cvaEngineSettings =
                    _analysisType switch 
                    {
                        AnalysisType.CvaHb => GetCvaHbEngineSettings(),
                        AnalysisType.CvaOls => null,
                        AnalysisType.CvaMonotoneRegression => null,
                        _ => throw new NotImplementedException( "unsupported analysis type" ),
                    };

                // Disposed when Build leaves, on success or on exception.
                using var buildWriter = new CvaBuildFileWriter( cvaBuildFile,
                                                               attributeModel, variableCodingMethod, responseCoding,
                                                               scaleMin, scaleMax, cvaEngineSettings );

                // From here the writer is open; the outer catch deletes a partial build file
                // if anything below fails.
                tempFileCreated = true;
                buildReportNeeded = false;

                // Yields only the system variables and included task columns, after the model's
                // respondent filters.
                var respSequence = GetDataTable( progress );
                var built = false;

                foreach( var respondentRecord in respSequence )
                {
                    // Both caches are rewritten for each record before validation, so no values
                    // carry over from the previous respondent.
                    CacheRespDesignIdAndVersion(respondentRecord);

                    CacheRespTasks(respondentRecord);

                    // Validation runs before GetVersion, so _respVersion is known to lie between 1
                    // and VersionCount and the zero-based index below is in range.
                    if( IsRespondentValid(respondentRecord) )
                    {
                        built = true;
                        progress?.Report( Double.NaN, $"Preparing respondent {respondentRecord.RespondentNumberingValueString}" );

                        // get design version array
                        designFile.GetVersion( _respVersion - 1, out var version );
                        var tasks = new List<CvaTask>( );

                        for( var t = 0; t < _respTasksByNumber.Count; t++ )
                        {
                            // get start index of task data in zero-based array
                            var ndx = _respTasksByNumber[t] * _cvaExercise.NumConcepts * _cvaExercise.AttManager.Count;

                            var concepts = (double[][])MatrixExtensions.AllocateMatrix<double>(_cvaExercise.NumConcepts, _cvaExercise.AttManager.Count);

                            // Fill the concepts array using design version variables
                            for( var concept = 0; concept < _cvaExercise.NumConcepts; concept++ )
                            {
                                for( var attribute = 0; attribute < attributeModel.Count; attribute++ )
                                {
                                    // Each stored level is written plus one.
                                    concepts[concept][attribute] = version[ndx] + 1;
                                    ndx++;
                                }
                            }

                            // _respTaskResponses[t] belongs to the same task as
                            // _respTasksByNumber[t] because CacheRespTasks fills both lists
                            // together.
                            tasks.Add( new CvaTask{ Concepts = concepts, Response = _respTaskResponses[t] } );
                        }

                        var cvaRespondent = new CvaRespondent { ID = respondentRecord.RespondentNumberingValueString, Tasks = tasks.ToArray( ) };
                        // Every respondent is added with a weight of 1.0.
                        buildWriter.AddRespondent( cvaRespondent, 1.0 );
                    }
                }

                // The included counts come from the writer, not from the loop, and are written
                // into the report only on success.
                var buildResult = buildWriter.EndBuild( out var numRespsIncluded, out var numTasksIncluded );
                if( buildResult.Status == OperationResultStatus.Error )
                {
                    throw new Exception( buildResult.Message );
                }

                // A cancelled build becomes OperationCanceledException so callers can tell it from
                // an error; the catch still deletes the file.
                if( buildResult.Status == OperationResultStatus.Cancelled )
                {
                    throw new OperationCanceledException( );
                }

                // built is set by the first respondent that passes validation; with none, the
                // exclusion report is shown before the exception is thrown.
                if( !built )
                {
                    var textReport     = new TextReportViewModel( "CVA Analysis Report", _buildReport.ToString() );
                    var txtReportWindow = new TextReportWindow( ) { DataContext = textReport };

                    LighthouseApplicationSingleton.Instance.DialogService.Show( txtReportWindow );
                    throw new Exception( "No respondents were included. Please check your settings and/or data file." );
                }

                _buildReport.AppendLine( $"Number of respondents included = {numRespsIncluded}" );
                _buildReport.AppendLine( $"Total tasks included across all respondents = {numTasksIncluded}" );

                // Constraints are counted for every non-HB analysis, and for HB only when the
                // model enables constraints in HB.
                if( _analysisType == AnalysisType.CvaHb && _analysisModel.UseConstraintsInHb
                    || _analysisType != AnalysisType.CvaHb )
                {
                    int numConstraints;
                    if( _analysisModel.ConstraintsFromStudy )
                    {
                        // Counts attributes that carry an a priori ranking, one per attribute,
                        // although ConstraintsToTupleList expands each into several level pairs.
                        numConstraints = _cvaExercise.AttManager.Count(t =>
                            t.APrioriRanking == AttributeRankOrder.WorstToBest
                            || t.APrioriRanking == AttributeRankOrder.BestToWorst);
                    }
                    else
                    {
                        numConstraints = _analysisModel.Constraints.Count;
                    }

                    _buildReport.AppendLine( $"Number of constraints = {numConstraints}" );
                }

                Trace.WriteLine( $"CVA Build file successfully saved to \'{cvaBuildFile}\'." );

                return new OperationResult<CvaBuildResult>(OperationResultStatus.Success, null, new CvaBuildResult{ BuildFile =  cvaBuildFile, BuildReport = _buildReport.ToString()  });
            }
            catch // clean up temp build files on any exception
            {
                if( (tempFileCreated || buildReportNeeded) && File.Exists( cvaBuildFile ) )
                {
                    File.Delete( cvaBuildFile );
                }

                throw;
            }
        }
        /// <summary>
        /// Rebuilt from the current exercise and model on every read, so the list follows any
        /// change made to them after Build.
        /// </summary>
        IList<CvaConstraint> ICvaOlsSettings.Constraints => GetConstraints( _cvaExercise.AttManager );
        IList<CvaConstraint> ICvaMonotoneRegressionSettings.Constraints => GetConstraints( _cvaExercise.AttManager );
        /// <summary>
        /// Fixed monotone regression settings: quadratic fit on, 5 replications, 50 iterations, 50
        /// steps and seed 1, independent of the analysis model.
        /// </summary>
        bool ICvaMonotoneRegressionSettings.UseQuadraticFit => true;
        int ICvaMonotoneRegressionSettings.ReplicationCount => 5;
        int ICvaMonotoneRegressionSettings.IterationCount   => 50;
        int ICvaMonotoneRegressionSettings.StepCount        => 50;
        int ICvaMonotoneRegressionSettings.RandomSeed       => 1;
        #region Private Methods

        /// <summary>
        /// Must run before GetDataTable and CacheRespTasks, which both use the included task names.
        /// </summary>
        void CacheIncludedTasks( )
        {
            // Cache names and numbers of tasks we'll include from the respondent data
            _tasksIncludedByName   = new List<string>( );
            // GetTasksIncluded returns zero-based task numbers out of the design's task count;
            // each is shown one-based in its name, e.g. number 0 of exercise "Ex" becomes column
            // "Ex_1".
            _tasksIncludedByNumber = _analysisModel.GetTasksIncluded(_cvaExercise.DesignParams.TaskCount);

            for( var taskNumberIndex = 0; taskNumberIndex < _tasksIncludedByNumber.Count; taskNumberIndex++ )
            {
                _tasksIncludedByName.Add( $"{_cvaExercise.Name}_{_tasksIncludedByNumber[taskNumberIndex] + 1}" );
            }
        }
        /// <summary>
        /// Missing values leave an empty design id and version 0, both of which IsRespondentValid
        /// rejects.
        /// </summary>
        void CacheRespDesignIdAndVersion( RespondentRecord respondentRecord )
        {
            _respDesignId = String.Empty;
            var strName = "sys_CVADesignID_" + _cvaExercise.Name;

            if( respondentRecord.NotEmpty( strName ) )
            {
                var designIdString = respondentRecord.GetString(strName);
                // Only the design id part of the stored text is kept; the other parsed parts are
                // unused.
                DesignInfoExtensions.ParseRespDesignInfo(designIdString, out var strName2, out var designId, out var serverName);
                _respDesignId = designId;
            }

            _respVersion = 0;
            strName = "sys_CVAVersion_" +  _cvaExercise.Name;
            if( !respondentRecord.IsNull( strName ) )
            {
                _respVersion = respondentRecord.GetInt32(strName);
            }
        }
        /// <summary>
        /// Tasks the respondent left empty are skipped, so the three lists may be shorter than the
        /// included task list, and the design index is taken from the stored task number, not from
        /// the list position.
        /// </summary>
        void CacheRespTasks( RespondentRecord respondentRecord )
        {
            // Cache names of tasks included in data
            _respTasksByName      = new List<string>( );
            _respTasksByNumber    = new List<int>( );
            _respTaskResponses    = new List<double>( );

            for( var t = 0; t < _tasksIncludedByName.Count; t++ )
            {
                var taskName = _tasksIncludedByName[t];

                if( respondentRecord.IsNull( taskName ) ) continue;

                _respTasksByNumber.Add( _tasksIncludedByNumber[t] );
                _respTasksByName.Add( taskName );
                _respTaskResponses.Add( respondentRecord.GetDouble( taskName ) );
            }
        }

        /// <summary>
        /// The respondent number variable plus the design id and version variables for this
        /// exercise are requested alongside the included task columns.
        /// </summary>
        IEnumerable<RespondentRecord> GetDataTable( IProgress<ProgressUpdate> progress )
        {
            progress?.Report( Double.NaN, "Reading respondent data..." );

            // Specify the three system variables we need in the projection: design ID, design version, respondent number.
            var systemVariables = new List<string> { "sys_RespNum",
                                                    $"sys_CVADesignID_{_cvaExercise.Name}",
                                                    $"sys_CVAVersion_{_cvaExercise.Name}" 
                                                    };
            var respondentQueue = AnalysisHelpers.GetDataTable( progress,
                _analysisModel.RespondentNumberingMethod,
                _analysisModel.RespondentNumberingVariable, systemVariables,
                _tasksIncludedByName,
                _analysisModel.RespondentFilters,
                _lighthouseProject);
                
            return respondentQueue;
        }

        /// <summary>
        /// Checks run in order and only the first failure is written to the report: design id,
        /// version range, any answered task, then each response within the model's scale.
        /// </summary>
        bool IsRespondentValid( RespondentRecord respondentRecord )
        {
            // skip if record was not from this survey
            var respInfo = $"The respondent with internal respondent number '{respondentRecord.InternalRespondentNumber}' was not included in the analysis because "; 

            // Compares the cached text with the exercise design id as text; an empty cached id
            // never matches.
            if( String.Compare( _respDesignId, _cvaExercise.DesignParams.DesignId.ToString( ) ) != 0 )
            {
                _buildReport.AppendLine( respInfo + " their data had a missing or incorrect CVA design id." );
                return false;
            }
            if( _respVersion < 1 || _respVersion > _cvaExercise.DesignParams.VersionCount )
            {
                _buildReport.AppendLine( respInfo + " their data had a missing or incorrect CVA version." );
                return false;
            }

            // No data was collected for any tasks
            if( _respTasksByName.Count == 0 )
            {
                _buildReport.AppendLine( respInfo + " no CVA Task responses exist." );
                return false;
            }
            for (var responseIndex = 0; responseIndex < _respTaskResponses.Count; responseIndex++)
            {
                var respTaskResponse = _respTaskResponses[responseIndex];
                // With bounds 1..9, a response of 0 or 10 excludes the whole respondent, not just
                // that task.
                if (respTaskResponse < _analysisModel.ScaleMin || respTaskResponse > _analysisModel.ScaleMax)
                {
                    _buildReport.AppendLine($"The respondent with internal respondent number '{respondentRecord.InternalRespondentNumber}' includes a response for '{_respTasksByName[responseIndex]}' that is out of range.");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the binary settings block the HB engine reads; the field order and the width of
        /// each write make up the layout, so inserting, removing or resizing a write shifts every
        /// later field.
        /// </summary>
        byte[] GetCvaHbEngineSettings( )
        {
            var settings = _analysisModel.HbSettings;
            var mf       = new MemoryFile();
            mf.Write( 0xD2D2D2D2 );               // binary version stamp
            mf.Write(128 * 1024);                 // legacy memory file size (ignored)
            mf.Write("Harbor Analytics CVA/HB");
            mf.Write(0);                          // monotonicity constraints flag (not used)
            mf.Write( settings.BurnInIterations );
            mf.Write( settings.SavedDraws );
            mf.Write(1);                          // binary weights
            mf.Write(0);                          // reserved

            // constraints written as short int triples
            if( _analysisModel.UseConstraintsInHb )
            {
                var tupleList = ConstraintsToTupleList( _cvaExercise.AttManager );
                // Each constraint follows as four shorts: a reserved zero, the attribute index,
                // and the two level indices in tuple order.
                mf.Write( (short)tupleList.Count );

                for( var t = 0; t < tupleList.Count; t++ )
                {
                    mf.Write( (short)0 ); // reserved
                    mf.Write( (short)tupleList[t][0] );
                    mf.Write( (short)tupleList[t][1] );
                    mf.Write( (short)tupleList[t][2] );
                }
            }
            else
            {
                mf.Write( (short)0 );
            }

            // The prior degrees of freedom and prior variance are read with .Value and must be set
            // for HB.
            mf.Write( settings.PopulationModelSettings.PriorDegreesOfFreedom.Value );
            mf.Write( settings.PopulationModelSettings.PriorVariance.Value );
            mf.Write( settings.RandomSeed );
            mf.Write( false ); // task weighting (not used)
            mf.Write( false ); // ANA file count enforcement (not used)
            mf.Write( false ); // perfectly correlated (not used)
            mf.Write( false ); // meanVariancesAlreadyCorrected (not used)
            mf.Write( false ); // estimateWithUpperBoundOnly (not used)
            mf.Write( (short)0 ); // numColumns — number of utility columns to print in the prn output
            mf.Write( (short)1 ); // columnStart — column start to use in prn output
            return mf.BufferContents;
        }

        /// <summary>
        /// Produces one (attribute, level, level) tuple per constraint, either from the attributes'
        /// a priori rankings or from the model's custom constraints, as ConstraintsFromStudy
        /// selects.
        /// </summary>
        IntegerTupleList ConstraintsToTupleList( AttributeManager attributeManager )
        {
            // Expands a ranking into one tuple per adjacent level pair; for attribute 2 with 4
            // levels, WorstToBest gives (2,1,0),(2,2,1),(2,3,2) and BestToWorst gives
            // (2,0,1),(2,1,2),(2,2,3); an attribute with fewer than two levels gives none.
            IntegerTupleList CreateAPrioriRankingConstraint(AttributeRankOrder enumAPriori, int lAttIdx, int lLevelCount)
            {
                var tupleList = new IntegerTupleList();

                for( int lLevel = 0; lLevel <= lLevelCount - 2; lLevel++ )
                {
                    var tuple = new IntegerTuple { lAttIdx };
                    switch( enumAPriori )
                    {
                        case AttributeRankOrder.WorstToBest:
                            tuple.Add( lLevel + 1 );
                            tuple.Add( lLevel );
                            break;
        
                        case AttributeRankOrder.BestToWorst:
                            tuple.Add( lLevel );
                            tuple.Add( lLevel + 1 );
                            break;
                    }
                    tupleList.Add( tuple );
                }

                return tupleList;
            }

            var tupleList = new IntegerTupleList();

            if( _analysisModel.ConstraintsFromStudy )
            {
                // Attributes without a WorstToBest or BestToWorst ranking contribute no tuples.
                for( var attributeIndex = 0; attributeIndex < attributeManager.Count; attributeIndex++ )
                {
                    var aPriori = attributeManager[attributeIndex].APrioriRanking;
                    if( aPriori == AttributeRankOrder.WorstToBest ||
                        aPriori == AttributeRankOrder.BestToWorst )
                    {
                        tupleList.AddRange( CreateAPrioriRankingConstraint( aPriori, attributeIndex, attributeManager[attributeIndex].Count ) );
                    }
                }
            }
            else
            {
                foreach( var constraint in _analysisModel.Constraints )
                {
                    // A two-item custom constraint is (attribute index, ranking value) and is
                    // expanded like a study ranking; indices not below the attribute count are
                    // skipped.
                    if (constraint.Count == 2)
                    {
                        var attIdx = constraint[0];
                        if( attIdx < attributeManager.Count )
                        {
                            var aPriori = (AttributeRankOrder)constraint[1];
                            tupleList.AddRange( CreateAPrioriRankingConstraint( aPriori, attIdx, attributeManager[attIdx].Count ) );
                        }
                    }
                    else if(constraint.Count == 3)
                    {
                        // A three-item constraint is already an (attribute, level, level) tuple
                        // and is copied; constraints of any other length are dropped.
                        tupleList.Add( constraint.Clone( ) );
                    }      
                }
              
            }

            return tupleList;
        }

        /// <summary>
        /// Maps each tuple's three items to Attribute, Level1 and Level2 in that order; the
        /// ICvaOlsSettings and ICvaMonotoneRegressionSettings constraint properties both use it.
        /// </summary>
        IList<CvaConstraint> GetConstraints( AttributeManager attributeManager )
        {
            var tupleList = ConstraintsToTupleList( attributeManager );
            var constraints = new List<CvaConstraint>( );

            foreach( var tuple in tupleList )
            {
                constraints.Add( new CvaConstraint {
                    Attribute = tuple[0],
                    Level1    = tuple[1],
                    Level2    = tuple[2],
                 } );
            }

            return constraints;
        }

        #endregion
    }
}
