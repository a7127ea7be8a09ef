/*
 * Owns the project's list of filters, saving them as a version line, a count and each filter in
 * turn, and rebuilding them on load. Loading accepts the current format and an older one that also
 * carried filter groups, which are read past and dropped. After either, each filter name is
 * registered with the NameManager obtained from the event manager, and a rejected name aborts the
 * load with an exception. The other methods clone the list, look filters up by name without regard
 * to case, verify filter logic through the script verifier and build the text shown for a
 * respondent filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.ZaldeVia.Interfaces.IPersistProjectData;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    public class FilterManager : IPersistProjectData, ICloneable<FilterManager>, IStudyNode
    {
        private const int CurrentVersion = 2;
        /// <summary>
        /// Used to reach the NameManager listener after loading; a clone reuses the same instance.
        /// </summary>
        private readonly IEventManager _eventManager;

        public FilterManager(IEventManager eventManager)
        {
            _eventManager = eventManager;
            Filters = new List<Filter>();
        }

        public List<Filter> Filters { get; set; }

        void IPersistProjectData.Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            Load(studyFile, projectConversion, dependencies);
        }

        void IPersistProjectData.Save(StudyFile studyFile, IDictionary<string, object> dependencies)
        {
            Save(studyFile, dependencies);
        }

        /// <summary>
        /// Version 1 first passes through the project conversion check and throws
        /// StudyConversionCancelException if the conversion is declined. Version 2 loads directly,
        /// and any other version throws.
        /// </summary>
        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            var iVersion = studyFile.Stream.ReadLineInt32();

            Action<StudyFile, IProjectConversion> load;

            var verify = true;

            switch (iVersion)
            {
                case 1:
                    load = ReadStudyFileVersion1;
                    break;

                case 2:
                    load = ReadStudyFileCurrentVersion;
                    verify = false;
                    break;

                default:
                    throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (verify && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            load(studyFile, projectConversion);
        }

        public void Save(StudyFile studyFile, params object[] a)
        {
            // Always writes the current version, so a study loaded from version 1 is saved in the
            // version 2 layout without groups.
            studyFile.Stream.WriteLine(CurrentVersion.ToString());

            studyFile.Stream.WriteLine(Filters.Count);
            foreach (var f in Filters)
            {
                f.Save(studyFile, new Dictionary<string, object>());
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            // Clears existing filters so a reload replaces them instead of appending.
            Filters.Clear();

            //Read Filters
            int iNumFilters = oStudyFile.Stream.ReadLineInt32();

            for (int i = 0; i < iNumFilters; i++)
            {
                var f = new Filter();
                f.Load(oStudyFile, projectConversion, new Dictionary<string, object>());
                Filters.Add(f);
            }

            // Names are registered only after every filter has been read, so a rejected name
            // throws with the read filters already in Filters.
            var nameManager = (NameManager)_eventManager.GetListener("NameManager");

            foreach (var f in Filters)
            {
                var strOutReason = "";
                if (!nameManager.AddNameNoVerify(f.Name, NameType.Filter, out strOutReason))
                {
                    throw new Exception("The filter name '" + f.Name + "' is invalid for the following reason: \n\n" + strOutReason);
                }
            }
        }

        /// <summary>
        /// Same filter block as the current version, followed by a group block: a count, then for
        /// each group a name line, an operator line and a list line. The group data only advances
        /// the stream and is not kept.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            Filters.Clear();

            //Read Filters
            int iNumFilters = oStudyFile.Stream.ReadLineInt32();
            for (int i = 0; i < iNumFilters; i++)
            {
                var f = new Filter();
                f.Load(oStudyFile, projectConversion, new Dictionary<string, object>());
                Filters.Add(f);
            }

            //Read Groups
            int iNumGroups = oStudyFile.Stream.ReadLineInt32();
            for (int i = 0; i < iNumGroups; i++)
            {
                oStudyFile.Stream.ReadLine();//group name
                oStudyFile.Stream.ReadLine();//group operator
                oStudyFile.Stream.ReadLineList();//group filters
            }

            var nameManager = (NameManager)_eventManager.GetListener("NameManager");

            foreach (var f in Filters)
            {
                var strOutReason = "";
                if (!nameManager.AddNameNoVerify(f.Name, NameType.Filter, out strOutReason))
                {
                    throw new Exception("The filter name '" + f.Name + "' is invalid for the following reason: \n\n" + strOutReason);
                }
            }
        }

        /// <summary>
        /// Yields each filter as a child node, in list order.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            foreach (var filter in Filters)
            {
                yield return filter;
            }
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        public FilterManager Clone()
        {
            // The new list holds each filter's Clone result in the same order, and the event
            // manager is shared with this instance.
            return new FilterManager(_eventManager) {Filters = Filters.Select(f => f.Clone()).ToList()};
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        protected bool Equals(FilterManager other)
        {
            // Uses object.Equals on the two lists, which for List<T> is reference equality, so two
            // managers match only when they share one list instance.
            return Equals(Filters, other.Filters);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as FilterManager;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return Filters == null ? 0 : Filters.GetHashCode();
        }

        /// <summary>
        /// Finds a Filter based on the given name. Returns null if a Filter with the given name was not found.
        /// </summary>
        public Filter FilterByName(string strFilterName)
        {
            // Uses an invariant-culture, case-insensitive comparison and returns the first match
            // in list order.
            return Filters.FirstOrDefault(oFilter => oFilter.Name.Equals(strFilterName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <returns>true if editor is valid, false if there are warnings/errors</returns>
        public bool VerifyRespFilterLogic(List<string> oFilterNames, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, out ErrorQueryList oResults)
        {
            oResults = new ErrorQueryList();

            foreach (var strFilter in oFilterNames)
            {
                var oFilter = Filters.Find(x => x.Name.Equals(strFilter, StringComparison.OrdinalIgnoreCase));

                if (oFilter == null)
                {
                    oResults.Add(new ErrorQueryInfo(ErrorQueryType.Warning, strFilter + " no longer exists and will not be applied to the respondent filter."));
                    continue;
                }

                var lResults = ScriptMethods.VerifyBooleanLogic(oFilter.Logic, symbolTable, configuration);

                if (lResults[0].Severity != CalvaVelResultStatus.Success)
                {
                    oResults.AddRange(lResults.Select(r => new ErrorQueryInfo(lResults[0].Severity == CalvaVelResultStatus.Warning ? ErrorQueryType.Warning : ErrorQueryType.Error, "Filter: '" + strFilter + "' - " + r.Message)));
                }
            }

            return oResults.Count(r => r.Type == ErrorQueryType.Error) == 0;
        }

        /// <summary>
        /// Builds two blocks separated by a blank line: the names joined with OR, then "Include
        /// respondent if " and each filter's logic joined with OR, with parentheses only when there
        /// is more than one name. For names A and B with logic x=1 and y=2, this gives "A OR B", a
        /// blank line, then "Include respondent if (x=1) OR (y=2)". An unknown name contributes
        /// "INVALID FILTER NAME" as its logic.
        /// </summary>
        public string FilterLogicToUserFriendly(List<string> oFilterNames)
        {
            if (oFilterNames.Count == 0)
            {
                return "All respondents included";
            }

            string strOutLogic = "", strNames = "";
            foreach (var strName in oFilterNames)
            {
                // strOutLogic is empty only before the first name is appended, so the prefix is
                // set once and separators follow for later names.
                if (strOutLogic == "")
                {
                    strNames = "Include respondent if ";
                }
                else
                {
                    strOutLogic += " OR ";
                    strNames += " OR ";
                }

                var oFilter = Filters.Find(x => x.Name.ToUpperInvariant() == strName.ToUpperInvariant());
                var strLogic = "INVALID FILTER NAME";

                if (oFilter != null)
                {
                    strLogic = oFilter.Logic;
                }

                strOutLogic += strName;
                if (oFilterNames.Count > 1)
                {
                    strNames += "(";
                }
                strNames += strLogic;
                if (oFilterNames.Count > 1)
                {
                    strNames += ")";
                }
            }

            return strOutLogic + "\r\n\r\n" + strNames;
        }

        /// <summary>
        /// Lists names only, without looking up their logic; for example, A and B give "Include
        /// respondent if A OR B".
        /// </summary>
        public static string GetRespFilterDescription(List<string> oFilterNames)
        {
            if (oFilterNames.Count > 0)
            {
                return "Include respondent if " + String.Join(" OR ", oFilterNames);
            }
            else
            {
                return "All respondents included";
            }
        }
    }
}
