/*
 * A contract for tracking names, each tagged with a NameType. Add, lookup, validation and removal
 * take the NameType alongside the name, except Remove, which takes only the name. TryAdd,
 * TryGetUnique, AddUnique and Validate report success as a bool and hand back an error string; the
 * unique variants also return the name chosen.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public interface INameManager
    {
        int Count { get; }
        IEnumerable<string> Names { get; }

        bool Contains(string name, NameType nameType);
        IEnumerable<string> GetNamesOfType(NameType nameType);
        bool TryAdd(string name, NameType nameType, out string error, bool fullValidation = true);
        bool TryGetUnique(string name, NameType nameType, out string error, out string uniqueName);
        bool AddUnique(string name, NameType nameType, out string error, out string uniqueName, bool sanitizeInput = false);
        string GetSuggestion(string name, NameType nameType);
        bool Validate(string name, NameType nameType, out string error, bool allowUnderscoreAndPeriod = false);
        void Remove(string name);
        void RemoveAllOfType(NameType nameType);
        void Clear();
    }
}
