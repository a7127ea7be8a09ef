namespace BRASATEC.Analysis.Simulation.Conjoint.Abstractions
{
    /// <summary>
    /// A candidate of the genetic product search: one chromosome (value) per searched product
    /// attribute.
    /// </summary>
    public abstract class GeneticOrganismBase
    {
        public double[] Chromosomes { get; set; }
    }
}
