using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Data
{
    /// <summary>
    /// One concept of a task: its level (or value) of each attribute.
    /// </summary>
    public class ConjointConcept
    {
        public double[] Attributes { get; private set; }

        public int NumAttributes => Attributes.Length;

        public double this[int iAttribute] => Attributes[iAttribute];

        public static ConjointConcept Create(IEnumerable<double> attributes)
        {
            return new ConjointConcept { Attributes = attributes.ToArray() };
        }
    }

    /// <summary>
    /// A task of a design: the concepts shown together.
    /// </summary>
    public class ConjointTask : List<ConjointConcept>
    {
        public static ConjointTask Empty => new ConjointTask();

        public int NumConcepts => Count;

        public IEnumerable<ConjointConcept> Concepts => this;

        public int NumAttributes => Count == 0 ? 0 : this[0].Attributes.Length;

        public double this[int iConcept, int iAttribute] => this[iConcept].Attributes[iAttribute];
    }

    /// <summary>
    /// The tasks of one design version.
    /// </summary>
    public class ConjointDesignVersion : List<ConjointTask>
    {
        public int Version { get; set; }

        public int NumTasks => Count;

        public IEnumerable<ConjointTask> Tasks => this;
    }

    /// <summary>
    /// Design versions by version number; an unknown version gives null.
    /// </summary>
    public class ConjointDesign : Dictionary<int, ConjointDesignVersion>
    {
        public new ConjointDesignVersion this[int iVersion]
        {
            get
            {
                ConjointDesignVersion version;
                return TryGetValue(iVersion, out version) ? version : null;
            }
            set
            {
                base[iVersion] = value;
            }
        }
    }
}
