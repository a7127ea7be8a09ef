/*
 * Edits the header 1, header 2 and footer HTML of a choice-based exercise's task template and
 * checks them against the none-option layout. The constructor subscribes to none-option/location
 * and shelf-facing events, keeping the latest payload of each in fields that Verify reads later.
 * It also wraps each template text in an HTML syntax editor whose change callback writes the new
 * text straight back into the template. Save then replaces the template's three text objects with
 * the editors' formatted text objects.
 */
using Prism.Events;
using BRASATEC.LighthouseStudio.Core;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.Interfaces.CbcTabInterface;
using BRASATEC.LighthouseStudio.Models;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BRASATEC.Desktop.Licensing.Abstractions;

namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class QuestionTextViewModel : CbcAuthoringTabBase
    {
        #region Private Fields

        private LargeSyntaxEditorControlViewModel _header1;
        private LargeSyntaxEditorControlViewModel _header2;
        private LargeSyntaxEditorControlViewModel _footer;

        private NoneOptionAndLocationPayload _noneOptionAndLocation;
        private bool _useShelfFacingDisplay;

        #endregion

        #region Public Constructors

        public QuestionTextViewModel(CbcExercise exercise, IPreviewableForm previewableForm, IEventAggregator ea, 
            bool isAdm, ILicenseManager licenseManager, IEventManager eventManager, IDialogService dialogService)
            : base(exercise, previewableForm, ea, isAdm, licenseManager, eventManager, dialogService)
        {
            // Only the most recent payload is kept; Verify sees whatever arrived last before it
            // runs.
            EventAgg.GetEvent<CbcNoneOptionAndLocationEvent>().Subscribe(newOptionLocation =>
            {
                _noneOptionAndLocation = newOptionLocation;
            });

            EventAgg.GetEvent<CbcShelfFacingChangedEvent>().Subscribe(useShelfFacing =>
            {
                _useShelfFacingDisplay = useShelfFacing;
            });

            // Each editor starts from the template's current text object, and its callback updates
            // that object's Text on every change.
            Header1 = new LargeSyntaxEditorControlViewModel(DialogService, Exercise.CBCTaskTemplate.Header1, "Header 1", newValue =>
            {
                Exercise.CBCTaskTemplate.Header1.Text = newValue;
            }, LanguageSyntaxSingletons.HtmlLanguage);

            Header2 = new LargeSyntaxEditorControlViewModel(DialogService, Exercise.CBCTaskTemplate.Header2, "Header 2", newValue =>
            {
                Exercise.CBCTaskTemplate.Header2.Text = newValue;
            }, LanguageSyntaxSingletons.HtmlLanguage);

            Footer = new LargeSyntaxEditorControlViewModel(DialogService, Exercise.CBCTaskTemplate.Footer, "Footer", newValue =>
            {
                Exercise.CBCTaskTemplate.Footer.Text = newValue;
            }, LanguageSyntaxSingletons.HtmlLanguage);
        }

        #endregion

        #region Public Properties

        public override string HeaderLabel => "Question Text";

        public override string HelpContextId => "HID_WEB_CBC_LAYOUT";

        public override int TabIndex => 0;

        public LargeSyntaxEditorControlViewModel Header1
        {
            get => _header1;
            // Raises PropertyChanged on every assignment, even when the same editor is assigned
            // again; Header2 and Footer behave the same way.
            set
            {
                _header1 = value;
                RaisePropertyChanged(nameof(Header1));
            }
        }
        public LargeSyntaxEditorControlViewModel Header2
        {
            get => _header2;
            set
            {
                _header2 = value;
                RaisePropertyChanged(nameof(Header2));
            }
        }

        public LargeSyntaxEditorControlViewModel Footer
        {
            get => _footer;
            set
            {
                _footer = value;
                RaisePropertyChanged(nameof(Footer));
            }
        }

        #endregion

        #region Public Methods

        public override void Save()
        {
            // Assigns the editors' FormattedText objects themselves, not just their text, to the
            // template.
            Exercise.CBCTaskTemplate.Header1 = Header1.FormattedText;
            Exercise.CBCTaskTemplate.Header2 = Header2.FormattedText;
            Exercise.CBCTaskTemplate.Footer = Footer.FormattedText;
        }

        /// <summary>
        /// The check applies only when the none option is traditional, shelf-facing display is on
        /// and the none option sits outside the concepts. In that case at least one of the three
        /// texts must contain a CBCNone() call inside a [% ... %] tag.
        /// </summary>
        public override void Verify(System.Windows.Window w)
        {
            if (_noneOptionAndLocation.NoneOption == ENoneAlternative.Enum.TRADITIONAL && 
                _useShelfFacingDisplay && _noneOptionAndLocation.Location == CbcNoneOptionLocation.OutsideConcept)
            {
                // The match is case-insensitive and Singleline, so a tag may span line breaks.
                // Example: "[% CBCNone( ) %]" and "[%cbcnone()%]" both match, while a bare
                // "CBCNone()" with no [% %] around it does not.
                var regex = new Regex(@"\[%.*?cbcnone\s*\(\s*\).*?%\]", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);

                var textList = new[]
                {
                    Header1.FormattedText.Text,
                    Header2.FormattedText.Text,
                    Footer.FormattedText.Text,
                };

                // Any stops at the first text that matches; if no text matches, the verification
                // exception states the requirement.
                if (!textList.Any(regex.IsMatch))
                {
                    ThrowVerificationException("The CalvaVel function \"CBCNone( )\" is required in the question text when the None Option setting \"None Position\" is set to \"As Non-Concept in Header/Footer.\"");
                }
            }
        }

        #endregion
    }
}
