using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("ConjointSimulation.Tests")]
