/*
 * Base view model for the tabs of a CBC exercise authoring screen, plus the exception that reports
 * which tab failed verification. Each tab holds the exercise, previewable form, event aggregator,
 * admin flag and services passed to its constructor. VerifyMaster runs the derived Verify and
 * turns any failure into a CbcTabVerificationException tagged with the tab's own TabIndex. The
 * caller can therefore identify the failing tab from the exception alone.
 */
using System;
using System.Windows;
using Prism.Events;
using Prism.Regions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;

namespace BRASATEC.LighthouseStudio.Interfaces.CbcTabInterface
{
    /// <summary>
    /// Carries the tab index so the caller can switch to the tab that failed.
    /// </summary>
    public class CbcTabVerificationException : Exception
    {
        public CbcTabVerificationException(int tabIndex, string errorMessage)
            : base(errorMessage)
        {
            // Fixed at construction and exposed read-only, so the index travels with the message
            // unchanged.
            TabIndex = tabIndex;
        }
        public int TabIndex { get; }
    }

    public abstract class CbcAuthoringTabBase : ViewModelBase
    {
        public CbcAuthoringTabBase(CbcExercise exercise,
                                      IPreviewableForm previewableForm, 
                                      IEventAggregator ea, 
                                      bool isAdm,
                                      ILicenseManager licenseManager,
                                      IEventManager eventManager,
                                      IDialogService dialogService)
        {
            Exercise = exercise;
            PreviewableForm = previewableForm;
            EventAgg = ea;
            IsAdm = isAdm;
            LicenseManager = licenseManager;
            EventManager = eventManager;
            DialogService = dialogService;
        }

        /// <summary>
        /// Any exception from Verify is wrapped into CbcTabVerificationException with this tab's
        /// index and only the message is kept.
        /// </summary>
        public void VerifyMaster(Window w)
        {
            try
            {
                // If Verify itself calls ThrowVerificationException, that exception is caught here
                // and rethrown as a new one with the same index and message. The original stack
                // trace is lost.
                Verify(w);
            }
            catch (Exception exception)
            {
                ThrowVerificationException(exception.Message);
            }
        }

        public IPreviewableForm PreviewableForm { get; }

        private CbcExercise _exercise;
        public CbcExercise Exercise
        {
            get { return _exercise; }
            set
            {
                _exercise = value;
                // Raised on every assignment, even when the same exercise is set again.
                RaisePropertyChanged();
            }
        }

        public IEventAggregator EventAgg { get; }

        private bool _isAdm;
        public bool IsAdm { get { return _isAdm; } set { _isAdm = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Always throws. TabIndex is read from the derived class at the moment of the call, so
        /// each subclass reports its own position.
        /// </summary>
        public void ThrowVerificationException(string errorMessage)
        {
            throw new CbcTabVerificationException(TabIndex, errorMessage);
        }

        protected ILicenseManager LicenseManager { get; }
        public IEventManager EventManager { get; }
        public IDialogService DialogService { get; }

        public abstract void Verify(Window w);
        
        public abstract void Save();

        public abstract string HeaderLabel { get; }
        
        public abstract string HelpContextId { get; }

        /// <summary>
        /// Supplies the index reported by every verification failure from this tab.
        /// </summary>
        public abstract int TabIndex { get; }
    }
}
