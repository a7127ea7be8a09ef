/*
 * Holds one named export job: a respondent filter, a respondent-numbering field and an ordered
 * list of export kinds, each an ExportType subclass that carries its own settings and output. The
 * job can be deep-copied, round-tripped through clipboard XML, and saved to or loaded from the
 * project text stream. In both formats the job writes its own fields first and then hands each
 * export its own element or stream position, so each export's reader must consume exactly what its
 * writer produced. Loading accepts stream versions 1 to 3, and saving always writes version 3. As
 * a study node it is a leaf that only passes itself to visitors.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ExportJob : ICloneable<ExportJob>, ICloneable, IClipboardXml, IPersistProjectData, IStudyNode
    {
        // Clipboard XML versioning
        const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Root element name; SetElement ignores any element with another name.
        /// </summary>
        public const string ClipboardXmlElementName = "exportjob";
        /// <summary>
        /// Version number that Save writes first; Load reads versions 1 through 3 and needs
        /// conversion approval for the older two.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// Starts with empty lists and strings so that Clone, GetElement and Save, which enumerate
        /// or write these members, work on a newly created job.
        /// </summary>
        public ExportJob()
        {
            ExportTypes = new List<ExportType>();
            RespFilter = new List<string>();
            RespondentNumbering = string.Empty;
            JobName = string.Empty;
        }

        /// <summary>
        /// Not written to the clipboard XML or the saved stream; Clone shares this same project
        /// reference rather than copying it.
        /// </summary>
        public ILighthouseProject LighthouseProject { get; set; }

        public List<ExportType> ExportTypes { get; set; }

        /// <summary>
        /// Aggregate starts from zero, so this returns zero when the job has no
        /// export types. With kinds producing 1 and 2 files the total is 3.
        /// </summary>
        public int ExportFileCount => ExportTypes.Select(e => e.ExportFileCount).Aggregate(0, (x, y) => x + y);

        public string JobName { get; set; }

        /// <summary>
        /// Respondent filter entries, stored in the clipboard XML as one comma-joined string.
        /// </summary>
        public List<string> RespFilter { get; set; }

        public string RespondentNumbering { get; set; }

        /// <summary>
        /// Clones each ExportType and builds a fresh filter list, so edits to the copy's exports or
        /// filter don't reach the original; only the project reference is shared.
        /// </summary>
        public ExportJob Clone()
        {
            return new ExportJob
            {
                LighthouseProject = LighthouseProject,
                ExportTypes = new List<ExportType>(ExportTypes.Select(e => e.Clone())),
                JobName = JobName,
                RespFilter = new List<string>(RespFilter),
                RespondentNumbering = RespondentNumbering
            };
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #region IClipboardXML Members

        public string ElementName => ClipboardXmlElementName;

        /// <summary>
        /// Writes the job fields, then each export's own element inside exporttypes in list order.
        /// RespFilter is joined with commas, so ["12","15"] becomes "12,15" and an empty list
        /// becomes an empty element.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                    new XAttribute("version", ClipboardXmlCurrentVersion),
                    new XElement("jobname", JobName),
                    new XElement("respfilter", string.Join(",", RespFilter)),
                    new XElement("respondentnumbering", RespondentNumbering),
                    new XElement("exporttypes", ExportTypes.Select(e => e.GetElement()))
            );
        }
        /// <summary>
        /// Restores only from an exportjob element of version 1; any other name or version leaves
        /// the job unchanged. Existing exports are replaced, not merged.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                JobName = xml.Element("jobname").ToPCNewLine();
                // A blank respfilter clears the list instead of splitting, because splitting "" on
                // a comma would give one empty entry; "12,15" becomes ["12","15"].
                if (!string.IsNullOrWhiteSpace(xml.Element("respfilter").Value))
                {
                    RespFilter = xml.Element("respfilter").Value.Split(',').ToList();
                }
                else
                {
                    RespFilter.Clear();
                }
        
                RespondentNumbering = xml.Element("respondentnumbering").ToPCNewLine();

                ExportTypes.Clear();
                foreach (XElement exporttype in xml.Element("exporttypes").Elements())
                {
                    ExportType exportType = null;
                    // The child element's local name picks the ExportType subclass, which then
                    // reads its own element.
                    switch (exporttype.Name.LocalName)
                    {
                        case "cexportstandard":
                            exportType = new ExportStandard();
                            break;
                        case "cexportopenend":
                            exportType = new ExportOpenEnd();
                            break;
                        case ExportLoop.ClipboardXmlElementName:
                            exportType = new ExportLoop();
                            break;
                        case "cacaacdexport":
                            exportType = new AcaAcdExport();
                            break;
                        case "ccbcchoexport":
                            exportType = new CbcExport();
                            break;
                        case "cmaxdiffchoexport":
                            exportType = new MaxDiffChoExport();
                            break;
                        case "cmaxdiffcsvexport":
                            exportType = new MaxDiffCsvExport();
                            break;
                        case "cacbcchoexport":
                            exportType = new AcbcChoExport();
                            break;
                    }
                    exportType.SetElement(exporttype);
                    ExportTypes.Add(exportType);
                }
            }
        }
        #endregion // IClipboxXML Members

        #region IPersistProjectData Members

        /// <summary>
        /// Reads a leading version number, then the fields in the order that version's Save wrote
        /// them. An older version throws ProjectConversionCanceledException when the reader says
        /// not to convert; a version outside 1–3 throws InvalidFileVersionException. The local
        /// readers capture reader and replace ExportTypes with a new list.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 3:
                    ReadJobFromV3();
                    break;
                case 2:
                    ReadJobFromV2();
                    break;
                case 1:
                    ReadJobFromV1();
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Version 3 layout matches Save: name, numbering, filter list, export count, then for
            // each export its type name followed by the export's own data.
            void ReadJobFromV3()
            {
                JobName = reader.ReadLine();
                RespondentNumbering = reader.ReadLine();
                RespFilter = reader.ReadLineList();

                void LoadExportsVersion3()
                {
                    ExportTypes = new List<ExportType>();
                    var exportCount = reader.ReadLineInt32();
                    for (var i = 0; i < exportCount; i++)
                    {
                        // Type name as written by Save through Type.ToString(); the switch turns
                        // it into the subclass that reads the lines that follow.
                        var exportJobType = reader.ReadLine().FromString<ExportJobType>();
                        ExportType exportType = exportJobType switch
                        {
                            ExportJobType.Aca => new AcaAcdExport(),
                            ExportJobType.Acbc => new AcbcChoExport(),
                            ExportJobType.Cbc => new CbcExport(),
                            ExportJobType.Loop => new ExportLoop(),
                            ExportJobType.MaxDiffCho => new MaxDiffChoExport(),
                            ExportJobType.MaxDiffCsv => new MaxDiffCsvExport(),
                            ExportJobType.OpenEnd => new ExportOpenEnd(),
                            ExportJobType.RawData => new ExportStandard(),
                            _ => throw new NotImplementedException()
                        };
                        // Must consume exactly the lines this export's Save wrote, or every later
                        // export is read from the wrong line.
                        exportType.Load(reader, projectConversion, dependencies);
                        ExportTypes.Add(exportType);
                    }
                }
                LoadExportsVersion3();
            }

            // Same job fields as version 3, but each export names its kind by a legacy integer
            // index instead of a type name.
            void ReadJobFromV2()
            {
                JobName = reader.ReadLine();
                RespondentNumbering = reader.ReadLine();
                RespFilter = reader.ReadLineList();
                LoadExportsV2orV1();
            }

            void ReadJobFromV1()
            {
                JobName = reader.ReadLine();
                // Version 1 has an extra line after the job name; it is read and discarded to keep
                // the later fields aligned.
                reader.ReadLine();
                RespondentNumbering = reader.ReadLine();
                RespFilter = reader.ReadLineList();
                LoadExportsV2orV1();
            }

            // Shared by versions 1 and 2. The legacy index maps through FromLegacyIndex, so 3
            // becomes Loop; MaxDiffCsv has no legacy index and so cannot appear here.
            void LoadExportsV2orV1()
            {
                ExportTypes = new List<ExportType>();
                var exportCount = reader.ReadLineInt32();
                for (var i = 0; i < exportCount; i++)
                {
                    var exportJobType = ExportJobTypeExtensions.FromLegacyIndex(reader.ReadLineInt32());
                    ExportType exportType = exportJobType switch
                    {
                        ExportJobType.Aca => new AcaAcdExport(),
                        ExportJobType.Acbc => new AcbcChoExport(),
                        ExportJobType.Cbc => new CbcExport(),
                        ExportJobType.Loop => new ExportLoop(),
                        ExportJobType.MaxDiffCho => new MaxDiffChoExport(),
                        ExportJobType.OpenEnd => new ExportOpenEnd(),
                        ExportJobType.RawData => new ExportStandard(),
                        _ => throw new NotImplementedException()
                    };
                    exportType.Load(reader, projectConversion, dependencies);
                    ExportTypes.Add(exportType);
                }
            }
        }
        /// <summary>
        /// Always writes the version 3 layout, so a project loaded from version 1 or 2 is upgraded
        /// on its next save.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(JobName);
            writer.WriteLine(RespondentNumbering);
            writer.WriteLineList(RespFilter);
            writer.WriteLine(ExportTypes.Count);
            foreach (var exportType in ExportTypes)
            {
                // Kind written by name before the export's data so Load can create the right
                // subclass before that data is read.
                writer.WriteLine(exportType.Type.ToString());
                exportType.Save(writer, dependencies);
            }
        }
        #endregion // IPersistProjectData Members

        #region -- IStudyNode Members --
        /// <summary>
        /// Get the collection of child nodes.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // A job has no child nodes, so traversals stop here.
            return Enumerable.Empty<IStudyNode>();
        }
        /// <summary>
        /// Allow a visitor to act on this object.
        /// </summary>
        /// <param name="visitor">The visitor instance</param>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion // IStudyNode Members
    }
}
