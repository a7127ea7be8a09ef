/*
 * Defines a named questionnaire list with a read-only ListType, gaining cloning, message-event
 * listening, persistence, preview and clipboard XML from its base interfaces.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IQList : BRASATEC.Extensions.Core.ICloneable<IQList>, System.ICloneable, IMessageEventListener, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData, ISupportSurveyPreviewMode, IClipboardXml
    {
        QListType ListType { get; }
        string Name { get; set; }

        /// <summary>
        /// Builds its script item from an ICalvaVelManager rather than the project, as
        /// IFreeFormatVariable and IQuestion.GetQstObjectForPageListSection do.
        /// </summary>
        IQstItem GetQstObject(ICalvaVelManager scriptManager);
        /// <summary>
        /// usedLists has the same IEnumerable&lt;string&gt; type that IQListQuestion.GetUsedLists
        /// returns.
        /// </summary>
        void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryList, IEnumerable<string> usedLists);
    }
}
