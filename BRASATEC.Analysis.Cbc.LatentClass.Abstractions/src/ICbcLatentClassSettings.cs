/*
 * Read-only estimation settings: the group sizes to solve, replication and iteration counts,
 * convergence limit, none handling, constraints, scale-constraint switch, random seed and
 * parallelism cap.
 */
using System.Collections.Generic;
using BRASATEC.Analysis.Cbc.Constraints;

namespace BRASATEC.Analysis.Cbc.LatentClass.Abstractions;

public interface ICbcLatentClassSettings
{
    int MaxDegreeOfParallelism { get; }

    int[] SolutionGroupSizes { get; }

    int ReplicationCount { get; }

    int MaxIterations { get; }

    double ConvergenceLimit { get; }

    bool EstimateNoneIfPresent { get; }

    IList<CbcConstraint> Constraints { get; }

    bool UseScaleConstraints { get; }

    int RandomSeed { get; }
}
