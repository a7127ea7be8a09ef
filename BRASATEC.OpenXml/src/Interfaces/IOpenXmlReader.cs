using BRASATEC.OpenXml.Data;
using BRASATEC.OpenXml.Readers.Docx;
using System.Collections.Generic;
using System.IO;

namespace BRASATEC.OpenXml.Interfaces
{
    public interface IOpenXmlReader
    {
        /// <summary>
        /// The errors and warnings collected while reading. Read it after Read returns to see the
        /// problems found.
        /// </summary>
        IEnumerable<DocxReaderAlert> Alerts { get; }

        /// <summary>
        /// Reads an Open-XML file and parses a Lighthouse Studio questionnaire from it.
        /// </summary>
        /// <param name="path">The relative or absolute path to the Open-XML document</param>
        /// <returns>The parsed Lighthouse Studio questionnaire</returns>
        Questionnaire Read(string path);

        /// <summary>
        /// Reads an Open-XML file and parses a Lighthouse Studio questionnaire from it.
        /// </summary>
        /// <param name="stream">A stream of the Open-XML file to be parsed</param>
        /// <returns>The parsed Lighthouse Studio questionnaire</returns>
        Questionnaire Read(Stream stream);
    }
}
