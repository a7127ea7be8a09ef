/*
 * Copies a legacy choice file to a new choice file and can replace each concept's response with
 * values from a separate constant-sum CSV. The nested ConstantSumResponses loads that CSV into a
 * map keyed by respondent ID. Convert loads it before reading any respondents, then passes each
 * respondent from reader to writer, filling responses in task order and then concept order. Errors
 * come back as a message in strResults and a false return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Files.Readers.Csv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Writers.Cbc.LegacyCho;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    [ExcludeFromCodeCoverage]
    public static class ChoToChsConverter
    {
        /// <summary>
        /// Holds one array of values per respondent ID, read in a single pass and then looked up by
        /// ID and position.
        /// </summary>
        private class ConstantSumResponses
        {
			private readonly Dictionary<string, double[]> _respondents = new Dictionary<string, double[]>();

            /// <summary>
            /// Throws ArgumentException for an unknown ID or a position past the end of that
            /// respondent's row. Convert's catch handles it.
            /// </summary>
            public double this[string id, int idx]
			{
				get
				{
				    if (!_respondents.ContainsKey(id)) throw new ArgumentException($"The respondent ({id}) was not found in the response file.");
				    var resp = _respondents[id];
				    if (idx >= resp.Length) throw new ArgumentException($"Respondent {id} is missing a value (#{idx + 1}) in the response file.  Please check the file to make sure it is complete.");
				    return resp[idx];
				}
			}

			/// <summary>
			/// Reads the sum data.
			/// </summary>
			/// <param name="strFile">The file name.</param>
			/// <param name="locale">The locale.</param>
			/// <param name="strResults">Description of any error that occured.</param>
			public static ConstantSumResponses ReadSumData(string strFile, CultureInfo locale, ref string strResults)
			{
				var csResp = new ConstantSumResponses();

				var qf = new NumericCsvFileReader(strFile, locale, new int[] { });
				try
				{
					var strArr = qf.ReadRecord();
					// Reading stops at the end of the file or at the first empty record.
					while (strArr != null && strArr.Length != 0)
					{
						var x = 0;

						// The first field is the respondent ID and the rest are values, so the row
						// "17,10,0,90" gives ID "17" and values 10, 0 and 90.
						var id = strArr[x++];

						var vals = new double[strArr.Length - 1];
						for (var i = 0; i < vals.Length; i++)
						{
							try
							{
								vals[i] = 0;
								// Blank fields count as 0; the parse uses the locale argument.
								if (strArr[x].Trim().Length > 0)
									vals[i] = Double.Parse(strArr[x], locale);
							}
							catch (FormatException)
							{
								// The column number counts the ID field as column 1.
								throw new FormatException($"The field '{strArr[x]}' for respondent {id}, column {x + 1} is not a valid number.");
							}
							x++;
						}

						// Duplicate respondent IDs are rejected, so each lookup can match only one
						// row.
						if (csResp._respondents.ContainsKey(id)) throw new ArgumentException($"At least two respondents have the same respondent number ({id}).  Please correct this before continuing.");

						csResp._respondents[id] = vals;

                        strArr = qf.ReadRecord();
					}
				}
				catch (Exception ex)
				{
					// Any error gives null with its message in strResults, and Convert turns that
					// into an exception.
					strResults = ex.Message;
					return null;
				}

				return csResp;
			}
		}

		/// <summary>
		/// Converts the specified CHO file to CHS.
		/// </summary>
		/// <param name="strChs">The CHS file name.</param>
        /// <param name="strCho">The CHO file name.</param>
        /// <param name="strResponseFile">The constant sum response file name.</param>
        /// <param name="locale">The locale.</param>
        /// <param name="strResults">Description of any error that occured.</param>
        public static bool Convert(string strChs, string strCho, string strResponseFile, CultureInfo locale, ref string strResults)
        {
            var returnVal = true;

            try
            {
                using (var cfReader = LegacyChoiceFileReader.Open(strCho))
                {
                    using (var cfWriter = new LegacyChoiceFileWriter(strChs, cfReader.NoneOption))
                    {
                        ConstantSumResponses csResps = null;
                        // With an empty response file name, csResps stays null and responses are
                        // copied unchanged.
                        if (strResponseFile != string.Empty)
                        {
                            var tmpResults = string.Empty;
                            csResps = ConstantSumResponses.ReadSumData(strResponseFile, locale, ref tmpResults);
                            if (csResps == null)
                                throw new Exception(tmpResults);
                        }

                        var resp = cfReader.ReadNextRespondent();
                        while (resp != null)
                        {
                            // Update the responses if needed
                            if (csResps != null)
                            {
                                // The value index keeps running across all of a respondent's
                                // tasks. With tasks of 3 and 2 concepts, the first concept of the
                                // second task takes index 3, the fourth value.
                                var count = 0;

                                for (var i = 0; i < resp.TaskCount; i++)
                                {
                                    for (var j = 0; j < resp.Tasks[i].NumConcepts; j++)
                                        resp.Tasks[i].Responses[j] = csResps[resp.ID, count++];
                                }
                            }

                            // The respondent is written with any responses changed in place above.
                            cfWriter.AddRespondent(resp);
                            resp = cfReader.ReadNextRespondent();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                strResults = ex.Message;
                returnVal = false;
            }

            return returnVal;
        }
    }
}
