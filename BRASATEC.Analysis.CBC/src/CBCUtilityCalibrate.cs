/*
 * Rescales each respondent's part-worth utilities against that respondent's stated calibration
 * responses and writes them to a new utility file. Calibrate drives the work in a fixed order:
 * ReadUtilityFile loads the model header and each respondent's utilities into dicRespondents, and
 * ReadDataFile then attaches that respondent's calibration concepts. Each respondent gets an
 * intercept and slope from UtilityCalibrate.Calibrate, fitted either on concept utility sums from
 * GetUtilitySums or on two synthetic concepts from CreateDefaultConcepts. The calibrated utilities
 * are written under the same header that was read.
 */
using System;
using BRASATEC;
using System.Collections.Generic;
using System.Diagnostics;
using BRASATEC.Data;

using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Legacy;
using BRASATEC.Application;

namespace BRASATEC.Analysis.CBC
{
	public class CBCUtilityCalibrate
	{
		#region Classes

		internal class CalibrationInfo
		{
			#region Properties

			/// <summary>
			/// One 1-based level number per attribute, in attribute order.
			/// </summary>
			public int[] Levels { get; set; }
			public double Response { get; set; }

			#endregion
		}

		internal class RespondentInfo
		{
			#region Properties

			public int RespNum { get; set; }
			public int InterviewDuration { get; set; }
			public double[] MergedVariables { get; set; }
			public CalibrationInfo[] CalibrationInfo { get; set; }
			public double[] Utilities { get; set; }

			/// <summary>
			/// Builds a new array on each call, so Calibrate can rescale it without changing the
			/// stored responses. Returns null when the respondent has no concepts.
			/// </summary>
			public double[] Responses
			{
				get
				{
					if (CalibrationInfo == null)
						return null;

					double[] resp = new double[CalibrationInfo.Length];

					for (int i = 0; i < CalibrationInfo.Length; i++)
					{
						resp[i] = CalibrationInfo[i].Response;
					}

					return resp;
				}
			}

 			#endregion
		}

		#endregion

		#region Data Members

		/// <summary>
		/// Keyed by respondent number; a repeated number in the utility file keeps only its last
		/// record.
		/// </summary>
		Dictionary<int, RespondentInfo> dicRespondents = new Dictionary<int, RespondentInfo>();

		bool bAnyCalibrationData = false;
		int iNumAttributes = 0;
		int[] aiNumLevels;
		AttributeCodingMethod[] aenumAttCodings;
		int[][] aaiInteractions;
		string[] astrLabels;
		bool bNoneOption;

		#endregion

