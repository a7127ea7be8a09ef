/*
 * Holds a project's export jobs, the names picked for batch export, and a cached overwrite answer
 * that export types consult through ShouldOverwriteFile before writing each file. Jobs move in and
 * out in two ways. As clipboard XML, pasted jobs are appended and renamed when names clash. As
 * line-based project data, Save always writes the version-3 layout and Load also accepts versions
 * 1 and 2. For those older versions a private ExportSettings reader consumes the obsolete settings
 * block only to keep the stream position right, and conversion notes are added instead of
 * recovering jobs. Study-tree visitors see the manager itself, with its jobs returned as children.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System.Windows.Forms;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    using BRASATEC.Extensions.Core;
    using BRASATEC.Shared.OperationResult;

    public class ExportManager : ICloneable<ExportManager>, ICloneable, IClipboardXml, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// SetElement accepts clipboard XML only when its version attribute equals this string.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "exportmanager";
        /// <summary>
        /// Version number that Save writes first; Load treats anything lower as a legacy project
        /// that needs conversion.
        /// </summary>
        private const int CurrentFileVersion = 3;
        /// <summary>
        /// Conversion note for version 1 and 2 projects; both {0} placeholders are filled with the
        /// study name taken from the conversion cache.
        /// </summary>
        private const string ConvertDatDotDat = "Respondent data is stored in a new file format.  You must accumulate the {0}dat.dat file by clicking on the 'File' menu, selecting 'Data Management', and then choosing the 'Get Data' tab.  Choose 'Import study data files' as the Data Source, and select the {0}dat.dat file for accumulation.";
        private const string ResetRespondentFilters = "Respondent Filter options have changed, and the study's respondent filters (used in export and analysis) have been reset to include all respondents.";

        /// <summary>
        /// SelectedJobs compares names ignoring case, as Clone and Load also do, so 'Job' and 'JOB'
        /// count as one selection. Overwrite keeps its default, DialogResult.None, which means no
        /// answer has been given yet.
        /// </summary>
        public ExportManager()
        {
            this.ExportJobs = new List<ExportJob>();
            this.SelectedJobs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A list of pre-defined Export Jobs
        /// </summary>
        public List<ExportJob> ExportJobs { get; set; }

        /// <summary>
        /// A set of names of export jobs for batch export
        /// </summary>
        public HashSet<string> SelectedJobs { get; set; }


        /// <summary>
        /// Used as a caching mechanism for overwriting the exported file on a batch export
        /// </summary>
        public DialogResult Overwrite { get; set; }

        /// <summary>
        /// Decides whether an export may write strFileName, deleting an existing file when allowed.
        /// A read-only file fails with a message and leaves Overwrite untouched. Otherwise the
        /// first existing file prompts the user and the answer is cached in Overwrite. Later files
        /// in the same batch are then deleted (Yes) or refused (No) without asking again.
        /// </summary>
        public bool ShouldOverwriteFile(string strFileName, out string strError)
        {
            strError = null;
            FileInfo file = new FileInfo(strFileName);
            if (file.Exists)
            {
                if (file.IsReadOnly)
                {
                    strError = "The following file is currently marked as read-only and cannot be modified:" +
                          "\n\n" + strFileName + "\n\nPlease fix this error and try again.";
                    return false;
                }

                // Values other than None, Yes and No match no case and fall through to the final
                // test.
                switch (this.Overwrite)
                {
                    case DialogResult.None:
                        if (LighthouseApplicationSingleton.Instance.DialogService.Present("The file \"" + strFileName + "\" already exists." +
                                               "\n\nWould you like to overwrite it?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes)
                        {
                            // The existing file is removed here, so the caller creates a fresh
                            // file instead of writing over the old one.
                            File.Delete(strFileName);
                            this.Overwrite = DialogResult.Yes;
                        }
                        else
                        {
                            this.Overwrite = DialogResult.No;
                            strError = "The export has been canceled.";
                        }
                        break;

                    case DialogResult.Yes:
                        File.Delete(strFileName);
                        break;

                    case DialogResult.No:
                        strError = "The export has been canceled.";
                        break;
                }
            }

            // The result comes from the cached answer alone: None (no file has existed yet) or Yes
            // gives true. Once the user has answered No, even a file that does not exist is
            // refused, with strError left null.
            return this.Overwrite == DialogResult.None || DialogResult.Yes == this.Overwrite;
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// Deep-copies the jobs through ExportJob.Clone and copies the selected names into a new
        /// case-insensitive set. Overwrite is not copied, so the clone starts at None and will
        /// prompt again.
        /// </summary>
        public ExportManager Clone()
        {
            ExportManager clone = new ExportManager
                                      {
                                          ExportJobs =
                                              new List<ExportJob>(this.ExportJobs.Capacity)
                                      };

            foreach (ExportJob job in this.ExportJobs)
            {
                clone.ExportJobs.Add(job.Clone());
            }

            clone.SelectedJobs = new HashSet<string>(this.SelectedJobs, StringComparer.OrdinalIgnoreCase);

            return clone;
        }
        #endregion ICloneable Members

        #region IClipboardXml Members

        public string ElementName
        {
            get { return ClipboardXmlElementName; }
        }

        /// <summary>
        /// Only the jobs are serialized; SelectedJobs and Overwrite are not part of the clipboard
        /// form.
        /// </summary>
        public XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                this.ExportJobs.Select(x => x.GetElement()));
        }

        /// <summary>
        /// Appends pasted jobs to the existing list instead of replacing it. An element with the
        /// wrong name or version is ignored without error, and child elements other than exportjob
        /// are skipped.
        /// </summary>
        public void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName && xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                // Names present before the paste, compared ignoring case.
                var existingNames = new HashSet<string>(this.ExportJobs.ConvertAll(x => x.JobName), StringComparer.OrdinalIgnoreCase);
                foreach (XElement node in xml.Nodes())
                {
                    ExportJob thing = null;

                    if (node.Name.LocalName == "exportjob")
                    {
                        thing = new ExportJob();
                    }

                    if (thing != null)
                    {
                        thing.SetElement(node);
                        var name = thing.JobName;
                        int appendedIndex = 1;
                        // A clashing name gets a numeric suffix starting at 1. With 'Job' and
                        // 'Job1' already present, a pasted 'Job' tries 'Job1' and then becomes
                        // 'Job2'.
                        while (existingNames.Contains(thing.JobName))
                        {
                            thing.JobName = name + appendedIndex.ToString();
                            appendedIndex++;
                        }
                        this.ExportJobs.Add(thing);
                    }
                }
            }
        }

        #endregion IClipboardXml Members

        #region IPersistProjectData members

        /// <summary>
        /// Requires dependencies to hold an ILighthouseProject entry, which is cast and handed to
        /// every loaded job. Versions below 3 load only if the reader's ShouldConvert agrees;
        /// otherwise loading stops with ProjectConversionCanceledException.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies = null)
        {
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];
            int fileVersion = reader.ReadLineInt32();

            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            switch (fileVersion)
            {
                // Reads exactly what Save writes, in the same order: job count, each job,
                // selected-name count, then one name per line.
                case 3:
                    {
                        int count = reader.ReadLineInt32();
                        this.ExportJobs = new List<ExportJob>();

                        for (int index = 0; index < count; ++index)
                        {
                            // LighthouseProject is set before the job's own Load runs.
                            var exportJob = new ExportJob { LighthouseProject = lighthouseProject };
                            exportJob.Load(reader, projectConversion, dependencies);
                            this.ExportJobs.Add(exportJob);
                        }

                        count = reader.ReadLineInt32();
                        this.SelectedJobs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                        for (int i = 0; i < count; i++)
                        {
                            this.SelectedJobs.Add(reader.ReadLine());
                        }
                    }
                    break;

                // Legacy projects kept one settings block instead of jobs. It is read and
                // discarded only to advance the reader, so ExportJobs and SelectedJobs stay as
                // they were before Load. The user gets notes about re-accumulating the data file
                // and about the reset filters.
                case 2:
                    {
                        var settings = new ExportSettings();
                        settings.Load(reader, projectConversion, dependencies);
                        string studyName;

                        projectConversion.TryGetConversionCacheItem("StudyName", out studyName);
                        projectConversion.AddConversionNote(string.Format(ConvertDatDotDat, studyName));
                        projectConversion.AddConversionNote(ResetRespondentFilters);
                    }
                    break;

                // Version 1 settings carry no version line of their own, so the version is passed
                // to ExportSettings through dependencies. It is removed afterwards so later
                // loaders sharing the dictionary don't see it.
                case 1:
                    {
                        var settings = new ExportSettings();
                        dependencies["fileVersion"] = 1;
                        settings.Load(reader, projectConversion, dependencies);
                        dependencies.Remove("fileVersion");
                        string studyName;

                        projectConversion.TryGetConversionCacheItem("StudyName", out studyName);
                        projectConversion.AddConversionNote(string.Format(ConvertDatDotDat, studyName));
                        projectConversion.AddConversionNote(ResetRespondentFilters);
                    }
                    break;

                // Unknown versions, including any newer than 3, fail with the current reader line.
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Writes the version-3 layout that Load's case 3 reads back; the order of these writes
        /// must stay in step with it.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies = null)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(this.ExportJobs.Count);

            foreach (ExportJob exportJob in this.ExportJobs)
                exportJob.Save(writer, dependencies);

            writer.WriteLine(this.SelectedJobs.Count);

            foreach (string jobName in this.SelectedJobs)
                writer.WriteLine(jobName);
        }

        #endregion IPersistProjectData members

        /// <summary>
        /// Returns the live job list, not a copy, as this node's children.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return this.ExportJobs;
        }

        /// <summary>
        /// Only this node is passed to the visitor; the jobs are not visited here.
        /// </summary>
        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Reader for the obsolete export settings block of version 1 and 2 projects. Every value
        /// is read and dropped, so only the number and order of reads matter. Save throws because
        /// this block is never written again.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        private class ExportSettings : IPersistProjectData
        {
            private const int CurrentFileVersion = 3;
            #region IPersistProjectData members

            public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies = null)
            {
                int fileVersion;

                // ExportManager supplies the version through dependencies for version 1 files;
                // otherwise the version is the next line of the stream.
                if (dependencies != null && dependencies.ContainsKey("fileVersion"))
                {
                    fileVersion = (int)dependencies["fileVersion"];
                }
                else
                {
                    fileVersion = reader.ReadLineInt32();
                }

                if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
                    throw new ProjectConversionCanceledException();

                switch (fileVersion)
                {
                    // Versions 3 and 2 share one layout: two booleans, a count followed by that
                    // many lines, two integers, a line, then a boolean, an integer, a boolean and
                    // an integer.
                    case 3:
                        {
                            int count;
                            reader.ReadLineBoolean();
                            reader.ReadLineBoolean();
                            count = reader.ReadLineInt32();

                            for (int index = 0; index < count; ++index)
                            {
                                reader.ReadLine();
                            }

                            reader.ReadLineInt32();
                            reader.ReadLineInt32();
                            reader.ReadLine();
                            reader.ReadLineBoolean();
                            reader.ReadLineInt32();
                            reader.ReadLineBoolean();
                            reader.ReadLineInt32();
                        }
                        break;

                    case 2:
                        {
                            int count;
                            reader.ReadLineBoolean();
                            reader.ReadLineBoolean();
                            count = reader.ReadLineInt32();

                            for (int index = 0; index < count; ++index)
                            {
                                reader.ReadLine();
                            }

                            reader.ReadLineInt32();
                            reader.ReadLineInt32();
                            reader.ReadLine();
                            reader.ReadLineBoolean();
                            reader.ReadLineInt32();
                            reader.ReadLineBoolean();
                            reader.ReadLineInt32();
                        }
                        break;

                    // Version 1 layout: a count followed by that many lines, then two integers and
                    // one more line.
                    case 1:
                        {
                            int count = reader.ReadLineInt32();

                            for (int index = 0; index < count; ++index)
                            {
                                reader.ReadLine();
                            }

                            reader.ReadLineInt32();
                            reader.ReadLineInt32();
                            reader.ReadLine();
                        }
                        break;

                    default:
                        throw new InvalidFileVersionException(reader.Line);
                }
            }

            public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies = null)
            {
                throw new NotSupportedException();
            }

            #endregion IPersistProjectData members
        }
    }
}
