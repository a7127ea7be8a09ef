/*
 * Converts a prior covariance matrix info to and from string settings entries, each named by
 * combining a caller-supplied key with a fixed suffix. Writing needs the info to be assigned
 * first. It emits a version marker, the enabled flag, the variable count and the serialized
 * matrix. Loading reads the last three back into a new instance and then replaces the held info.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Shared.Serialization.Dictionary;
using static BRASATEC.Shared.Serialization.Dictionary.SerializationSettingHelpers;

namespace BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo.SettingsSerialization {
    internal class PriorCovarianceInfoSerializationWrapper : ISerializeSettings {
        public IPriorCovarianceMatrixInfo PriorCovarianceMatrixInfo { get; set; }

        public PriorCovarianceInfoSerializationWrapper() {
        }
        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] dependencies) {
            // Fails before any entry is built when no info was assigned.
            if(PriorCovarianceMatrixInfo==null) {
                throw new NullReferenceException("The prior covariance matrix info is null");
            }

            var priorCovarianceMatrix = PriorCovarianceMatrixInfo.GetPriorCovarianceMatrix();

            Dictionary<string, string> settings = new Dictionary<string, string>();

            string versionKey = CreateKey(key, "Version");
            settings[versionKey] = "1";

            string enabledKey = CreateKey(key, "Enabled");
            settings[enabledKey] = PriorCovarianceMatrixInfo.Enabled.Serialize();

            string variableCountKey = CreateKey(key, "VariableCount");
            settings[variableCountKey] = PriorCovarianceMatrixInfo.VariableCount.Serialize();

            string priorCovarianceMatrixKey = CreateKey(key, "PriorCovarianceMatrix");
            settings[priorCovarianceMatrixKey] = priorCovarianceMatrix.Serialize();

            return settings;
        }

        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] dependencies) {
            // Enabled and VariableCount are set in the initializer, and the matrix is applied
            // afterward through its setter method.
            var priorCovarianceMatrixInfo = new PriorCovarianceMatrixInfo {
                Enabled = settings.GetBoolean(CreateKey(key, "Enabled"), false),
                VariableCount = settings.GetInt32(CreateKey(key, "VariableCount"), int.MinValue)
            };

            var priorCovarianceMatrix = settings.GetDoubleMatrix(CreateKey(key, "PriorCovarianceMatrix"));
            priorCovarianceMatrixInfo.SetPriorCovarianceMatrix(priorCovarianceMatrix);

            // The held info is replaced only after every read has finished, so if a read throws,
            // the previous value stays in place.
            PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo;
        }
    }
}
