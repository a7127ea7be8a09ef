/*
 * Persists lists of IPersistant items to a study file and reads typed values from string
 * dictionaries. Save writes version 1, the count, then each item. Load reads that layout back and
 * appends a new item per record, so each item's Load must read exactly what its Save wrote.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Extensions
{
    public static class Extensions
    {
        public static T GetValueAsType<T>(this IDictionary<string, string> dictionary, string key)
        {
            // A missing key yields default(T), e.g. 0 for int; present values convert with
            // invariant culture.
            if (!dictionary.ContainsKey(key))
                return default(T);

            return (T)Convert.ChangeType(dictionary[key], typeof(T), CultureInfo.InvariantCulture);
        }

        public static void Load<T>(this List<T> lst, StudyFile oStudyFile) where T : IPersistant, new()
        {
            // Make sure we are expecting version 1 of the file
            if (oStudyFile.Stream.ReadLineInt32() != 1)
                throw new Exception($"Invalid study file version on line {oStudyFile.Stream.Line}.");

            // Load the number of records
            var iLength = oStudyFile.Stream.ReadLineInt32();
            for (var i = 0; i < iLength; i++)
            {
                var oInstance = new T();
                oInstance.Load(oStudyFile);
                // Items are appended, so existing list contents are kept.
                lst.Add(oInstance);
            }
        }

        public static void Save<T>(this List<T> lst, StudyFile oStudyFile) where T : IPersistant
        {
            oStudyFile.Stream.WriteLine(1);
            oStudyFile.Stream.WriteLine(lst.Count);

            foreach (var oObject in lst)
                oObject.Save(oStudyFile);
        }
    }
}
