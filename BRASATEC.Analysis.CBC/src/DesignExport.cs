/*
 * Writes choice-task designs to a CSV file, one row per concept, with respondent ID, 1-based task
 * and concept numbers, the coded variables and the response Y. Create opens the file and stores
 * the coding settings. Each AddRespondent call filters and converts one respondent with those
 * settings and appends its rows, writing the header before the first respondent that gets past the
 * filter. Close or Dispose must follow so the buffered writer is flushed and the file released.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;

using BRASATEC.Analysis.CBC;

namespace BRASATEC.Analysis.CBC
{
	public class DesignExport : IDisposable
	{
		private StreamWriter writer;
		private string strFileName = string.Empty;
		int iNumVariables;

		private IAttributeModel AttributeModel;
		private IChoiceTaskListInfo TaskFilterInfo;
		private VariableCodingMethod VariableCoding = VariableCodingMethod.Effects;
		private ChoiceTaskNoneOption NoneOption;
		private BuildRespondentOptions BuildOptions;
		private ChoiceTaskResponseType ResponseType;
		private double TotalTaskWeight = 1.0;
		private IRespondentFilterInfo RespondentFilterInfo;
		private int iRespondentsWritten = 0;
		private bool bHeaderWritten = false;
		private global::System.Globalization.CultureInfo locale = global::System.Globalization.CultureInfo.CurrentCulture;

		private DesignExport()
		{
		}

		/// <summary>
		/// The finalizer closes the writer too, so unflushed rows are written even if Dispose is
		/// never called, as long as the stream is not finalized first; a failure there is ignored,
		/// since it would end the process.
		/// </summary>
		~DesignExport()
		{
			try { this.Close(); }
			catch (Exception) { }
		}

		public static DesignExport Create(string strFile, IAttributeModel model, IChoiceTaskListInfo taskfilters,
			ChoiceTaskNoneOption noneoption, BuildRespondentOptions options, VariableCodingMethod varcoding, ChoiceTaskResponseType responsetype, 
			double dTotalTaskWeight, IRespondentFilterInfo respfilters, global::System.Globalization.CultureInfo locale)
		{

			DesignExport ex = new DesignExport();
			ex.strFileName = strFile;
			// The file is created with a 128 MiB buffer and replaces any existing file of that
			// name.
			ex.writer = new StreamWriter(File.Create(strFile, 134217728, FileOptions.RandomAccess));
			ex.AttributeModel = model;
			ex.TaskFilterInfo = taskfilters;

			// The none option counts as a coded variable only when the build options keep it and
			// the task has a none option; the header label list below uses the same condition.
			ex.iNumVariables = ex.AttributeModel.GetCodedParameterCount(varcoding, false, !options.HasFlag(BuildRespondentOptions.RemoveNoneOption) && noneoption != ChoiceTaskNoneOption.None);
			ex.NoneOption = noneoption;
			ex.BuildOptions = options;
			ex.VariableCoding = varcoding;
			ex.ResponseType = responsetype;
			ex.TotalTaskWeight = dTotalTaskWeight;
			ex.RespondentFilterInfo = respfilters;
			ex.locale = locale;

			return ex;
		}

		public bool AddRespondent(CBCRespondent resp, ref string strResults)
		{
			try
			{
				// A filter that is absent or disabled lets every respondent through.
				if (RespondentFilterInfo != null && RespondentFilterInfo.Enabled && !RespondentFilterInfo.IsQualified(resp.Demographics))
				{
					strResults = $"**Respondent '{resp.ID}' was excluded by the respondent filters.";
					return false;
				}

				BuildRespondent r = resp.ToBuildResp(AttributeModel, TaskFilterInfo, ResponseType, NoneOption, VariableCoding, BuildOptions);
				// The header is written once, before the first respondent that reaches this point.
				if(!bHeaderWritten)
				{
					List<string> astrVarNames = new List<string>() { "Respondent", "Task", "Concept" };
					astrVarNames.AddRange(EffectsCodingHelpers.GetEffectsVariableLabels(AttributeModel, !BuildOptions.HasFlag(BuildRespondentOptions.RemoveNoneOption) && NoneOption != ChoiceTaskNoneOption.None, false));
					astrVarNames.Add("Y");
					writer.WriteLine(CSVFile.FormatLine(astrVarNames, locale, true));
					bHeaderWritten = true;
				}

				// A respondent with zero eligible tasks writes no rows and is not counted in
				// iRespondentsWritten.
				if (r.Tasks.Length > 0)
				{
					for (int t = 0; t < r.Tasks.Length; t++)
					{
						for (int c = 0; c < r.Tasks[t].X.RowCount(); c++)
						{
							// Task and concept numbers are written 1-based.
							List<string> astr = new List<string>() { resp.ID, string.Format("{0}", t + 1), string.Format("{0}", c + 1) };
							for (int j = 0; j < r.Tasks[t].X.ColumnCount(); j++)
							{
								// Values are formatted with locale, as is the line itself.
								astr.Add((r.Tasks[t].X[c, j]).ToString(locale));
							}
							astr.Add(r.Tasks[t].Y[c].ToString(locale));
							writer.WriteLine(CSVFile.FormatLine(astr, locale, true));
						}
					}
					iRespondentsWritten++;
				}
				else
				{
					//  Could occur when there's e.g. a no-none error.
					strResults = String.Format("**Respondent '{0}' was skipped because there were no eligible tasks for estimation.", resp.ID);
					return false;
				}
			}
			catch (Exception ex)
			{
				// Any failure, in the conversion or in writing, is reported through strResults
				// with a false result rather than thrown; rows of this respondent already written
				// stay in the file.
				strResults = ex.Message;
				return false;
			}

			return true;
		}

		public void Close()
		{
			// Setting writer to null makes repeated calls, as from Dispose and then the finalizer,
			// do nothing.
			if (writer != null)
			{
				writer.Close();
				writer = null;
			}

		}

		public void Dispose()
		{
			this.Close();
		}



	}
}
