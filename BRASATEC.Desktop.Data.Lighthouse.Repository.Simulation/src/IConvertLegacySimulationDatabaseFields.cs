/*
 * Contract for decoding a legacy binary settings blob into key/value pairs.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Simulation
{
    public interface IConvertLegacySimulationDatabaseFields
    {
        IDictionary<string, string> ConvertBinaryFormat(byte[] contents);
    }
}
