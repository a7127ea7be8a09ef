/*
 * Presents an ILClassProject as ICbcLatentClassSettings. It reads the project again on every
 * property access, so the values always reflect the project's current state, never a snapshot. The
 * only state it holds is the project reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    /// <summary>
    /// Adapts an ILClassProject to be used as an ICbcLatentClassSettings.
    /// </summary>
    public class SettingsAdapter : ICbcLatentClassSettings
    {
        private readonly ILClassProject _project;

        public SettingsAdapter(ILClassProject project)
        {
            this._project = project;
        }

        public int MaxDegreeOfParallelism
        {
            // Fixed at -1, whatever the project holds.
            get { return -1; }
        }

        /// <summary>
        /// Lists every group count from MinGroups to MaxGroups inclusive. For example, 2 and 4 give
        /// [2, 3, 4], and MinGroups above MaxGroups gives an empty array.
        /// </summary>
        public int[] SolutionGroupSizes
        {
            get
            {
                var groupSizes = new List<int>();

                for (int k = _project.MinGroups; k <= _project.MaxGroups; k++)
                {
                    groupSizes.Add(k);
                }

                return groupSizes.ToArray();
            }
        }

        public int ReplicationCount
        {
            get { return _project.NumReplications; }
        }

        public int MaxIterations
        {
            get { return _project.MaxIterations; }
        }

        public double ConvergenceLimit
        {
            get { return _project.ConvergenceLimit; }
        }

        public bool EstimateNoneIfPresent
        {
            get { return _project.EstimateNone; }
        }

        public IList<CbcConstraint> Constraints
        {
            // Returns the project's ConstraintInfo.Constraints list only when UseConstraints is
            // true; otherwise it returns an empty array, so callers never receive null from the
            // false branch.
            get { return _project.UseConstraints ? _project.ConstraintInfo.Constraints : Array.Empty<CbcConstraint>(); }
        }

        public bool UseScaleConstraints
        {
            get { return _project.UseScaleConstraints; }
        }

        public int RandomSeed
        {
            get { return _project.RandomSeed; }
        }
    }
}
