/*
 * Holds a CSV file in memory as a header list and string-array records, read and written with
 * invariant culture. Load treats the first row of an existing file as column labels. Save writes
 * the headers, then each record in order.
 */
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Writers.Csv;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace BRASATEC.ZaldeVia.Classes;

[Obsolete]
public class CsvDocument
{
  #region Init

  public CsvDocument()
  {
    Headers = new List<string>();
    Records = new List<string[]>();
  }

  public static CsvDocument Load(string fileName)
  {
    // Null and empty names both raise ArgumentNullException. A missing file raises
    // FileNotFoundException before any reader is opened.
    if (string.IsNullOrEmpty(fileName))
    {
      throw new ArgumentNullException("fileName", "No file name supplied.");
    }

    if (!File.Exists(fileName))
    {
      throw new FileNotFoundException("Cannot load CSV file, the file does not exist.", fileName);
    }

    using (var reader = new CsvFileReader(fileName, true, CultureInfo.InvariantCulture))
    {
      var csvFile = new CsvDocument();
      csvFile.Headers = reader.ColumnLabels;

      var tokens = reader.ReadRecord();
      // ReadRecord returns null at end of file, which ends the loop.
      while (tokens != null)
      {
        csvFile.Records.Add(tokens);
        tokens = reader.ReadRecord();
      }

      return csvFile;
    }
  }

  #endregion

  #region Properties

  public IList<string> Headers { get; set; }

  public IList<string[]> Records { get; set; }

  #endregion

  #region Outputs

  public void Save(string fileName)
  {
    if (string.IsNullOrEmpty(fileName))
    {
      throw new ArgumentNullException("fileName", "No file name supplied.");
    }

    using (var writer = new CsvFileWriter(fileName, CultureInfo.InvariantCulture))
    {
      // Headers are written as the first record, so a saved file loads back with the same column
      // labels.
      writer.WriteRecord(Headers);
      foreach (var record in Records)
      {
        writer.WriteRecord(record);
      }
    }
  }

  #endregion
}
