/*
 * Presents the bundled standard question previews from the application folder as one library named
 * "Question Type", which cannot be modified. The constructor uses Map to walk the current parent's
 * nodes, including the children of folder nodes. It then selects the StandardQuestionNode whose
 * QuestionType matches the last one used. Preview refresh only shows an image already stored with
 * a node. The add command comes from the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Prism.Commands;
using BRASATEC.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.ViewModels.Question_Library
{
    public sealed class StandardLibraryManagerViewModel: LibraryManagerViewModel
    {
        
        #region Constants
        
        public const string StandardQuestionsFolderName = "Standard Question Previews";
        public const string QuestionsFolderName = "Question Type";

        #endregion

        
        #region Fields

        private string _previewImage;

        #endregion
        
        
        #region Constructors

        public StandardLibraryManagerViewModel(QuestionType lastSelectedQuestionType, DelegateCommand addCommand, ICalvaVelManager calvaVelManager, int portNumber): base(calvaVelManager, portNumber)
        {
            AddCommand = addCommand;

            Libraries = new List<RootLibraryNode>
            {
                new RootLibraryNode(Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(), StandardQuestionsFolderName), QuestionsFolderName)
            };

            SelectedLibrary = Libraries.FirstOrDefault();

            // Folder nodes supply their children to Map, and other nodes supply an empty list.
            // Only StandardQuestionNode entries are kept.
            var questions = CurrentParentNode.Children.Map(v => true, v => (v as FolderNode)?.Children ?? new List<LibraryNode>()).OfType<StandardQuestionNode>();
            var nodeToBeSelected = questions.SingleOrDefault(v => v.QuestionType == lastSelectedQuestionType);

            // When no node matches the last question type, the existing selection is left as it
            // is.
            if (nodeToBeSelected != null)
            {
                // Clears any earlier selection first, so only the matching node ends up selected.
                var selectedNode = questions.SingleOrDefault(v => v.IsSelected);

                if (selectedNode != null)
                    selectedNode.IsSelected = false;

                nodeToBeSelected.IsSelected = true;
            }
        }

        #endregion
        
        
        #region Methods

        /// <summary>
        /// Uses only the first selected node. If it has a stored image, its path becomes
        /// PreviewImage; otherwise a message is set instead. With no selection, the message is
        /// cleared and PreviewImage keeps its previous value. The method finishes synchronously.
        /// </summary>
        public override Task RefreshPreviewAsync(IEnumerable<LibraryNode> selectedNodes, bool regeneratePreview = false)
        {
            NoPreviewOrImageAvailableMessage = null;

            if (selectedNodes != null && selectedNodes.Any())
            {
                var selectedNode = selectedNodes.ToList()[0];

                if (selectedNode.HasPreviewImage)
                    PreviewImage = selectedNode.PreviewImagePath;
                else
                    NoPreviewOrImageAvailableMessage = "No preview available.";
            }

            // Notifies the views that depend on the selection, since this path changes state
            // without going through their setters.
            RaisePropertyChanged(nameof(SelectedName));
            RaisePropertyChanged(nameof(HasPreviewImage));

            return Task.CompletedTask;
        }

        #endregion


        #region Properties

        public override DelegateCommand AddCommand { get; }

        public override bool AllowModifyLibraryQuestions => false;

        public override bool StandardQuestionsMode => true;

        public override string PreviewImage
        {
            get => _previewImage;
            set
            {
                // Change notification is raised on every assignment, even when the value has not
                // changed.
                _previewImage = value;
                RaisePropertyChanged(nameof(PreviewImage));
            }
        }

        #endregion
    }
}
