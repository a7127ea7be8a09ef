/*
 * Loads a text file of constraints, one line of three integers per constraint, into Constraint
 * objects. Empty lines are skipped; any other line without exactly three integer tokens throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BRASATEC.Data.CBC
{
    public class LegacyConstraintFileReader
    {
        public Constraint[] Constraints { get; private set; }

        private LegacyConstraintFileReader()
        {
        }

        public static LegacyConstraintFileReader Read(string strFile)
        {
            if (!File.Exists(strFile))
            {
                throw new FileNotFoundException(string.Format("The file '{0}' could not be located.",strFile));
            }

            List<Constraint> listConstraints = new List<Constraint>();

            string[] lines = File.ReadAllLines(strFile);
            foreach (string line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    string[] tokens = line.Tokenize();
                    
                    if (tokens.Length != 3)
                    {
                        throw new Exception("A constraints file must have 3 numbers on each line.");
                    }
                    if (!Array.TrueForAll(tokens, s => s.IsInteger()))
                    {
                        throw new Exception("A constraints file must have 3 integers on each line.");
                    }

                    int[] ints = tokens.Select(s => Convert.ToInt32(s)).ToArray();

                    // A third value of 0 adds a LinearZeroConstraint as well as the
                    // LevelConstraint. For example, "2 1 0" gives LinearZero(2, GreaterThan) and
                    // then Level(2, 1, 0), and "2 -1 0" uses LessThan.
                    if (ints[2] == 0)
                    {
                        listConstraints.Add(new LinearZeroConstraint(ints[0], (ints[1] > 0) ? ConstraintComparator.GreaterThan : ConstraintComparator.LessThan));
                    }
                    listConstraints.Add(new LevelConstraint(ints[0], ints[1], ints[2]));
                }
            }

            return new LegacyConstraintFileReader() { Constraints = listConstraints.ToArray() };
        }
    }
}
