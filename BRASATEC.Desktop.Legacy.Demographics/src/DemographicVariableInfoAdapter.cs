/*
 * Presents an IDemographicData as a list of read-only DemographicVariable descriptions. Reading
 * DemographicVariables pairs the label list with the per-column category list by index. Columns
 * whose entry is positive become categorical variables with numbered categories, and all others
 * become scale variables.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    public class DemographicVariableInfoAdapter : IDemographicVariableInfo
    {
        private readonly IDemographicData _demographicData;

        public DemographicVariableInfoAdapter(IDemographicData demographicData)
        {
            _demographicData = demographicData;
        }

        public void RenameVariable(string oldlabel, string newlabel)
        {
            throw new NotImplementedException();
        }

        public void AddVariable(DemographicVariable variable)
        {
            throw new NotImplementedException();
        }

        public void RemoveVariable(string label)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<DemographicVariable> DemographicVariables
        {
            get
            {
                // Labels and categories come from separate reads; with DemographicData each one
                // parses the file again, and both are empty when no file is available, giving an
                // empty result.
                string[] labels = _demographicData.DemographicLabels.AsArray();
                int[] categoryCounts = _demographicData.DemographicCategories?.AsArray();

                List<DemographicVariable> variables = new List<DemographicVariable>();

                for (int idx = 0; idx < labels.Length; idx++)
                {
                    // A positive entry is the largest whole value in that column; zero or -1 means
                    // the column is treated as continuous.
                    if (categoryCounts[idx] > 0)
                    {
                        var variable = new DemographicVariable
                                       {
                                           Label = labels[idx],
                                           VariableType = VariableType.CategoricalReadOnly,
                                           Categories = new DemographicVariable.Category[categoryCounts[idx]]
                                       };
                        for (int i = 0; i < categoryCounts[idx]; i++)
                        {
                            // Categories run from 1 to the maximum with matching label and value,
                            // so a maximum of 3 yields "1", "2" and "3" even if some value never
                            // appears.
                            string newValue = $"{i + 1}";
                            variable.Categories[i] = new DemographicVariable.Category
                                                     {
                                                         Label = newValue,
                                                         Value = newValue
                                                     };
                        }
                        variables.Add(variable);
                    }
                    else
                    {
                        // Scale variables get no Categories.
                        var variable = new DemographicVariable
                                       {
                                           Label = labels[idx],
                                           VariableType = VariableType.ScaleReadOnly,
                                       };
                        variables.Add(variable);
                    }
                }
                return variables;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public DemographicVariable this[string label]
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }
    }
}
