/*
 * Flattens an alpha matrix info into string key/value pairs and reads it back. Each value gets a
 * key built from the caller's prefix plus path parts. The covariate list is stored as a count
 * followed by numbered items with four fields each. Loading builds a new object from those keys
 * and replaces the wrapped instance only once every read has succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo.SettingsSerialization;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo.SettingsSerialization
{
    /// <summary>
    /// Holds the instance to write out, or receives the one that loading rebuilds.
    /// </summary>
    internal class AlphaMatrixInfoSerializationWrapper : ISerializeSettings
    {
        public IAlphaMatrixInfo AlphaMatrixInfo { get; set; }

        #region ISerialize Members

        public IDictionary<string, string> ToSettingsDictionary(string key, params object[] a)
        {
            // Writing has no meaning without a source object, so this fails before any entries are
            // built.
            if (AlphaMatrixInfo == null)
            {
                throw new NullReferenceException("The alpha matrix info is null");
            }


            // Five entries are fixed and each covariate adds four more. With three covariates the
            // result has 5 + 3 × 4 = 17 entries.
            var dictionary = new Dictionary<string, string>
            {
                    { SerializationSettingHelpers.CreateKey(key, "Version"), $"{1}" },
                    { SerializationSettingHelpers.CreateKey(key, "Type"), AlphaMatrixInfo.Type.Serialize() },
                    { SerializationSettingHelpers.CreateKey(key, "CustomPriorAlphaMeans"), AlphaMatrixInfo.CustomPriorAlphaMeans.Serialize() },
                    { SerializationSettingHelpers.CreateKey(key, "CustomPriorAlphaVariances"), AlphaMatrixInfo.CustomPriorAlphaVariances.Serialize() },
                    { SerializationSettingHelpers.CreateKey(key, "CovariateInfo", "Count"), AlphaMatrixInfo.CovariateInfo.Count().Serialize() }
                };


            CovariateVariableInfo[] array = AlphaMatrixInfo.CovariateInfo.ToArray();
            for (int i = 0; i < array.Length; i++)
            {
                // Index i is stored as Item{i + 1}, so keys start at Item1, and loading reads them
                // back the same way.
                dictionary[SerializationSettingHelpers.CreateKey(key, "CovariateInfo", $"Item{i + 1}", "Include")] = array[i].Include.Serialize();
                dictionary[SerializationSettingHelpers.CreateKey(key, "CovariateInfo", $"Item{i + 1}", "Label")] = array[i].Label.Serialize();
                dictionary[SerializationSettingHelpers.CreateKey(key, "CovariateInfo", $"Item{i + 1}", "Type")] = array[i].Type.Serialize();
                dictionary[SerializationSettingHelpers.CreateKey(key, "CovariateInfo", $"Item{i + 1}", "CategoryCount")] = array[i].CategoryCount.Serialize();      
            }

            return dictionary;
        }


        public void LoadFromSettingsDictionary(string key, IDictionary<string, string> settings, params object[] a)
        {
            var matrixInfo = new AlphaMatrixInfo
            {
                Type = settings.Get<AlphaMatrixType>(SerializationSettingHelpers.CreateKey(key, "Type")),
                CustomPriorAlphaMeans = settings.GetDoubleCollection(SerializationSettingHelpers.CreateKey(key, "CustomPriorAlphaMeans")).ToArray(),
                CustomPriorAlphaVariances = settings.GetDoubleMatrix(SerializationSettingHelpers.CreateKey(key, "CustomPriorAlphaVariances"))
            };

            // If GetInt32 yields its fallback int.MinValue, the loop below runs zero times and
            // CovariateInfo becomes an empty list.
            var covariateCount = settings.GetInt32(SerializationSettingHelpers.CreateKey(key, "CovariateInfo", "Count"), int.MinValue);

            List<CovariateVariableInfo> varInfos = new List<CovariateVariableInfo>();
            for (int i = 0; i < covariateCount; i++)
            {
                var include = settings.GetBoolean(SerializationSettingHelpers.CreateKey(key, "CovariateInfo", $"Item{i + 1}", "Include"), false);
                // The dictionary indexer throws KeyNotFoundException when the label entry is
                // missing.
                var label = settings[SerializationSettingHelpers.CreateKey(key, "CovariateInfo", $"Item{i + 1}", "Label")];
                var type = settings.Get<VariableType>(SerializationSettingHelpers.CreateKey(key, "CovariateInfo", $"Item{i + 1}", "Type"));
                var categoryCount = settings.GetInt32(SerializationSettingHelpers.CreateKey(key, "CovariateInfo", $"Item{i + 1}", "CategoryCount"), int.MinValue);

                varInfos.Add(new CovariateVariableInfo(include, label, type, categoryCount));
            }
            matrixInfo.CovariateInfo = varInfos;


            // This assignment comes last, so an exception in any earlier read leaves the
            // previously wrapped value untouched.
            AlphaMatrixInfo = matrixInfo;
        }

        #endregion
    }
}
