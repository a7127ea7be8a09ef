using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace BRASATEC.Files.Readers.Cbc
{
    /// <summary>
    /// A constraints file that reads the constraints file that describes all the constraints for
    /// the problems. The previous file format should no longer be used.
    /// </summary>
    public class LegacyConstraintFileReader
    {
        #region Constructors
        /// <summary>
        /// Constructs a new constraint file reader.
        /// </summary>
        /// <param name="fileName">The file to be read in.</param>
        public LegacyConstraintFileReader(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException($"The file '{fileName}' could not be located.");
            }
            var constraints = new List<CbcConstraint>();
            foreach (var line in File.ReadAllLines(fileName))
            {
                // Blank or whitespace-only lines are skipped, so an empty file yields an empty
                // Constraints array rather than an error.
                if (!String.IsNullOrWhiteSpace(line))
                {
                    var tokens = line.Tokenize();
                    // One malformed line rejects the whole file, and no constraints are kept.
                    if (tokens.Length != 3)
                    {
                        throw new Exception("A constraints file must have 3 numbers on each line.");
                    }
                    if (!Array.TrueForAll(tokens, s => s.IsInteger()))
                    {
                        throw new Exception("A constraints file must have 3 integers on each line.");
                    }
                    var numbers = tokens.Select(s => Convert.ToInt32(s)).ToArray();
                    // A zero third value selects a linear zero constraint; its direction follows
                    // the sign of the second value, so a second value of 0 or below gives
                    // LessThan, e.g. "4 0 0" yields LessThan and "4 2 0" yields
                    // GreaterThan.
                    if (numbers[2] == 0)
                    {
                        constraints.Add(new CbcLinearZeroConstraint(numbers[0], numbers[1] > 0 ? CbcConstraintComparator.GreaterThan : CbcConstraintComparator.LessThan));
                    }
                    else
                    {
                        // Any nonzero third value, negative included, makes a level constraint
                        // from all three numbers in file order.
                        constraints.Add(new CbcLevelConstraint(numbers[0], numbers[1], numbers[2]));
                    }
                }
            }
            Constraints = constraints.ToArray();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the constraints read from the file.
        /// </summary>
        public CbcConstraint[] Constraints { get; private set; }
        #endregion
    }
}
