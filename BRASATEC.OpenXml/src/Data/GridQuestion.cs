using System;
using System.Linq;

namespace BRASATEC.OpenXml.Data
{
    /// <summary>
    /// Grid questions ask about several rows against a set of columns.
    /// </summary>
    public class GridQuestion : Question
    {
        /// <summary>
        /// Gets or sets the different types of inputs allowed in grids.
        /// </summary>
        public GridInputType Type { get; set; }

        /// <summary>
        /// Gets or sets the type of list the rows of the grid are derived from.
        /// </summary>
        public BrasatecList RowList { get; set; } = new BrasatecList();

        /// <summary>
        /// Gets or sets the type of list the columns of the grid are derived from.
        /// </summary>
        public BrasatecList ColumnList { get; set; } = new BrasatecList();

        /// <summary>
        /// Gets or sets the orientation of this question's grid.  "Rows" provides a row oriented
        /// grid.  "Columns" provides a column oriented grid.
        /// </summary>
        public GridDirection Direction { get; set; }

        /// <summary>
        /// If true, the rows of the grid will be displayed in a random order.  Their matched content
        /// (labels, matching field ids, etc) will be displayed together in their new order.
        /// </summary>
        public bool RandomizeRows { get; set; }

        /// <summary>
        /// If true, the columns in the grid will be displayed in a random order.  (Default) columns
        /// will not change relative position, and labels and content will be relative to this customer
        /// supplied order.
        /// </summary>
        public bool RandomizeColumns { get; set; }

        /// <summary>
        /// The minimum value or selection count for grids.
        /// </summary>
        public double? Minimum { get; set; }

        /// <summary>
        /// The maximum value or selection count for grids.
        /// </summary>
        public double? Maximum { get; set; }

        /// <summary>
        /// The value interpretted by Lighthouse Studio as a "don't know"
        /// for grid questions.
        /// </summary>
        public double? DontKnow { get; set; }

        /// <summary>
        /// Nullable, so null means the setting was never given, which is distinct from false.
        /// </summary>
        public bool? AllowDecimals { get; set; }

        /// <summary>
        /// Nullable, so null means neither single line nor multiple lines was given.
        /// </summary>
        public bool? MultipleLines { get; set; }
    }
}
