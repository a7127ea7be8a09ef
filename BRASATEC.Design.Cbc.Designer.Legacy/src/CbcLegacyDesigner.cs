/*
 * Generates a choice-based conjoint design and predicts how long that will take. CreateDesign
 * walks every version and task, reseeds the shared task generator at the start of each version,
 * copies each generated concept matrix into a ConjointTask, and reports progress with a linear
 * time-remaining estimate. EstimateDesignTime turns the settings and attribute table into a count
 * of work units. It then scales that count by the seconds per unit of a small reference design,
 * which CalibrateSpeed times.
 */
using System;
using System.Diagnostics;
using System.Threading;

using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Design.Cbc.Designer.Legacy;

public class CbcLegacyDesigner
{
    public const int DesignerVersion = 7;

    private readonly IAttributeTable _attributeTable;
    private readonly CbcLegacyDesignGenerationSettings _generationSettings;
    private readonly int _versionCount;
    private readonly int _taskCount;
    private readonly int _conceptsPerTask;
    private readonly int _randomSeed;
    /// <summary>
    /// One generator serves every version, so InitializeNewVersion must run before that version's
    /// GenerateTask calls.
    /// </summary>
    private readonly CbcLegacyTaskGenerator _taskGenerator;

    public CbcLegacyDesigner(IAttributeTable attributeTable, CbcLegacyDesignGenerationSettings generationSettings)
    {
        _attributeTable = attributeTable;
        _generationSettings = generationSettings;

        _versionCount = generationSettings.VersionCount;
        _taskCount = generationSettings.TaskCount;
        _conceptsPerTask = generationSettings.ConceptsPerTask;
        _randomSeed = generationSettings.RandomSeed;
        _taskGenerator = new CbcLegacyTaskGenerator(attributeTable, generationSettings);
    }

    /// <summary>
    /// Work units are versions × tasks × concepts times the candidate profile count. That count is
    /// the product of all level counts, or for partial profile the average level count raised to
    /// PartialProfileAttributesPerConcept. For example, 300 × 12 × 3 with five 4-level attributes
    /// gives 10,800 × 1,024 = 11,059,200 units, which against the reference's 236,196 units is
    /// about 46.8 times the reference run's seconds.
    /// </summary>
    public double EstimateDesignTime()
    {
        const double estimatedToRealMultipler = 1.3;

        double estimatedSeconds = _versionCount * _taskCount * _conceptsPerTask;

        if (_generationSettings.DesignType == CbcDesignType.PartialProfile)
        {
            int totalAttributeLevels = 0;
            for (int i = 0; i < _attributeTable.Count; i++)
                totalAttributeLevels += _attributeTable[i].Count;

            double averageAttributeLevels = totalAttributeLevels / (double)_attributeTable.Count;

            estimatedSeconds *= Math.Pow(averageAttributeLevels, _generationSettings.PartialProfileAttributesPerConcept);
        }
        else
        {
            for (int i = 0; i < _attributeTable.Count; i++)
                estimatedSeconds *= _attributeTable[i].Count;
        }

        // Each non-empty prohibition kind adds 30%, so both together multiply by 1.69.
        if (_generationSettings.Prohibitions?.Length > 0)
            estimatedSeconds *= estimatedToRealMultipler;

        if (_generationSettings.GroupProhibitions?.Length > 0)
            estimatedSeconds *= estimatedToRealMultipler;

        double score;
        double secondsD;
        // Each call runs the reference design again, so computing the estimate takes that run's
        // time too.
        CalibrateSpeed(out score, out secondsD);

        return estimatedSeconds / score * secondsD;
    }

