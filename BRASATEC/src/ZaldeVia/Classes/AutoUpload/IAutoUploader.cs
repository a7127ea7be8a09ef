/*
 * Contract for uploading a study and deleting it again; both operations are async and report
 * ProgressUpdate values, and two string properties expose the server addresses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using LighthouseStudio.Core.Interfaces;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload
{
    public interface IAutoUploader
    {
        string CgiBinUrl { get; }

        string StudyUrl { get; }

        Task UploadAsync(IProgress<ProgressUpdate> progress, WritePerlSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager);

        Task DeleteAsync(IProgress<ProgressUpdate> progress);
    }
}
