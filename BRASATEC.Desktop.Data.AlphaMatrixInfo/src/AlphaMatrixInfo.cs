/*
 * Holds the settings for an alpha matrix: which of three modes is chosen, a custom prior made of a
 * means vector and a square variances matrix, and an ordered list of covariate descriptions. Each
 * stored value has an Xml-prefixed property that XmlSerializer reads and writes with no side
 * effects. The interface properties compare a new value with the stored one and call SetDirty only
 * on a real change, and SetDirty raises DirtyChanged. CodeCovariates turns raw covariate values
 * into a row whose length NumCodedCovariates predicts. QueryErrors checks only the fields that
 * matter for the current mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo
{
    public class AlphaMatrixInfo : IAlphaMatrixInfo, ISupportDirtyEvents, ISupportErrorQueries
    {
        /// <summary>
        /// Backing value for Type; assigning it directly, as deserialization does, skips SetDirty,
        /// so a freshly loaded object is not marked dirty.
        /// </summary>
        [XmlElement("Type")]
        public AlphaMatrixType XmlType { get; set; }

        /// <summary>
        /// Shared by XmlPriorMeans and CustomPriorAlphaMeans; stays null until one of them assigns
        /// it.
        /// </summary>
        private double[] _priorMeans;
        [XmlArray("PriorMeans")]
        public double[] XmlPriorMeans
        {
            get
            {
                // Never hands back null, so readers of the Xml form always get an array, empty
                // when no vector was set.
                if (_priorMeans == null)
                {
                    return Array.Empty<double>();
                }
                return _priorMeans;
            }
            set { _priorMeans = value; }
        }

        private double[,] _priorVariances;
        /// <summary>
        /// Exposes the matrix as jagged rows because XmlSerializer cannot serialize a rectangular
        /// array.
        /// </summary>
        [XmlArray("PriorVariances")]
        public double[][] XmlPriorVariances
        {
            get
            {
                if (_priorVariances == null)
                {
                    return Array.Empty<double[]>();
                }

                // One count serves both dimensions because every setter keeps the matrix square.
                var count = _priorVariances.RowCount();

                // Builds fresh rows on each read, so changing the returned arrays leaves the
                // stored matrix alone; for example, a 2×2 matrix comes back as two rows of two.
                var variances = new double[count][];
                for (var i = 0; i < count; i++)
                {
                    variances[i] = new double[count];
                    for (var j = 0; j < count; j++)
                    {
                        variances[i][j] = _priorVariances[i, j];
                    }
                }

                return variances;
            }
            set
            {
                if (value == null)
                {
                    _priorVariances = null;
                }
                else
                {
                    // The number of rows fixes both dimensions, so every row needs at least that
                    // many entries or the copy throws, and any extra entries are dropped.
                    var count = value.Length;

                    _priorVariances = new double[count, count];
                    for (var i = 0; i < count; i++)
                    {
                        for (var j = 0; j < count; j++)
                        {
                            _priorVariances[i, j] = value[i][j];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: position i here lines up with position i of the CodeCovariates input.
        /// </summary>
        private List<CovariateVariableInfo> _covariates = new List<CovariateVariableInfo>();
        [XmlArray("Covariates")]
        public CovariateVariableInfo[] XmlCovariates
        {
            get { return _covariates.ToArray(); }
            // The list is new, but it holds the same covariate objects as the incoming array.
            set { _covariates = new List<CovariateVariableInfo>(value); }
        }

        public AlphaMatrixInfo() { }

        #region IAlphaMatrixInfo

        [XmlIgnore]
        public AlphaMatrixType Type
        {
            get
            {
                return this.XmlType;
            }
            set
            {
                if (this.XmlType != value)
                {
                    this.XmlType = value;
                    this.SetDirty();
                }
            }
        }

       
        /// <summary>
        /// Constant; it does not follow the current Type.
        /// </summary>
        public AlphaMatrixType DefaultType
        {
            get
            {
                return AlphaMatrixType.Default;
            }
        }

      
        [XmlIgnore]
        public double[] CustomPriorAlphaMeans
        {
            get
            {
                return this._priorMeans;
            }
            set
            {
                // Unlike XmlPriorMeans, this setter rejects null.
                if (value == null)
                {
                    throw new ArgumentException("The means vector is null.");
                }

                // A new length always counts as a change. Equal lengths fall through to an
                // entry-by-entry compare, and if every entry matches, the stored array is kept and
                // no event fires. The caller's array is stored as is, so editing it later changes
                // this object without SetDirty.
                if (this._priorMeans == null || this._priorMeans.Length != value.Length)
                {
                    this._priorMeans = value;
                    this.SetDirty();
                    return;
                }

                for (int i = 0; i < value.Length; i++)
                {
                    if (value[i] != this._priorMeans[i])
                    {
                        this._priorMeans = value;
                        this.SetDirty();
                        break;
                    }
                }
            }
        }

       
        [XmlIgnore]
        public double[,] CustomPriorAlphaVariances
        {
            get
            {
                return this._priorVariances;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentException("The variances matrix is null.");
                }

                // Only square matrices are accepted, which lets the Xml form use a single count
                // for both dimensions.
                if (value.RowCount() != value.ColumnCount())
                {
                    throw new ArgumentException("The matrix is not square.");
                }

                // A change of size always replaces the matrix; a matrix of the same size is
                // replaced only if some entry differs.
                if (this._priorVariances == null || value.RowCount() != this._priorVariances.RowCount())
                {
                    this._priorVariances = value;
                    this.SetDirty();
                    return;
                }

                for (int i = 0; i < value.RowCount(); i++)
                {
                    for (int j = 0; j < value.ColumnCount(); j++)
                    {
                        if (value[i, j] != this._priorVariances[i, j])
                        {
                            this._priorVariances = value;
                            this.SetDirty();
                            break;
                        }
                    }
                }
            }
        }

       
        public int NumCovariates
        {
            get { return this._covariates.Count; }
        }

       
        public int NumIncludedCovariates
        {
            // Counts covariates with Include set, whatever their type.
            get { return this._covariates.Where(c => c.Include).Count(); }
        }

       
        [XmlIgnore]
        public IEnumerable<CovariateVariableInfo> CovariateInfo
        {
            get { return this._covariates; }
            set
            {
                // Null means no covariates: the list is cleared, and it is marked dirty only if it
                // held anything.
                if (value == null)
                {
                    if(this._covariates.Count != 0)
                    {
                        this._covariates.Clear();
                        this.SetDirty();
                    }
                }
                else
                {
                    // With equal counts, entries are compared position by position through
                    // CovariateVariableInfo.Equals, so a reordered list counts as a change. The
                    // incoming sequence may be enumerated several times.
                    if(value.Count() != this._covariates.Count)
                    {
                        this._covariates = new List<CovariateVariableInfo>(value);
                        this.SetDirty();
                    }
                    else
                    {
                        var valueArray = value.ToArray();
                        for(var i = 0; i < valueArray.Length; i++)
                        {
                            if(!valueArray[i].Equals(this._covariates[i]))
                            {
                                this._covariates = new List<CovariateVariableInfo>(value);
                                this.SetDirty();
                                break;
                            }
                        }
                    }
                }
            }
        }

      
        public void SetCovariate(int idx, bool bInclude, string strLabel, BRASATEC.Data.Abstractions.VariableType enumType, int iNumCategories)
        {
            // The index must name an existing covariate, since this edits one in place and cannot
            // add. Each differing field calls SetDirty on its own, so one call can raise
            // DirtyChanged up to four times.
            if (idx < 0 || idx >= this._covariates.Count)
            {
                throw new ArgumentException();
            }

            if (this._covariates[idx].Include != bInclude)
            {
                this._covariates[idx].Include = bInclude;
                this.SetDirty();
            }

            if (this._covariates[idx].Label != strLabel)
            {
                this._covariates[idx].Label = strLabel;
                this.SetDirty();
            }

            if (this._covariates[idx].Type != enumType)
            {
                this._covariates[idx].Type = enumType;
                this.SetDirty();
            }

            if (this._covariates[idx].CategoryCount != iNumCategories)
            {
                this._covariates[idx].CategoryCount = iNumCategories;
                this.SetDirty();
            }
        }

    
        public void SetIncludeCovariate(int idx, bool include)
        {
            // Same index rule as SetCovariate, but only the Include flag is touched.
            if (idx < 0 || idx >= this._covariates.Count)
            {
                throw new ArgumentException();
            }

            if (this._covariates[idx].Include != include)
            {
                this._covariates[idx].Include = include;
                this.SetDirty();
            }
        }

        public int NumCodedCovariates
        {
            get
            {
                // Starts at 1 for the constant entry that CodeCovariates puts first. A categorical
                // covariate with k categories takes k-1 columns because its last category is coded
                // as all zeros, and any other type takes one. Example: an included categorical
                // with 3 categories plus an included numeric gives 1 + 2 + 1 = 4, and excluded
                // covariates add nothing.
                int numCoded = 1;
                foreach (var covariate in this._covariates)
                {
                    if (covariate.Include)
                    {
                        if (covariate.Type == BRASATEC.Data.Abstractions.VariableType.Categorical)
                        {
                            numCoded += covariate.CategoryCount - 1;
                        }
                        else
                        {
                            numCoded += 1;
                        }
                    }
                }

                return numCoded;
            }
        }

        public double[] CodeCovariates(double[] adVariables)
        {
            // The input holds one value per covariate in list order, including excluded
            // covariates, whose values are then skipped.
            if (adVariables.Length != this._covariates.Count) { throw new Exception("The number of variables does not match the number of covariates."); }

            var rGReturn = new List<double>();
            // The leading constant 1 matches the start value of NumCodedCovariates.
            rGReturn.Add(1);
            for (var i = 0; i < adVariables.Length; i++)
            {
                if (this._covariates[i].Include)
                {
                    if (this._covariates[i].Type == BRASATEC.Data.Abstractions.VariableType.Categorical)
                    {
                        // Categories are numbered from 1 to CategoryCount. A fractional value or
                        // one outside that range throws, naming the covariate by its 1-based
                        // position.
                        if (adVariables[i] % 1 != 0)
                        {
                            throw new Exception($"Categorical covariate #{i + 1} may only contain integers.");
                        }

                        var tUsers = Convert.ToInt32(adVariables[i]);
                        if (tUsers < 1 || tUsers > this._covariates[i].CategoryCount)
                        {
                            throw new Exception($"An invalid category for categorical covariate #{i + 1} was encountered.");
                        }

                        // Value c below CategoryCount sets slot c-1, and the last category stays
                        // all zeros. With 3 categories, 1 gives [1,0], 2 gives [0,1] and 3 gives
                        // [0,0]; with a single category the block is empty.
                        var tGResult = new double[this._covariates[i].CategoryCount - 1];
                        if (tUsers < this._covariates[i].CategoryCount)
                        {
                            tGResult[tUsers - 1] = 1;
                        }
                        rGReturn.AddRange(tGResult);
                    }
                    else
                    {
                        // Values of any non-categorical type pass through unchanged. Example: a
                        // 3-category value of 2 followed by a numeric 5.5 gives [1, 0, 1, 5.5].
                        rGReturn.Add(adVariables[i]);
                    }
                }
            }

            return rGReturn.ToArray();
        }


        #endregion

        #region ISupportDirtyEvents

        /// <summary>
        /// Private backing event, so the public accessors can filter out repeat subscriptions.
        /// </summary>
        private event DirtyEventHandler EventDirtyChanged;
        public event DirtyEventHandler DirtyChanged
        {
            add
            {
                // A handler that is already subscribed is not added again, so it runs once per
                // raise however often it subscribes.
                if (this.EventDirtyChanged == null || !this.EventDirtyChanged.GetInvocationList().Contains(value))
                {
                    this.EventDirtyChanged += value;
                }
            }
            remove
            {
                this.EventDirtyChanged -= value;
            }
        }

        [XmlIgnore]
        public bool IsDirty { get; private set; }

        /// <summary>
        /// Raises DirtyChanged on every call, even when the object is already dirty, so listeners
        /// can see repeated Dirty notices.
        /// </summary>
        public void SetDirty()
        {
            this.IsDirty |= true;

            this.EventDirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        /// <summary>
        /// Always raises with NotDirty, even if the object was already clean.
        /// </summary>
        public void ClearDirty()
        {
            this.IsDirty = false;
            this.EventDirtyChanged?.Invoke(this, this.IsDirty ? DirtyEventArgs.Dirty : DirtyEventArgs.NotDirty);
        }

        #endregion

        #region ISupportErrorQueries

        public IEnumerable<ErrorQueryResult> QueryErrors(IDictionary<string, object> parameters = null)
        {
            var results = new ErrorQueryResultList();

            // Covariate checks run only in Covariates mode and matrix checks only in CustomPrior
            // mode, so Default mode yields an empty list.
            if (this.XmlType == AlphaMatrixType.Covariates)
            {
                for (var i = 0; i < this._covariates.Count; i++)
                {
                    // Adds one entry for each included categorical covariate with zero categories,
                    // so two such covariates give two identical errors. Excluded covariates are
                    // not checked.
                    if (this._covariates[i].Include && this._covariates[i].Type == BRASATEC.Data.Abstractions.VariableType.Categorical && this._covariates[i].CategoryCount == 0)
                    {
                        results.Add(ErrorQueryResultType.Error, "Error: A categorical covariate has zero categories.");
                    }
                }
            }

            if (this.XmlType == AlphaMatrixType.CustomPrior)
            {
                if (this._priorVariances != null)
                {
                    // Each flag stops its message after the first failing entry, so each kind of
                    // problem is reported at most once. A null matrix is not checked at all.
                    var bIsSymmetric = true;
                    var bDiagonalPositive = true;

                    var iSize = _priorVariances.RowCount();
                    for (var i = 0; i < iSize; i++)
                    {
                        for (var j = 0; j < iSize; j++)
                        {
                            // Diagonal entries must be strictly above zero. Off-diagonal pairs
                            // must match exactly, with no tolerance, so 0.1 against 0.1000001
                            // fails.
                            if (i == j && bDiagonalPositive && this._priorVariances[i, j] <= 0)
                            {
                                bDiagonalPositive = false;
                                results.Add(ErrorQueryResultType.Error, "Error: The prior alpha variances matrix contains a value less than or equal to zero in the diagonal.");
                            }
                            else if (i != j && bIsSymmetric && this._priorVariances[i, j] != this._priorVariances[j, i])
                            {
                                bIsSymmetric = false;
                                results.Add(ErrorQueryResultType.Error, "Error: The prior alpha variances matrix must be symmetric.");
                            }
                        }
                    }
                }
            }

            return results;
        }

        #endregion
    }
}
