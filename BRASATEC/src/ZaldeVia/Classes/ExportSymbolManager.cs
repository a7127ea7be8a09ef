/*
 * Builds the set of fields to export and fills them with each respondent's values.
 * LoadUploadSymbols gathers upload symbols from every project manager. LoadExportSymbols turns the
 * requested field names into export symbols and stores them in SymbolTable, which
 * GetRespondentData and CalculateSymbolWidths then read and update. SymbolTable is null until
 * LoadExportSymbols has run, so those two calls depend on it coming first.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Classes;

public class ExportSymbolManager {
  private readonly ILighthouseProject _lighthouseProject;

  /// <summary>
  /// Managers are queried in array order. The system manager must stay at index 0 because
  /// LoadUploadSymbols casts that element.
  /// </summary>
  private readonly IManageExportSymbols[] _exportManagers;

  public ExportSymbolManager(ILighthouseProject lighthouseProject) {
    _lighthouseProject = lighthouseProject;
    _exportManagers = new IManageExportSymbols[] {
        new SystemExportSymbolManager(_lighthouseProject),
        _lighthouseProject.SurveyAccessManager.RespondentIdentifiers,
        _lighthouseProject.SurveyAccessManager.MergedFields,
        _lighthouseProject.SurveyAccessManager.LinkVariables,
        _lighthouseProject.QuestionManager,
        _lighthouseProject.ListManager,
        _lighthouseProject.AcaManager,
        _lighthouseProject.AcbcManager,
        _lighthouseProject.CbcManager,
        _lighthouseProject.CvaManager,
        _lighthouseProject.MaxDiffManager,
        _lighthouseProject.DataManager
    };
  }

  public List<ExportSymbol> SymbolTable { get; private set; }

  public List<UploadSymbol> LoadUploadSymbols(SymbolUsageContext symbolUse, IProgress<ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken) {
    var uploadSymbols = new List<UploadSymbol>();

    // Random sequences are ordered before any manager is asked, so symbols that depend on them see
    // the ordered state.
    _lighthouseProject.QuestionManager.OrderRandomSequences();

    foreach (var manager in _exportManagers) {
      cancellationToken.ThrowIfCancellationRequested();

      uploadSymbols.AddRange(manager?.LoadUploadSymbols(_lighthouseProject, symbolUse, progress, cancellationToken));
    }

    cancellationToken.ThrowIfCancellationRequested();

    // Randomization and page-time symbols are appended after every manager's symbols, so they come
    // last in the result.
    var systemExportSymbolManager = (SystemExportSymbolManager)_exportManagers[0];

    uploadSymbols.AddRange(systemExportSymbolManager.LoadRandomizationSymbols(symbolUse, progress, cancellationToken));
    uploadSymbols.AddRange(systemExportSymbolManager.LoadPageTimeSymbols(symbolUse, progress, cancellationToken));

    return uploadSymbols;
  }

  public void LoadExportSymbols(IProgress<ProgressUpdate> progress, ICreateExportSymbols exportSymbolCreator, RecodeMap recodeMap, bool loadValueLabels, List<string> exportFields, IList<UploadSymbol> uploadSymbols = null, Dictionary<string, DataInfo> dataInfos = null) {
    var questionManager = _lighthouseProject.QuestionManager;

    questionManager.OrderRandomSequences();

    // When the caller supplies no symbols or data info, they are loaded here for export, without
    // cancellation.
    if (uploadSymbols == null) {
      uploadSymbols = LoadUploadSymbols(SymbolUsageContext.Export, progress, System.Threading.CancellationToken.None);
    }

    if (dataInfos == null) {
      dataInfos = _lighthouseProject.DataManager.GetDataInfo(uploadSymbols);
    }

    // Looped symbols are added to the list before the dictionary is built, so the lookups below
    // can find them.
    _lighthouseProject.ListManager.LoadLoopedUploadSymbols(uploadSymbols, dataInfos, SymbolUsageContext.Export);

    // Lookup ignores case. Two names differing only by case make ToDictionary throw.
    var uploadSymbolsDictionary = uploadSymbols.ToDictionary(p => p.Name, System.StringComparer.OrdinalIgnoreCase);

    // HACK: Adjust data type of acbc screening questions (from string to int) when they are exported
    for (int i = 0; i < _lighthouseProject.AcbcManager.Count; i++) {
      var exercise = _lighthouseProject.AcbcManager[i];
      // For an ACBC exercise "X", only ACBC questions named "X_…" are affected. A screening
      // question "X_S" with 3 concepts per task adjusts "X_S_1" to "X_S_3". The other listed types
      // adjust the question name itself.
      for (int j = 0; j < questionManager.Count; j++) {
        if (questionManager[j].QuestionType.IsAcbc() && questionManager[j].Name.StartsWith(exercise.Name + "_")) {
          switch (questionManager[j].QuestionType) {
            case QuestionType.AcbcScreening:
              for (int k = 0; k < exercise.DesignParams.NumConceptsPerScreeningTask; k++) {
                AdjustAcbcQuestionDataType($"{questionManager[j].Name}_{k + 1}", exportSymbolCreator, uploadSymbolsDictionary, dataInfos);
              }
              break;
            case QuestionType.AcbcMustHave:
            case QuestionType.AcbcUnacceptable:
            case QuestionType.AcbcChoice:
            case QuestionType.AcbcCalibration: {
              AdjustAcbcQuestionDataType(questionManager[j].Name, exportSymbolCreator, uploadSymbolsDictionary, dataInfos);
              break;
            }
          }
        }
      }
    }

    // Get export symbols for each field name in the same order
    int completed = 0;
    var symbols = new System.Collections.Concurrent.ConcurrentDictionary<int, IList<ExportSymbol>>();
    // Fields run in parallel, but each result is stored under its field's index, which keeps the
    // original order. Interlocked.Increment keeps the progress count correct across threads.
    System.Threading.Tasks.Parallel.For(0, exportFields.Count, i => {
      progress?.Report(new ProgressUpdate(ZaldeVia.Modules.NumericHelpers.ToPercentage(System.Threading.Interlocked.Increment(ref completed), exportFields.Count), "Calculating export symbols"));
      symbols[i] = GetExportSymbolsFromFieldName(exportFields[i], exportSymbolCreator, recodeMap, uploadSymbolsDictionary, dataInfos, loadValueLabels);
    });

    // Build export symbol table from symbols dictionary
    SymbolTable = new List<ExportSymbol>();
    var set = new HashSet<string>();
    // Every index was filled above, so positional access is valid. A field is skipped when it
    // yields nothing, or when its first symbol shares a data tag with an earlier kept field's
    // first symbol, so the earliest field wins.
    for (var i = 0; i < symbols.Count; i++) {
      progress?.Report(new ProgressUpdate(ZaldeVia.Modules.NumericHelpers.ToPercentage(i + 1, symbols.Count), "Loading export symbols"));

      var symbol = symbols[i];
      if (symbol == null || symbol.Count <= 0 || symbol[0].DataTags.Any(set.Contains)) {
        continue;
      }

      SymbolTable.AddRange(symbol);
      set.UnionWith(symbol[0].DataTags);
    }
  }

  /// <summary>
  /// Widths only grow. Each respondent's values are loaded, and every width rises to the largest
  /// UTF-16 byte count seen; for example, "abc" needs 6.
  /// </summary>
  public void CalculateSymbolWidths(IEnumerable<RespondentRecord> exportData) {
    foreach (var embeddedData in exportData) {
      GetRespondentData(embeddedData);

      Parallel.For(0, SymbolTable.Count, i => {
        var symbol = SymbolTable[i];
        symbol.Width = System.Math.Max(symbol.Width, System.Text.Encoding.Unicode.GetByteCount(symbol.Data));
      });
    }
  }

  public List<ExportSymbol> GetRespondentData(RespondentRecord respondentRecord) {
    // Data and MissingData are reset, then filled from the first source that applies: the
    // callback, the sequential respondent number, or the schema column named by the first tag if
    // the record has a value. Otherwise the symbol is marked missing. The return value is
    // SymbolTable itself, overwritten on the next call.
    Parallel.For(0, SymbolTable.Count, i => {
      var symbol = SymbolTable[i];

      symbol.MissingData = false;
      symbol.Data = "";

      if (symbol.DataCallback != null) {
        var callbackResult = symbol.DataCallback(respondentRecord);
        symbol.Data = callbackResult.Item1;
        symbol.MissingData = callbackResult.Item2;
      } else if (symbol.DataTags[0] == "sys_SequentialRespNum") {
        symbol.Data = respondentRecord.SequentialRespondentNumber.ToString();
      } else if (_lighthouseProject.DataManager.Schema.Columns.Contains(symbol.DataTags[0]) && respondentRecord.NotEmpty(symbol.DataTags[0])) {
        symbol.Data = respondentRecord.GetExportValue(symbol.DataTags[0]);
      } else {
        symbol.MissingData = true;
      }

      SymbolTable[i] = symbol;
    });

    return SymbolTable;
  }

  private static void AdjustAcbcQuestionDataType(string questionName, ICreateExportSymbols exportSymbolCreator, IDictionary<string, UploadSymbol> uploadSymbolsDictionary, Dictionary<string, DataInfo> dataInfos) {
    // Only text-typed questions are replaced. The new symbol keeps name, accumulate type and
    // symbol use, but it produces one string export symbol, 999 wide when widths are fixed.
    if (dataInfos.TryGetValue(questionName, out var info) && info.DataType == LegacyDataType.Text) {
      var uploadSymbol = uploadSymbolsDictionary[questionName];

      UploadSymbol stringUploadSymbol = null;
      // Declared before assignment so the lambda can read its Name when export symbols are created
      // later.
      stringUploadSymbol = new UploadSymbol {
        Owner = null,
        UploadType = "text",
        ToExportSymbols = (symbolCreator, map, args) => {
          var exportSymbol = new ExportSymbol {
            Name = stringUploadSymbol.Name,
            ExportType = ExportFieldType.String
          };

          if (exportSymbolCreator.FixedWidths) {
            exportSymbol.Width = 999;
          }

          exportSymbol.DataTags.Add(stringUploadSymbol.Name);
          return new List<ExportSymbol> { exportSymbol };
        },
        ToExportSymbolArgs = null,
        IsGeneratable = false,
        ToValueLabels = null,
        Verifier = null,
        Name = uploadSymbol.Name,
        AccumulateType = uploadSymbol.AccumulateType,
        SymbolUse = uploadSymbol.SymbolUse
      };

      uploadSymbolsDictionary[stringUploadSymbol.Name] = stringUploadSymbol;
    }
  }

  private IList<ExportSymbol> GetExportSymbolsFromFieldName(string exportSymbolName, ICreateExportSymbols exportSymbolCreator, RecodeMap recodeMap, IDictionary<string, UploadSymbol> uploadSymbolsDictionary, Dictionary<string, DataInfo> dataInfos, bool loadValueLabels) {
    // A field is resolved from upload symbols first, then from data info, and yields null if
    // neither has it.
    if (uploadSymbolsDictionary.TryGetValue(exportSymbolName, out var uploadSymbol)) {
      var symbols = uploadSymbol.ToExportSymbols(exportSymbolCreator, recodeMap, uploadSymbol.ToExportSymbolArgs);

      // Value labels are computed once, and the same instance is shared by every produced symbol.
      if (loadValueLabels && uploadSymbol.ToValueLabels != null) {
        var valueLabels = uploadSymbol.ToValueLabels(exportSymbolCreator, recodeMap, uploadSymbol.ToExportSymbolArgs);

        Parallel.ForEach(symbols, x => {
          x.ValueLabels = valueLabels;
        });
      }

      return symbols;
    }

    if (dataInfos.TryGetValue(exportSymbolName, out var info)) {
      // An owner builds the symbol and its value labels. Without one, a plain symbol is built from
      // the info.
      if (info.Owner != null) {
        var symbol = info.Owner.GetExportSymbol(_lighthouseProject, info.Name, exportSymbolCreator, recodeMap);

        if (loadValueLabels) {
          var valueLabels = info.Owner.GetValueLabels(_lighthouseProject, symbol.Name);
          if (valueLabels != null) {
            symbol.ValueLabels = valueLabels;
          }
        }

        return new List<ExportSymbol>() { symbol };
      }

      var infoSymbol = new ExportSymbol {
        Name = info.Name,
        ExportType = info.DataType == LegacyDataType.Text ? ExportFieldType.String : ExportFieldType.Numeric
      };

      if (info.DBInfo.DataType == typeof(double)) {
        infoSymbol.NumDecimalPlaces = 16;
      }

      // Fixed widths: text 999, numeric 25 with 15 decimals (replacing the 16 set for doubles),
      // integer 9.
      if (exportSymbolCreator.FixedWidths) {
        switch (info.DataType) {
          case LegacyDataType.Text:
            infoSymbol.Width = 999;
            break;
          case LegacyDataType.Numeric:
            infoSymbol.Width = 25;
            infoSymbol.NumDecimalPlaces = 15;
            break;
          case LegacyDataType.Integer:
            infoSymbol.Width = 9;
            break;
        }
      }

      infoSymbol.DataTags.Add(info.Name);

      return new List<ExportSymbol>() { infoSymbol };
    }

    return null;
  }
}
