using System;
using System.Collections.Generic;
using BRASATEC.Data.IO;
using System.Globalization;

namespace BRASATEC.Data.CBC
{
	/// <summary>
	/// Converts a CHO file to a CHS file and can overwrite each respondent's concept responses with
	/// values from a delimited sum file.
	/// </summary>
	public static class ChoToChsConverter
	{

		/// <summary>
		/// Converts a CHO file into a CHS file.
		/// </summary>
		/// <param name="strChs">CHS file to be created (full/relative path)</param>
		/// <param name="strCho">CHO file to be read (full/relative path)</param>
		/// <param name="strResponseFile">(Optional) The file of sum values to merge into the CHS file that has been created</param>
		/// <param name="locale">Culture used to read the response file</param>
		/// <param name="strResults">Receives the error message if the conversion fails</param>
		/// <returns>True if the conversion succeeded</returns>
		public static bool Convert(string strChs, string strCho, string strResponseFile, CultureInfo locale, ref string strResults)
		{
			bool bResults = true;

			try
			{
				using (LegacyChoiceFileReader cho_reader = LegacyChoiceFileReader.Open(strCho))
				{
					// The writer takes the none option from the reader, so the CHS file keeps the same
					// none-option layout as the CHO file.
					using (LegacyChoiceFileWriter chs_writer = LegacyChoiceFileWriter.Create(strChs, cho_reader.NoneOption))
					{
						ConstantSumResponses responses = null;
						// Only an empty string skips the merge. A null path is not equal to
						// String.Empty, so it is passed on to ReadSumData.
						if (strResponseFile != String.Empty)
						{
							string errorString = String.Empty;
							responses = ConstantSumResponses.ReadSumData(strResponseFile, locale, ref errorString);
							if (responses == null)
							{
								// ReadSumData reports failure by returning null and filling
								// errorString. Rethrowing here sends the message to strResults
								// through the catch below.
								throw new Exception(errorString);
							}
						}

						CBCRespondent cbc_respondent = null;
						while (cho_reader.ReadNextRespondent(out cbc_respondent))
						{
							// Assign responses
							if (responses != null)
							{
								// Sum values are read in a flat order, task by task and concept by
								// concept within each task. With 3 tasks of 4 concepts, task 2
								// concept 1 reads value index 4.
								int resp_idx = 0;
								for (int iTask = 0; iTask < cbc_respondent.TaskCount; iTask++)
								{
									for (int iConcept = 0; iConcept < cbc_respondent.Tasks[iTask].NumConcepts; iConcept++)
									{
										// Throws if the respondent ID is not in the sum file or
										// has too few values. The catch below then stops the whole
										// conversion and records the message.
										cbc_respondent.Tasks[iTask].Responses[iConcept] = responses[cbc_respondent.ID, resp_idx++];
									}
								}
							}

							// Write the respondent ...
							chs_writer.AddRespondent(cbc_respondent);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Respondents already written before the failure stay in the CHS file. The
				// caller only learns of the failure from the false return value.
				strResults = e.Message;
				bResults = false;
			}
			return bResults;
		}


		/// <summary>
		/// Holds per-respondent sum values, keyed by the ID string exactly as read. No trimming or
		/// case folding is applied to the ID.
		/// </summary>
		private class ConstantSumResponses
		{
			private Dictionary<string, double[]> dicRespondents = new Dictionary<string, double[]>();

			public double this[string id, int idx]
			{
				get
				{
					if (!dicRespondents.ContainsKey(id))
					{
						throw new ArgumentException(String.Format("The respondent ({0}) was not found in the response file.", id));
					}
					double[] responses = dicRespondents[id];
					// Extra values in a row are ignored. Only a row that is too short is an error.
					if (idx >= responses.Length)
					{
						throw new ArgumentException(String.Format("Respondent {0} is missing a value (#{1}) in the response file.  Please check the file to make sure it is complete.", id, idx + 1));
					}
					return responses[idx];
				}
			}

			/// <summary>
			/// Returns null and sets strResults on any row or parse error. An exception from
			/// reading the header line is thrown to the caller instead.
			/// </summary>
			public static ConstantSumResponses ReadSumData(string strFile, CultureInfo locale, ref string strResults)
			{
				ConstantSumResponses responses = new ConstantSumResponses();
				CSVFileReader csvFile = CSVFileReader.Open(strFile, locale);

				// Peek to see if this looks like a header line
				//    Header:  1, 2, 3, 4, 5           -->  5 is not a double, so we assume this is a header
				// No Header:  1, 2, 3, 4, 5.5         -->  all columns parse as doubles, assume no header
				try
				{
					string[] header_line = csvFile.ColumnLabels;
					bool is_header = false;
					foreach (string token in header_line)
					{
						double test_num;
						// Parsed with locale, like the values below.
						if (!double.TryParse(token, NumberStyles.Float | NumberStyles.AllowThousands, locale, out test_num))
						{
							is_header = true;
							break;
						}
					}
					// If this line is a header, skip it ...
					if (is_header)
					{
						// ColumnLabels appears to peek at the first line. It is consumed here only
						// when it looks like a header, so a numeric first line is still read as
						// data.
						csvFile.ReadLine();
					}
				}
				catch
				{
					throw new Exception("There was an error attempting to read the header line.");
				}

				// Read the lines in the file ...
				try
				{
					string[] split = csvFile.ReadLine();
					// Reading stops at the first empty row, so any rows after a blank line are
					// never read.
					while ((split != null) && (split.Length != 0))
					{
						int tokenIdx = 0;

						// Get the respondent number
						string id = split[tokenIdx++];

						// Get the doubles
						double[] values = new double[split.Length - 1];
						for (int idx = 0; idx < values.Length; idx++)
						{
							try
							{
								values[idx] = 0.0;
								// A blank field becomes 0.0 instead of raising an error.
								if (split[tokenIdx].Trim().Length > 0)
								{
									values[idx] = double.Parse(split[tokenIdx], locale);
								}
							}
							catch (FormatException)
							{
								// tokenIdx + 1 turns the index into a 1-based column number,
								// counting the ID column as column 1.
								throw new FormatException(String.Format("The field '{0}' for respondent {1}, column {2} is not a valid number.", split[tokenIdx], id, tokenIdx + 1));
							}
							tokenIdx++;
						}

						// Add the respondent to the dictionary
						if (responses.dicRespondents.ContainsKey(id))
						{
							// A duplicate ID is rejected rather than overwritten, so one
							// respondent's values never silently replace another's.
							throw new ArgumentException(String.Format("At least two respondents have the same respondent number ({0}).  Please correct this before continuing.", id));
						}
						responses.dicRespondents[id] = values;

						split = csvFile.ReadLine();
					}

				}
				catch (Exception ex)
				{
					strResults = ex.Message;
					return null;
				}
				return responses;
			}
		}
	}
}
