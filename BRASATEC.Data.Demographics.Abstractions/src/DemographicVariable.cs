/*
 * Describes one demographic variable: its type, label and, optionally, a fixed set of labelled
 * category values. Create builds an instance and copies the given categories into a new array.
 */
using BRASATEC.Data.Abstractions;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data.Demographics.Abstractions
{
    public class DemographicVariable
    {
        public class Category
        {
            public string Label { get; set; }
            public string Value { get; set; }
        }
        public VariableType VariableType { get; set; }
        public string Label { get; set; }
        public Category[] Categories { get; set; }
        static public DemographicVariable Create(VariableType vartype, string label,
            IEnumerable<Category> categories = null)
        {
            var rv = new DemographicVariable { VariableType = vartype, Label = label };
            // With no categories passed, Categories stays null rather than empty.
            if (categories != null) rv.Categories = categories.ToArray();
            return rv;
        }
    }
}
