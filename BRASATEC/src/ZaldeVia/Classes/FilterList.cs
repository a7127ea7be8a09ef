/*
 * Keeps the project's respondent filters in a set where two filters are duplicates if they have
 * the same Name and Logic. It also builds the checks and readable descriptions for a respondent
 * filter made from a list of filter names. A new list starts with three default filters, and Load
 * and Clone both clear them before filling the set. Loading registers each filter name with the
 * project's NameManager, and Save writes the version, the count and then each Filter's own record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;


namespace BRASATEC.ZaldeVia.Classes
{
    public class FilterList : HashSet<Filter>, ICloneable<FilterList>, ICloneable, IEquatable<FilterList>, IPersistProjectData, ISupportErrorQueries, IStudyNode
    {
        private const int CurrentFileVersion = 2;

        /// <summary>
        /// Makes the HashSet use Filter.Equals and Filter.GetHashCode. Two nulls count as equal and
        /// a null has hash 0, so adding a filter with the same Name and Logic as one already
        /// present leaves the set unchanged.
        /// </summary>
        private class FilterEqualityComparer : IEqualityComparer<Filter>
        {
            public bool Equals(Filter x, Filter y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                if (x == null || y == null)
                    return false;

                return x.Equals(y);
            }

            public int GetHashCode(Filter obj)
            {
                if (obj == null)
                    return 0;

                return obj.GetHashCode();
            }
        }

        public FilterList() : base(new FilterEqualityComparer())
        {
            //add default filter
            base.Add(new Filter("IncompleteFieldOnly", "sys_RespStatus = 2 AND sys_DataSource < 4", "Incomplete (test data removed)"));
            base.Add(new Filter("DisqualifiedFieldOnly", "sys_RespStatus = 4 AND sys_DataSource < 4", "Disqualified (test data removed)"));
            base.Add(new Filter("CompleteFieldOnly", "sys_RespStatus = 5 AND sys_DataSource < 4", "Qualified / Complete (test data removed)"));
        }

        public Filter FilterByName(string filterName)
        {
            // This lookup ignores case under the invariant culture, but set equality compares Name
            // case-sensitively, so 'completefieldonly' finds CompleteFieldOnly here. Returns the
            // first match in set order, or null.
            return this.FirstOrDefault(x => x.Name.Equals(filterName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// A null or empty name list gives an empty result. A name with no matching filter gives a
        /// warning. For each filter found, the project checks its Logic as a boolean expression
        /// against the DataManager symbol table, and the messages start with the filter name.
        /// </summary>
        public ErrorQueryResultList VerifyRespFilterLogic(ILighthouseProject lighthouseProject, IEnumerable<string> filterNames)
        {
            var messages = new ErrorQueryResultList();
            if (filterNames != null && filterNames.Any())
            {
                foreach (var filterName in filterNames)
                {
                    var filter = FilterByName(filterName);
                    if (filter == null)
                    {
                        messages.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, $"{filterName} no longer exists and will not be applied to the respondent filter."));
                    }
                    else
                    {
                        messages.AddRange(lighthouseProject.VerifyBooleanExpression(filter.Logic, SymbolTableType.DataManager, $"Filter: '{filterName}' - ", true));
                    }
                }
            }

            return messages;
        }

        /// <summary>
        /// Returns the names joined by OR, a blank line, then 'Include respondent if ' and each
        /// filter's Logic joined by OR. Logic gets parentheses only when more than one name is
        /// given, and an unknown name shows INVALID FILTER NAME. For example, names A (Logic 'x =
        /// 1') and a missing B give 'A OR B', a blank line, then 'Include respondent if (x = 1) OR
        /// INVALID FILTER NAME'.
        /// </summary>
        public string FilterLogicToUserFriendly(IEnumerable<string> filterNames)
        {
            if (filterNames != null && filterNames.Any())
            {
                var filterNameList = new StringBuilder();
                var filterLogicList = new StringBuilder("Include respondent if ");
                foreach (var filterName in filterNames)
                {
                    // The name builder is empty only before the first name, so separators go
                    // between entries and never in front.
                    if (filterNameList.Length > 0)
                    {
                        filterNameList.Append(" OR ");
                        filterLogicList.Append(" OR ");
                    }
                    filterNameList.Append(filterName);

                    var filter = FilterByName(filterName);
                    if (filter == null)
                    {
                        filterLogicList.Append("INVALID FILTER NAME");
                    }
                    else if (filterNames.Count() > 1)
                    {
                        filterLogicList.Append(@"(" + filter.Logic + @")");
                    }
                    else
                    {
                        filterLogicList.Append(filter.Logic);
                    }
                }

                return filterNameList.ToString() + "\r\n\r\n" + filterLogicList.ToString();
            }

            return "All respondents included";
        }

        /// <summary>
        /// Joins only the names and looks up no Logic; for example, ['A','B'] gives 'Include
        /// respondent if A OR B'.
        /// </summary>
        public static string GetRespFilterDescription(IEnumerable<string> filterNames)
        {
            if (filterNames != null && filterNames.Any())
            {
                return "Include respondent if " + string.Join(" OR ", filterNames);
            }

            return "All respondents included";
        }

        public FilterList Clone()
        {
            var result = new FilterList();
            // The new FilterList already holds the three defaults, so it is cleared to make the
            // clone hold only deep copies of this list's filters.
            result.Clear();	//added default filter
            result.AddRange(this.Select(x => x.Clone()));
            return result;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public bool Equals(FilterList other)
        {
            // Compares element by element in enumeration order with Filter.Equals, so Comment is
            // not compared.
            return this.SequenceEqual(other);
        }

        public override int GetHashCode()
        {
            // XOR of the filter hashes, so the result does not depend on enumeration order; an
            // empty list hashes to 0.
            var value = 0;
            foreach (var filter in this)
            {
                value = value ^ filter.GetHashCode();
            }

            return value;
        }

        /// <summary>
        /// Needs the project under the 'ILighthouseProject' key of dependencies. A stored version
        /// below 2 throws ProjectConversionCanceledException when reader.ShouldConvert() returns
        /// false. Versions 1 and 2 have readers, and any other version throws
        /// InvalidFileVersionException.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var lighthouseProject = (ILighthouseProject)dependencies["ILighthouseProject"];
            int serializedFileVersion = reader.ReadLineInt32();
            if (serializedFileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (serializedFileVersion)
            {
                case 1:
                    Load1(lighthouseProject, reader, projectConversion, dependencies);
                    break;
                case 2:
                    Load2(lighthouseProject, reader, projectConversion, dependencies);
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        private void Load2(ILighthouseProject lighthouseProject, TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Clearing drops the constructor's defaults. Removing every Filter name from the
            // NameManager first means names from earlier contents cannot clash with the names
            // being loaded.
            Clear();
            lighthouseProject.NameManager.RemoveAllOfType(NameType.Filter);
            for (int filterCount = reader.ReadLineInt32(), index = 0; index < filterCount; index++)
            {
                var filter = new Filter();
                filter.Load(reader, projectConversion, dependencies);
                string reason, newName;
                // If a name cannot be registered, the whole load stops with the given reason. If
                // it can, the filter takes the name returned in newName.
                if (!lighthouseProject.NameManager.AddUnique(filter.Name, NameType.Filter, out reason, out newName, false))
                {
                    throw new Exception($@"The filter name '{filter.Name}' is invalid for the following reason: {reason}");
                }
                filter.Name = newName;
                Add(filter);
            }
        }

        private void Load1(ILighthouseProject lighthouseProject, TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // A version 1 stream holds the same filter block as version 2, then a count of extra
            // records. Each record has two lines and a list, which are read only to move the
            // reader past them.
            Load2(lighthouseProject, reader, projectConversion, dependencies);

            //cleanup unneeded data not using
            for (int filterCount = reader.ReadLineInt32(), filterIndex = 0; filterIndex < filterCount; filterIndex++)
            {
                reader.ReadLine(); //unused readers
                reader.ReadLine(); //unused readers
                reader.ReadLineList(); //unused readers
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Always writes the current version, so a list loaded from version 1 is saved in the
            // version 2 layout without the extra records.
            writer.WriteLine(CurrentFileVersion.ToString());
            writer.WriteLine(Count);
            foreach (var filter in this)
            {
                filter.Save(writer, dependencies);
            }
        }

        /// <summary>
        /// Expects the project under the 'LighthouseProject' key of dependencies. Filters are
        /// checked only when the DataManager has data; otherwise the result is empty.
        /// </summary>
        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> dependencies = null)
        {
            var lighthouseProject = (ILighthouseProject)dependencies["LighthouseProject"];
            var messages = new ErrorQueryResultList();
            if (lighthouseProject.DataManager.HasData)
            {
                foreach (var filter in this)
                {
                    messages.AddRange(lighthouseProject.VerifyBooleanExpression(filter.Logic, SymbolTableType.DataManager, $"Filter: '{filter.Name}' - ", true));
                }
            }

            return messages;
        }

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // Each filter is a child, and Filter returns no children, so the tree is two levels
            // deep.
            return this;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
