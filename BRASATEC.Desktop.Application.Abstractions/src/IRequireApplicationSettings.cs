/*
 * Write-only setter for injecting an IApplicationSettings instance into implementers.
 */
namespace BRASATEC.Desktop.Application.Abstractions;
public interface IRequireApplicationSettings
{
    IApplicationSettings ApplicationSettings { set; }
}
