using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Legacy;
using BRASATEC.Data.Utility;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// The respondents' utilities of a legacy utility (.hbu) file, by respondent ID, with the
    /// attribute model of its header. Level-coded attributes take their level labels from the
    /// parameter labels, coded ones their attribute label.
    /// </summary>
    public class LegacyUtilityFileDataProvider : IIndividualUtilities, IUtilityAttributeModelProvider, IUtilityFileDataProvider, BRASATEC.Analysis.Utilities.Abstractions.IConjointUtilityProvider
    {
        /// <summary>
        /// Keyed by the respondent number as invariant-culture text; if a number repeats in the
        /// file, the last record wins.
        /// </summary>
        private readonly Dictionary<string, UtilityRecord> _respondents = new Dictionary<string, UtilityRecord>();
        private IAttributeModel _model;

        public string DataFile { get; private set; }

        public bool ContainsNoneParameter { get; private set; }

        public int RespondentCount => _respondents.Count;

        /// <summary>
        /// Reads the whole file and closes it before returning, so later calls never touch the
        /// file.
        /// </summary>
        public static LegacyUtilityFileDataProvider Open(string fileName)
        {
            var provider = new LegacyUtilityFileDataProvider { DataFile = fileName };
            using (var reader = LegacyUtilityFileReader.Open(fileName))
            {
                int attributes = 0;
                int[] levels = null;
                AttributeCodingMethod[] codings = null;
                int[][] interactions = null;
                string[] labels = null;
                bool none = false;
                reader.ReadHeader(ref attributes, ref levels, ref codings, ref interactions, ref labels, ref none);
                provider.ContainsNoneParameter = none;

                var model = new AttributeModel();
                // Cursor into the header's flat label list, which attribute and level labels share
                // in file order.
                int label = 0;
                for (int a = 0; a < attributes; a++)
                {
                    var coding = AttributeModel.ToModelCoding(codings[a]);
                    bool levelCoded = coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.PartWorth
                        || coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Piecewise;
                    bool excluded = coding == BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeCodingMethod.Excluded;
                    // Level-coded and excluded attributes take no label of their own; any other
                    // coding takes the next one. A part-worth attribute with 3 levels uses 3
                    // labels, and a coded one with 2 levels uses 1.
                    model.AddAttribute(levelCoded || excluded ? "Attribute " + (a + 1) : labels[label++], VariableDataType.Categorical, codings[a]);
                    for (int l = 0; l < levels[a]; l++)
                        model.AddAttributeLevel(a, levelCoded ? labels[label++] : "Level " + (l + 1), l + 1);
                }
                // The pairs are already 0-based attribute indices, matching the attribute order
                // above.
                foreach (var interaction in interactions)
                    model.AddInteraction(interaction[0], interaction[1]);
                provider._model = model;

                int resp = 0, duration = 0;
                double fit = 0;
                double[] variables = null, utilities = null;
                // The reader builds a new utilities array on each call, so every record keeps its
                // own.
                while (reader.ReadNextRespondent(ref resp, ref fit, ref duration, ref variables, ref utilities))
                {
                    var id = resp.ToString(CultureInfo.InvariantCulture);
                    provider._respondents[id] = new UtilityRecord { ID = id, UtilityFit = fit, Utilities = utilities };
                }
            }
            return provider;
        }

        public IAttributeModel GetAttributeModel() => _model;

        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public UtilityRecord GetRespondent(string id) => _respondents.TryGetValue(id, out var record) ? record : null;

        BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel BRASATEC.Analysis.Utilities.Abstractions.IConjointUtilityProvider.Model => _model;

        public BRASATEC.Analysis.Utilities.Abstractions.UtilityType UtilityType => BRASATEC.Analysis.Utilities.Abstractions.UtilityType.Individual;

        /// <summary>
        /// The length of the respondents' utility vectors (all of one file have the same length).
        /// </summary>
        public int UtilityCount => _respondents.Values.Select(r => r.Utilities.Length).FirstOrDefault();

        /// <summary>
        /// Copies the keys, so callers get a snapshot rather than the live dictionary.
        /// </summary>
        public Task<IEnumerable<string>> GetRespondentIdsAsync(CancellationToken cancellationToken) => Task.FromResult<IEnumerable<string>>(_respondents.Keys.ToList());

        public Task<BRASATEC.Analysis.Utilities.Abstractions.UtilityRecord> GetUtilitiesAsync(string id, CancellationToken cancellationToken)
        {
            var record = GetRespondent(id);
            // The new record shares the stored utilities array, so changes to it show in both
            // records.
            return Task.FromResult(record == null ? null : new BRASATEC.Analysis.Utilities.Abstractions.UtilityRecord { ID = record.ID, Fit = record.UtilityFit, Utilities = record.Utilities });
        }
    }
}
