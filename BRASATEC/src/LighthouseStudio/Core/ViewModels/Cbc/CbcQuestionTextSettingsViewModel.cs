/*
 * Builds three HTML editors over the exercise's task template, each writing its edited text
 * straight back to the template through a callback. The none-option payload and the shelf-facing
 * flag are held only from event aggregator subscriptions, and Verify reads them together with the
 * editors' current text. Verify throws CbcTabVerificationException for tab 0 when the none option
 * is present, shelf facing is on, the location is OutsideConcept and no text holds a cbcnone call.
 * Save puts the editors' formatted text objects back on the template.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Intellisense.Actipro;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
    /// <summary>
    /// Tab for Header 1, Header 2 and Footer of the task template, checking that a none-script call
    /// is present when it is required.
    /// </summary>
    public class CbcQuestionTextSettingsViewModel : BindableBase, ICbcAuthoringTabViewModel
    {
        public CbcQuestionTextSettingsViewModel(
        ILighthouseProject lighthouseProject,
        CbcExercise exercise,
        IPreviewableForm previewableForm,
        IEventAggregator eventAggregator,
        bool isAdm)
        {
            EventAggregator = eventAggregator;
            PreviewableForm = previewableForm;
            // Exercise must be set before the editors are built, because each editor reads its
            // starting text from Exercise.CBCTaskTemplate.
            Exercise = exercise;
            IsAdm = isAdm;
            // The none-option and shelf-facing state arrive only by events; until they are
            // published Verify sees default values and skips the check.
            EventAggregator.GetEvent<CbcNoneOptionAndLocationEvent>().Subscribe(newOptionLocation =>
            {
                // Each publication overwrites the stored payload and nothing else reacts to it, so
                // a change only takes effect at the next Verify.
                _noneOptionAndLocation = newOptionLocation;
            });
            EventAggregator.GetEvent<CbcShelfFacingChangedEvent>().Subscribe(useShelfFacing =>
            {
                _useShelfFacingDisplay = useShelfFacing;
            });

            // The editor starts from the template's current Header1 object, and the callback
            // copies every edit's text into that template at once.
            Header1 = new FormattedTextEditorViewModel(lighthouseProject, "Header 1", Exercise.CBCTaskTemplate.Header1, PreviewableForm,
                newValue => Exercise.CBCTaskTemplate.Header1.Text = newValue, LanguageSyntaxSingletons.HtmlLanguage, true);

            Header2 = new FormattedTextEditorViewModel(lighthouseProject, "Header 2", Exercise.CBCTaskTemplate.Header2, PreviewableForm,
                newValue => Exercise.CBCTaskTemplate.Header2.Text = newValue, LanguageSyntaxSingletons.HtmlLanguage, true);

            Footer = new FormattedTextEditorViewModel(lighthouseProject, "Footer", Exercise.CBCTaskTemplate.Footer, PreviewableForm,
                newValue => Exercise.CBCTaskTemplate.Footer.Text = newValue, LanguageSyntaxSingletons.HtmlLanguage, true);
        }

        /// <summary>
        /// Last published none option and location; only Verify reads it.
        /// </summary>
        private NoneOptionAndLocationPayload _noneOptionAndLocation;
        private bool _useShelfFacingDisplay;

        public FormattedTextEditorViewModel Header1
        {
            get => _header1;
            private set =>SetProperty(ref _header1, value);
        }

        public FormattedTextEditorViewModel Header2
        {
            get => _header2;
            private set => SetProperty(ref _header2 ,value);
        }
        
        public FormattedTextEditorViewModel Footer
        {
            get => _footer;
            private set => SetProperty(ref _footer ,value);
        }


        #region ICbcAuthoringTabViewModel

        public IEventAggregator EventAggregator { get; }

        public IPreviewableForm PreviewableForm { get; }

        public CbcExercise Exercise { get; }

        public int TabIndex => 0;

        public bool IsAdm { get; }

        public void Verify()
        {
            // All three conditions must hold; for example, a present none option with a location
            // other than OutsideConcept skips the check, and Verify passes.
            if (_noneOptionAndLocation.NoneOption ==  CbcChoiceTaskNoneOption.Present &&
                _useShelfFacingDisplay && 
                _noneOptionAndLocation.Location ==  CbcNoneOptionLocation.OutsideConcept
                )
            {
                // Matches a script tag holding cbcnone( ) with any spacing and case, across line
                // breaks, e.g. "[% CBCNone ( ) %]".
                Regex regex = new Regex(@"\[%.*?cbcnone\s*\(\s*\).*?%\]", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                // The texts come from the editors' FormattedText objects.
                string[] textsToCheck = { Header1.FormattedText.Text, Header2.FormattedText.Text, Footer.FormattedText.Text };

                // One of the three texts containing the call is enough.
                if (!textsToCheck.Any(regex.IsMatch))
                {
                    // The exception carries TabIndex 0 along with the message.
                    throw new CbcTabVerificationException(TabIndex,
                        "The CalvaVel function \"CBCNone( )\" is required in the question text when the None Option setting \"None Position\" is set to \"As Non-Concept in Header/Footer.\"");
                }

            }
        }

        /// <summary>
        /// Save does not run Verify, so it stores the texts even when the none-script check would
        /// fail.
        /// </summary>
        public void Save()
        {
            // The editors' formatted text objects replace the template's own, in addition to the
            // text written back by each editor's change callback.
            Exercise.CBCTaskTemplate.Header1 = Header1.FormattedText;
            Exercise.CBCTaskTemplate.Header2 = Header2.FormattedText;
            Exercise.CBCTaskTemplate.Footer = Footer.FormattedText;
        }

        /// <summary>
        /// Backing fields set once in the constructor through the private setters.
        /// </summary>
        private FormattedTextEditorViewModel _header1;
        private FormattedTextEditorViewModel _header2;
        private FormattedTextEditorViewModel _footer;
        #endregion ICbcAuthoringTabViewModel
    }
}
