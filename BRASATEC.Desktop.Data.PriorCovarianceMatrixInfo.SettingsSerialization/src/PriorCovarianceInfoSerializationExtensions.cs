/*
 * Extension methods that write a prior covariance matrix info into a flat string dictionary under
 * a key, and rebuild one from such a dictionary. Both methods delegate the work to an internal
 * wrapper that builds and reads the keyed entries.
 */
using BRASATEC.Extensions.Core;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo.SettingsSerialization {
    public static class PriorCovarianceInfoSerializationExtensions {
        public static void Serialize(this IDictionary<string, string> dictionary, string key, IPriorCovarianceMatrixInfo priorCovarianceMatrixInfo, params object[] dependencies) {
            var wrapper = new PriorCovarianceInfoSerializationWrapper() { PriorCovarianceMatrixInfo = priorCovarianceMatrixInfo };
            dictionary.AddRange(wrapper.ToSettingsDictionary(key, dependencies));
        }

        public static PriorCovarianceMatrixInfo GetPriorCovarianceMatrixInfo(this IDictionary<string, string> dictionary, string key, params object[] dependencies) {
            var wrapper = new PriorCovarianceInfoSerializationWrapper();
            wrapper.LoadFromSettingsDictionary(key, dictionary, dependencies);

            // The cast to the concrete type holds because loading always assigns a newly built
            // PriorCovarianceMatrixInfo to the wrapper.
            return (PriorCovarianceMatrixInfo)wrapper.PriorCovarianceMatrixInfo;
        }
    }
}
