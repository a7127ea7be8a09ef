/*
 * Startup choices, each carrying display text through its Description attribute.
 */
using System.ComponentModel;

namespace BRASATEC.Desktop.Application.Abstractions;
public enum StartupOption
{
    [Description("Show Project Wizard")]
    ProjectWizard,
    [Description("Load Last Project")]
    LastProject,
    [Description("Do nothing")]
    None
}
