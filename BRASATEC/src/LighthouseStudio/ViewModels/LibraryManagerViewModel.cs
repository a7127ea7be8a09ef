/*
 * Drives a library browser: it tracks the folder being viewed, which nodes are selected and what
 * the preview pane shows. A selection change, from NodesChangedCommand or from SelectFirstChild
 * after navigation, goes through RefreshPreviewAsync. That method shows a node's preview image, or
 * calls GeneratePreview to build a page served under the local URL prefix. Setting SelectedLibrary
 * sets CurrentParentNode, whose setter reselects the first child. Navigation therefore ends with
 * that child previewed, or with a message when the folder is empty. Derived classes supply
 * LibraryPreviewManager, Libraries, AddCommand and the mode flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Wpf.Application;

namespace BRASATEC.LighthouseStudio.ViewModels
{
    public abstract partial class LibraryManagerViewModel : BindableBase
    {
        #region SUPPORTING METHODS
        
        private const string PreviewContainerFilename = "preview_container.html";

        /// <summary>
        /// Opening markup of the multi-node container page; the UTF-8 charset declared here matches
        /// the BOM-less UTF-8 used when the file is written.
        /// </summary>
        private const string HtmlDocumentStart = @"<!DOCTYPE html><html><head><meta http-equiv='X-UA-Compatible' content='IE=edge'><meta http-equiv='Content-Type' content='text/html; charset=UTF-8' /><style>iframe { border: 0 none; } </style></head><body style='width: 95%; height: 95%;'>";
		/// <summary>
		/// Wraps the height script in a script tag; it is appended after all iframes, so
		/// getElementsByTagName finds every frame when it runs.
		/// </summary>
		private static readonly string ResizeIframeScript = $@"<script>{ResizeIframeHeightScript}</script>";
		/// <summary>
		/// On each frame's load it sets the height to the framed body's scrollHeight, or to 22px
		/// for page-break separators (or when classList is unavailable), so each frame is as tall
		/// as its content.
		/// </summary>
		private const string ResizeIframeHeightScript = @"(function ()
                                                        {
                                                            var iframes = document.getElementsByTagName('iframe');

                                                            for (var i = 0; i < iframes.length; i++)
                                                            {
                                                                var currentFrame = iframes[i];
                                                                currentFrame.addEventListener('load', function()
                                                                    {
                                                                            this.style.height = (this.classList == undefined || this.classList.contains('separator_page_break') ? 22 : this.contentWindow.document.body.scrollHeight) + 'px';
                                                                            //this.style.width = this.contentWindow.document.body.clientWidth + 26 + 'px';
                                                                    });
                                                            }
                                                        })();";
        private const string HtmlDocumentEnd = @"</body></html>";
        private readonly string _uriPrefix;

        #endregion

        #region FIELDS

        protected readonly ICalvaVelManager CalvaVelManager;

        private string _noPreviewOrImageAvailableMessage;
        private bool _isCreatingPreview;

        private FolderNode _currentParentNode;
        private string _mask;
        private RootLibraryNode _selectedLibrary;
        /// <summary>
        /// Source for the newest GeneratePreview run; starting a new run cancels the previous one
        /// through it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        #endregion

        /// <summary>
        /// Supplies the preview files: existence checks, generation, the served folder name and the
        /// on-disk preview path.
        /// </summary>
        public virtual LibraryPreviewManager LibraryPreviewManager { get; protected set; }

        // DERIVED PROPERTIES
        #region DERIVED PROPERTIES

        private string _previewHtml;
        
        /// <summary>
        /// Despite its name it holds a URL (or null), set from previewUrl in GeneratePreview.
        /// </summary>
        public string PreviewHtml
        {
            get => _previewHtml;
            set
            {
                _previewHtml = value;
                RaisePropertyChanged(nameof(PreviewHtml));
            }
        }

        /// <summary>
        /// Refreshes the preview for the selected library nodes.
        /// </summary>
        public virtual async Task RefreshPreviewAsync(IEnumerable<LibraryNode> selectedNodes, bool regeneratePreview = false)
        {
            // Cleared first so a previous node's message or image does not linger; for an empty or
            // null selection they stay cleared.
            NoPreviewOrImageAvailableMessage = null;
            PreviewImage = null;

            if (selectedNodes != null && selectedNodes.Any())
            {
                // A multi-node selection yields null here, so it goes to the HTML preview even if
                // each node has an image.
                var selectedNode = selectedNodes.Count() == 1 ? selectedNodes.SingleOrDefault() : null;

                if (selectedNode?.HasPreviewImage == true)
                {
                    PreviewImage = selectedNode.PreviewImagePath;
                }
                else
                {
                    // Shows the creating message; the setter also schedules its own reset after 5
                    // seconds.
                    IsCreatingPreview = true;
                    await GeneratePreview(selectedNodes, regeneratePreview).ConfigureAwait(false);
                }

                var activeNode = ActiveNode;
                // Folders and blocks get no mask; any other single active node, or no active node
                // at all, gets the fixed pattern.
                Mask = activeNode?.NodeType == LibraryNodeType.Block || activeNode?.NodeType == LibraryNodeType.Folder ? null : "?{char:23:a-zA-Z0-9}";
            }

            // PreviewImage and SelectedName have plain auto-property setters, so their
            // notifications are raised here once the work is done, even for an empty selection.
            RaisePropertyChanged(nameof(PreviewImage));
            RaisePropertyChanged(nameof(HasPreviewImage));
            RaisePropertyChanged(nameof(IsPreviewOrImageAvailable));
            RaisePropertyChanged(nameof(ActiveNode));
            RaisePropertyChanged(nameof(SelectedName));
            return;
        }

        /// <summary>
        /// True whenever no message is set; the message setter raises both notifications so the
        /// view can switch between message and preview.
        /// </summary>
        public bool IsPreviewOrImageAvailable => NoPreviewOrImageAvailableMessage == null;

        public string NoPreviewOrImageAvailableMessage
        {
            get => _noPreviewOrImageAvailableMessage;

            set
            {
                _noPreviewOrImageAvailableMessage = value;
                RaisePropertyChanged(nameof(NoPreviewOrImageAvailableMessage));
                RaisePropertyChanged(nameof(IsPreviewOrImageAvailable));
            }
        }

        public bool IsCreatingPreview
        {
            get => _isCreatingPreview;
            set
            {
                _isCreatingPreview = value;
                RaisePropertyChanged(nameof(IsCreatingPreview));

#pragma warning disable CS4014
                // Every set starts a background task; the flag is read when the task starts, so a
                // set to true is undone about 5 seconds later however long generation takes, while
                // a set to false makes the task end at once.
                Task.Run(async () =>
                                {
                                    if (IsCreatingPreview)
                                    {
                                        // After waiting for a bit, remove the "Creating preview..." message
                                        await Task.Delay(5000).ConfigureAwait(false);
                                        IsCreatingPreview = false;
                                    }
                                });
#pragma warning restore CS4014
            }
        }

        public LibraryNode ActiveNode
        {
            get
            {
                // In standard-questions mode the candidates come from Map over the children, given
                // each folder's children or an empty list for other nodes; otherwise only direct
                // children count.
                var nodes = (StandardQuestionsMode
                    ? CurrentParentNode.Children.Map(v => true, v => (v as FolderNode)?.Children ?? new List<LibraryNode>())
                    : CurrentParentNode.Children).ToList();

                // Returns the single selected node; with none or several selected the result is
                // null.
                return nodes.Count(v => v.IsSelected) == 1
                    ? nodes.Single(v => v.IsSelected)
                    : null;
            }
        }

        #endregion

        private void DoubleClickNode(EventToCommandArgs obj)
        {
            // Keyboard events count only for Return, which is marked handled; other keys are
            // ignored, and any non-key event falls through.
            if (obj.Arguments is KeyEventArgs args)
            {
                if (args.Key == System.Windows.Input.Key.Return)
                {
                    args.Handled = true;
                }
                else
                {
                    return;
                }
            }

            // A folder is opened by making it the current parent, which selects its first child;
            // any other node, or none, runs AddCommand if it can execute.
            if (ActiveNode?.NodeType == LibraryNodeType.Folder)
            {
                CurrentParentNode = ActiveNode as FolderNode;
            }
            else if (AddCommand.CanExecute())
            {
                AddCommand.Execute();
            }
        }

        /// <summary>
        /// A change of the selected nodes previews the nodes now selected, searched the same way
        /// as for ActiveNode.
        /// </summary>
        private async void NodesChanged(EventToCommandArgs obj)
        {
            var nodes = StandardQuestionsMode
                ? CurrentParentNode.Children.Map(v => true, v => (v as FolderNode)?.Children ?? new List<LibraryNode>())
                : CurrentParentNode.Children;

            await RefreshPreviewAsync(nodes.Where(v => v.IsSelected).ToList()).ConfigureAwait(false);
        }

        // INPUT / OUTPUT PROPERTIES
        #region INPUT / OUTPUT PROPERTIES

        public FolderNode CurrentParentNode
        {
            get => _currentParentNode;
            set
            {
                // Each change refreshes the breadcrumbs and then reselects the first child, which
                // waits for the preview refresh before returning.
                _currentParentNode = value;
                RaisePropertyChanged(nameof(CurrentParentNode));
                RaisePropertyChanged(nameof(FolderBreadcrumbs));
                SelectFirstChild();
            }
        }

        public string Mask
        {
            get => _mask;
            set
            {
                _mask = value;
                RaisePropertyChanged(nameof(Mask));
            }
        }

        public virtual bool AllowModifyLibraryQuestions => false;

        public virtual bool StandardQuestionsMode => false;

        public virtual bool ShowLibraryPicker => false;

        public IEnumerable<RootLibraryNode> Libraries { get; protected set; }

        public RootLibraryNode SelectedLibrary
        {
            get => _selectedLibrary;
            set
            {
                _selectedLibrary = value;
                RaisePropertyChanged(nameof(SelectedLibrary));
                CurrentParentNode = SelectedLibrary;   // Other subscribers to SelectedLibrary must run before the CurrentParentNode override changes (hence the ordering).
                RaisePropertyChanged(nameof(AllowModifyLibraryQuestions));
            }
        }

        public List<FolderNode> FolderBreadcrumbs
        {
            get
            {
                // Walks Parent links to the top and reverses, so index 0 is the outermost ancestor
                // and the last item is CurrentParentNode; viewing B inside A inside Root gives
                // [Root, A, B].
                var result = new List<FolderNode>();

                var current = CurrentParentNode;
                result.Add(current);
                while (current.Parent != null)
                {
                    current = current.Parent;
                    result.Add(current);
                }

                result.Reverse();

                return result;
            }
        }


        public bool HasPreviewImage => PreviewImage != null;
        
        /// <summary>
        /// Assignment alone raises no notification; RefreshPreviewAsync raises it after setting the
        /// value.
        /// </summary>
        public virtual string PreviewImage { get; set; }

        public virtual string SelectedName { get; set; }

        #endregion

        #region ASYNC METHODS

        /// <summary>
        /// Generates the HTML preview for the given nodes.
        /// </summary>
        private async Task GeneratePreview(IEnumerable<LibraryNode> nodes, bool regeneratePreview)
        {
            try
            {
                // Cancels any run still in progress; that run stops at its next cancellation check
                // and its exception is swallowed by the catch below.
                _cancellationTokenSource?.Cancel();

                // A selected folder among the nodes replaces the whole preview with a hint on how
                // to open it.
                if (nodes.Any(v => v.IsSelected && v.NodeType == LibraryNodeType.Folder))
                {
                    // When modifying is allowed addText is null, which interpolates as empty,
                    // leaving only the open hint.
                    var addText = AllowModifyLibraryQuestions ? null : "Folders cannot be added to the questionnaire.\n\n";
                    NoPreviewOrImageAvailableMessage = $"{addText}Double-click or press Enter to open a folder.";
                    IsCreatingPreview = false;
                }
                else
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                    var cancellationToken = _cancellationTokenSource.Token;

                    cancellationToken.ThrowIfCancellationRequested();

                    var htmlContent = new StringBuilder();

                    htmlContent.Append(HtmlDocumentStart);

                    // Counts each node plus its children: a block of 3 questions plus one
                    // childless question gives (1+3)+(1+0)=5, and a single childless node gives 1.
                    var totalNodes = nodes.Aggregate(0, (i, node) => i + 1 + (node.Children?.Count() ?? 0));

                    foreach (var node in nodes)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        // A block is previewed as its children; any other node is previewed as
                        // itself.
                        var childNodes = (node as BlockNode)?.Children.ToList() ?? new List<LibraryNode> { node };

                        foreach (var childNode in childNodes)
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            // Generates only when forced or when the manager reports the file
                            // missing; with no manager the comparison is false and nothing is
                            // generated.
                            if (regeneratePreview || LibraryPreviewManager?.PreviewFileExists(childNode) == false)
                            {
                                await LibraryPreviewManager.GeneratePreview(childNode, false, cancellationToken).ConfigureAwait(false);
                            }

                            // Page-break nodes get the class that the resize script holds at 22px.
                            var separatorClass = childNode.Name.StartsWith("PageBreak") ? @" class='separator_page_break' " : "";
                            // Folder names are escaped so each forms a single URL path segment.
                            htmlContent.Append("<iframe sandbox='allow-pointer-lock allow-popups allow-scripts allow-top-navigation allow-same-origin' " + separatorClass + " style='width: 95%;' src=\"" + _uriPrefix + "/" + LibraryPreviewManager.PreviewLibraryFolderName + "/" + Uri.EscapeDataString(childNode.FolderName) + "/preview.html\"></iframe><br/>\n\n");
                        }
                    }

                    string previewUrl;

                    // Several frames need the container page written to disk; for a single node
                    // its own preview.html is used directly and the iframes built above are
                    // discarded.
                    if (totalNodes > 1)
                    {
                        htmlContent.Append(ResizeIframeScript);
                        htmlContent.Append(HtmlDocumentEnd);
                        var content = htmlContent.ToString();
                        
                        cancellationToken.ThrowIfCancellationRequested();
                        // Written without a BOM to match the declared charset; the same file name
                        // is overwritten on each run.
                        File.WriteAllText(Path.Combine(LibraryPreviewManager.AppDataLibraryPreviewPath, PreviewContainerFilename), content, new UTF8Encoding(false));

                        cancellationToken.ThrowIfCancellationRequested();
                        // A new GUID query makes each URL distinct, so the rewritten file is
                        // fetched again rather than reused.
                        previewUrl = $"{_uriPrefix}/{LibraryPreviewManager.PreviewLibraryFolderName}/{PreviewContainerFilename}?t={Guid.NewGuid()}";
                    }
                    else if (totalNodes == 1)
                    {
                        previewUrl = $"{_uriPrefix}/{LibraryPreviewManager.PreviewLibraryFolderName}/{Uri.EscapeDataString(nodes.ToList()[0].FolderName)}/preview.html";
                    }
                    else
                    {
                        // Reached only for an empty node sequence.
                        previewUrl = null;
                    }

                    PreviewHtml = previewUrl;

                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        #endregion

        #region INITIALIZATION METHODS

        /// <summary>
        /// Creates the three commands this class handles itself; the other commands are not
        /// assigned in this class.
        /// </summary>
        protected LibraryManagerViewModel(ICalvaVelManager calvaVelManager, int portNumber)
        {
            CalvaVelManager = calvaVelManager;
            _uriPrefix = $"http://localhost:{portNumber}";

            ChangeParentNodeFromBreadcrumbCommand = new DelegateCommand<int?>(ChangeParentNodeFromBreadcrumb);
            NodesChangedCommand = new EventCommand(NodesChanged);
            DoubleClickNodeCommand = new EventCommand(DoubleClickNode);
        }

        private void ChangeParentNodeFromBreadcrumb(int? indexOfNewActive)
        {
            // Does nothing unless the current node is a folder and an index was passed.
            if (CurrentParentNode.NodeType == LibraryNodeType.Folder && indexOfNewActive.HasValue)
            {
                var parent = CurrentParentNode;

                // Breadcrumbs run root-first, so the steps up are Count-1-index; [Root, A, B] with
                // index 0 gives 2 moves, B to A to Root.
                var moves = FolderBreadcrumbs.Count - 1 - indexOfNewActive.Value;

                for (int i = 0; i < moves; i++)
                {
                    parent = parent.Parent;
                }

                CurrentParentNode = parent;
            }
        }

        protected void SelectFirstChild(string name = null)
        {
            // Resets the message and image before the new selection is shown.
            NoPreviewOrImageAvailableMessage = null;
            PreviewImage = null;

            LibraryNode firstNode = null;

            var children = CurrentParentNode.Children;
            if (children != null && children.Any())
            {
                // Clears every existing selection so only the chosen child ends up selected.
                foreach (var node in CurrentParentNode.Children)
                {
                    node.IsSelected = false;
                }

                // With no name the first child is taken; a name that matches no child makes First
                // throw InvalidOperationException.
                firstNode = children.First(v => name == null || v.Name == name);

                if (StandardQuestionsMode)
                {
                    // In standard-questions mode top-level children are cast to folders and the
                    // selection moves to the first question inside.
                    firstNode = ((FolderNode)firstNode).Children.First();
                }

                firstNode.IsSelected = true;
            }
            else
            {
                // An empty folder shows guidance text and skips the preview refresh.
                NoPreviewOrImageAvailableMessage = $"To add a question to \"{CurrentParentNode.Name},\" go to the Write Questionnaire dialog, click the More button, and select \"Add to Library.\"";
                return;
            }

            // Runs the refresh on a pool thread and blocks until it finishes, so the preview is
            // settled when the caller's setter returns.
            Task.Run(async () =>
            {
                await RefreshPreviewAsync(new List<LibraryNode> { firstNode }).ConfigureAwait(false);
            }).GetAwaiter().GetResult();
        }

        #endregion


        #region COMMANDS

        public DelegateCommand CloseWindowCommand { get; set; }
        public DelegateCommand NewFolderCommand { get; set; }
        public DelegateCommand DeleteQuestionsCommand { get; set; }
        public DelegateCommand ImportCommand { get; set; }
        public DelegateCommand ExportCommand { get; set; }
        public DelegateCommand<int?> ChangeParentNodeFromBreadcrumbCommand { get; set; }

        public EventCommand NodesChangedCommand { get; set; }
        public EventCommand DoubleClickNodeCommand { get; set; }
        /// <summary>
        /// Get-only and virtual: derived classes override it to provide the add action that
        /// DoubleClickNode runs.
        /// </summary>
        public virtual DelegateCommand AddCommand { get; }

        #endregion
    }
}
