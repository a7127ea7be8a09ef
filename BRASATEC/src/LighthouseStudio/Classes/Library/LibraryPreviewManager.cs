using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Extensions.File.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using ProjectMode = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.ProjectMode;
using PathHelpers = BRASATEC.Extensions.File.Core.PathHelpers;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public class LibraryPreviewManager
    {
        private const string PreviewFileName = "preview.html";
        private const string SystemFolderName = "system";
        private readonly ILighthouseProject _lighthouseProject;
        private readonly string _programFilesGraphicsFolder;
        public static string PreviewLibraryFolderName => "LibraryPreview";

        public static string AppDataLibraryPreviewPath =>
            Path.Combine(LighthouseApplicationSingleton.Instance.GetUserApplicationDataFolder(false), PreviewLibraryFolderName);

        public LibraryPreviewManager(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
            _programFilesGraphicsFolder = Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(),
                "Server", "graphics", SystemFolderName);
        }

        /// <summary>
        /// Generates, if not generated already, an html preview page for the passed in node. When the preview is generated it creates a preview.html page and
        /// hardlinks the program files html graphics folder.
        /// </summary>
        /// <param name="node">This is the library heirarchy node the preview is generated for.</param>
        /// <param name="recurse">True to generate all library members below node.</param>
        public async Task GeneratePreview(LibraryNode node, bool recurse, CancellationToken cancellationToken)
        {
            // If the preview file already exists it is never regenerated, but recursion into
            // children still takes place in the finally block.
            bool previewExists = PreviewFileExists(node);

            string nodeFolderPath = Path.Combine(AppDataLibraryPreviewPath, node.FolderName);
            string nodeGraphicsFolderPath = Path.Combine(nodeFolderPath, "graphics") + "\\";
            string systemGraphicsFolder = Path.Combine(nodeGraphicsFolderPath, SystemFolderName);
            QuestionType questionType = QuestionType.Undefined;

            string html = null;

            try
            {
                //Question doesn't have a preview generated yet.
                if (!previewExists)
                {
                    // Folders do not have standalone previews; instead they show a message saying no preview is available.
                    if (node.NodeType != LibraryNodeType.Question)
                    {
                        // Writing this message in the finally block creates preview.html, so later
                        // calls treat the node as already previewed.
                        html = "<p>No preview available.</p>";
                        return;
                    }

                    cancellationToken.ThrowIfCancellationRequested();

                    string tempStudyPath =
                        Path.Combine(Path.GetDirectoryName(_lighthouseProject.ProjectFilePath), "libraryPreview.brasatec");
                    Study study = new Study();
                    study.CreateNew(tempStudyPath, ProjectMode.Normal);
                    cancellationToken.ThrowIfCancellationRequested();

                    var listQuestions = await AddNodeToStudyAsync((QuestionNode)node, study, cancellationToken)
                        .ConfigureAwait(false);

                    // A null result is turned into an exception, which the general catch below
                    // writes out as a "No preview available" page.
                    if (listQuestions == null)
                        throw new Exception(
                            "This should never be displayed because preview should always work no matter the licensing.");

                    cancellationToken.ThrowIfCancellationRequested();

                    // Only the first pasted question is previewed.
                    var question = listQuestions[0];
                    questionType = question.QuestionType;

                    if (question.QuestionType == QuestionType.PageBreak)
                    {
                        html = "<!DOCTYPE html><html><body style=\"margin: 0px; width: 100%;\"><div style=\"display: flex; align-items: center; margin: 2px 0;\">\n" +
                               "\t\t\t\t\t\t\t<div style=\"flex: 1 0 auto;\">\n" +
                               "\t\t\t\t\t\t\t\t<hr/>\n" +
                               "\t\t\t\t\t\t\t</div>\n" +
                               "\t\t\t\t\t\t\t<div style=\"flex: 0 1 auto; margin: 0 10px;\">\n" +
                               "\t\t\t\t\t\t\t\tPage Break\n" +
                               "\t\t\t\t\t\t\t</div>\n" +
                               "\t\t\t\t\t\t\t<div style=\"flex: 1 0 auto;\">\n" +
                               "\t\t\t\t\t\t\t\t<hr/>\n" +
                               "\t\t\t\t\t\t\t</div>\n" +
                               "\t\t\t\t\t\t</div></body></html>";
                        return;
                    }

                    // Write qst to temp location
                    var tempPathQst = Path.GetTempFileName();
                    try
                    {
                        using (var qstWriter = new QstWriter(true))
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            qstWriter.WriteQst(study, tempPathQst, string.Empty, string.Empty, true);
                        }

                        cancellationToken.ThrowIfCancellationRequested();

                        html = await new PerlToolsApiProvider(new Desktop.LocalServer.LighthouseStudio.RestHandler())
                            .QuestionPreview(LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber,
                                study.GetProjectLabel(), $"./graphics/",
                                tempPathQst).ConfigureAwait(false);
                    }
                    finally
                    {
                        if (File.Exists(tempPathQst))
                        {
                            File.Delete(tempPathQst);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                //cancelled while generating preview, delete and mark as available so it is loaded properly in the library text editor
                var path = GetPreviewFileLocation(node);
                if (File.Exists(path))
                    File.Delete(path);
                // Setting previewExists to true stops the finally block from writing a partial
                // preview, and any existing file is deleted so a later run regenerates it.
                previewExists = true;
            }
            catch (Exception ex)
            {
                html = "<p>No preview available:</p><br /><p>Reason: " + ex.Message + "</p>";
            }
            finally
            {
                if (!previewExists)
                {
                    Directory.CreateDirectory(nodeFolderPath);
                    // The graphics junction and copy are set up only for questions that were
                    // actually loaded and are not page breaks. Error pages from a failed load get
                    // no graphics.
                    if (questionType != QuestionType.Undefined && questionType != QuestionType.PageBreak)
                    {
                        Directory.CreateDirectory(nodeGraphicsFolderPath);
                        // A junction to the program's system graphics avoids copying that folder
                        // for each preview. Deletion has to remove the junction first, as
                        // DeleteFoldersRecursivelyIncludingJunctionPoints does.
                        JunctionPoint.Create(systemGraphicsFolder, _programFilesGraphicsFolder, true);
                        string customQuestionGraphicsFolder = Path.Combine(node.FolderPath, "graphics");
                        if (System.IO.Directory.Exists(customQuestionGraphicsFolder))
                        {
                            // Custom question graphics are copied next to the system junction so
                            // the "./graphics/" base used for the preview resolves both.
                            PathHelpers.CopyFolder(customQuestionGraphicsFolder, nodeGraphicsFolderPath, false);
                        }
                    }

                    File.WriteAllText(GetPreviewFileLocation(node), html);
                }
                // Block children are always generated because a block previews as its members.
                // Other container nodes recurse only when recurse is true. An exception thrown
                // here escapes from the finally block.
                if (node.NodeType == LibraryNodeType.Block || recurse && node.NodeType != LibraryNodeType.Question)
                {
                    foreach (LibraryNode child in node.Children)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        await GeneratePreview(child, recurse, cancellationToken).ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// A simple check to determine if a preview file for a node exists.
        /// </summary>
        /// <param name="node">This is the library heirarchy node to get the preview from.</param>
        /// <returns>True if the node's preview has been generated, else false.</returns>
        public bool PreviewFileExists(LibraryNode node)
        {
            return File.Exists(GetPreviewFileLocation(node));
        }

        /// <summary>
        /// This just get the position of the preview file for a library node
        /// </summary>
        /// <param name="node">This is the library heirarchy node to get the preview from.</param>
        /// <returns>The full path of the node's preview file.</returns>
        public string GetPreviewFileLocation(LibraryNode node)
        {
            string qstPath = Path.Combine(node.FolderName, PreviewFileName);
            return Path.Combine(AppDataLibraryPreviewPath, qstPath);
        }

        /// <summary>
        /// Adds a question node to the passed in study. These questions are temporary in that they don't ever get saved and just give
        /// RenleFen something to display for preview.
        /// </summary>
        /// <param name="node">Question to add</param>
        /// <param name="lighthouseProject">Study</param>
        private Task<List<IQuestion>> AddNodeToStudyAsync(QuestionNode node, ILighthouseProject lighthouseProject,
            CancellationToken cancellationToken)
        {
            SawtoothXmlClipboardData data = new SawtoothXmlClipboardData();
            ((ISawtoothClipboardData)data).SetClipboardData(node.XmlData);

            cancellationToken.ThrowIfCancellationRequested();

            // The paste runs synchronously, and the Task only wraps its result.
            return Task.FromResult(data.PasteIntoSurveyFromClipboard(lighthouseProject, "questions",
                0, node.Name));
        }

        //We need an unmanaged way to delete extended attributes, so we are handling this ourselves.
        public static void DeleteFoldersRecursivelyIncludingJunctionPoints(string path)
        {
            // The junction is removed first so the recursive delete does not follow it into the
            // program's graphics folder.
            string backgroundPath = Path.Combine(path, "graphics", SystemFolderName);
            if (JunctionPoint.Exists(backgroundPath))
            {
                JunctionPoint.Delete(backgroundPath);
            }

            if (System.IO.Directory.Exists(path))
            {
                foreach (string str in System.IO.Directory.EnumerateDirectories(path))
                {
                    DeleteFoldersRecursivelyIncludingJunctionPoints(str);
                }

                if (!PathHelpers.TryDeleteDirectory(path, true))
                {
                    throw new IOException("Directory '" + path + "' could not be deleted.");
                }
            }
        }
    }
}
