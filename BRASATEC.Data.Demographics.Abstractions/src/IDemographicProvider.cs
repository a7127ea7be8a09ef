/*
 * Declares the demographic storage contracts: a provider keyed by respondent ID, where each
 * respondent's data is a string-to-string dictionary, plus the variable catalog it inherits.
 */
using BRASATEC.Data.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Data.Demographics.Abstractions
{
    public interface IDemographicProvider : IDemographicVariableInfo
    {
        IEnumerable<string> RespondentIDs { get; }
        Dictionary<string, string> GetRespondent(string id);
        void SetRespondent(string id, Dictionary<string, string> demographics);
        void RenameRespondent(string oldid, string newid);
        void RemoveRespondent(string id);
    }
    
    public interface IDemographicVariableInfo
    {
        IEnumerable<DemographicVariable> DemographicVariables { get; set; }
        /// <summary>
        /// Variables are looked up and replaced by label, so labels act as keys for the catalog.
        /// </summary>
        DemographicVariable this[string label] { get; set; }
        void RenameVariable(string oldlabel, string newlabel);
        void AddVariable(DemographicVariable variable);
        void RemoveVariable(string label);
    }
}
