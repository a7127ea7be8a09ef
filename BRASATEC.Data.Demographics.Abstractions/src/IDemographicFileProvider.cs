/*
 * Declares contracts tied to a demographics file: a provider that exposes its file path and
 * respondent ID label, and a file-info view with a change event and availability flag.
 */
using System;

namespace BRASATEC.Data.Demographics.Abstractions
{
    public interface IDemographicFileProvider : IDemographicProvider, IDemographicVariableInfo
    {
        string DemographicsFile { get; }
        bool SupportsVariableInfo { get; }
        string RespondentIDLabel { get; set; }
    }

    public interface IDemographicFileInfo
    {
        event EventHandler DemographicSourceChanged;
        bool IsDemographicDataAvailable { get; }
        string DemographicsFile { get; set; }
    }
}
