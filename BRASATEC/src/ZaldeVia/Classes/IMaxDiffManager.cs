/*
 * Contract for the manager of a study's MaxDiff exercises; it folds the generic exercise manager
 * and the event-listening, printing, export-symbol, tree-node and persistence contracts into one
 * type, and adds MaxDiff-specific list, design and verification members.
 */
using System.Threading;
using FarPoint.Win.Spread;
using LighthouseStudio.Core.Classes;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Files.Design.Binary;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    public interface IMaxDiffManager : IExerciseManager<MaxDiffExercise>, IEventListener, IPrintStudy, IManageExportSymbols, IStudyNode, IPersistProjectData
    {
        bool AccumulateByItemNumbers { get; set; }

        PrintSettings MaxDiffPS { get; set; }

        void Add(MaxDiffExercise exercise);
        void Insert(MaxDiffExercise exercise, int index);

        /// <summary>
        /// Returns the concrete MaxDiffManager rather than the interface, so callers of this
        /// contract depend on that class.
        /// </summary>
        MaxDiffManager Clone();

        /// <summary>
        /// Each of the three Allow methods returns a bool for a proposed change;
        /// AllowSetDesignParams also takes the new MaxDiffDesignParams.
        /// </summary>
        bool AllowInvalidateDesignFile(MaxDiffExercise exercise);

        bool AllowListChange(MaxDiffExercise exercise);

        bool AllowSetDesignParams(MaxDiffExercise exercise, MaxDiffDesignParams designParams);

        int GetNumSetsById(int exerciseId);

        void PreparePreviewStudy(ILighthouseProject originalStudy, ILighthouseProject previewStudy, CancellationToken cancellationToken);

        /// <summary>
        /// Results are written into the passed ErrorQueryList rather than returned.
        /// </summary>
        void StudyVerify(
            ILighthouseProject study, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList results);
    }
}
