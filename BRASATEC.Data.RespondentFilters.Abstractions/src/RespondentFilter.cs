using System.ComponentModel;

namespace BRASATEC.Data.RespondentFilters.Abstractions {
    /// <summary>
    /// A default-constructed filter has variable 0, Equal and value 0, so it counts as valid rather
    /// than empty.
    /// </summary>
    public class RespondentFilter {
        #region property Variable
        /// <summary>
        /// The respondent variable index
        /// </summary>
        private int _Variable;
        /// <summary>
        /// Gets or sets the respondent variable index
        /// </summary>
        public int Variable {
            get { return this._Variable; }
            set { this._Variable = value; }
        }
        #endregion

        #region property Comparator
        /// <summary>
        /// The comparison operator
        /// </summary>
        private RespondentFilterComparator _Comparator;
        /// <summary>
        /// Gets or sets the comparison operator
        /// </summary>
        public RespondentFilterComparator Comparator {
            get { return this._Comparator; }
            set { this._Comparator = value; }
        }
        #endregion

        #region property CompareValue
        /// <summary>
        /// The respondent value to compare against
        /// </summary>
        private double _CompareValue;
        /// <summary>
        /// Gets or sets the respondent value to compare against
        /// </summary>
        public double CompareValue {
            get { return this._CompareValue; }
            set { this._CompareValue = value; }
        }
        #endregion

        /// <summary>
        /// Gets the whether or not this filter is valid
        /// </summary>
        public bool IsValid {
            get {
                // The comparator is not checked, so any enum value, even a cast undefined integer,
                // passes.
                return (this.Variable >= 0) && (!double.IsNaN(this.CompareValue));
            }
        }

        /// <summary>
        /// Gets the whether or not the variable is valid
        /// </summary>
        public bool IsValidVariable {
            get {
                return (this.Variable >= 0);
            }
        }

        /// <summary>
        /// Gets whether or not the value is valid
        /// </summary>
        public bool IsValidValue {
            get {
                return (!double.IsNaN(this.CompareValue));
            }
        }

        public bool IsEmpty {
            get {
                // Empty needs both the -1 marker and NaN, so variable -2, or -1 with a number, is
                // neither empty nor valid.
                return (this.Variable == -1 && double.IsNaN(this.CompareValue));
            }
        }

        //--------------------------------------Constructors-------------------------------------//

        /// <summary>
        /// Instantiates a new instance of the RespondentFilter class
        /// </summary>
        public RespondentFilter() { }
        public RespondentFilter(int iVariable, RespondentFilterComparator enumComparator, double dCompareValue) {
            this.Variable = iVariable;
            this.Comparator = enumComparator;
            this.CompareValue = dCompareValue;
        }

        public override bool Equals(object obj) {
            // The type test turns away null and other types, so the typed overload is only reached
            // with a non-null filter.
            return obj is RespondentFilter && this.Equals(obj as RespondentFilter);
        }

        public bool Equals(RespondentFilter filter) {
            return
                this.Variable == filter.Variable &&
                this.Comparator == filter.Comparator &&
                this.CompareValue.Equals(filter.CompareValue);
        }

        public override int GetHashCode() {
            // Hashes the same three fields Equals compares; overflow wraps in the default
            // unchecked context.
            int hash = 17;
            hash = (hash * 31) + this.Variable.GetHashCode();
            hash = (hash * 31) + this.Comparator.GetHashCode();
            return (hash * 31) + this.CompareValue.GetHashCode();
        }
    }

    /// <summary>
    /// Members take implicit values 0 to 5, so reordering them changes stored values and hashes.
    /// Each Description holds the symbol shown in interfaces.
    /// </summary>
    public enum RespondentFilterComparator {
        [Description("=")]
        Equal,
        [Description("!=")]
        NotEqual,
        [Description(">")]
        GreaterThan,
        [Description("<")]
        LessThan,
        [Description(">=")]
        GreaterThanOrEqual,
        [Description("<=")]
        LessThanOrEqual
    }
}
