/*
 * Declares internal storage for simulation projects and their result files, split into a choice
 * simulator half and a MaxDiff half of matching shape. Each half gets and sets one project object,
 * and gets, sets or removes byte-array result files.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.ChoiceSimulator;

namespace BRASATEC.ZaldeVia.Data
{
	interface ISimulatorRepository : IRepository
	{
		void CreateSimulationTables(IRepositoryTransaction transaction);
		void DeleteAllData(IRepositoryTransaction transaction);

		/*
		** Choice Simulations
		*/
		ChoiceSimulatorProjectAdapter GetChoiceSimulatorProject();
		void SetChoiceSimulatorProject(IRepositoryTransaction transaction, ChoiceSimulatorProjectAdapter choiceSimulatorProject);
		/// <summary>
		/// Result files are keyed by scenario id plus file name; Set and Remove take the caller's
		/// transaction, while Get takes none.
		/// </summary>
		byte[] GetChoiceSimulatorResultFile(string scenarioId, string fileName);
		void SetChoiceSimulatorResultFile(IRepositoryTransaction transaction, string scenarioId, string fileName, byte[] contents);
		void RemoveChoiceSimulatorResultFile(IRepositoryTransaction transaction, string scenarioId, string fileName);

		/*
		** MaxDiff Simulations
		*/
		MaxDiffSimulationProject GetMaxDiffSimulationProject();
		void SetMaxDiffSimulationProject(IRepositoryTransaction transaction, MaxDiffSimulationProject maxDiffSimulatorProject);
		byte[] GetMaxDiffSimulationResultFile(string scenarioId, string fileName);
		void SetMaxDiffSimulationResultFile(IRepositoryTransaction transaction, string scenarioId, string fileName, byte[] contents);
		void RemoveMaxDiffSimulationResultFile(IRepositoryTransaction transaction, string scenarioId, string fileName);
	}
}
