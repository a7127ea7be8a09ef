/*
 * Abstract base for one export format in an export job. Subclasses supply the job type, file
 * count, export routine, XML clipboard form and project-file persistence. The base holds the
 * chosen field names, the export name, and cached upload symbols and column info. Init gives a
 * blank name and an empty field list; ExportFields stays null until Init or the setter runs.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
  public abstract class ExportType : ICloneable<ExportType>, ICloneable, IClipboardXml, IPersistProjectData
  {
    public abstract ExportJobType Type { get; }

    public List<string> ExportFields { get; set; }

    public string ExportName { get; set; }

    public IList<UploadSymbol> UploadSymbols { get; set; }

    public Dictionary<string, DataInfo> DataColumnInfo { get; set; }

    public abstract int ExportFileCount { get; }

    /// <summary>
    /// Keeps only fields that exactly match a column name, preserving order; for example, fields
    /// [A, B, C] with columns {A, C} become [A, C].
    /// </summary>
    public void Clean(IEnumerable<DataColumn> columns) {
      var columnNames = new HashSet<string>(columns.Select(c => c.ColumnName));
      ExportFields = ExportFields.Where(s => columnNames.Contains(s)).ToList();
    }

    public abstract System.Threading.Tasks.Task<OperationResult> DoExportAsync(
      ILighthouseProject lighthouseProject,
      ExportJob exportJob,
      RespondentRecordList respondentRecordList,
      IDictionary<string, object> dependencies,
      IProgress<ProgressUpdate> progress);

    protected void Init() {
      ExportName = "";
      ExportFields = new List<string>();
    }

    /// <summary>
    /// The folder becomes folder/job/export name and is written back through the ref parameter even
    /// if creation fails. The method returns null on success or a message on failure.
    /// CreateDirectory also succeeds when the folder already exists.
    /// </summary>
    protected string CreateExportPathFolders(string strJobName, ref string strExportFolder) {
      strExportFolder = Path.Combine(strExportFolder, strJobName, ExportName);
      try {
        Directory.CreateDirectory(strExportFolder);
      }
      catch {
        return "Failed.  The folder (" +
               Path.GetDirectoryName(strExportFolder) +
               ") does not exist and could not be created.  Please email support@vendor.example for assistance.";
      }
      return null;
    }

    #region XML

    public abstract ExportType Clone();
    /// <summary>
    /// The explicit ICloneable implementation forwards to the typed Clone.
    /// </summary>
    object ICloneable.Clone() {
      return Clone();
    }

    public abstract string ElementName { get; }

    public abstract XElement GetElement();

    public abstract void SetElement(XElement xml);

    #endregion

    #region RDB

    public abstract void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies);

    public abstract void Save(TextStreamWriter writer, IDictionary<string, object> dependencies);

    #endregion
  }
}
