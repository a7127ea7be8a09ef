/*
 * Declares an importer contract: read a document by file name, list alerts, run queries and
 * actions, write, clear.
 */
using System.Collections.Generic;

namespace WordImportModule
{
    public interface IWordImporter
    {
        void ReadWordDocument(string fileName);
        IList<string> GetAlerts();
        void InitiateQueries();
        void InitiateActions();
        void WriteStudy();
        void Clear();
    }
}
