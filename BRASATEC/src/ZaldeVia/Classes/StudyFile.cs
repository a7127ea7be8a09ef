/*
 * Reads and writes study project files. Each file starts with three header lines: an identifier, a
 * file-format number and the product version, followed by the project body. Load checks the
 * header, may ask to convert an older file, passes the reader to the project, and may then make a
 * backup folder and save the file again in the current format. Save first copies the existing file
 * to ".bak" and keeps the older ".bak" in a temp file, so both can be put back if writing fails.
 * The static helpers read the header versions without loading the project, compare versions and
 * add conversion notes, and choose a backup folder name that does not yet exist.
 */
using System;
using System.Collections.Generic;
using Alphaleonis.Win32.Filesystem;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using File = Alphaleonis.Win32.Filesystem.File;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Core.Backup;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using LighthouseStudio.Core.ViewModels;
using LighthouseStudio.Core.WPF.Windows;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds the product version it was created with and the filename and file version of the load
    /// or save in progress; those fields feed the ShouldConvert overloads and the backup folder
    /// name.
    /// </summary>
    public class StudyFile
    {
        /// <summary>
        /// The first line must equal one of these two identifiers; any other first line is rejected
        /// as a file too old to open.
        /// </summary>
        private const string StudyFileId_ZaldeVia = "__BRASATEC_Web_Study_File__";
        private const string StudyFileId = "__Lighthouse_Studio_Study_File__";
        private readonly Version _currentVersion;
        /// <summary>
        /// Written as the second line by Save. Load also accepts format 1, but only after the user
        /// agrees to convert it.
        /// </summary>
        internal const int CurrentFileVersion = 2;
        /// <summary>
        /// Set from the third header line during Load, then used by ShouldConvert and in the backup
        /// folder name.
        /// </summary>
        private string _fileVersionString = string.Empty;
        /// <summary>
        /// Non-empty only while a Load or Save is working on that file; every path through Load
        /// resets it to empty, and so does a successful Save.
        /// </summary>
        private string _filename = string.Empty;
        /// <summary>
        /// Kept from the last Load so the ShouldConvert overload without an argument can use it; it
        /// is null until Load runs.
        /// </summary>
        private IProjectConversion _projectConversion;

        /// <summary>
        /// The older text stream the ZaldeVia models read and write through; Load and Save set it
        /// over the same reader or writer they use, so both keep one position in the file.
        /// </summary>
        public TextStream Stream { get; private set; } = new TextStream();

        /// <summary>
        /// Both conversions reach into the current Stream, so a StudyFile can be passed wherever a
        /// reader or writer is expected; each gives null when the stream was built for the other
        /// direction.
        /// </summary>
        public static implicit operator TextStreamReader(StudyFile studyFile) => studyFile.Stream._reader;
        public static implicit operator TextStreamWriter(StudyFile studyFile) => studyFile.Stream._writer;

        public StudyFile(Version currentVersion)
        {
            _currentVersion = currentVersion;
        }
        /// <summary>
        /// The project receives the reader right after the three header lines, and the reader is
        /// closed before any backup or re-save starts.
        /// </summary>
        public void Load(string filename, ILighthouseProject lighthouseProject,
            IProjectConversion projectConversion)
        {
            // Passed to the reader as its conversion callback and also called for format 1, so
            // both places ask with the same filename and version.
            bool Convert()
            {
                return projectConversion.ShouldConvert(_filename, _fileVersionString);
            }

            TextStreamReader reader = null;
            _projectConversion = projectConversion;

            try
            {
                FileInfo fileInfo = new FileInfo(filename);
                // A read-only file is refused before it is opened, because a converted project is
                // saved back to the same file.
                if (fileInfo.IsReadOnly)
                    throw new Exception("The study file \n\n" + filename +
                                        "\n\ncannot be opened because it is read-only.\n\nPlease change this file so that it can be modified and try opening the study again.");
                else
                {
                    this._filename = filename;
                    reader = new TextStreamReader();
                    reader.OpenFile(filename, Convert);
                    // The stream is reader-only, so the writer conversion gives null while
                    // loading.
                    Stream = new TextStream(reader, null);

                    var fileId = reader.ReadLine();
                    if (fileId != StudyFileId && fileId != StudyFileId_ZaldeVia)
                    {
                        reader.CloseFile();
                        throw new Exception("The study file \n\n" + filename +
                                            "\n\nwas created with version 5 or previous and will need to be converted using an older version of Lighthouse Studio or BRASATEC Web.  The latest Lighthouse Studio version to support this conversion is ZaldeVia 8.4.8.  Contact Northwind Analytics if you have questions.");
                    } else
                    {
                        // The second header line is the file-format number. Format 1 needs the
                        // user to agree to conversion and then goes through the same steps as the
                        // current format; any other number throws.
                        switch (reader.ReadLineInt32())
                        {
                            case 1:
                                if (!Convert())
                                    throw new ProjectConversionCanceledException();
                                goto case CurrentFileVersion;
                            case CurrentFileVersion:
                                // Always read in the file version
                                _fileVersionString = reader.ReadLine();
                                // Version.Parse throws on text that is not a version, and the
                                // catch below passes that exception on.
                                var fileVersion = Version.Parse(_fileVersionString);

                                // This can show a dialog or ask to convert; either one can throw
                                // ProjectConversionCanceledException before the project body is
                                // read.
                                CheckFileVersion(projectConversion, _currentVersion, fileVersion, this._filename);

                                lighthouseProject.Load(reader, projectConversion, new Dictionary<string, object>());

                                // Closed here because the backup below copies the project folder
                                // and Save then rewrites the same file.
                                reader.CloseFile();

                                if (projectConversion.CreateBackup)
                                {
                                    // The backup folder is named after the old file version, so a
                                    // backup made before an upgrade keeps that version in its
                                    // name.
                                    string buFolder = GetBackupFolder(filename, _fileVersionString);

                                    // Called with the study's directory and the new folder; a
                                    // marker file is then written into that folder.
                                    ProjectBackup.Backup(Path.GetDirectoryName(filename), buFolder);
                                    DoNotCopyFileWriter.WriteFile(buFolder);

                                    // Set project and project conversion in conversion event
                                    foreach (IMessageEvent me in projectConversion.PostConversionEvents)
                                    {
                                        // Only events of this type get the project and the
                                        // conversion attached and are broadcast; any other
                                        // post-conversion event is skipped.
                                        MaxDiffNumberOfItemsConversionEvent mdc =
                                            me as MaxDiffNumberOfItemsConversionEvent;
                                        if (mdc != null)
                                        {
                                            mdc.Project = lighthouseProject;
                                            mdc.ProjectConversion = projectConversion;
                                            lighthouseProject.BroadcastMessage(me);
                                        }
                                    }

                                    // Re-saves the converted project under the loaded filename,
                                    // which writes the current header and leaves the old file as
                                    // ".bak".
                                    Save(_filename, lighthouseProject);
                                    // Show Conversion notes to the user
                                    projectConversion.DisplayNotes(filename, _fileVersionString);
                                }

                                // The filename is cleared, so the ShouldConvert overloads no
                                // longer refer to this file after the load ends.
                                _filename = string.Empty;
                                break;
                            default:
                                throw new Exception("Invalid study file version.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Closing here and disposing in finally both happen on failure, and the null check
                // covers a failure before the reader was created.
                reader?.CloseFile();
                _filename = string.Empty;
                // This one exact message text from the data store is replaced with a
                // plain-language error; every other exception is rethrown unchanged.
                if (ex.Message == "The database disk image is malformed\r\ndatabase disk image is malformed")
                {
                    throw new Exception(
                        "The respondent data file is corrupt.  Please email support@northwind-analytics.example for assistance.");
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                reader?.Dispose();
            }
        }

        /// <summary>
        /// Returns true only when the whole file was written. On any failure it shows an error
        /// dialog and returns false, restoring the earlier files when backups had been made.
        /// </summary>
        public bool Save(string strFilename, IPersistProjectData persistable)
        {
            // Saves studies into ZaldeVia's project files.

            bool NotSaved = false;
            bool bSaved = false;
            bool bMadeBackup = false;
            string strTempFileName = string.Empty;
            bool bMadeTemp = false;
            TextStreamWriter writer = null;


            // Undoes the backup step: the ".bak" copy goes back over the study file, and the older
            // ".bak" saved in the temp file goes back to ".bak". Errors here are only traced, so
            // the caller still returns false.
            void RestoreFilesErrorHandlerHelper(bool bMadeBackup, bool bMadeTemp, string strFilename, string strTempFileName)
            {
                try
                {
                    writer?.CloseFile();
                    _filename = string.Empty;
                    if (bMadeBackup)
                        File.Copy(strFilename + ".bak", strFilename, true);
                    if (bMadeTemp)
                        File.Copy(strTempFileName, strFilename + ".bak", true);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex.Message);
                    // If this code doesn't work - nothing we can do.
                }
                return;
            }

            try
            {
                // NotSaved stays true only while the backup copies are made, so the catch can tell
                // a backup failure from a write failure.
                NotSaved = true;

                bSaved = false;
                bMadeBackup = false;
                bMadeTemp = false;
                if (File.Exists(strFilename))
                {
                    // An older ".bak" is first copied to a temp file, because the next copy
                    // overwrites it and a failed save must be able to bring it back.
                    if (File.Exists(strFilename + ".bak"))
                    {
                        strTempFileName = Path.GetTempFileName();
                        File.Copy(strFilename + ".bak", strTempFileName, true);
                        bMadeTemp = true;
                    }
                    File.Copy(strFilename, strFilename + ".bak", true);
                    bMadeBackup = true;
                }

                // From here on a failure counts as a save failure, so the catch restores the
                // backup files.
                bSaved = true;
                NotSaved = false;
                _filename = strFilename;

                // Save project state
                writer = new TextStreamWriter();
                writer.CreateFile(strFilename);
                // Models that write through Stream use this same writer, so their output goes
                // after the header lines.
                Stream = new TextStream(null, writer);

                writer.WriteLine(StudyFileId);
                writer.WriteLine(CurrentFileVersion.ToString());
                // Only major.minor.build is written; Load and ReadVersions read this line back
                // with Version.Parse.
                writer.WriteLine(_currentVersion.FormatAsString('.', true, false, false)); // Ensure that we write out major.minor.build within the project file

                persistable.Save(writer, new Dictionary<string, object>());

                writer.CloseFile();
                _filename = string.Empty;
                // The temp copy of the older ".bak" is only needed for restoring, so it is deleted
                // once the save has succeeded.
                if (bMadeTemp)
                    File.Delete(strTempFileName);

                return true;
            }
            catch (Exception ex)
            {
                if (!bSaved && !NotSaved)
                    throw;

                // A failure while making backups leaves the study file untouched, so nothing is
                // restored.
                if (NotSaved)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "The following error occurred while creating a backup of the study file: \n\n" + ex.Message +
                        "\n\nThe study has NOT been saved!", "Lighthouse Studio", UserInteractionOption.OK,
                        UserInteractionIcon.Error);
                    return false;
                }

                // Once writing has started, the original file may already be truncated, so the
                // helper puts back the ".bak" and the older ".bak".
                if (bSaved || NotSaved)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        "The following error occurred while saving the study file: \n\n" + ex.Message +
                        "\n\nThe study has NOT been saved!", "Lighthouse Studio", UserInteractionOption.OK,
                        UserInteractionIcon.Error);
                    // Since this was a bad save, restore the .bak file back if we overwrote it...
                    RestoreFilesErrorHandlerHelper(bMadeBackup, bMadeTemp, strFilename, strTempFileName);
                    return false;
                }
            }
            finally
            {
                writer?.Dispose();
            }
            return false;
        }

        /// <summary>
        /// Asks whether to convert the file being loaded; the form without an argument uses the
        /// conversion Load was given.
        /// </summary>
        public bool ShouldConvert() => ShouldConvert(_projectConversion);

        /// <summary>
        /// Asks the given conversion object, using the filename and file version of the load in
        /// progress; both are empty once Load has finished.
        /// </summary>
        public bool ShouldConvert(IProjectConversion projectConversion)
        {
            return projectConversion.ShouldConvert(_filename, _fileVersionString);
        }

        /// <summary>
        /// Reads only the three header lines and returns the file-format number and the product
        /// version, without loading the project body.
        /// </summary>
        internal static (int fileVersion, Version productVersion) ReadVersions(string fileName)
        {
            using (var reader = new TextStreamReader())
            {
                // Never prompt to convert when getting version numbers
                reader.OpenFile(fileName, () => false);

                string fileId = reader.ReadLine();
                // Uses the same identifier check as Load, so a file that Load rejects is rejected
                // here too.
                if (fileId != StudyFileId && fileId != StudyFileId_ZaldeVia)
                {
                    throw new Exception("The study file \n\n" + fileName +
                                        "\n\nwas created with version 5 or previous and will need to be converted using an older version of Lighthouse Studio or BRASATEC Web.  The latest Lighthouse Studio version to support this conversion is ZaldeVia 8.4.8.  Contact Northwind Analytics if you have questions.");
                } else
                {
                    int iFileVersion = reader.ReadLineInt32();
                    string productVersion = reader.ReadLine();
                    return (iFileVersion, Version.Parse(productVersion));
                }
            }
        }

        /// <summary>
        /// Compares the running product version with the file's version. A newer file shows a
        /// dialog, and a false result cancels the load. An older file is refused below 7.0.0, gets
        /// conversion notes, and needs the user to agree to conversion. Equal versions pass with no
        /// action.
        /// </summary>
        internal static void CheckFileVersion(IProjectConversion projectConversion, Version productVersion,
            Version fileVersion, string fileName)
        {
            if (productVersion < fileVersion)
            {
                var vm = new NewerProjectVersionViewModel(fileName,
                    fileVersion.ToString(), productVersion.ToString());
                var dialog = new NewerProjectVersionWindow { DataContext = vm };
                bool? canceled = LighthouseApplicationSingleton.Instance.DialogService.Show(dialog);
                if (canceled == false)
                    throw new ProjectConversionCanceledException();
            }
            else if (productVersion > fileVersion)
            {
                // The notes add up: a 9.8.0 file passes this check and gets the three notes for
                // versions below 9.9.0, 9.10.0 and 9.13.0.
                if (fileVersion < new Version(7, 0, 0))
                    throw new Exception("This version of Lighthouse Studio cannot open projects from BRASATEC Web v6 (or earlier). Please update the project to BRASATEC Web version 7 or 8 before opening in Lighthouse Studio.");

                if (fileVersion < new Version(9, 7, 1))
                    projectConversion.AddConversionNote("Due to a bug in previous versions, additional conditional pricing tables, design prohibitions, and alternative-specific rules you have added to the simulator beyond those contained in the exercise may need to be re-added.  Make sure to check all of your conditional price tables and design constraints in the simulator area.");
                if (fileVersion < new Version(9, 9, 0))
                    projectConversion.AddConversionNote("Due to an incompatibility during conversion, Advanced Output Options for analysis runs have been reset to default values.");
                if (fileVersion < new Version(9, 10, 0))
                    projectConversion.AddConversionNote("Lighthouse Studio v9.10 and later versions require the Perl module JSON::PP to be installed for use within the Admin Module. If you are self-hosting surveys, this module needs to be installed on the web server before the Admin Module will function correctly.");
                if (fileVersion < new Version(9, 13, 0))
                    projectConversion.AddConversionNote("Lighthouse Studio v9.13 and later versions have changed requirements on Admin Module user passwords. The password in the project may not comply with the new requirements.");

                // Even when no note was added, an older file loads only if the conversion object
                // agrees, and otherwise the load is canceled.
                if (!projectConversion.ShouldConvert(fileName, fileVersion.ToString()))
                    throw new ProjectConversionCanceledException();
            }
        }

        /// <summary>
        /// Builds "&lt;folder&gt;\\&lt;name&gt; &lt;version&gt; Backup" next to the study file and
        /// renames it until no directory with that path exists.
        /// </summary>
        internal static string GetBackupFolder(string fileName, string fileVersionString)
        {
            DirectoryInfo parentDirectory = new DirectoryInfo(Path.GetDirectoryName(fileName));
            string backupFolderPath = $@"{parentDirectory.FullName}\{Path.GetFileNameWithoutExtension(fileName)} {fileVersionString} Backup";

            // It is possible that the backup folder already exists, so we need to make sure to
            // generate a unique backup folder name.
            UniqueLabelManager ulm = new UniqueLabelManager(null, false, false, null);
            // Each name that is taken is added to the manager before asking for a unique one, so
            // the next candidate differs from every name already tried.
            while (Directory.Exists(backupFolderPath))
            {
                ulm.Add(backupFolderPath, true);
                backupFolderPath = ulm.Uniqueify(backupFolderPath, false);
            }

            return backupFolderPath;
        }
    }
}
