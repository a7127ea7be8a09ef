using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Data {

    public class LabelBuilder : List<string> {

        #region Constructors/Destructors

        public LabelBuilder() {
        }

        #endregion

        /// <summary>
        /// Parts that may be shortened: each keeps at least its MinLength characters, and parts of
        /// lower Priority are shortened first.
        /// </summary>
        public List<LabelPart> Parts { get; } = new List<LabelPart>();

        /// <summary>
        /// Joins the parts with underscores in list order, e.g. "a","b","c" gives "a_b_c"; an empty
        /// builder gives an empty string.
        /// </summary>
        public string GetString() {
            return string.Join("_", this);
        }

        /// <summary>
        /// Joins the list's strings, then the Parts, with underscores. While the result is longer than
        /// maxLength, the part of lowest Priority that is still longer than its MinLength is cut from the
        /// end (never below MinLength); the list's strings are never cut. A part cut to nothing is left
        /// out with its underscore unless keepEmptyParts is set.
        /// </summary>
        public string GetString(int maxLength, bool keepEmptyParts) {
            var parts = this.Select(s => new LabelPart(s, s.Length, int.MaxValue)).Concat(Parts.Select(p => p.Clone())).ToList();
            string Join() => string.Join("_", parts.Where(p => keepEmptyParts || p.Label.Length > 0).Select(p => p.Label));
            var label = Join();
            while (label.Length > maxLength) {
                var part = parts.Where(p => p.Label.Length > p.MinLength).OrderBy(p => p.Priority).FirstOrDefault();
                if (part == null) {
                    break;
                }
                part.Label = part.Label.Substring(0, System.Math.Max(part.MinLength, part.Label.Length - (label.Length - maxLength)));
                label = Join();
            }
            return label;
        }

        public LabelBuilder Clone() {
            var clone = new LabelBuilder();
            clone.AddRange(this);
            clone.Parts.AddRange(Parts.Select(p => p.Clone()));
            return clone;
        }
    }
}
