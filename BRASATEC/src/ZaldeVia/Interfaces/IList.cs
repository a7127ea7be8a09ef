/*
 * Contract for a list in the study: it can be cloned, copied to the clipboard and persisted with
 * the project, reacts to event messages, supplies its question item, and takes part in preview
 * preparation and verification.
 */
using System.Collections.Generic;
using System.Threading;
using LighthouseStudio.Core.Classes;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using IClipboardXml = BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions.IClipboardXml;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Inside BRASATEC.ZaldeVia.Interfaces this IList takes precedence over
    /// System.Collections.IList, so code here that wants the collection interface must qualify it.
    /// </summary>
    public interface IList : IClipboardXml, IPersistProjectData, IStudyNode
    {
        EListType.Enum ListType { get; }
        string Name { get; set; }

        IList Clone();

        /// <summary>
        /// Checks to see if we would need to invalidate the underliving
        /// list object due to a defined action (copy/move/remove) of another list/OpenEndExercise/SVE.
        /// </summary>
        bool DoesMessageInvalidate(EEventMessage.Enum enumMsg, object[] varArgs);

        /// <summary>
        /// Shares its parameters with DoesMessageInvalidate, so the same message and arguments can
        /// be passed to both.
        /// </summary>
        void HandleActionMessage(EEventMessage.Enum enumMsg, object[] varArgs);

        IQstItem GetQstObject(WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration);

        void PreparePreviewStudy(CancellationToken cancellationToken);

        /// <summary>
        /// Findings are written to oResults rather than returned.
        /// </summary>
        void StudyVerify(ILighthouseProject lighthouseProject, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, ErrorQueryList oResults, HashSet<string> oUsedLists, IQuestionManager questionManager, IListManager listManager);
    }
}
