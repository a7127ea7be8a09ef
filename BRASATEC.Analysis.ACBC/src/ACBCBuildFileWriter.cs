/*
 * Wraps the build library's ACBC writer behind the older EstimationMethod, Respondent and
 * BuildResult types. Create is the only way to get an instance, because the constructor is
 * private, so _writer is always set before any other member runs. AddRespondent converts each
 * Respondent into the library's respondent form and passes it on. EndBuild finishes the file and
 * translates the library's result. The estimation method is mapped once in Create, so every
 * respondent added afterwards is coded for that same method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRASATEC.Analysis.Build.Acbc.Abstractions;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Writes an ACBC build file through the build library's writer: the respondents are coded
    /// for the estimation method as they are added, and <see cref="ACBCBuildFileReader"/> reads
    /// the file back.
    /// </summary>
    public class ACBCBuildFileWriter : IDisposable
    {
        /// <summary>
        /// Mirrors the library's build results. EndBuild maps Success, Canceled and Warn to the
        /// first three members and any other result to BUILD_FAILED.
        /// </summary>
        public enum BuildResult
        {
            BUILD_SUCCEEDED,
            BUILD_CANCELED,
            BUILD_WARNING,
            BUILD_FAILED
        }

        /// <summary>
        /// The library writer that does all the file work. This class only converts arguments on
        /// the way in and results on the way out.
        /// </summary>
        private AcbcBuildFileWriter _writer;

        private ACBCBuildFileWriter()
        {
        }

        /// <summary>
        /// Creates the file and writes its header and project data.
        /// </summary>
        public static ACBCBuildFileWriter Create(string strFile, IAttributeModel modelinfo, IEnumerable<OmittedLevelOption> omissions,
            int iSummedAttribute, IEnumerable<int> byoexcludedattributes, double dBYOLevelTaskWeight, bool bScreenerTasksPresent,
            EstimationMethod method, byte[] abEngineSettings)
        {
            // The method is mapped before the library writer is built, so any EstimationMethod
            // other than Logit or MonotoneRegression is written as hierarchical Bayes.
            return new ACBCBuildFileWriter
            {
                _writer = new AcbcBuildFileWriter(strFile, modelinfo, omissions, iSummedAttribute, byoexcludedattributes,
                    dBYOLevelTaskWeight, bScreenerTasksPresent, ToAcbcEstimationMethod(method), abEngineSettings)
            };
        }

        /// <summary>
        /// Codes and writes one respondent. False when the respondent was left out; strResults then
        /// tells why.
        /// </summary>
        public bool AddRespondent(Respondent resp, ref string strResults)
        {
            // The library reports through an out parameter, so its text is copied into the ref
            // argument. strResults is overwritten whether or not the respondent was written.
            bool written = _writer.AddRespondent(ToAcbcRespondent(resp), out string results);
            strResults = results;
            return written;
        }

        /// <summary>
        /// Finishes and closes the file, giving the number of respondents, tasks and variables
        /// written.
        /// </summary>
        public BuildResult EndBuild(bool bRunDeficiencyTest, ref int iNumRespondentsBuilt, ref int iTotalTasks, ref int iNumVariables, ref string strResults)
        {
            // No progress object is passed, and CancellationToken.None can never be cancelled, so
            // this call cannot be stopped from here.
            var result = _writer.EndBuild(bRunDeficiencyTest, null, CancellationToken.None,
                out iNumRespondentsBuilt, out iTotalTasks, out iNumVariables, out strResults);
            switch (result)
            {
                case AcbcBuildFileWriter.BuildResult.Success: return BuildResult.BUILD_SUCCEEDED;
                case AcbcBuildFileWriter.BuildResult.Canceled: return BuildResult.BUILD_CANCELED;
                case AcbcBuildFileWriter.BuildResult.Warn: return BuildResult.BUILD_WARNING;
                // Any library result other than the three listed reads as a failure.
                default: return BuildResult.BUILD_FAILED;
            }
        }

        public void Close()
        {
            _writer.Close();
        }

        public void Dispose()
        {
            // Dispose calls the wrapped writer's Dispose, not this class's Close.
            _writer.Dispose();
        }

        private static AcbcEstimationMethod ToAcbcEstimationMethod(EstimationMethod method)
        {
            switch (method)
            {
                case EstimationMethod.Logit: return AcbcEstimationMethod.Logit;
                case EstimationMethod.MonotoneRegression: return AcbcEstimationMethod.MonotoneRegression;
                default: return AcbcEstimationMethod.HierarchicalBayes;
            }
        }

        /// <summary>
        /// Fields are assigned as they are, with no coding. The library writer codes the respondent
        /// when AddRespondent hands it over.
        /// </summary>
        private static AcbcRespondent ToAcbcRespondent(Respondent resp)
        {
            var acbc = new AcbcRespondent
            {
                ID = resp.ID,
                Weight = resp.Weight,
                IncludedLevels = resp.IncludedLevels,
                Demographics = resp.Demographics,
                Priors = resp.Priors,
                IncrementalLevelValues = resp.IncrementalLevelValues
            };
            // Each task's concepts are flattened into a jagged array indexed [concept][attribute]
            // through the task's two-index indexer. A task with 2 concepts and 3 attributes gives
            // two arrays of 3 values each.
            acbc.AddTasks(resp.Tasks.Select(t => new AcbcTask
            {
                Type = t.Type,
                Responses = t.Responses,
                Concepts = Enumerable.Range(0, t.NumConcepts)
                    .Select(c => Enumerable.Range(0, t.NumAttributes).Select(a => t[c, a]).ToArray())
                    .ToArray()
            }));
            return acbc;
        }
    }
}
