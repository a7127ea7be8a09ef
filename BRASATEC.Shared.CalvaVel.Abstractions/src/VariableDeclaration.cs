using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Shared.CalvaVel.Abstractions
{
    /// <summary>
    /// A variable a script may use, with every type it can be read as, in the order given.
    /// </summary>
    public class VariableDeclaration
    {
        public VariableDeclaration(string name, CalvaVelType type, params CalvaVelType[] moreTypes)
        {
            Name = name;
            var types = new List<CalvaVelType> { type };
            types.AddRange((moreTypes ?? new CalvaVelType[0]).Where(t => !types.Contains(t)));
            Types = types;
        }

        public string Name { get; }

        public IReadOnlyCollection<CalvaVelType> Types { get; }
    }

    /// <summary>
    /// A variable inside loops: each loop level is given after a dot (Q1.2.3), and MaxDotNotation
    /// holds the number of iterations of each level.
    /// </summary>
    public class LoopVariableDeclaration : VariableDeclaration
    {
        public LoopVariableDeclaration(string name, List<int> maxDotNotation, CalvaVelType type, params CalvaVelType[] moreTypes)
            : base(name, type, moreTypes)
        {
            MaxDotNotation = maxDotNotation ?? new List<int>();
        }

        public List<int> MaxDotNotation { get; }
    }
}
