/*
 * Stores simulator projects and result files for two kinds, "Conjoint" and "MaxDiff", through the
 * repository connection, with all table access going through the version-300 helpers. Saving a
 * project turns it into a settings dictionary, deletes that kind's existing rows, then creates new
 * ones in the caller's transaction. Loading reads the rows into a dictionary and fills a new
 * project object from it. Result files are keyed by kind, scenario id and file name. Upgrade moves
 * a stored schema version forward one step at a time, and legacy binary project contents can be
 * converted into the settings form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static System.FormattableString;
using System.Runtime.Serialization.Formatters.Binary;
using BRASATEC.ZaldeVia;
using BRASATEC.ZaldeVia.ChoiceSimulator;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Simulation;
using BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions;

namespace BRASATEC.ZaldeVia.Data
{
  using System.IO;

  internal class SimulatorRepository : ISimulatorRepository, IConvertLegacySimulationDatabaseFields
  {
    private readonly IRepositoryConnection _connection;

    public SimulatorRepository(IRepositoryConnection connection)
    {
      _connection = connection;
    }

    #region ISimulatorRepository Members

    public string VersionKey
    {
      get
      {
        return "simulator_repository_version";
      }
    }

    /// <summary>
    /// Upgrade's chain of steps ends at this value, so raising it needs a matching new step in
    /// Upgrade.
    /// </summary>
    public long CurrentVersion
    {
      get
      {
        return 300L;
      }
    }

    /// <summary>
    /// For example, 100 returns true, while 300 or any larger value returns false.
    /// </summary>
    public bool ShouldUpgrade(long previousVersion)
    {
      return (previousVersion < CurrentVersion);
    }

    /// <summary>
    /// Each step reassigns previousVersion so the next if also runs: 0 runs all three steps, 100
    /// runs the last two, 200 runs only the last. A value off this chain, such as 150 or 400, skips
    /// every step and reaches the throw; 300 passes through with no work.
    /// </summary>
    public void Upgrade(long previousVersion)
    {
      if (previousVersion == 0L)
      {
        SimulatorRepositoryVersion100.UpgradeToVersion100(_connection);

        previousVersion = 100L;
      }

      if (previousVersion == 100L)
      {
        SimulatorRepositoryVersion200.UpgradeToVersion200(_connection);

        previousVersion = 200L;
      }

      if (previousVersion == 200L)
      {
        // This step receives this repository as well as the connection; it implements
        // IConvertLegacySimulationDatabaseFields, whose ConvertBinaryFormat turns legacy binary
        // contents into settings.
        SimulatorRepositoryVersion300.UpgradeToVersion300(_connection, this);

        previousVersion = 300L;
      }

      if (previousVersion != CurrentVersion)
      {
        throw new ArgumentException("previousVersion is invalid.");
      }
    }

    /// <summary>
    /// Creates the tables related to simulations.
    /// </summary>
    public void CreateSimulationTables(IRepositoryTransaction transaction)
    {
      // Tables are always created in the version-300 layout.
      SimulatorRepositoryVersion300.CreateTables(_connection, transaction);
    }

    public void DeleteAllData(IRepositoryTransaction transaction)
    {
      SimulatorRepositoryVersion300.DeleteAllData(_connection, transaction);
    }


    public ChoiceSimulatorProjectAdapter GetChoiceSimulatorProject()
    {
      // ToDictionary throws if Read yields a repeated key; with no stored rows the project is
      // loaded from an empty dictionary.
      var settings = SimulatorRepositoryVersion300.SimulatorProjectSetting.Read(_connection, "Conjoint").ToDictionary(k => k.Key, v => v.Value);
            
      var project = new ChoiceSimulatorProjectAdapter();
      // The empty key prefix matches the one SetChoiceSimulatorProject saves with; a different
      // prefix would make the stored keys unreachable.
      project.LoadFromSettingsDictionary(string.Empty, settings);

      return project;
    }

    public void SetChoiceSimulatorProject(IRepositoryTransaction transaction, ChoiceSimulatorProjectAdapter choiceSimulatorProject)
    {
      var settings = choiceSimulatorProject.ToSettingsDictionary(string.Empty);
      // Deleting before creating replaces the whole set, so settings the project no longer writes
      // do not linger. Both steps run in the caller's transaction.
      SimulatorRepositoryVersion300.SimulatorProjectSetting.Delete(_connection, transaction, "Conjoint");
      SimulatorRepositoryVersion300.SimulatorProjectSetting.Create(_connection, transaction, "Conjoint", settings);
    }

    public byte[] GetChoiceSimulatorResultFile(string scenarioId, string fileName)
    {
      var result = SimulatorRepositoryVersion300.SimulatorResult.Read(_connection, "Conjoint", scenarioId, fileName);
      // If Read finds no row and returns null, the caller gets null instead of an exception.
      return result?.Contents;
    }

    public void SetChoiceSimulatorResultFile(IRepositoryTransaction transaction, string scenarioId, string fileName, byte[] contents)
    {
      // Delete then create stores exactly one copy for each kind, scenario and file name, whether
      // or not a copy existed.
      SimulatorRepositoryVersion300.SimulatorResult.Delete(_connection, transaction, "Conjoint", scenarioId, fileName);
      SimulatorRepositoryVersion300.SimulatorResult.Create(_connection, transaction, "Conjoint", scenarioId, fileName, contents);
    }

    public void RemoveChoiceSimulatorResultFile(IRepositoryTransaction transaction, string scenarioId, string fileName)
    {
      SimulatorRepositoryVersion300.SimulatorResult.Delete(_connection, transaction, "Conjoint", scenarioId, fileName);
    }

    public MaxDiffSimulationProject GetMaxDiffSimulationProject()
    {
      // Same flow as the conjoint project, but under the "MaxDiff" kind, so the two projects never
      // overwrite each other.
      var settings = SimulatorRepositoryVersion300.SimulatorProjectSetting.Read(_connection, "MaxDiff").ToDictionary(k => k.Key, v => v.Value);

      var project = new MaxDiffSimulationProject();
      project.LoadFromSettingsDictionary(string.Empty, settings);

      return project;
    }

    public void SetMaxDiffSimulationProject(IRepositoryTransaction transaction, MaxDiffSimulationProject simulationProject)
    {
      var settings = simulationProject.ToSettingsDictionary(string.Empty);
      SimulatorRepositoryVersion300.SimulatorProjectSetting.Delete(_connection, transaction, "MaxDiff");
      SimulatorRepositoryVersion300.SimulatorProjectSetting.Create(_connection, transaction, "MaxDiff", settings);
    }

    public byte[] GetMaxDiffSimulationResultFile(string scenarioId, string fileName)
    {
      var result = SimulatorRepositoryVersion300.SimulatorResult.Read(_connection, "MaxDiff", scenarioId, fileName);
      return result?.Contents;
    }

    public void SetMaxDiffSimulationResultFile(IRepositoryTransaction transaction, string scenarioId, string fileName, byte[] contents)
    {
      SimulatorRepositoryVersion300.SimulatorResult.Delete(_connection, transaction, "MaxDiff", scenarioId, fileName);
      SimulatorRepositoryVersion300.SimulatorResult.Create(_connection, transaction, "MaxDiff", scenarioId, fileName, contents);
    }

    public void RemoveMaxDiffSimulationResultFile(IRepositoryTransaction transaction, string scenarioId, string fileName)
    {
      SimulatorRepositoryVersion300.SimulatorResult.Delete(_connection, transaction, "MaxDiff", scenarioId, fileName);
    }


    #endregion

    #region IConvertLegacySimulationDatabaseFields Members

    /// <summary>
    /// The contents are unzipped and deserialized with LighthouseSerializationBinder resolving the
    /// stored types, then cast to ConjointProjectBinaryFormatter. The result is converted to a
    /// ChoiceSimulatorProjectAdapter and saved with an empty key, the same form
    /// SetChoiceSimulatorProject writes.
    /// </summary>
    public IDictionary<string, string> ConvertBinaryFormat(byte[] contents)
    {
      ConjointProjectBinaryFormatter legacyParser;

      // The stream is disposed once deserialization ends; the conversion below works only on the
      // object that was read.
      using (var memory = new MemoryStream(contents.Unzip()))
      {
        var formatter = new BinaryFormatter();
        formatter.Binder = new LighthouseSerializationBinder();
        legacyParser = formatter.Deserialize(memory) as ConjointProjectBinaryFormatter;
      }

      return legacyParser.ToChoiceSimulatorProjectAdapter().ToSettingsDictionary(string.Empty);
    }
    #endregion
  }
}
