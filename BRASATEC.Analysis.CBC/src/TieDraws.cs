namespace BRASATEC.Analysis.CBC
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using BRASATEC.Data.CBC;
	using BRASATEC.Data.Conjoint;
	using BRASATEC.Data.IO;
	using BRASATEC.Data.Legacy;
	using BRASATEC.Data.Utility;

	/// <summary>
	/// The TieDraws algorithm for enforcing CBC constraints by tying draws monotonically together.
	/// </summary>
	public class TieDraws
	{
		//Public routines
		//===============
		
		public static bool Run(IAttributeModel model, bool bNoneParameter, IUtilityDraws draws, IConstraintInfo constraints, string strHbuOut, string strCsvOut, CultureInfo locale, ITieDrawsProgress progress, ref string strResults)
        {
			// Creates a fresh worker per call because the layout arrays and violation counts are
			// instance state, so separate runs never share counts.
			TieDraws worker = new TieDraws(); 
            return worker.DoTieDraws(model,bNoneParameter, draws, constraints,strHbuOut,strCsvOut,locale, progress,ref strResults);
        }

		//Private members
		//===============

		private const int MAXTRIES = 10000;
		/// <summary>
		/// Layout fields are filled by InitializeMembers and must be set before any draw is
		/// processed.
		/// </summary>
		private int iNumAttributes;
		private int[] aiNumLevels;
		/// <summary>
		/// Diagonal entry per attribute: 1 means one value per level, -1 means a single linear
		/// value, 0 means no values. An off-diagonal 1 marks an interaction between the two
		/// attributes.
		/// </summary>
		private int[][] aaiEffects;
		private int iTotalInteractionTerms;
		private bool[] abAttHasInteraction;
		//array to keep track of how many violations were fixed by each constraint
		private IConstraintInfo Constraints;
		/// <summary>
		/// One counter per constraint, bumped before enforcement, so it counts draws that arrived
		/// in violation rather than repairs made.
		/// </summary>
		private int[] aiViolations;
		//array to keep track of the sum of the respondent's draw part-worths
		private double[][] aadRespondentPartWorthSums;
        
        
        //called from Run. Sets everything in motion.
		private bool DoTieDraws(IAttributeModel model, bool bNoneParameter, IUtilityDraws draws, IConstraintInfo constraints, string strHbuOut, string strCsvOut, CultureInfo locale, ITieDrawsProgress progress, ref string strResults)
		{
			LegacyUtilityFileWriter hbuFile = null;
			CSVFileWriter csvWriter = null;

            try
            {
				// With no constraints supplied an empty set is used, so the draws are only
				// averaged and written.
				Constraints = constraints ?? new ConstraintInfo();
				
				InitializeMembers(model);

				//initialize results reporting
				strResults = "Enforcing constraints by tying draws\n"
					+ "---------------------------------------------";

				int iNumDraws = draws.DrawCount;
				strResults += string.Format("\n\nThere are {0} draws per respondent.", iNumDraws);

				//sanity check
				int iNumUtilities = draws.UtilityCount;
				// The draw file must hold exactly the utilities the model codes; otherwise the
				// unpacking below would read into the wrong slots.
				int iNumExpectedParams = model.GetCodedParameterCount(VariableCodingMethod.Utility, true, bNoneParameter);
				if (iNumUtilities != iNumExpectedParams)
				{
					throw new Exception(string.Format("The draw file contains {0} utilities, but the attribute settings would result in {1} expected utiliites.  Please check your attribute settings and try again.", iNumUtilities, iNumExpectedParams));
				}
    
				//create HBU file
				hbuFile = LegacyUtilityFileWriter.Create(strHbuOut);
				hbuFile.WriteHeader(model,bNoneParameter);
    
				//create CSV file
				csvWriter = CSVFileWriter.Create(strCsvOut, locale);

				List<string> csvColumnLabels = new List<string>();
				csvColumnLabels.AddRange(new string[] { "Respondent", "Fit Statistic (RLH)" }); ;
				csvColumnLabels.AddRange(EffectsCodingHelpers.GetExpandedVariableLabels(model, bNoneParameter, false));
				csvWriter.AddLine(csvColumnLabels.ToArray());

				// The source line of the report names the draw file only when the draws come from
				// a file provider.
				if (draws is IUtilityFileDataProvider utilityFileDataProvider)
					strResults += "\nDraw file: " + utilityFileDataProvider.DataFile;
				else
					strResults += "\nDraws from interface";
				strResults += "\nTiedraws HBU file: " + strHbuOut;
				strResults += "\nTiedraws CSV file: " + strCsvOut;

				int iNumConstraints = Constraints.ConstraintCount;
				aiViolations = new int[iNumConstraints];

				//make arrays to hold respondent part-worth numbers
				aadRespondentPartWorthSums = new double[iNumAttributes + 1][];
				//and for respondent part-worth averages
				double[][] adRespondentPartWorthAverages = new double[iNumAttributes + 1][];
				// Row sizes follow the coding: a Free attribute with 4 levels gets 4 slots, a
				// linear one gets 1, an ignored one gets 0. The extra last row holds every
				// interaction term in coding order.
				for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
				{
					if (aaiEffects[iAtt][iAtt] > 0)
					{
						//Logit
						aadRespondentPartWorthSums[iAtt] = new double[aiNumLevels[iAtt]];
						adRespondentPartWorthAverages[iAtt] = new double[aiNumLevels[iAtt]];
					}
					else if (aaiEffects[iAtt][iAtt] < 0)
					{
						//Linear
						aadRespondentPartWorthSums[iAtt] = new double[1];
						adRespondentPartWorthAverages[iAtt] = new double[1];
					}
					else
					{
						//attribute has not parameters
						aadRespondentPartWorthSums[iAtt] = new double[0];
						adRespondentPartWorthAverages[iAtt] = new double[0];
					}
				}
    
				aadRespondentPartWorthSums[iNumAttributes] = new double[iTotalInteractionTerms];
				adRespondentPartWorthAverages[iNumAttributes] = new double[iTotalInteractionTerms];

				//Progress crap
				progress.ShowProgress();

				// Declared outside the loop so that after the loop it holds the number of
				// respondents processed, which the report uses.
				int iResp = 0;
				
				//Process respondents
				for (iResp = 0; iResp < draws.RespondentCount; iResp++)
				{

					//initialize part-worth accumulators for averaging
					adRespondentPartWorthAverages.InitializeZero();

					// Falls back to the 1-based position unless a draw carries a positive integer
					// ID.
					int iRespID = iResp + 1;
					double dFit = 0;

					double dSum = 0;
					double dMeanNone = 0;

                    //process draws of each respondent
                    for (int iDraw = 0; iDraw < iNumDraws; iDraw++)
					{
						//get a draw
						UtilityRecord udWork = draws.GetDraw(iResp, iDraw);
						//get ID number
						if (udWork.ID.IsPositiveInteger())
							iRespID = System.Convert.ToInt32(udWork.ID);
						// The fit written out is that of the last draw, not an average.
						dFit = udWork.UtilityFit;

						//assign utilities to part-worth array
						int iUtil = 0;
						// Unpacking order must match the coded utility order: main effects by
						// attribute, then interaction terms, then the None value last.
						for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
						{
							if (aaiEffects[iAtt][iAtt] > 0)
							{
								//Logit
								for (int iLev = 0; iLev < aiNumLevels[iAtt]; iLev++)
								{
									aadRespondentPartWorthSums[iAtt][iLev] = udWork.Utilities[iUtil++];
								}
							}
							else if (aaiEffects[iAtt][iAtt] < 0)
							{
								//linear
								aadRespondentPartWorthSums[iAtt][0] = udWork.Utilities[iUtil++];
							}
						}
						for (int iInter = 0; iInter < iTotalInteractionTerms; iInter++)
						{
							aadRespondentPartWorthSums[iNumAttributes][iInter] = udWork.Utilities[iUtil++];
						}
						// The None value is carried through unchanged; no constraint touches it.
						if (bNoneParameter)
							dSum = udWork.Utilities[iUtil++];

						//count violations in array
						CountViolations();

						//apply constraints, tying draws monotonically
						Constrain();

						//accumulate part-worths
						//it is necessary to accumulate these now because constraints are attribute-wide,
						//so simply averaging the draws at the end is no longer possible.
						for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
						{
							if (aaiEffects[iAtt][iAtt] > 0)
							{
								//Logit
								for (int iLev = 0; iLev < aiNumLevels[iAtt]; iLev++)
								{
									adRespondentPartWorthAverages[iAtt][iLev] += aadRespondentPartWorthSums[iAtt][iLev];
								}
							}
							else if (aaiEffects[iAtt][iAtt] < 0)
							{
								//linear
								adRespondentPartWorthAverages[iAtt][0] += aadRespondentPartWorthSums[iAtt][0];
							}
						}
						for (int iInter = 0; iInter < iTotalInteractionTerms; iInter++)
						{
							adRespondentPartWorthAverages[iNumAttributes][iInter] += aadRespondentPartWorthSums[iNumAttributes][iInter];
						}
						if (bNoneParameter)
							dMeanNone += dSum;
					} //End loop pver each respondent's draw

					//average the utilities
					List<double> adOutput = new List<double>();
					// Each value is the mean of the constrained draws. With zero draws the
					// division gives NaN rather than an exception.
					for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
					{
						if (aaiEffects[iAtt][iAtt] > 0)
						{
							//Logit
							for (int iLev = 0; iLev < aiNumLevels[iAtt]; iLev++)
							{
								adOutput.Add(adRespondentPartWorthAverages[iAtt][iLev] / Convert.ToDouble(iNumDraws));
							}
						}
						else if (aaiEffects[iAtt][iAtt] < 0)
						{
							//linear
							adOutput.Add(adRespondentPartWorthAverages[iAtt][0] / Convert.ToDouble(iNumDraws));
						}
					}

					for (int iInter = 0; iInter < iTotalInteractionTerms; iInter++)
					{
						adOutput.Add(adRespondentPartWorthAverages[iNumAttributes][iInter] / Convert.ToDouble(iNumDraws));
					}
					if (bNoneParameter)
						adOutput.Add(dMeanNone / Convert.ToDouble(iNumDraws));

					//write respondent data to hbu file
					hbuFile.WriteRespondent(iRespID, dFit, bNoneParameter, adOutput.ToArray());

					//write respondent to csv file
					List<object> outputRow = new List<object>();
					outputRow.AddRange(new object[] { iRespID, dFit });
					foreach (double d in adOutput)
					{
						outputRow.Add(d);
					}
					csvWriter.AddLine(outputRow.ToArray());

					//Update progress bar
					progress.AddMessage(string.Format("Processing respondent {0}...", iRespID), Convert.ToDouble(iResp) / Convert.ToDouble(draws.RespondentCount));
					if (progress.CheckForCancel())
					{
						strResults += "\n**Canceled";
						// Cancelling is routed through the catch below, so the method returns
						// false with the results text set to the exception message.
						throw new OperationCanceledException ();
					}
    
				}//end loop over each respondent

				progress.HideProgress();
    
				//write out the results string
				strResults += string.Format("\n\nThere were {0} respondents processed.", iResp);
				if (iNumConstraints > 0)
				{
					strResults += string.Format("\n\nConstraint\t\tViolations Fixed (%)\n"
						+ "-----------------------------------------------------");
					int iTotViols = 0;
					for (int iCon = 0; iCon < iNumConstraints; iCon++)
					{
						iTotViols += aiViolations[iCon];
						// Percent of that respondent-draw pairs violating this constraint; 50
						// violations over 10 respondents and 100 draws gives 5.0.
						double dPercent = aiViolations[iCon] / Convert.ToDouble(iResp) / Convert.ToDouble(iNumDraws) * 100;
						ConstraintType cType = Constraints.GetConstraintType(iCon);
						switch (cType)
						{
							case ConstraintType.Level:
								{
									int iAtt = 0;
									int iLev1 = 0;
									int iLev2 = 0;
									Constraints.GetLevelConstraint(iCon, ref iAtt, ref iLev1, ref iLev2);
									strResults += string.Format("\n{0}, {1} > {2}\t\t{3,10:F1}", iAtt + 1, iLev1 + 1, iLev2 + 1, dPercent);
								}
								break;
							case ConstraintType.OneLinear:
								{
									int iAtt = 0;
									ConstraintComparator comp = ConstraintComparator.GreaterThan;
									Constraints.GetLinearZeroConstraint(iCon, ref iAtt, ref comp);
									strResults += string.Format("\n{0} {1} zero\t\t{2,10:F1}", iAtt + 1, (comp == ConstraintComparator.GreaterThan) ? ">" : "<", dPercent);
								}
								break;
							case ConstraintType.TwoLinear:
								{
									int iAtt1 = 0;
									int iAtt2 = 0;
									ConstraintComparator comp = ConstraintComparator.GreaterThan;
									Constraints.GetTwoLinearsConstraint(iCon, ref iAtt1, ref comp, ref iAtt2);
									strResults += string.Format("\n{0} {1} {2}\t\t{3,10:F1}", iAtt1 + 1, (comp == ConstraintComparator.GreaterThan) ? ">" : "<", iAtt2 + 1, dPercent);
								}
								break;
							default:
								throw new Exception("Unknown constraint type");
						}//end switch
					}
    
					double dAvgPercent = 0;
					// Guards against dividing by zero when there are no respondents or no draws.
					if (iNumConstraints * iResp * iNumDraws > 0)
					{
						dAvgPercent = 100.0 * Convert.ToDouble(iTotViols) / Convert.ToDouble(iNumConstraints * iResp * iNumDraws);
					}
					double dAvgPerDraw = 0;
					if (iResp > 0 && iNumDraws > 0)
					{
						dAvgPerDraw = Convert.ToDouble(iTotViols) / Convert.ToDouble(iResp) / Convert.ToDouble(iNumDraws);
					}
					strResults += string.Format("\n\nAverage Percent  = {0,7:F2}\nAverage per Draw = {1,7:F2}", dAvgPercent, dAvgPerDraw);
				}//end if 	if (m_iNumConstraints>0)
			}//end try
			catch (Exception e)
            {
                // Any failure replaces the whole report with the message; the finally block still
                // closes both output files.
                strResults = e.Message;
				return false;
			}
            finally
			{
				if (hbuFile != null)
				{
					hbuFile.Close();
					hbuFile = null;
				}

				if (csvWriter != null)
				{
					csvWriter.Close();
					csvWriter = null;
				}
			}
    
			return true;
		}//end function DoTieDraws

        //figures out the number attributes, levels, coding methods, 
        //number of parameters, the effecs array, etc.
		private void InitializeMembers(IAttributeModel model)
		{
			//initialize member variables
			iNumAttributes = model.AttributeCount;
			aiNumLevels = new int[iNumAttributes];
			AttributeCodingMethod[] aCodes = new AttributeCodingMethod[iNumAttributes];
			for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
			{
				aCodes[iAtt] = model.GetAttributeCodingMethod(iAtt);
				aiNumLevels[iAtt] = model.GetAttributeLevelCount(iAtt);
			}
			// Allocates a square attribute-by-attribute matrix starting at zero, so Ignored,
			// Piecewise and Quadratic attributes keep 0 and get no slots here.
			aaiEffects = CollectionExtensions.AllocateMatrix<int>(iNumAttributes);

			for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
			{
				switch (aCodes[iAtt])
				{
					case AttributeCodingMethod.Ignored:
						break;
					case AttributeCodingMethod.Piecewise:
						break;
					case AttributeCodingMethod.Quadratic:
						break;
					case AttributeCodingMethod.Free:
						aaiEffects[iAtt][iAtt] = 1;
						break;
					case AttributeCodingMethod.Linear:
					case AttributeCodingMethod.Logarithmic:
						aaiEffects[iAtt][iAtt] = -1;
						break;
				}
			}

			//find the interactions
			abAttHasInteraction = new bool[iNumAttributes];
			for (int iInt = 0; iInt < model.InteractionCount; iInt++)
			{
				//set the interaction
				int iAtt1 = 0, iAtt2 = 0;
				model.GetInteraction(iInt, ref iAtt1, ref iAtt2);
				aaiEffects[iAtt1][iAtt2] = 1;
				aaiEffects[iAtt2][iAtt1] = 1;
				//note that the attributes have an interaction
				abAttHasInteraction[iAtt1] = true;
				abAttHasInteraction[iAtt2] = true;

				// A linear side contributes one term, a Free side one per level; a 3-level Free
				// attribute with a linear one adds 3 interaction terms, two Free attributes with 3
				// and 4 levels add 12.
				int iAtt1Terms = 1;
				if (aaiEffects[iAtt1][iAtt1] == 1)
				{
					iAtt1Terms = aiNumLevels[iAtt1];
				}
				int iAtt2Terms = 1;
				if (aaiEffects[iAtt2][iAtt2] == 1)
				{
					iAtt2Terms = aiNumLevels[iAtt2];
				}
				iTotalInteractionTerms += iAtt1Terms * iAtt2Terms;
			}
		}//end function InitializeMembers

        //counts how many violations occurred in the part-worths
		private void CountViolations()
		{
			//loop over all constraints and count the number of violations
			for (int iCon = 0; iCon < Constraints.ConstraintCount; iCon++)
			{
				ConstraintType cType = Constraints.GetConstraintType(iCon);
				switch (cType)
				{
					case ConstraintType.Level:
						{
							int iAtt = 0;
							int iLev1 = 0;
							int iLev2 = 0;
							Constraints.GetLevelConstraint(iCon, ref iAtt, ref iLev1, ref iLev2);
							if (aaiEffects[iAtt][iAtt] > 0 && aadRespondentPartWorthSums[iAtt][iLev1] < aadRespondentPartWorthSums[iAtt][iLev2])
							{
								aiViolations[iCon]++;
							}                  
						}
						break;
					case ConstraintType.OneLinear:
						{
							int iAtt = 0;
							ConstraintComparator comp = ConstraintComparator.GreaterThan;
							Constraints.GetLinearZeroConstraint(iCon, ref iAtt, ref comp);
							//if greater than and less than 0
							if (comp == ConstraintComparator.GreaterThan && aadRespondentPartWorthSums[iAtt][0] < 0)
							{
								aiViolations[iCon]++;
							}
							//if less than and greater than 0
							if (comp == ConstraintComparator.LessThan && aadRespondentPartWorthSums[iAtt][0] > 0)
							{
								aiViolations[iCon]++;
							}
						}
						break;
					case ConstraintType.TwoLinear:
						{
							int iAtt1 = 0;
							int iAtt2 = 0;
							ConstraintComparator comp = ConstraintComparator.GreaterThan;
							Constraints.GetTwoLinearsConstraint(iCon, ref iAtt1, ref comp, ref iAtt2);
							//if greater than and less than
							if (comp == ConstraintComparator.GreaterThan && aadRespondentPartWorthSums[iAtt1][0] < aadRespondentPartWorthSums[iAtt2][0])
							{
								aiViolations[iCon]++;
							}
							//if less than and greater than
							else if (comp == ConstraintComparator.LessThan && aadRespondentPartWorthSums[iAtt1][0] > aadRespondentPartWorthSums[iAtt2][0])
							{
								aiViolations[iCon]++;
							}
						}
						break;
				}//end switch
			}//end loop over all constraints
		}//end function CountViolations



        //This function fixes the violations
		private void Constrain()
		{
			//loop over all constraints and constrain the part-worths to enforce the constraints
			bool bOneEnforced = true;
			int iNumConstraints = Constraints.ConstraintCount;
			int iTry = 0;
			for (iTry = 0; iTry < MAXTRIES; iTry++)
			{
				//set to false and run loop
				bool bNeededToEnforce = false;
				for (int iCon = 0; iCon < iNumConstraints; iCon++)
				{
					ConstraintType cType = Constraints.GetConstraintType(iCon);
					switch (cType)
					{
						case ConstraintType.Level:
							{
								//if the two levels are both free parameters do the monotonic constraint
								int iAtt = 0;
								int iLev1 = 0;
								int iLev2 = 0;
								Constraints.GetLevelConstraint(iCon, ref iAtt, ref iLev1, ref iLev2);
								// Only Free-coded attributes are tied; a Level constraint on any
								// other coding is neither enforced nor counted.
								if (aaiEffects[iAtt][iAtt] > 0 && aadRespondentPartWorthSums[iAtt][iLev1] < aadRespondentPartWorthSums[iAtt][iLev2])
								{
									//if the attribute has interactions, tie down the draws
									//while maintaining interactions
									if (abAttHasInteraction[iAtt])
									{
										ConstrainLevelsWithInteraction(iAtt, iLev1, iLev2, ref bNeededToEnforce);
									}
									else
									{
										//if free param set equal to the mean
										double dMean = (aadRespondentPartWorthSums[iAtt][iLev1] + aadRespondentPartWorthSums[iAtt][iLev2]) / 2;
										// Ties the pair at its mean and nudges them apart so the
										// first level ends just above the second: 1.0 and 2.0
										// become 1.5001 and 1.4999.
										aadRespondentPartWorthSums[iAtt][iLev1] = dMean + 0.0001;
										aadRespondentPartWorthSums[iAtt][iLev2] = dMean - 0.0001;
										bNeededToEnforce |= bOneEnforced;
									}
								}//end if
							}//end case Level
							break;
						case ConstraintType.OneLinear:
							{
								int iAtt = 0;
								ConstraintComparator comp = ConstraintComparator.GreaterThan;
								Constraints.GetLinearZeroConstraint(iCon, ref iAtt, ref comp);
								//if it is a linear param
								if (aaiEffects[iAtt][iAtt] < 0)
								{
									//if greater than and less than 0
									if (comp == ConstraintComparator.GreaterThan && aadRespondentPartWorthSums[iAtt][0] < 0)
									{
										//if the attribute has interactions, tie down the draws
										//while maintaining interactions
										if (abAttHasInteraction[iAtt])
										{
											ConstrainLinearWithInteraction(iAtt, ConstraintComparator.GreaterThan, ref bNeededToEnforce);
										}
										else
										{
											//otherwise, set it equal to 0
											aadRespondentPartWorthSums[iAtt][0] = 0;
											bNeededToEnforce |= bOneEnforced;
										}
									}
									//if less than and greater than 0
									else if (comp == ConstraintComparator.LessThan && aadRespondentPartWorthSums[iAtt][0] > 0)
									{
										//if the attribute has interactions, tie down the draws
										//while maintaining interactions
										if (abAttHasInteraction[iAtt])
										{
											ConstrainLinearWithInteraction(iAtt, ConstraintComparator.LessThan, ref bNeededToEnforce);
										}
										else
										{
											//otherwise, set it equal to 0
											aadRespondentPartWorthSums[iAtt][0] = 0;
											bNeededToEnforce |= bOneEnforced;
										}
									}
								}//end if it is a linear param
							}//end case OneLinear
							break;
						case ConstraintType.TwoLinear:
							{
								//if there are two linear params
								int iAtt1 = 0;
								int iAtt2 = 0;
								ConstraintComparator comp = ConstraintComparator.GreaterThan;
								Constraints.GetTwoLinearsConstraint(iCon, ref iAtt1, ref comp, ref iAtt2);
								// Enforced only when both attributes are linear; other pairs are
								// counted but left alone.
								if (aaiEffects[iAtt1][iAtt1] < 0 && aaiEffects[iAtt2][iAtt2] < 0)
								{
									//and they violate
									if (comp == ConstraintComparator.GreaterThan && aadRespondentPartWorthSums[iAtt1][0] < aadRespondentPartWorthSums[iAtt2][0])
									{
										//set to the mean
										double dMean = (aadRespondentPartWorthSums[iAtt1][0] + aadRespondentPartWorthSums[iAtt2][0]) / 2;
										aadRespondentPartWorthSums[iAtt1][0] = dMean + 0.0001;
										aadRespondentPartWorthSums[iAtt2][0] = dMean - 0.0001;
										bNeededToEnforce |= bOneEnforced;
									} //end if greater than
									else if (comp == ConstraintComparator.LessThan && aadRespondentPartWorthSums[iAtt2][0] < aadRespondentPartWorthSums[iAtt1][0])
									{
										//set to the mean
										double dMean = (aadRespondentPartWorthSums[iAtt1][0] + aadRespondentPartWorthSums[iAtt2][0]) / 2;
										aadRespondentPartWorthSums[iAtt1][0] = dMean - 0.0001;
										aadRespondentPartWorthSums[iAtt2][0] = dMean + 0.0001;
										bNeededToEnforce |= bOneEnforced;
									} //end if less than
								}    //end if there are two linear
							}    //end case TwoLinear
							break;
					}//end switch
				}//end loop over the constraints
				//iterate until all constraints are enforced
				if (!bNeededToEnforce)
				{
					break;
				}
			}//end loop over iterations
			// The counter reaches MAXTRIES only when no pass came back clean.
			if (iTry == MAXTRIES)
			{
				throw new System.Exception("Could not satisfy constraints.  Try using fewer constraints.");
			}
		}//end function Constrain

		// routine to ensure constraints with attribute that has a level constraint and has interactions
		private void ConstrainLevelsWithInteraction(int att, int level1, int level2, ref bool bOneEnforced)
		{
			bool bEnforced = true;
			//loop over each attribute dimension that interacts with att
			for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
			{
				if (iAtt != att && aaiEffects[att][iAtt] != 0)
				{
					if (aaiEffects[iAtt][iAtt] > 0)
					{
						//if the other interaction effect is a free param

						//construct a table that has all of the interactions
						double[][] adValues = new double[aiNumLevels[att]][];
						for (int iLev1 = 0; iLev1 < aiNumLevels[att]; iLev1++)
						{
							adValues[iLev1] = new double[aiNumLevels[iAtt]];
							for (int iLev2 = 0; iLev2 < aiNumLevels[iAtt]; iLev2++)
							{
								adValues[iLev1][iLev2] = this.GetEffect(att, iLev1, iAtt, iLev2);
								// Each cell is the total utility of the level combination, so the
								// order is enforced on what a respondent would actually face.
								adValues[iLev1][iLev2] += aadRespondentPartWorthSums[att][iLev1];
								adValues[iLev1][iLev2] += aadRespondentPartWorthSums[iAtt][iLev2];
							}
						}



						//try to enforce constraint, if not change it
						int iTry = 0;
						for (iTry = 0; iTry < MAXTRIES; iTry++)
						{
							bool bNeededToEnforce = false;
							for (int iLev2 = 0; iLev2 < aiNumLevels[iAtt]; iLev2++)
							{
								if (adValues[level1][iLev2] < adValues[level2][iLev2])
								{
									double dMean = (adValues[level1][iLev2] + adValues[level2][iLev2]) / 2;
									adValues[level1][iLev2] = dMean + 0.0001;
									adValues[level2][iLev2] = dMean - 0.0001;
									bNeededToEnforce = true;
									bOneEnforced |= bEnforced;
								}
							}
							//iterate until no violations
							if (!bNeededToEnforce)
							{
								break;
							}
						}//end loop over iterations
						if (iTry == MAXTRIES)
						{
							throw new Exception("Could not satisfy constraints.  Try using fewer constraints.");
						}
						//set the marginal levels of the attributes to be the same
						//the average of the interactions
						for (int iLev1 = 0; iLev1 < aiNumLevels[att]; iLev1++)
						{
							double dMarginal = 0;
							for (int iLev2 = 0; iLev2 < aiNumLevels[iAtt]; iLev2++)
							{
								dMarginal = dMarginal + adValues[iLev1][iLev2];
							}
							// New main effects are the row and column means of the adjusted table;
							// the interaction terms take whatever remains, so each cell's total is
							// kept.
							aadRespondentPartWorthSums[att][iLev1] = dMarginal / Convert.ToDouble(aiNumLevels[iAtt]);
						}
						for (int iLev2 = 0; iLev2 < aiNumLevels[iAtt]; iLev2++)
						{
							double dMarginal = 0;
							for (int iLev1 = 0; iLev1 < aiNumLevels[att]; iLev1++)
							{
								dMarginal = dMarginal + adValues[iLev1][iLev2];
							}
							aadRespondentPartWorthSums[iAtt][iLev2] = dMarginal / Convert.ToDouble(aiNumLevels[att]);
						}
						//set the interactions to the rest
						for (int iLev1 = 0; iLev1 < aiNumLevels[att]; iLev1++)
						{
							for (int iLev2 = 0; iLev2 < aiNumLevels[iAtt]; iLev2++)
							{
								this.SetEffect(att, iLev1, iAtt, iLev2, adValues[iLev1][iLev2] - aadRespondentPartWorthSums[att][iLev1] - aadRespondentPartWorthSums[iAtt][iLev2]);
							}
						}
					}//end if the other interaction effect is a free param
					else
					{
						//if the other interaction param is a linear param
						//constrain to the mean, absorb marginal effects
						if (aadRespondentPartWorthSums[att][level1] < aadRespondentPartWorthSums[att][level2])
						{
							double dMean = (aadRespondentPartWorthSums[att][level1] + aadRespondentPartWorthSums[att][level2]) / 2;
							aadRespondentPartWorthSums[att][level1] = dMean + 0.0001;
							aadRespondentPartWorthSums[att][level2] = dMean - 0.0001;
							bOneEnforced |= bEnforced;
						}
					}//end else the other attribute is a linear param
				}//end if iAtt is the other attribute and they interact
			}//end loop over attributes
		}//end routine to ensure constraints with attribute that has a level constraint and has interactions

		//routine to ensure constraints with attribute that has a one linear constraint and has interactions
		private void ConstrainLinearWithInteraction(int att, ConstraintComparator comparator, ref bool bOneEnforced)
		{
			bool bEnforced = true;
			//loop over each attribute dimension that interacts with att
			for (int iAtt = 0; iAtt < iNumAttributes; iAtt++)
			{
				if (iAtt != att && aaiEffects[att][iAtt] != 0)
				{
					if (aaiEffects[iAtt][iAtt] > 0)
					{
						//if the other interaction effect is a free param

						//construct a table that has all of the interactions
						//there can be only one interaction effect if the attribute has a linear constraint, so this dimension must be the other attribute
						double[] adValues = new double[aiNumLevels[iAtt]];
						for (int iLev = 0; iLev < aiNumLevels[iAtt]; iLev++)
						{
							// Only the linear attribute's main effect is added, so the other
							// attribute's main effect is left out of the combined value.
							adValues[iLev] = GetEffect(att, 0, iAtt, iLev);
							adValues[iLev] += aadRespondentPartWorthSums[att][0];
						}



						//try to enforce constraint, if not change it
						int iTry = 0;
						for (iTry = 0; iTry < MAXTRIES; iTry++)
						{
							bool bNeededToEnforce = false;
							for (int iLev = 0; iLev < aiNumLevels[iAtt]; iLev++)
							{
								if (comparator == ConstraintComparator.GreaterThan && adValues[iLev] < 0)
								{
									adValues[iLev] = 0;
									bNeededToEnforce = true;
									bOneEnforced |= bEnforced;
								}
								else if (comparator == ConstraintComparator.LessThan && adValues[iLev] > 0)
								{
									adValues[iLev] = 0;
									bNeededToEnforce = true;
									bOneEnforced |= bEnforced;
								}
							}
							//iterate until no violations
							if (!bNeededToEnforce)
							{
								break;
							}
						}//end loop over iterations
						if (iTry == MAXTRIES)
						{
							throw new Exception("Could not satisfy constraints.  Try using fewer constraints.");
						}
						//set the marginal level of the attribute to be the same
						//the average of the interactions
						double dMarginal = 0;
						for (int iLev = 0; iLev < aiNumLevels[iAtt]; iLev++)
						{
							dMarginal += adValues[iLev];
						}
						dMarginal /= Convert.ToDouble(aiNumLevels[iAtt]);
						aadRespondentPartWorthSums[att][0] = dMarginal;
						//set the interactions to the rest
						for (int iLev2 = 0; iLev2 < aiNumLevels[iAtt]; iLev2++)
						{
							SetEffect(att, 0, iAtt, iLev2, adValues[iLev2] - dMarginal);
						}
					}//end if the other interaction effect is a free param
					else
					{
						//if the other interaction param is a linear param
						//constrain to 0, absorb marginal effects
						if (comparator == ConstraintComparator.GreaterThan && aadRespondentPartWorthSums[att][0] < 0)
						{
							aadRespondentPartWorthSums[att][0] = 0;
							bOneEnforced |= bEnforced;
						}
						else if (comparator == ConstraintComparator.LessThan && aadRespondentPartWorthSums[att][0] > 0)
						{
							aadRespondentPartWorthSums[att][0] = 0;
							bOneEnforced |= bEnforced;
						}
					}//end else the other attribute is a linear param
				}//end if iAtt is the other attribute and they interact
			}//end loop over attributes
		}//end routine to ensure constraints with attribute that has a one linear constraint and has interactions

		//routines to find the array index for interaction part-worths
		private double GetEffect(int iAtt1, int iLev1, int iAtt2, int iLev2)
		{
			if (iAtt1 > iAtt2)
			{
				int iTemp = iAtt1;
				iAtt1 = iAtt2;
				iAtt2 = iTemp;
				iTemp = iLev1;
				iLev1 = iLev2;
				iLev2 = iTemp;
			}

			//sum up the levels of all of the effects
			double dValue = 0;
			int iIndex = 0;
			// Every interaction involving an attribute before the lower one comes first; each
			// block size is the product of the two sides' sizes.
			for (int iCounter = 0; iCounter < iAtt1; iCounter++)
			{
				int i = 1;
				if (aaiEffects[iCounter][iCounter] == 1)
				{
					i = aiNumLevels[iCounter];
				}
				for (int iDim = iCounter + 1; iDim < iNumAttributes; iDim++)
				{
					if (iCounter != iDim && aaiEffects[iCounter][iDim] != 0)
					{
						if (aaiEffects[iDim][iDim] == 1)
						{
							iIndex += i * aiNumLevels[iDim];
						}
						else if (aaiEffects[iDim][iDim] < 0)
						{
							iIndex += i;
						}
					}
				}
			}
			//find all of the attributes with an interaction, but no main effect
			for (int iCounter = iAtt1 + 1; iCounter < iAtt2; iCounter++)
			{
				if (aaiEffects[iAtt1][iCounter] == 1)
				{
					if (aaiEffects[iAtt1][iAtt1] > 0 && aaiEffects[iCounter][iCounter] > 0)
					{
						iIndex += aiNumLevels[iAtt1] * aiNumLevels[iCounter];
					}
					else if (aaiEffects[iAtt1][iAtt1] > 0 && aaiEffects[iCounter][iCounter] < 0)
					{
						iIndex += aiNumLevels[iAtt1];
					}
					else if (aaiEffects[iAtt1][iAtt1] < 0 && aaiEffects[iCounter][iCounter] > 0)
					{
						iIndex += aiNumLevels[iCounter];
					}
					else
					{
						iIndex += 1;
					}
				}
			}
			// A linear side has one slot, so the index runs over the other side's levels only; two
			// Free sides are stored row by row, for example level 1 and level 2 with 4 levels on
			// the second side sits at offset 1*4+2.
			if (aaiEffects[iAtt1][iAtt1] < 0)
			{
				dValue = aadRespondentPartWorthSums[iNumAttributes][iIndex + iLev2];
			}
			else if (aaiEffects[iAtt2][iAtt2] < 0)
			{
				dValue = aadRespondentPartWorthSums[iNumAttributes][iIndex + iLev1];
			}
			else
			{
				dValue = aadRespondentPartWorthSums[iNumAttributes][iIndex + iLev1 * aiNumLevels[iAtt2] + iLev2];
			}
			return dValue;
		}//end routine to get effects

        //routines to find the array index for interaction part-worths
		private void SetEffect(int iAtt1, int iLev1, int iAtt2, int iLev2, double dVal)
		{
			if (iAtt1 > iAtt2)
			{
				int iTemp = iAtt1;
				iAtt1 = iAtt2;
				iAtt2 = iTemp;
				iTemp = iLev1;
				iLev1 = iLev2;
				iLev2 = iTemp;
			}
			int iIndex = 0;
			//sum up the levels of all of the effects
			for (int iCounter = 0; iCounter < iAtt1; iCounter++)
			{
				int i = 1;
				if (aaiEffects[iCounter][iCounter] == 1)
				{
					i = aiNumLevels[iCounter];
				}
				for (int iDim = iCounter + 1; iDim < iNumAttributes; iDim++)
				{
					if (iCounter != iDim && aaiEffects[iCounter][iDim] != 0)
					{
						if (aaiEffects[iDim][iDim] == 1)
						{
							iIndex += i * aiNumLevels[iDim];
						}
						else if (aaiEffects[iDim][iDim] < 0)
						{
							iIndex += i;
						}
					}
				}
			}
			//find all of the attributes with an interaction, but no main effect
			for (int iCounter = iAtt1 + 1; iCounter < iAtt2; iCounter++)
			{
				if (aaiEffects[iAtt1][iCounter] == 1)
				{
					if (aaiEffects[iAtt1][iAtt1] > 0 && aaiEffects[iCounter][iCounter] > 0)
					{
						iIndex += aiNumLevels[iAtt1] * aiNumLevels[iCounter];
					}
					else if (aaiEffects[iAtt1][iAtt1] > 0 && aaiEffects[iCounter][iCounter] < 0)
					{
						iIndex += aiNumLevels[iAtt1];
					}
					else if (aaiEffects[iAtt1][iAtt1] < 0 && aaiEffects[iCounter][iCounter] > 0)
					{
						iIndex += aiNumLevels[iCounter];
					}
					else
					{
						iIndex += 1;
					}
				}
			}
			if (aaiEffects[iAtt1][iAtt1] < 0)
			{
				aadRespondentPartWorthSums[iNumAttributes][iIndex + iLev2] = dVal;
			}
			else if (aaiEffects[iAtt2][iAtt2] < 0)
			{
				aadRespondentPartWorthSums[iNumAttributes][iIndex + iLev1] = dVal;
			}
			else
			{
				aadRespondentPartWorthSums[iNumAttributes][iIndex + iLev1 * aiNumLevels[iAtt2] + iLev2] = dVal;
			}
		}//end routine to get effects

	}//end class CTieDraws

}//end namespace CBC