		/// <summary>
		/// Returns true on success. On any exception, strResults is replaced by the message alone
		/// and false is returned. dScaleMin and dScaleMax give the response scale, and
		/// bGenerateDefaultConcepts lets respondents without usable concepts fall back to synthetic
		/// ones.
		/// </summary>
		public bool Calibrate(string strCalibrationFile, string strHbu, string strOutput, double dScaleMin, double dScaleMax, bool bGenerateDefaultConcepts, IProgressMeter progress, ref string strResults)
		{
			bool retval = true;

			strResults = string.Format("Utility Calibration\n=====================================================");
			strResults += string.Format("\nUtility file:  {0}", strHbu);
			strResults += string.Format("\nData file:     {0}", strCalibrationFile);
			strResults += string.Format("\nOutput file:   {0}", strOutput);

			try
			{
				if (progress != null)
				{
					progress.Begin();
				}

				if (progress != null)
				{
					progress.IncrementPosition("Reading utility file...");
				}

				ReadUtilityFile(strHbu);

				if (aenumAttCodings.ContainsAny(new AttributeCodingMethod[] { AttributeCodingMethod.Linear, AttributeCodingMethod.UserLinear, AttributeCodingMethod.FloatingLinear }))
				{
					throw new Exception("Calibration cannot be used with linear terms since the level values are not known.");
				}

				if (progress != null)
				{
					// Progress range: positions 25 and 50 mark the two file reads, then there is
					// one step per respondent.
					progress.SetParameters(0, dicRespondents.Count + 50, 1);
					progress.SetPosition(25, "Reading data file...");
				}

				ReadDataFile(strCalibrationFile);

				if (progress != null)
				{
					progress.SetPosition(50, "Calibrating respondents...");
				}

				if (!bAnyCalibrationData && !bGenerateDefaultConcepts)
				{
					throw new Exception("There is no calibration concept information in the data file.");
				}

				using (LegacyUtilityFileWriter writer = LegacyUtilityFileWriter.Create(strOutput))
				{
					writer.WriteHeader(iNumAttributes, aiNumLevels, aenumAttCodings, aaiInteractions, bNoneOption, astrLabels);

					foreach (RespondentInfo resp in dicRespondents.Values)
					{
						if (progress != null)
						{
							progress.IncrementPosition(string.Format("Calibrating respondent {0}...", resp.RespNum));
						}

						double[] dUtilSums = GetUtilitySums(resp);
						double[] dResponses = resp.Responses;

						double dIntercept = 0;
						double dSlope = 1;
						double e = 0;
						bool bActualCalibration = false;

						// At least two concepts are needed; a respondent with exactly one concept
						// is treated like one with none.
						if (dUtilSums.Length > 1)
						{
							for (int i = 0; i < dResponses.Length; i++)
							{
								// Responses are mapped onto 0..1; for example, a scale of 0 to 100
								// turns 75 into 0.75.
								dResponses[i] = (dResponses[i] - dScaleMin) / (dScaleMax - dScaleMin);
							}

							UtilityCalibrate.Calibrate(dUtilSums, dResponses, ref dIntercept, ref dSlope, ref e);
							bActualCalibration = true;
							// A negative e becomes 0; otherwise e is squared before being written.
							e = e < 0 ? 0 : e * e;
						}
						else if (bGenerateDefaultConcepts)
						{
							strResults += string.Format("\nCalibrating using default calibration concepts for respondent {0}.", resp.RespNum);

							CreateDefaultConcepts(resp.Utilities, ref dUtilSums, ref dResponses);
							UtilityCalibrate.Calibrate(dUtilSums, dResponses, ref dIntercept, ref dSlope, ref e);
						}
						else
						{
							strResults += string.Format("\nNo calibration data is available for respondent {0}.", resp.RespNum);
						}

						// Only a fit on real concepts writes e; default concepts and no data both
						// write -1. With no fit, slope 1 and intercept 0 leave the utilities
						// unchanged.
						double[] dCalibratedUtilities = new double[resp.Utilities.Length];

						int iMainEffectTerms = 0;
						for (int a = 0; a < iNumAttributes; a++)
							iMainEffectTerms += aiNumLevels[a];

						// Every term is scaled by the slope. The intercept is spread evenly over
						// the main-effect terms, so any concept, which takes one level per
						// attribute, gains exactly the intercept: an intercept of 0.6 over 3
						// attributes adds 0.2 to each level.
						for (int i = 0; i < resp.Utilities.Length; i++)
						{
							dCalibratedUtilities[i] = resp.Utilities[i] * dSlope;
							if (i < iMainEffectTerms)
								dCalibratedUtilities[i] += dIntercept / iNumAttributes;
						}

						writer.WriteRespondent(resp.RespNum, bActualCalibration ? e : -1, bNoneOption, dCalibratedUtilities);
					}
				}

				strResults += string.Format("\n\nPart worths have been calibrated for {0} respondents.", dicRespondents.Count);
			}
			catch (Exception exp)
			{
				Trace.WriteLine(exp.Message);
				strResults = exp.Message;
				retval = false;
			}
			finally
			{
				if (progress != null)
				{
					progress.End();
				}
			}

			return retval;
		}

        private double[] GetUtilitySums(RespondentInfo resp)
        {
            if (resp.CalibrationInfo == null)
                return new double[0];

            double[] adSums = new double[resp.CalibrationInfo.Length];

            for (int i = 0; i < adSums.Length; i++)
            {
                adSums[i] = GetUtilitySum(resp.CalibrationInfo[i].Levels, resp.Utilities);
            }

            return adSums;
        }

		/// <summary>
		/// Utilities hold one main-effect block per attribute, then one row-major block per
		/// interaction. For example, with 3 and 4 levels, concept (2,3) reads indexes 1 and 3+2=5,
		/// and an interaction of those two attributes starts at 7 and reads 7 + 1×4 + 2 = 13.
		/// </summary>
		private double GetUtilitySum(int[] aiLevels, double[] adUtilities)
		{
			double sum = 0;
            int index = 0;

            for (int i = 0; i < iNumAttributes; i++)
            {
                sum += adUtilities[index + aiLevels[i] - 1];
                index += aiNumLevels[i];
            }

			if (aaiInteractions.Length > 0)
			{
				for (int i = 0; i < aaiInteractions.Length; i++)
				{
                    int iAtt1 = aaiInteractions[i][0];
                    int iAtt2 = aaiInteractions[i][1];

                    int iLevel1 = aiLevels[iAtt1] - 1;
                    int iLevel2 = aiLevels[iAtt2] - 1;

					sum += adUtilities[index + (iLevel1 * aiNumLevels[iAtt2]) + iLevel2];

                    index += aiNumLevels[iAtt1] * aiNumLevels[iAtt2];
				}
			}

			return sum;
		}

