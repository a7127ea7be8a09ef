/*
 * Holds three symbol table and configuration pairs, for authoring, analysis and data generation.
 * The constructor sets them once and they are exposed read-only. The non-generic ICloneable.Clone
 * forwards to the typed Clone, so both interfaces produce the same kind of copy.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;

namespace LighthouseStudio.Core.Classes.Parsing;

public class CalvaVelManager : ICalvaVelManager, ICloneable<ICalvaVelManager>, System.ICloneable
{
	object System.ICloneable.Clone()
	{
		return Clone();
	}

	/// <summary>
	/// The copy gets the result of Clone() on each symbol table, while the three configuration
	/// objects are passed on as the same references.
	/// </summary>
	public ICalvaVelManager Clone() => new CalvaVelManager(AuthoringSymbolTable.Clone(), AuthoringConfiguration, AnalysisSymbolTable.Clone(), AnalysisConfiguration, DataGeneratorSymbolTable.Clone(), DataGeneratorConfiguration);

	public CalvaVelManager(
        WritePerlSymbolTable authoringSymbolTable,
        ICalvaVelConfiguration authoringConfiguration,
        WritePerlSymbolTable analysisSymbolTable,
        ICalvaVelConfiguration analysisConfiguration,
        WritePerlSymbolTable dataGeneratorSymbolTable,
        ICalvaVelConfiguration dataGeneratorConfiguration)
    {
        AuthoringSymbolTable = authoringSymbolTable;
        AuthoringConfiguration = authoringConfiguration;

        AnalysisSymbolTable = analysisSymbolTable;
        AnalysisConfiguration = analysisConfiguration;

        DataGeneratorSymbolTable = dataGeneratorSymbolTable;
        DataGeneratorConfiguration = dataGeneratorConfiguration;
	}

	public WritePerlSymbolTable AuthoringSymbolTable { get; }
	public ICalvaVelConfiguration AuthoringConfiguration { get; }

    public WritePerlSymbolTable AnalysisSymbolTable { get; }
    public ICalvaVelConfiguration AnalysisConfiguration { get; }

    public WritePerlSymbolTable DataGeneratorSymbolTable { get; }
    public ICalvaVelConfiguration DataGeneratorConfiguration { get; }
}
