/*
 * Holds the user-editable logit estimation settings for one model. Each numeric and boolean value
 * is wrapped in a setting object that carries its defaults and a validity check. Each setter
 * changes the value only when it differs and then marks the object dirty. DirtyChanged listeners
 * are told after each set and after each clear. QueryErrors reports which wrapped numeric settings
 * are currently invalid, labelled with the model name it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRASATEC.Application;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC
{
    // Logit project settings

    public class LogitProjectSettings : ILogitProjectSettings, ISupportDirtyEvents, ISupportErrorQueries
    {
        #region ILogitProjectSettings

        private LogitReportDetail _detail = LogitReportDetail.Standard;        
        public LogitReportDetail ReportDetail
        {
            get { return _detail; }
            set
            {
                // Setting an equal value does nothing, so re-applying the same choice neither
                // marks the object dirty nor raises DirtyChanged.
                if (_detail != value)
                {
                    _detail = value;
                    this.SetDirty();
                }
            }
        }
        public LogitReportDetail ReportDetailDefault { get { return LogitReportDetail.Standard; } }

        /// <summary>
        /// The getter returns the wrapper and the setter compares against it, so both rely on the
        /// wrapper converting to and comparing with a plain double.
        /// </summary>
        private DoubleSetting _stepValue = new DoubleSetting(1.0, 0.01, 1.0);
        public double StepValue
        {
            get { return _stepValue; }
            set
            {
                if (_stepValue != value)
                {
                    // The value is stored through the wrapper rather than replacing it, so the
                    // defaults and the validity check used by QueryErrors stay attached.
                    _stepValue.Value = value;
                    this.SetDirty();
                }
            }
        }
        public SettingDefaults<double> StepValueDefaults { get { return _stepValue.Defaults; } }

        private IntegerSetting _maxIterations = new IntegerSetting(100, 1, 100);
        public int MaxIterations
        {
            get { return _maxIterations; }
            set
            {
                if (_maxIterations != value)
                {
                    _maxIterations.Value = value;
                    this.SetDirty();
                }
            }
        }
        public SettingDefaults<int> MaxIterationsDefaults { get { return _maxIterations.Defaults; } }

        private DoubleSetting _convergenceLimit = new DoubleSetting(1e-5, 1e-5, 10);
        public double ConvergenceLimit
        {
            get { return _convergenceLimit; }
            set
            {
                if (_convergenceLimit != value)
                {
                    _convergenceLimit.Value = value;
                    this.SetDirty();
                }
            }
        }
        public SettingDefaults<double> ConvergenceLimitDefaults { get { return _convergenceLimit.Defaults; } }

        private BooleanSetting _useRespondentWeights = new BooleanSetting(true);
        public bool UseRespondentWeights
        {
            get { return _useRespondentWeights; }
            set
            {
                if (_useRespondentWeights != value)
                {
                    _useRespondentWeights.Value = value;
                    this.SetDirty();
                }
            }
        }
        public bool UseRespondentWeightsDefault { get { return _useRespondentWeights.Default; } }

        private BooleanSetting _estimateNone = new BooleanSetting(true);
        public bool EstimateNoneIfPresent
        {
            get { return _estimateNone; }
            set
            {
                if (_estimateNone != value)
                {
                    _estimateNone.Value = value;
                    this.SetDirty();
                }
            }
        }
        public bool EstimateNoneIfPresentDefault { get { return _estimateNone.Default; } }

        private BestWorstBuildOptions _bwTaskType;
        public BestWorstBuildOptions BestWorstTaskType
        {
            get { return _bwTaskType; }
            set
            {
                if (_bwTaskType != value)
                {
                    _bwTaskType = value;
                    this.SetDirty();
                }
            }
        }
        public BestWorstBuildOptions BestWorstTaskTypeDefault { get { return BestWorstBuildOptions.BestAndWorst; } }
        #endregion

        #region ISupportDirtyEvents

        private event DirtyEventHandler EventDirtyChanged;
        public event DirtyEventHandler DirtyChanged
        {
            // A handler that is already subscribed is not added again, so it runs once per change
            // however often it is attached.
            add { if (EventDirtyChanged == null || !EventDirtyChanged.GetInvocationList().Contains(value)) EventDirtyChanged += value; }
            remove { EventDirtyChanged -= value; }
        }

        /// <summary>
        /// XmlIgnore keeps the dirty state out of XML serialization, so an object read back from
        /// XML starts out not dirty.
        /// </summary>
        [XmlIgnore]
        public bool IsDirty { get; private set; }

        public void SetDirty() { this.SetDirty(true); }

        private void SetDirty(bool value)
        {
            // Because of the OR, passing false cannot clear the flag; only ClearDirty resets it.
            this.IsDirty |= value;
            if (EventDirtyChanged != null)
                EventDirtyChanged(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Resets the flag and always raises DirtyChanged with NotDirty, even if the object was
        /// already clean.
        /// </summary>
        public void ClearDirty()
        {
            this.IsDirty = false;
            if (EventDirtyChanged != null)
                EventDirtyChanged(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #endregion

        #region ISupportErrorQueries

        /// <summary>
        /// Collects one message for each of step size, iteration limit and convergence limit whose
        /// wrapper reports itself invalid. Report detail, the boolean options and the best-worst
        /// type are not checked.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> QueryErrors(object obj)
        {
            // The argument must be the model name as a string; any other type makes this cast
            // throw, while null only produces messages with an empty name.
            var modelName = (string)obj;
            var errors = new ErrorQueryList();
            if (!_stepValue.IsValid)
                errors.Add("Model '{0}': The 'Step size' is invalid.", modelName);
            if (!_maxIterations.IsValid)
                errors.Add("Model '{0}': The 'Maximum number of iterations' is invalid.", modelName);
            if (!_convergenceLimit.IsValid)
                errors.Add("Model '{0}': The 'Convergence limit' is invalid.", modelName);
            return errors;
        }

        #endregion
    }
}