		private void ReadUtilityFile(string strHbu)
		{
			using (LegacyUtilityFileReader reader = LegacyUtilityFileReader.Open(strHbu))
			{
				reader.ReadHeader(ref iNumAttributes, ref aiNumLevels, ref aenumAttCodings, ref aaiInteractions, ref astrLabels, ref bNoneOption);

				for (int i = 0; i < iNumAttributes; i++)
				{
					// Linear and user-linear attributes take a single coefficient, so their block
					// width is set to 1.
					if (aenumAttCodings[i] == AttributeCodingMethod.Linear || aenumAttCodings[i] == AttributeCodingMethod.UserLinear)
					{
						aiNumLevels[i] = 1;
					}
				}

				while (true)
				{
					int iRespNum = 0;
					double dWeight = 0;
					int iInterviewDuration = 0;
					double[] adVariables = null;
					double[] adUtilities = null;

					if (!reader.ReadNextRespondent(ref iRespNum, ref dWeight, ref iInterviewDuration, ref adVariables, ref adUtilities))
					{
						break;
					}

					RespondentInfo resp = new RespondentInfo();

					resp.RespNum = iRespNum;
					resp.InterviewDuration = iInterviewDuration;
					resp.MergedVariables = adVariables;
					resp.Utilities = adUtilities;

					dicRespondents[iRespNum] = resp;
				}
			}
		}

		private void ReadDataFile(string strCalibrationFile)
		{
			LegacyCalibFile calibFile = LegacyCalibFile.Open(strCalibrationFile);

			foreach (int iRespNum in dicRespondents.Keys)
			{
				LegacyCalibFile.RespondentInfo calibResp = calibFile[iRespNum];

				// Every utility-file respondent must appear in the calibration file, otherwise the
				// whole run stops.
				if (calibResp == null)
					throw new Exception("The utility file contains a respondent not present in the calibration file.");

				if (calibResp.CalibrationInfo.Length > 0)
				{
					// Only the first concept's attribute count is checked, and the copy below uses
					// that length for every concept.
					if (calibResp.CalibrationInfo[0].Levels.Length != iNumAttributes)
						throw new Exception("The utility file contains a different number of attributes than the calibration file.");
				}

				RespondentInfo resp = dicRespondents[iRespNum];

				if (calibResp.CalibrationInfo.Length > 0)
				{
					resp.CalibrationInfo = new CalibrationInfo[calibResp.CalibrationInfo.Length];

					for (int i = 0; i < calibResp.CalibrationInfo.Length; i++)
					{
						resp.CalibrationInfo[i] = new CalibrationInfo();

						resp.CalibrationInfo[i].Levels = new int[calibResp.CalibrationInfo[0].Levels.Length];

						for (int j = 0; j < calibResp.CalibrationInfo[0].Levels.Length; j++)
						{
							resp.CalibrationInfo[i].Levels[j] = calibResp.CalibrationInfo[i].Levels[j];
						}

						resp.CalibrationInfo[i].Response = calibResp.CalibrationInfo[i].Response;
					}

					bAnyCalibrationData = true;
				}
			}
		}

		/// <summary>
		/// Builds a worst and a best concept from the lowest and highest level utility of each
		/// attribute, with responses 0.05 and 0.95; interactions are ignored. For example, levels
		/// [-1, 0.5, 0.5] and [-0.3, 0.3] give sums of -1.3 and 0.8.
		/// </summary>
		private void CreateDefaultConcepts(double[] adUtilities, ref double[] adUtilitySums, ref double[] adResponses)
		{
			adUtilitySums = new double[2];
			adResponses = new double[2] { 0.05, 0.95 };

            int index = 0;

            for (int i = 0; i < iNumAttributes; i++)
            {
                double dMin = adUtilities[index];
                double dMax = adUtilities[index];

                for (int j = 0; j < aiNumLevels[i]; j++)
                {
                    dMin = System.Math.Min(dMin, adUtilities[index + j]);
                    dMax = System.Math.Max(dMax, adUtilities[index + j]);
                }

                adUtilitySums[0] += dMin;
                adUtilitySums[1] += dMax;

                index += aiNumLevels[i];
            }
        }
	}
}
