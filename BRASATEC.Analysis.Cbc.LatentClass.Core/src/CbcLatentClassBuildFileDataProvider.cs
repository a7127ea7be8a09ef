using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Legacy;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.Cbc.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using BRASATEC.Analysis.Cbc.Constraints;

namespace BRASATEC.Analysis.Cbc.LatentClass.Core
{
    /// <summary>
    /// Provides method of getting CBC conjoint data and settings from a CBC Build file.
    /// </summary>
    public class CbcLatentClassBuildFileDataProvider : ICbcLatentClassDataProvider, ICbcLatentClassSettings, IDisposable
    {
        private readonly CbcBuildFileReader _dataFile;
        private readonly IAttributeModel _model;
        /// <summary>
        /// Never null-checked here; any settings property throws if this is null.
        /// </summary>
        private readonly ICbcLatentClassSettings _settings;

        private const int CacheThreshold = 67108864; // 64 MB
        private readonly ConcurrentDictionary<int, CbcBuildRespondent> _cachedRespondents;

        public CbcLatentClassBuildFileDataProvider(string buildFile, ICbcLatentClassSettings settings)
        {
            _dataFile = new CbcBuildFileReader(buildFile);
            _model = new AttributeModel();
            var none = CbcChoiceTaskNoneOption.NotPresent;
            var estimateNone = true;
            var vc = VariableCodingMethod.CategoricalEffects;
            // The reader overwrites the model and all three flags; the values set above are only
            // defaults passed in by reference, so whatever the file holds replaces them.
            _dataFile.ReadProjectData(ref _model, ref none, ref estimateNone, ref vc);
            VariableCoding = vc;
            NoneOption = none;
            _settings = settings;
            EstimateNoneIfPresent = estimateNone;

            FileInfo fi = new FileInfo(buildFile);
            // The threshold is the file size, not the memory the respondents will take; a 60 MB
            // file is still cached in full once every index has been read.
            if (fi.Length < CacheThreshold)
                _cachedRespondents = new ConcurrentDictionary<int, CbcBuildRespondent>();
        }

        /// <summary>
        /// The MaxDegreeOfParallelism setting, which controls the amount of threads used to parallelize estimation.
        /// </summary>
        public int MaxDegreeOfParallelism
        {
            get { return _settings.MaxDegreeOfParallelism; }
        }

        /// <summary>
        /// The SolutionGroupSizes setting, which determines how many latent class groups are found.
        /// </summary>
        public int[] SolutionGroupSizes
        {
            get { return _settings.SolutionGroupSizes; }
        }

        /// <summary>
        /// The ReplicationCount setting, which determines how many times estimation should start over with a new random guess of LC group memberships. As the algorithm is not optimal, multiple starts helps to avoid local suboptimal solutions.  
        /// </summary>
        public int ReplicationCount
        {
            get { return _settings.ReplicationCount; }
        }

        /// <summary>
        /// The MaxIterations setting, which determines how many time the LC algorithm should attempt to iterate before convergence limit is reached.
        /// </summary>
        public int MaxIterations
        {
            get { return _settings.MaxIterations; }
        }

        /// <summary>
        /// The ConvergenceLimit setting , which determines how close log-likelihood improvements should be before the LC algorithm has obtained a small enough residual and converges.
        /// </summary>
        public double ConvergenceLimit
        {
            get { return _settings.ConvergenceLimit; }
        }

        /// <summary>
        /// If the dataset contains a none option, this flag determines if its utility should be estimated.
        /// </summary>
        public bool EstimateNoneIfPresent { get; private set; }

        /// <summary>
        /// The Constraints setting, which allows the utilities of attribute levels to be constrained during estimation.
        /// </summary>
        public IList<CbcConstraint> Constraints
        {
            get { return _settings.Constraints; }
        }

        /// <summary>
        /// Whether scale constraints should be used in the estimation.
        /// </summary>
        public bool UseScaleConstraints
        {
            get { return _settings.UseScaleConstraints; }
        }

        /// <summary>
        ///  The RandomSeed setting, which can be used to control the randomness of calculations that might vary between replications.
        /// </summary>
        public int RandomSeed
        {
            get { return _settings.RandomSeed; }
        }

        public IAttributeModel AttributeModel
        {
            get { return _model; }
        }

        public CbcChoiceTaskNoneOption NoneOption { get; private set; }

        public VariableCodingMethod VariableCoding { get; private set; }

        public int RespondentCount
        {
            get { return _dataFile.RespondentCount; }
        }

        /// <summary>
        /// Returns null when reading fails, after tracing only the message, so callers must handle
        /// a null respondent. A failed read is not cached and will be retried on the next call.
        /// </summary>
        public CbcBuildRespondent GetRespondent(int idx)
        {
            try
            {
                CbcBuildRespondent result;
                // A null cache means the file was 64 MB or larger, so every call rereads the
                // respondent from the file.
                if (_cachedRespondents != null && _cachedRespondents.TryGetValue(idx, out result))
                    return result;

                double weight = 0.0;
                double[] demographics = null;
                List<double[][]> x = new List<double[][]>();
                List<double[]> y = new List<double[]>();
                _dataFile.GetRespondent(idx, ref weight, ref demographics, ref x, ref y);

                result = new CbcBuildRespondent()
                {
                    ID = _dataFile.GetRespondentID(idx),
                    Weight = weight,
                    Demographics = demographics,
                    Tasks = new CbcBuildRespondent.Task[x.Count]
                };
                // Task i pairs x[i] with y[i], so the reader must fill y with at least as many
                // entries as x.
                for (int i = 0; i < result.Tasks.Length; i++)
                    result.Tasks[i] = new CbcBuildRespondent.Task()
                    {
                        X = x[i],
                        Y = y[i]
                    };

                // TryAdd keeps the first entry if two threads build the same respondent at once;
                // the loser's copy is returned but not stored, so callers of one index may briefly
                // hold different instances with equal data.
                _cachedRespondents?.TryAdd(idx, result);

                return result;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Only the file reader is released; cached respondents stay reachable while this object is
        /// referenced.
        /// </summary>
        public void Dispose()
        {
            _dataFile.Dispose();
        }
    }
}
