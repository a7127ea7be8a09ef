using System;
using System.Text;
using System.IO;
using BRASATEC.Data.Conjoint;
using BRASATEC.Application;

namespace BRASATEC.Data.CBC
{
	/// <summary>
	/// Writes one CSV row per concept: respondent, task, concept, each attribute's level, then the
	/// response.
	/// </summary>
	public static class ChoToCSVConverter
	{

		/// <summary>
		/// Converts a CHO file into a single CSV file.
		/// </summary>
		/// <param name="strCsv">CSV file to be created (full/relative path)</param>
		/// <param name="strCho">CHO file to be read (full/relative path)</param>
		/// <param name="locale">Culture whose list separator is used in the CSV file</param>
		/// <param name="progress">(Optional) Progress meter that allows cancelling</param>
		/// <param name="strResults">Receives the error message if the conversion fails</param>
		/// <returns>True if no error occurred</returns>
		public static bool Convert(string strCsv, string strCho, System.Globalization.CultureInfo locale, IProgressMeter progress, ref string strResults)
		{
			bool bResults = true;

			LegacyChoiceFileReader cho_reader = null;
			try
			{
				// The none option is checked before the file is fully opened, so an unsupported
				// dual-response file fails before the CSV is created.
				if (LegacyChoiceFileReader.GetQuickNoneOption(strCho) == ChoiceTaskNoneOption.DualResponse)
				{
					throw new Exception("Using a dual response none option is not compatible with single CSV file layouts.  Conversion cannot continue.");
				}
				cho_reader = LegacyChoiceFileReader.Open(strCho);

				// The file is written as ASCII, so any non-ASCII characters in IDs or separators
				// are not kept.
				using (StreamWriter sw = new StreamWriter(strCsv, false, UnicodeEncoding.ASCII))
				{
					// Keep track of whether or not we have written the header yet
					bool hasHeader = false;
					// Initialize the progress meter
					if (progress != null)
					{
						progress.EnableCancel(true);
						progress.EnableVisualProgress(false);
						progress.Begin();
					}


					// Loop through each CHO file and write the lines as single rows in the CSV ...
					CBCRespondent respondent = null;
					while (cho_reader.ReadNextRespondent(out respondent))
					{
						if (progress != null)
						{
							if (progress.CheckForCancel())
							{
								// The writer is closed before the delete so the file handle is
								// released. The using block's later dispose of the closed writer
								// has no further effect.
								sw.Close();
								File.Delete(strCsv);
								break;
							}
						}

						// Write the header the first time only ...
						// NOTE:  This is an important assumption here!
						//
						//		  The assumption is that all CHO files have the same
						//		  number of labels.  If it is found to be otherwise on
						//		  a given CHO file, "bad things will happen", as it is
						//		  expected that this is a pretty common occurence, this
						//		  should perhaps be verified, warned, and/or logged when
						//		  it occurs.
						if (!hasHeader)
						{
							hasHeader = true;

							// Columns are separated by the locale's list separator, for example
							// ";" in cultures that use a decimal comma.
							sw.Write("RespondentNumber{0}Task{0}Concept", locale.TextInfo.ListSeparator);
							int numAttributes = 0;
							// A first respondent with no tasks produces a header with no attribute
							// columns, even if later respondents have attributes.
							if (respondent.TaskCount > 0)
							{
								numAttributes = respondent.Tasks[0].NumAttributes;
							}
							for (int i = 0; i < numAttributes; i++)
							{
								sw.Write("{0}Attribute{1}", locale.TextInfo.ListSeparator, i + 1);
							}
							sw.WriteLine("{0}Response", locale.TextInfo.ListSeparator);
						}

						// Write the task to the file ...
						for (int iTask = 0; iTask < respondent.TaskCount; iTask++)
						{
							for (int iConcept = 0; iConcept < respondent.Tasks[iTask].NumConcepts; iConcept++)
							{
								sw.Write(respondent.ID);
								sw.Write("{0}{1}{0}{2}", locale.TextInfo.ListSeparator, iTask + 1, iConcept + 1);
								// Each row writes its own task's attribute count. Rows can
								// therefore have more or fewer columns than the header, which is
								// sized from the first respondent only.
								for (int iAtt = 0; iAtt < respondent.Tasks[iTask].NumAttributes; iAtt++)
								{
									sw.Write("{0}{1}", locale.TextInfo.ListSeparator, respondent.Tasks[iTask].Concepts[iConcept, iAtt]);
								}
								sw.WriteLine("{0}{1}", locale.TextInfo.ListSeparator, respondent.Tasks[iTask].Responses[iConcept]);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				strResults = ex.Message;
				bResults = false;
			}
			finally
			{
				// Runs on success, error and cancel alike, so the reader is closed and the meter
				// ended on every path.
				if ((cho_reader != null) && (cho_reader.IsOpen)) cho_reader.Close();
				if (progress != null) progress.End();
			}
			return bResults;
		}
	}
}
