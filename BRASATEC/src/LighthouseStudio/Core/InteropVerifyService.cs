/*
 * Tries to create each of five COM engine classes by CLSID, to confirm they are installed and
 * usable. It then shows a single error dialog that names every feature whose probe failed. Each
 * probe runs in its own try block, so one failure doesn't stop the rest, and each failure is also
 * written to Trace with its exception. An exception outside the per-probe handlers produces a
 * separate error dialog carrying the exception message.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using Interop.Analysis.Aca.Hb.Engine.CoAcaHbEngine;
using Interop.Analysis.Acbc.Hb.Engine.CoAcbcHbEngine;
using Interop.Analysis.Cbc.Hb.Engine.CoCbcHbEngine;
using Interop.Analysis.Cva.Hb.Engine.CoCvaHbEngine;
using Interop.Legacy.CoUtilGraph;

namespace LighthouseStudio.Core
{
    [ExcludeFromCodeCoverage]
    public static class InteropVerifyService
    {
        /// <summary>
        /// Pairs a feature name shown to the user with an action that throws when that feature's
        /// component can't be created.
        /// </summary>
        private struct ProbeCheck
        {
            public ProbeCheck(string name, Action check)
            {
                this.Name = name;
                this.Check = check;
            }

            public string Name { get; }

            public Action Check { get; }
        }

        public static void Verify()
        {
            // The header is built once. Each failed probe appends its name on its own line, and
            // the text is shown only if at least one probe failed.
            var errorMessage = new StringBuilder("Install Probe Check Error\n" +
                                                 "Please reinstall Lighthouse Studio and contact Contoso Research for further assistance.\n" +
                                                 "The following features will not function until the issue is resolved:\n\n");
            try
            {
                var probeChecks = new ProbeCheck[]
                {
                    new ProbeCheck(
                        "ACA HB",
                        () =>
                        {
                            // Activator.CreateInstance throws when the class can't be created, and
                            // the cast throws when the object doesn't support the interop type;
                            // either counts as a failure for this probe. The created object is
                            // discarded.
                            var _ = (ACAHBEngine) Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CBC01101-5205-11D1-A694-444553540000")));
                        }),
                    new ProbeCheck(
                        "ACBC HB",
                        () =>
                        {
                            var engine = (ACBCHBEngine) Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CBC01B01-5205-11D1-A694-444553540000")));
                        }),
                    new ProbeCheck(
                        "CBC HB",
                        () =>
                        {
                            var engine = (CBCHBEngine) Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CBC00801-5205-11D1-A694-444553540000")));
                        }),
                    new ProbeCheck(
                        "CVA HB",
                        () =>
                        {
                            var engine = (CVAHBEngine) Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CBC00531-5205-11D1-A694-444553540000")));
                        }),
                    new ProbeCheck("Analysis Reporting",
                        () =>
                        {
                            var _ = (UtilityGraph) Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CBC00C01-5205-11D1-A694-444553540000")));
                        }),
                };

                // Tracks whether any probe failed, so the dialog appears at most once, after all
                // probes have run.
                var allChecksPassed = true;
                foreach (var check in probeChecks)
                {
                    try
                    {
                        check.Check();
                    }
                    catch (Exception exception)
                    {
                        errorMessage.AppendLine(check.Name);
                        Trace.WriteLine($"Probe check error checking: {check.Name}, {exception}");
                        allChecksPassed = false;
                    }
                }

                if (!allChecksPassed)
                    LighthouseApplicationSingleton.Instance.DialogService.Present(errorMessage.ToString(), "Lighthouse Studio",
                        UserInteractionOption.OK, UserInteractionIcon.Error);
            }
            catch (Exception exception)
            {
                // Reached only by exceptions that escape the per-probe handlers, such as one
                // raised while the failure dialog itself is presented.
                LighthouseApplicationSingleton.Instance.DialogService.Present("An error occurred during install probe check: " + exception.Message, "Lighthouse Studio",
                    UserInteractionOption.OK, UserInteractionIcon.Error);
            }
        }
    }
}
