/*
 * Declares the designer contract: build a full design from exercise info and settings, with
 * optional progress and cancellation, or build a preview from an item list, set count and set
 * size.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.Validation;

namespace BRASATEC.Design.MaxDiff.Abstractions.Interfaces
{
    public interface IMaxDiffDesigner
    {
        ValidationResult<MaxDiffDesignerResult> Create(MaxDiffExerciseInfo exerciseInfo,
            MaxDiffGenerationSettings generationSettings,
            IProgress<ProgressUpdate> progress = null,
            CancellationToken cancellationToken = default);

        ValidationResult<MaxDiffDesignerResult> CreatePreviewDesign(IList<int> items, int setCount, int itemsPerSet, CancellationToken cancellationToken = default);
    }
}
