/*
 * Declares a cloneable holder of paired Perl-writer symbol tables and CalvaVel configurations, one
 * pair each for authoring, analysis and data generation.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Shared.CalvaVel.PerlWriter;

namespace LighthouseStudio.Core.Classes.Parsing
{
	public interface ICalvaVelManager : ICloneable<ICalvaVelManager>
	{
		WritePerlSymbolTable AuthoringSymbolTable { get; }

		ICalvaVelConfiguration AuthoringConfiguration { get; }

		WritePerlSymbolTable AnalysisSymbolTable { get; }

		ICalvaVelConfiguration AnalysisConfiguration { get; }

		WritePerlSymbolTable DataGeneratorSymbolTable { get; }

		ICalvaVelConfiguration DataGeneratorConfiguration { get; }
	}
}
