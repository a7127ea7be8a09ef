/*
 * Opens URLs, files and folders through the operating system shell, and turns a failed launch into
 * a warning dialog instead of an exception. Each method starts a process with a shell verb and
 * reports errors through LighthouseApplicationSingleton.Instance.DialogService, so that service
 * must be assigned before any failure can be shown.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using System;
using System.Diagnostics;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ExternalProcessService : IExternalProcessService
    {
        public void OpenUrl(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo()
                {
                    Verb = "open",
                    FileName = url
                });
            }
            catch
            {
                // The bare catch also swallows throws that are not Exception objects; the message
                // includes the URL so the user can open it by hand.
                LighthouseApplicationSingleton.Instance.DialogService.Present("The default browser could not be opened. Please open a browser and visit this address: " + url, LighthouseApplication.ApplicationName, UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }

        public void OpenFile(string fileName)
        {
            try
            {
                Process.Start(new ProcessStartInfo()
                {
                    Verb = "open",
                    FileName = fileName
                });
            }
            catch (Exception e)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Could not open the file '" + fileName + "': " + e.Message, LighthouseApplication.ApplicationName, UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }

        public void OpenFolder(string folder)
        {
            try
            {
                // The explore verb opens the folder in a file browser window rather than running
                // it.
                Process.Start(new ProcessStartInfo()
                {
                    Verb = "explore",
                    FileName = folder
                });
            }
            catch (Exception e)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Could not open the folder '" + folder + "': " + e.Message, LighthouseApplication.ApplicationName, UserInteractionOption.OK, UserInteractionIcon.Warning);
            }
        }
    }
}
