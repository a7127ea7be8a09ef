/*
 * Backs the Publishing Manager dialog. It holds five section view models supplied by the caller
 * and exposes OK, Cancel and order-sample commands. OK runs the admin-user check and then the
 * legacy-hosting check, and stops without closing on the first failure. It then saves the legacy
 * credentials, warns when admin users changed, and closes the window with a true dialog result.
 * Cancel closes it with false.
 */
using System.Windows;

using Prism.Commands;
using Prism.Mvvm;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.ViewModels
{
    public class PublishingManagerViewModel : BindableBase
    {
        #region Constructors ----------------------------------

        /// <summary>
        /// Creates the commands. The public constructor chains here through this(), so every
        /// instance has its commands before the sections are assigned.
        /// </summary>
        private PublishingManagerViewModel()
        {
            OkCommand = new DelegateCommand<Window>(Ok);
            CancelCommand = new DelegateCommand<Window>(Cancel);
            OrderSampleCommand = new DelegateCommand(OrderSample);
        }

        public PublishingManagerViewModel(
            SawtoothHostingSectionViewModel sawtoothHosting,
            LegacyHostingSectionViewModel legacyHosting,
            SelfHostingSectionViewModel selfHosting,
            AdminModuleUsersSectionViewModel adminModuleUsers,
            PublishingOptionsSectionViewModel options)
            : this()
        {
            SawtoothHosting = sawtoothHosting;
            LegacyHosting = legacyHosting;
            SelfHosting = selfHosting;
            AdminModuleUsers = adminModuleUsers;
            Options = options;
        }

        #endregion

        public SawtoothHostingSectionViewModel SawtoothHosting { get; }
        public LegacyHostingSectionViewModel LegacyHosting { get; }
        public SelfHostingSectionViewModel SelfHosting { get; }
        public AdminModuleUsersSectionViewModel AdminModuleUsers { get; }
        public PublishingOptionsSectionViewModel Options { get; }

        #region Commands

        public DelegateCommand<Window> OkCommand { get; }
        private void Ok(Window window)
        {
            // A null section is skipped, so each check below runs only for a section that was
            // supplied. A failed check returns with the window left open.
            if (AdminModuleUsers != null && !AdminModuleUsers.Verify())
            {
                return;
            }

            if (LegacyHosting != null)
            {
                if (!LegacyHosting.VerifySettings())
                {
                    return;
                }

                // Reached only after both checks above have passed, so credentials are not saved
                // while either section is still invalid.
                LegacyHosting.SaveCredentials();
            }

            // The notice only informs the user. The dialog still closes with a true result
            // afterwards.
            if (AdminModuleUsers != null && AdminModuleUsers.HasChanges)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present(
                    "Admin Module User information has changed. The survey must be re-published for these changes to take effect.",
                    "Lighthouse Studio", UserInteractionOption.OK);
            }

            CloseWithResult(window, true);
        }

        public DelegateCommand OrderSampleCommand { get; }
        private void OrderSample()
        {
            new ExternalProcessService().OpenUrl(SurveySampleRequest.BuildUrl("lhs-publishing-manager"));
        }

        public DelegateCommand<Window> CancelCommand { get; }
        private void Cancel(Window window)
        {
            CloseWithResult(window, false);
        }

        /// <summary>
        /// Shared by OK and Cancel. A null window leaves nothing to close, so the call does
        /// nothing.
        /// </summary>
        private static void CloseWithResult(Window? window, bool result)
        {
            if (window != null)
            {
                window.DialogResult = result;
                window.Close();
            }
        }

        #endregion

    }
}
