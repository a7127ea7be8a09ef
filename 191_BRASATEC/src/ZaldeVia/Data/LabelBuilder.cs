using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Data {

    public class LabelBuilder : List<string> {

        #region Constructors/Destructors

        public LabelBuilder() {
        }

        #endregion

        /// <summary>
        /// Joins the parts with underscores in list order, e.g. "a","b","c" gives "a_b_c"; an empty
        /// builder gives an empty string.
        /// </summary>
        public string GetString() {
            return string.Join("_", this);
        }

        public LabelBuilder Clone() {
            var clone = new LabelBuilder();
            clone.AddRange(this);
            return clone;
        }
    }
}
