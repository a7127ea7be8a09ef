/*
 * Checks that a payload is a 1-based position in a question list. The allowed range 1..count comes
 * from the assigned IQList and the project's list manager. Setting List recomputes the cached
 * bounds, and the Min and Max overrides hand them to the inherited RangeVerifier<long> range
 * check. DefinedValidString also lists the 1-based positions of the respondent-specify and
 * exclusive items in the parent list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that a payload is a member of a finite, defined list
    /// </summary>
    public class ListVerifier : RangeVerifier<long>
    {
        /// <summary>
        /// Resolves a constructed list to its parent list, both when List is assigned and when
        /// DefinedValidString is built.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;
        private IQList _list;
        private long _min = 0;
        private long _max = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        public ListVerifier(string fieldType, IQList qList, ILighthouseProject lighthouseProject)
        {
            // The project must be stored before List is assigned, because the List setter reads it
            // for constructed lists.
            _lighthouseProject = lighthouseProject;
            FieldType = fieldType;
            List = qList;
        }

        /// <summary>
        /// List
        /// </summary>
        public IQList List
        {
            get
            {
                return _list;
            }
            set
            {
                _list = value;
                // With no list both bounds stay 0, and Verify accepts any value.
                if (_list == null)
                {
                    _min = 0;
                    _max = 0;
                    return;
                }
                // Positions are 1-based, so a list of 5 items gives the range 1-5.
                _min = 1;
                if (_list.ListType == QListType.Constructed)
                {
                    // A constructed list takes its item count from its parent list, not from
                    // itself.
                    var parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_list.Name);
                    _max = parentList.Count;
                }
                else // Predefined
                {
                    _max = ((PredefinedList) _list).Count;
                }
            }
        }

        /// <summary>
        /// DisplayExclusives
        /// </summary>
        public bool DisplayExclusives { get; set; }

        /// <summary>
        /// Max
        /// </summary>
        public override long Max
        {
            get { return _max; }
            // Assignments are ignored; the bound changes only through the List setter.
            set { }
        }

        /// <summary>
        /// Min
        /// </summary>
        public override long Min
        {
            get { return _min; }
            // Assignments are ignored; the lower bound is 1 with a list and 0 without one.
            set { }
        }

        /// <summary>
        /// A string representation of this object
        /// </summary>
        public override string DefinedValidString
        {
            get
            {
                StringBuilder sb = new StringBuilder(FieldType);
                if (_list == null)
                {
                    sb.AppendFormat("\r\nNo Assigned List - No Valid Values");
                    return sb.ToString();
                }
                var parentList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_list.Name);
                sb.AppendFormat("\r\nValid Values: 1-{0}", Max);
                string strSpecifies = string.Join(", ",
                    IterateList(parentList, i => i.IsRespondentSpecify).AsParallel());
                string strExclusives = string.Join(", ", IterateList(parentList, i => i.IsExclusive).AsParallel());
                if (strSpecifies.Length > 0)
                    sb.AppendFormat("\r\nOther Specify Values: {0}", strSpecifies);
                if (strExclusives.Length > 0 && DisplayExclusives)
                    sb.AppendFormat("\r\nExclusive Values: {0}", strExclusives);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verify that the <paramref name="value"/> is a valid position in the list
        /// </summary>
        public override bool Verify(object value)
        {
            if (_list == null)
                return true;
            // An empty string on a constructed list is accepted before the numeric range check is
            // reached.
            if (_list.ListType == QListType.Constructed && value is string && ((string)value).Length == 0)
                return true;
            return base.Verify(value);
        }

        /// <summary>
        /// Yields the 1-based positions of matching items as text, so matches at indexes 0 and 3
        /// give "1" and "4".
        /// </summary>
        internal static IEnumerable<string> IterateList(PredefinedList oList, Predicate<ListItem> predicate)
        {
            for (int i = 0; i < oList.Count; i++)
                if (predicate(oList[i]))
                    yield return (i + 1).ToString();
        }
    }
}
