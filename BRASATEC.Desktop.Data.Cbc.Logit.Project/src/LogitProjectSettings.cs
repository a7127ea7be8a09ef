/*
 * Holds logit estimation settings with change tracking and validation. Numeric and boolean values
 * live in setting objects that convert implicitly to their plain types. Each property setter
 * writes only when the new value differs, then calls SetDirty, which raises DirtyChanged.
 * ClearDirty resets the flag. QueryErrors asks the numeric setting objects whether their values
 * are valid and turns each failure into a message prefixed with the model name the caller passes
 * in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
namespace BRASATEC.Desktop.Data.Cbc.Logit.Project
{
    public class LogitProjectSettings : ILogitProjectSettings, ISupportDirtyEvents, ISupportErrorQueries
    {
        /// <summary>
        /// The getter and the comparison in the setter rely on DoubleSetting converting implicitly
        /// to double, and StepValueDefaults exposes this same object's Defaults.
        /// </summary>
        private DoubleSetting _stepValue = new DoubleSetting(1.0, 0.01, 1.0);
        public double StepValue
        {
            get { return _stepValue; }
            set
            {
                // Writing only on a real change keeps a repeated assignment of the same value from
                // marking the settings dirty or raising DirtyChanged.
                if (_stepValue != value)
                {
                    _stepValue.Value = value;
                    SetDirty();
                }
            }
        }

        public SettingDefaults<double> StepValueDefaults
        {
            get { return _stepValue.Defaults; }
        }

        private IntegerSetting _maxIterations = new IntegerSetting(100, 1, 100);
        public int MaxIterations
        {
            get { return _maxIterations; }
            set
            {
                if (_maxIterations != value)
                {
                    _maxIterations.Value = value;
                    SetDirty();
                }
            }

        }
        public SettingDefaults<int> MaxIterationsDefaults
        {
            get { return _maxIterations.Defaults; }
        }

        private DoubleSetting _convergenceLimit = new DoubleSetting(0.00001, 0.00001, 10);
        public double ConvergenceLimit
        {
            get { return _convergenceLimit; }

            set
            {
                if (_convergenceLimit != value)
                {
                    _convergenceLimit.Value = value;
                    SetDirty();
                }
            }
        }

        public SettingDefaults<double> ConvergenceLimitDefaults
        {
            get { return _convergenceLimit.Defaults; }
        }


        private BooleanSetting _useRespondentWeights = new BooleanSetting(true);
        public bool UseRespondentWeights
        {
            get { return _useRespondentWeights; }
            set
            {
                // The explicit bool cast selects the BooleanSetting's conversion, so two plain
                // booleans are compared.
                if ((bool)_useRespondentWeights != value)
                {
                    _useRespondentWeights.Value = value;
                    SetDirty();
                }
            }
        }

        public bool UseRespondentWeightsDefault
        {
            get
            {
                return _useRespondentWeights.Default;
            }
        }

        private BooleanSetting _estimateNone = new BooleanSetting(true);
        public bool EstimateNoneIfPresent
        {
            get { return _estimateNone; }
            set
            {
                if (_estimateNone != value)
                {
                    _estimateNone.Value = value;
                    SetDirty();
                }
            }
        }
        public bool EstimateNoneIfPresentDefault
        {
            get
            {
                return _estimateNone.Default;
            }
        }

        /// <summary>
        /// This is a plain enum rather than a setting object, so it has no IsValid check, and
        /// BestWorstTaskTypeDefault returns a fixed constant instead of reading this field.
        /// </summary>
        private CbcBestWorstBuildOptions _bwTaskType;
        public CbcBestWorstBuildOptions BestWorstTaskType
        {
            get { return _bwTaskType; }
            set
            {
                if (_bwTaskType != value)
                {
                    _bwTaskType = value;
                    SetDirty();
                }
            }
        }
        public CbcBestWorstBuildOptions BestWorstTaskTypeDefault
        {
            get { return CbcBestWorstBuildOptions.BestAndWorst; }
        }

        #region Dirty handling

        private event DirtyEventHandler EventDirtyChanged;
        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                // Skips a handler that is already in the invocation list, so subscribing the same
                // delegate twice still calls it once per change; remove has no such check.
                if (EventDirtyChanged == null || !EventDirtyChanged.GetInvocationList().Contains(value))
                {
                    EventDirtyChanged += value;
                }
            }
            remove { EventDirtyChanged -= value; }
        }

        /// <summary>
        /// Keeps the dirty flag out of XmlSerializer output when these settings are written to XML.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty { get; private set; }

        public void SetDirty()
        {
            // OR-ing with true always leaves IsDirty true, so every call fires the event with
            // DirtyEventArgs.Dirty, even when the settings were already dirty.
            IsDirty |= true;
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        public void ClearDirty()
        {
            // Raises NotDirty even when the flag was already false, so listeners are notified on
            // every call.
            IsDirty = false;
            EventDirtyChanged?.Invoke(this, IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #endregion

        #region Error query

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies = null)
        {
            // Exactly one dependency is required. Its value is taken as the model name whatever
            // its key is, and a non-string value makes the cast below throw.
            if (dependencies == null || dependencies.Count != 1)
            {
                throw new ArgumentException();
            }

            string modelName = (string)dependencies.Values.First();
            // Only the three numeric settings are checked; the boolean options and the task type
            // add no entries, so when all values are valid the list comes back empty.
            var eqList = new ErrorQueryResultList();

            if (!_stepValue.IsValid)
            {
                eqList.Add(ErrorQueryResultType.Error,
                           "Model '" + modelName + "': The 'Step size' is invalid.");
            }

            if (!_maxIterations.IsValid)
            {
                eqList.Add(ErrorQueryResultType.Error,
                           "Model '" + modelName + "': The 'Maximum number of iterations' is invalid.");
            }

            if (!_convergenceLimit.IsValid)
            {
                eqList.Add(ErrorQueryResultType.Error,
                           "Model '" + modelName + "': The 'Convergence limit' is invalid.");
            }

            return eqList;
        }

        #endregion Error query
    }
}
