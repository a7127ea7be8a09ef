/*
 * Keeps the project's merged fields as an ordered list and exposes them for export and persistence
 * by delegating to each MergedField. Lookups by export name take the first field whose Name
 * matches exactly, and name listings return every field's Name in list order. Load replaces the
 * list with the fields read from the stream, each parsed by MergedField.Load from its own
 * versioned block. Save writes the count followed by those blocks, in the layout the version 2
 * branch reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Shared.Progress.Abstractions;
using ProgressUpdate = BRASATEC.Shared.Progress.Abstractions.ProgressUpdate;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes;

public class MergedFieldList : List<MergedField>, IDataOwner, IManageExportSymbols, IPersistProjectData
{
    #region File Persistence Data

    /// <summary>
    /// Version of the list header only; each nested field block carries its own version, written by
    /// MergedField.
    /// </summary>
    private const int CurrentFileVersion = 2;

    #endregion

    #region Constructors and destructors

    //Default Constructor
    public MergedFieldList() { }

    #endregion

    #region Public Methods

    /// <summary>
    /// Deep copy: each field is cloned, so changes to fields in the copy do not reach this list.
    /// </summary>
    public MergedFieldList Clone()
    {
        MergedFieldList outputList = new MergedFieldList();

        foreach (MergedField field in this)
            outputList.Add(field.Clone());

        return outputList;
    }

    #endregion

    public global::LighthouseStudio.Core.Abstractions.DataCategory Category => global::LighthouseStudio.Core.Abstractions.DataCategory.MergedVariable;

    /// <summary>
    /// Uses the first field with an exactly matching name. A miss and a hit both return null, since
    /// MergedField.GetValueLabels returns null.
    /// </summary>
    public IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName)
    {
        return this.Where(x => x.Name == exportName).Select(x => x.GetValueLabels(lighthouseProject, exportName)).FirstOrDefault();

    }

    /// <summary>
    /// A miss returns null, while a match reaches MergedField.GetExportSymbol, which throws
    /// NotSupportedException.
    /// </summary>
    public ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
    {
        return this.Where(x => x.Name == strExportName).Select(x => x.GetExportSymbol(lighthouseProject, strExportName, oProfile, oRecodeMap)).FirstOrDefault();
    }

    /// <summary>
    /// FriendlyItems and AllSymbolNames yield the same names in list order, keeping duplicates.
    /// </summary>
    public IEnumerable<string> FriendlyItems => this.Select(x => x.Name);

    public IEnumerable<string> AllSymbolNames => this.Select(x => x.Name);

    /// <summary>
    /// Builds one upload symbol per field in list order. Cancellation is checked before each field
    /// and throws OperationCanceledException, which drops the symbols built so far because the list
    /// is only returned at the end.
    /// </summary>
    public IEnumerable<UploadSymbol> LoadUploadSymbols(ILighthouseProject lighthouseProject, SymbolUsageContext enumType, IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
    {
        List<UploadSymbol> uploadSymbols = new List<UploadSymbol>();
        foreach (MergedField field in this)
        {
            cancellationToken.ThrowIfCancellationRequested();
            progress?.Report(new ProgressUpdate(0, $"Loading upload symbol {field.Name}", null));
            uploadSymbols.Add(field.LoadUploadSymbols(enumType));
        }
        return uploadSymbols;
    }

    #region Implementations

    #region IPersistProjectData

    #endregion

    /// <summary>
    /// Clear runs inside each branch after the version check. A rejected or unknown version
    /// therefore leaves the existing fields in place, while a failure part-way through keeps only
    /// the fields read before it.
    /// </summary>
    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        var fileVersion = reader.ReadLineInt32();
        if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
        {
            throw new ProjectConversionCanceledException();
        }
        switch (fileVersion)
        {
            case 2:
                {
                    Action action = delegate
                    {
                        Clear();
                        int fieldCount = reader.ReadLineInt32();
                        for (int i = 0; i < fieldCount; i++)
                        {
                            var vField = new MergedField();
                            vField.Load(reader, projectConversion, dependencies);
                            Add(vField);
                        }
                    };
                    action();
                    break;
                }
            case 1:
                {
                    Action action = delegate
                    {
                        Clear();
                        int fieldCount = reader.ReadLineInt32();
                        for (int i = 0; i < fieldCount; i++)
                        {
                            // Version 1 stores an extra integer line before each field block; it
                            // is read and discarded to reach the field data.
                            reader.ReadLineInt32();
                            var mergedField = new MergedField();
                            mergedField.Load(reader, projectConversion, dependencies);
                            Add(mergedField);
                        }
                    };
                    action();
                    break;
                }
            default:
                throw new InvalidFileVersionException(reader.Line);
        }
    }

    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        writer.WriteLine(CurrentFileVersion.ToString());
        // The count is written before the fields so Load knows how many blocks to read; an empty
        // list writes 0 and no blocks.
        writer.WriteLine(Count.ToString());
        foreach (MergedField field in this)
        {
            field.Save(writer, dependencies);
        }
    }

    #endregion
}
