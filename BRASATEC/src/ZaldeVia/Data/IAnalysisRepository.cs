/*
 * Declares internal storage for analysis runs and their per-run data: respondent utility records,
 * cluster memberships, cluster dendrograms and named output files. Every create, update and delete
 * takes an IRepositoryTransaction, while reads and existence checks take none, so callers group
 * their changes under a transaction they hold. Per-run data is addressed by the run id string, and
 * output files also by file name, with byte-array contents.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Data
{
	interface IAnalysisRepository : IRepository
	{
		/// <summary>
		/// Creates the tables behind the run methods inside the caller's transaction, like every
		/// other write here.
		/// </summary>
		void CreateAnalysisRunTables(IRepositoryTransaction transaction);
		void DeleteAllData(IRepositoryTransaction transaction);

		/*
		** Analysis Runs
		*/
		void CreateAnalysisRun(IRepositoryTransaction transaction, IAnalysisModel analysisModel);
		IAnalysisModel ReadAnalysisRun(string runId);
		IEnumerable<IAnalysisModel> ReadAnalysisRuns();
		/// <summary>
		/// Both return dictionaries keyed by string that hold only an AnalysisType or a name per
		/// entry, rather than whole IAnalysisModel objects.
		/// </summary>
		IDictionary<string, AnalysisType> ReadAnalysisRunTypes();
		IDictionary<string, string> ReadAnalysisRunNames();
		void UpdateAnalysisRun(IRepositoryTransaction transaction, IAnalysisModel analysisModel);
		void DeleteAnalysisRun(IRepositoryTransaction transaction, string runId);

		/*
		** Analysis Run Respondents
		*/
		void CreateAnalysisRunRespondents(IRepositoryTransaction transaction, string runId, IEnumerable<LighthouseUtilityRecord> records);
		/// <summary>
		/// The Has checks return bool for a run, so callers can test for stored respondent records
		/// before reading the sequence.
		/// </summary>
		bool HasAnalysisRunRespondents(string runId);
		IEnumerable<LighthouseUtilityRecord> ReadAnalysisRunRespondents(string runId);
		bool HasAnalysisRunRespondent(string runId, string respondentId);
		/// <summary>
		/// A read for a single respondent still returns a sequence of LighthouseUtilityRecord,
		/// keyed by both run id and respondent id.
		/// </summary>
		IEnumerable<LighthouseUtilityRecord> ReadAnalysisRunRespondent(string runId, string respondentId);
		void UpdateAnalysisRunRespondents(IRepositoryTransaction transaction, string runId, IEnumerable<LighthouseUtilityRecord> records);
		void DeleteAnalysisRunRespondents(IRepositoryTransaction transaction, string runId);

		/*
		** Cluster Memberships
		*/
		void CreateClusterMemberships(IRepositoryTransaction transaction, string runId, IEnumerable<ClusterMembershipRecord> records);
		bool HasClusterMemberships(string runId);
		IEnumerable<ClusterMembershipRecord> ReadClusterMemberships(string runId);
		void UpdateClusterMemberships(IRepositoryTransaction transaction, string runId, IEnumerable<ClusterMembershipRecord> records);
		void DeleteClusterMemberships(IRepositoryTransaction transaction, string runId);

		/*
		** Cluster Dendrograms
		*/
		void CreateClusterDendrograms(IRepositoryTransaction transaction, string runId, IEnumerable<ClusterDendrogramRecord> records);
		bool HasClusterDendrograms(string runId);
		IEnumerable<ClusterDendrogramRecord> ReadClusterDendrograms(string runId);
		void UpdateClusterDendrograms(IRepositoryTransaction transaction, string runId, IEnumerable<ClusterDendrogramRecord> records);
		void DeleteClusterDendrograms(IRepositoryTransaction transaction, string runId);

		/*
		** Output Files
		*/
		void CreateOutputFile(IRepositoryTransaction transaction, string runId, string outputFileName, byte[] contents);
		/// <summary>
		/// Output files are whole byte arrays keyed by run id and file name: the read returns a
		/// byte[] and the writes pass one in.
		/// </summary>
		byte[] ReadOutputFile(string runId, string outputFileName);
		void UpdateOutputFile(IRepositoryTransaction transaction, string runId, string outputFileName, byte[] contents);
		void DeleteOutputFile(IRepositoryTransaction transaction, string runId, string outputFileName);
	}
}
