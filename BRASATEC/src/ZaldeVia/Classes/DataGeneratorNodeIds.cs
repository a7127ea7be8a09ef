/*
 * Builds ids under a fixed Data Generator root that does not depend on any exercise or question:
 * one for the generator's URL and one for each defined-value variable.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class DataGeneratorNodeIds
    {
        private const string DataGeneratorId = "Data Generator";
        private const string UrlId = "URL";

        /// <summary>
        /// Wraps the variable name in single quotes, so "score" gives "Defined Value 'score'".
        /// </summary>
        private static string DataGeneratorDefinedValueId(string variable)
        {
            return "Defined Value '" + variable + "'";
        }

        public static string GetDataGeneratorUrlId()
        {
            var ids = new List<string>
            {
                DataGeneratorId,
                UrlId
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }

        public static string GetDataGeneratorDefinedValueId(string definedValueVariable)
        {
            var ids = new List<string>
            {
                DataGeneratorId,
                DataGeneratorDefinedValueId(definedValueVariable),
            };

            return StudyNodeVisitor.JoinIds(ids.ToArray());
        }
    }
}
