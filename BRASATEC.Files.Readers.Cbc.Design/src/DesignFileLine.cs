/*
 * Turns one row of string tokens into its version, task and concept numbers and its attribute
 * values, replacing any parse failure with a generic error.
 */
using BRASATEC.Data.Conjoint.Design;
using System;

namespace BRASATEC.Files.Readers.Cbc.Design
{
    class DesignFileLine
    {
        public int Version = -1;
        public int Task = -1;
        public int Concept = -1;
        public double[] Attributes;
        public static DesignFileLine Create(string[] astrTokens)
        {
            if (astrTokens == null)
            {
                return null;
            }
            // Three id columns and at least one attribute are needed; null input returns null
            // instead.
            if (astrTokens.Length < 4)
            {
                throw new Exception("There are not enough tokens to create a task.");
            }
            var line = new DesignFileLine();
            try
            {
                int i = 0;
                line.Version = Convert.ToInt32(astrTokens[i++]);
                line.Task = Convert.ToInt32(astrTokens[i++]);
                line.Concept = Convert.ToInt32(astrTokens[i++]);
                // Every token after the first three is an attribute: tokens 1,2,3,4,1 give version
                // 1, task 2, concept 3 and attributes [4, 1].
                line.Attributes = new double[astrTokens.Length - 3];
                for (int j = 0; j < line.Attributes.Length; j++)
                {
                    line.Attributes[j] = Convert.ToDouble(astrTokens[i++]);
                }
                if (i != astrTokens.Length)
                {
                    throw new Exception();
                }
            }
            catch
            {
                // Convert parses with the current thread culture; the failing token is not
                // reported.
                throw new Exception("There was an error parsing a line.");
            }
            return line;
        }
    };
}
