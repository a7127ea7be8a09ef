/*
 * Defines protobuf-net contracts for storing a MaxDiff simulation result. A result holds an
 * outcome status, messages, segment labels and string-keyed dictionaries of share, individual,
 * TURF and Shapley results. The ProtoMember numbers, not the property names, identify fields in
 * serialized data. Changing or reusing a number therefore breaks reading data already saved, so
 * new members need unused numbers. SerializableDoubleArray turns a double[] into a message, which
 * lets Shares hold a list of arrays, a shape protobuf cannot encode directly.
 */
using System.Collections.Generic;
using ProtoBuf;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff;

[ProtoContract]
internal class SerializableMaxDiffIndividualShareInfo
{
    [ProtoMember(1)]
    public string ID { get; set; }

    [ProtoMember(2)]
    public bool[] SegmentMembership { get; set; }

    [ProtoMember(3)]
    public double[] Shares { get; set; }
}

[ProtoContract]
internal class SerializableDoubleArray
{
    [ProtoMember(1)]
    public double[] Values { get; set; }
}

[ProtoContract]
internal class SerializableMaxDiffSimulationShareInfo
{
    [ProtoMember(1)]
    public int OptionCount { get; set; }

    [ProtoMember(2)]
    public bool ComputeStandardErrors { get; set; }

    /// <summary>
    /// protobuf-net writes nothing for an empty list, so after reading, an empty list comes back as
    /// null rather than empty.
    /// </summary>
    [ProtoMember(3)]
    public List<double> Weights { get; set; }

    [ProtoMember(4)]
    public List<SerializableDoubleArray> Shares { get; set; }
}

[ProtoContract]
internal class SerializableMaxDiffTurfRespondentPortfolioResult
{
    [ProtoMember(1)]
    public float Reach { get; set; }

    /// <summary>
    /// Nullable, so a null Frequency is left out when written and reads back as null.
    /// </summary>
    [ProtoMember(2)]
    public float? Frequency { get; set; }
}

[ProtoContract]
internal class SerializableMaxDiffTurfPortfolio
{
    [ProtoMember(1)]
    public List<int> PortfolioItems { get; set; }

    [ProtoMember(2)]
    public double TotalReach { get; set; }

    [ProtoMember(3)]
    public double AveragePercentReached { get; set; }

    [ProtoMember(4)]
    public double TotalFrequency { get; set; }

    [ProtoMember(5)]
    public double AverageFrequency { get; set; }

    [ProtoMember(6)]
    public bool SwapsDone { get; set; }

    /// <summary>
    /// The whole dictionary is written as repeated key/value entries. A duplicate key in incoming
    /// data would conflict when added on read.
    /// </summary>
    [ProtoMember(7)]
    public Dictionary<string, SerializableMaxDiffTurfRespondentPortfolioResult> IndividualResults { get; set; }
}

[ProtoContract]
internal class SerializableMaxDiffTurfStepwiseReportRow
{
    [ProtoMember(1)]
    public string Description { get; set; }

    [ProtoMember(2)]
    public int NumPortfoliosSearched { get; set; }
}

[ProtoContract]
internal class SerializableMaxDiffTurfRunResult
{
    [ProtoMember(1)]
    public string Label { get; set; }

    [ProtoMember(2)]
    public int RespondentCount { get; set; }

    [ProtoMember(3)]
    public double SumWeights { get; set; }

    [ProtoMember(4)]
    public double EffectiveSampleSize { get; set; }

    [ProtoMember(5)]
    public List<SerializableMaxDiffTurfPortfolio> Portfolios { get; set; }

    [ProtoMember(6)]
    public List<SerializableMaxDiffTurfStepwiseReportRow> StepwiseReport { get; set; }
}

[ProtoContract]
internal class SerializableMaxDiffShapleyResult
{
    [ProtoMember(1)]
    public int RespondentCount { get; set; }

    /// <summary>
    /// These are nullable so that absent values stay distinguishable from zero after a round trip.
    /// </summary>
    [ProtoMember(2)]
    public double? SumWeights { get; set; }

    [ProtoMember(3)]
    public double? EffectiveSampleSize { get; set; }

    [ProtoMember(4)]
    public SerializableDoubleArray Contributions { get; set; }

    [ProtoMember(5)]
    public SerializableDoubleArray Reach { get; set; }
}

[ProtoContract]
internal class SerializableMaxDiffSimulationResult
{
    /// <summary>
    /// The enum is stored by its numeric value, so renumbering the OperationResultStatus members
    /// would change how saved results are read.
    /// </summary>
    [ProtoMember(1)]
    public OperationResultStatus ResultStatus { get; set; }

    [ProtoMember(2)]
    public string ErrorMessage { get; set; }

    [ProtoMember(3)]
    public string[] Warnings { get; set; }

    [ProtoMember(4)]
    public string[] SegmentLabels { get; set; }

    /// <summary>
    /// The dictionary keys are plain strings; the code does not tie them to the entries in
    /// SegmentLabels.
    /// </summary>
    [ProtoMember(5)]
    public Dictionary<string, SerializableMaxDiffSimulationShareInfo> SharesBySegment { get; set; }

    [ProtoMember(6)]
    public Dictionary<string, SerializableMaxDiffIndividualShareInfo> IndividualResults { get; set; }

    [ProtoMember(7)]
    public Dictionary<string, SerializableMaxDiffTurfRunResult> TurfResultsBySegment { get; set; }

    [ProtoMember(8)]
    public Dictionary<string, SerializableMaxDiffShapleyResult> ShapleyResultsBySegment { get; set; }
}