    public ConjointDesign CreateDesign(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
    {
        var design = new ConjointDesign();

        int itemCount = _versionCount * _taskCount;
        int itemIndex = 0;

        var stopwatch = Stopwatch.StartNew();

        // Linear extrapolation: 60 s elapsed after 20 of 100 tasks gives 3 s × 80 = 240 s. Nothing
        // is shown before 30 s or before the first task completes, which also avoids dividing by
        // zero.
        string FormatTimeRemaining(TimeSpan elapsed, int completed, int total)
        {
            if (completed == 0 || elapsed.TotalMinutes < 0.5)
                return string.Empty;

            var seconds = (elapsed.TotalSeconds / completed) * (total - completed);

            if (seconds <= 0)
                return string.Empty;

            var timeRemaining = TimeSpan.FromSeconds(seconds);
            return ", " + timeRemaining.ToFriendlyTimeString() + " remaining";
        }

        for (int v = 0; v < _versionCount; v++)
        {
            var designVersion = new ConjointDesignVersion { Version = v + 1 };
            // Seeding with RandomSeed + v gives every version its own seed derived from the one
            // setting.
            _taskGenerator.InitializeNewVersion(_randomSeed + v);

            for (int t = 0; t < _taskCount; t++)
            {
                // Cancellation is checked once per task, and the exception discards the partly
                // built design.
                cancellationToken.ThrowIfCancellationRequested();

                if (progress != null)
                {
                    var timeRemaining = FormatTimeRemaining(stopwatch.Elapsed, itemIndex, itemCount);
                    var taskProgress = $"Generating version {v + 1} of {_versionCount}{timeRemaining}...";
                    // itemIndex counts tasks already finished, so the first report is 0 of the
                    // total.
                    progress.Report(itemIndex, total: itemCount, text: taskProgress);
                }

                int[][] conceptMatrix = _taskGenerator.GenerateTask();
                // Rows come from ConceptsPerTask and columns from the generated matrix, so the
                // copy below needs the generator to return at least that many rows.
                var designTask = new ConjointTask(_conceptsPerTask, conceptMatrix.ColumnCount());

                for (int c = 0; c < _conceptsPerTask; c++)
                {
                    for (int a = 0; a < conceptMatrix.ColumnCount(); a++)
                        designTask.Concepts[c][a] = conceptMatrix[c][a];
                }

                designVersion.Add(designTask);
                itemIndex++;
            }

            design.Add(designVersion);
        }

        return design;
    }

    /// <summary>
    /// score is the reference design's work-unit count by the same formula EstimateDesignTime uses:
    /// 36 (1 × 12 × 3) × 3^8 = 236,196, with no prohibitions and so no multiplier.
    /// </summary>
    internal static void CalibrateSpeed(out double score, out double elapsedSeconds)
    {
        // Create CBC attribute table where design size is small
        // and partial profile and CI restrictions do not apply

        score = 36;

        // 8 attributes with 3 levels => 3^8 = 6,561 combinations
        var attributeTable = new Data.Conjoint.Attributes.Core.AttributeTable();

        for (int a = 0; a < 8; a++)
        {
            var newAtt = new Data.Conjoint.Attributes.Abstractions.Attribute($"Att{a + 1}", AttributeRankOrder.None, false);

            for (int l = 0; l < 3; l++)
                newAtt.Add(new AttributeLevel($"Lev{l + 1}", l + 1));

            attributeTable.Add(newAtt);
            score *= 3;
        }

        var designSettings = new CbcLegacyDesignGenerationSettings
        {
            DesignType = CbcDesignType.Standard,
            GenerationMethod = CbcDesignGenerationMethod.Shortcut,
            VersionCount = 1,
            TaskCount = 12,
            ConceptsPerTask = 3,
            RandomSeed = 1,
            Prohibitions = Array.Empty<CbcLegacyProhibition>(),
            GroupProhibitions = Array.Empty<CbcLegacyGroupProhibition>()
        };

        var creator = new CbcLegacyDesigner(attributeTable, designSettings);

        var beginTime = DateTime.Now;
        creator.CreateDesign(null, CancellationToken.None);
        var endTime = DateTime.Now;

        // Flooring at 0.1 s keeps a very fast reference run from giving a zero time and so a zero
        // estimate.
        elapsedSeconds = Math.Max((endTime - beginTime).TotalSeconds, 0.1);
    }
}
