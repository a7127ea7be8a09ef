/*
 * Writes every latent class solution to one delimited text file, splitting columns with the
 * locale's list separator. A single header row names three fixed columns, then one column for each
 * part-worth level, each linear or log-linear attribute and each interaction label pair, and
 * optionally one for the none alternative. Each solution size in the results then adds one row per
 * group, holding its group count, group number, membership count and utilities. Any exception is
 * caught, and it is shown as an error message when a user-interaction service is given.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BRASATEC.Analysis.Cbc.LatentClass.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public class SolutionFileWriter
    {
        public static void Write(string fileName, IAttributeModel attributeModel, BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption noneOption, bool estimateNone, ICbcLatentClassResults results, IUserInteraction userInteraction, CultureInfo locale)
        {
            try
            {
                // The file is overwritten rather than appended, and the using block closes it even
                // when an exception jumps to the catch below.
                using (StreamWriter solutionFile = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    // write header with variable and level names
                    string sep = locale.TextInfo.ListSeparator;
                    // These three fixed columns line up with the group count, group number and
                    // membership value that start each data row.
                    solutionFile.Write("Number of Groups" + sep + " Group" + sep + " Group Membership");

                    // find the number of attributes
                    int numAttributes = attributeModel.Count;
                    // Level counts are cached once so that both the level header loop and the
                    // interaction loops can index them by attribute.
                    int[] numLevels = new int[numAttributes];
                    for (int i = 0; i < numAttributes; i++)
                    {
                        numLevels[i] = attributeModel[i].Count;
                    }

                    // find the number of and attributes involved in any interactions
                    int[] interactionModel = new int[attributeModel.Interactions.Count * 2];
                    for (int i = 0; i < attributeModel.Interactions.Count; i++)
                    {
                        var interaction = attributeModel.Interactions[i];
                        interactionModel[i*2] = interaction.Attribute1;
                        interactionModel[i*2+1] = interaction.Attribute2;
                    }

                    // write level names
                    for (int i = 0; i < numAttributes; i++)
                    {
                        // Excluded attributes add no header column. The column count must match the
                        // utilities per group written below, or the rows shift.
                        switch (attributeModel.AttributeCodingMethods[i])
                        {
                            case AttributeCodingMethod.Excluded:
                                break;
                            case AttributeCodingMethod.PartWorth:
                                for (int j = 0; j < numLevels[i]; j++)
                                {
                                    string name = attributeModel[i][j].Label;
                                    // remove all quotes from the name before writing and replace the separator
                                    solutionFile.Write("{0} {1}", sep, name.Replace("\"", "_").Replace(sep, "_"));
                                }
                                break;
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.LogLinear:
                                string usedlabels = attributeModel[i].Label;
                                // remove all quotes from the usedlabels before writing and replace the separator
                                solutionFile.Write("{0} {1}", sep, usedlabels.Replace("\"", "_").Replace(sep, "_"));
                                break;
                        }
                    }

                    // write the names of the interactions
                    for (int i = 0; i < attributeModel.Interactions.Count; i++)
                    {
                        // Each side of an interaction yields its level labels under part-worth
                        // coding, its attribute label under linear or log-linear coding, or
                        // nothing when it is excluded.
                        List<string> attr1Labels = new List<string>();
                        switch (attributeModel.AttributeCodingMethods[interactionModel[i*2]])
                        {
                            case AttributeCodingMethod.PartWorth:
                                for (int j = 0; j < numLevels[interactionModel[i*2]]; j++)
                                {
                                    attr1Labels.Add(attributeModel[interactionModel[i * 2]][j].Label);
                                }
                                break;
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.LogLinear:
                                attr1Labels.Add(attributeModel[interactionModel[i * 2]].Label);
                                break;
                            case AttributeCodingMethod.Excluded:
                                break;
                        }

                        List<string> attr2Labels = new List<string>();
                        switch (attributeModel.AttributeCodingMethods[interactionModel[i * 2 + 1]])
                        {
                            case AttributeCodingMethod.PartWorth:
                                for (int j = 0; j < numLevels[interactionModel[i * 2 + 1]]; j++)
                                {
                                    attr2Labels.Add(attributeModel[interactionModel[i * 2 + 1]][j].Label);
                                }
                                break;
                            case AttributeCodingMethod.Linear:
                            case AttributeCodingMethod.LogLinear:
                                attr2Labels.Add(attributeModel[interactionModel[i * 2 + 1]].Label);
                                break;
                            case AttributeCodingMethod.Excluded:
                                break;
                        }

                        // Every pairing of the two label lists becomes a column, so a 3-level
                        // part-worth attribute crossed with a 4-level one adds 12 columns, and an
                        // excluded side adds none.
                        foreach (string name1 in attr1Labels)
                        {
                            foreach (string name2 in attr2Labels)
                            {
                                // Each side is cut to its first 10 characters, so "Temperature"
                                // and "Price" give "Temperatur x Price".
                                string usedlabels = name1.Substring(0, Math.Min(name1.Length, 10)) + " x " + name2.Substring(0,Math.Min(name2.Length,10));

                                // remove all quotes from the name before writing and replace the separator
                                solutionFile.Write("{0} {1}", sep, usedlabels.Replace("\"", "_").Replace(sep, "_"));
                            }
                        }
                    }

                    // write the NONE level if necessary
                    if (noneOption != BRASATEC.Data.Cbc.Abstractions.CbcChoiceTaskNoneOption.NotPresent &&
                        estimateNone)
                    {
                        // The NONE column appears only when the tasks include a none alternative
                        // and its utility is estimated.
                        solutionFile.Write("{0} NONE", sep);
                    }

                    // write end-of-line
                    solutionFile.WriteLine();

                    // write the data for each solution
                    foreach (int numgroups in results.SolutionGroupSizes)
                    { 
                        // Each solution size yields an array of utilities for each group and a
                        // membership value for each group.
                        results.GetSolution(numgroups, out double[][] grptotalutility, out double[][] grpprob, out double[] grppop);

                        for (int i = 0; i < numgroups; i++)
                        {
                            // Membership values are scaled by the respondent count before writing,
                            // so a value of 0.25 with 400 respondents is written as 100.
                            grppop[i] *= results.RespondentCount;
                        }

                        for (int grp = 0; grp < numgroups; grp++)
                        {
                            // Argument 3 is the separator, so in a comma locale a row begins like
                            // "3, 1, 100": group count, one-based group number, then membership.
                            solutionFile.Write("{0}{3} {1}{3} {2}", numgroups, grp + 1, grppop[grp].ToString(locale), sep);
                            for (int k = 0; k < grptotalutility[grp].Length; k++)
                            {
                                // Utilities are written in the order the results hold them. They
                                // are formatted with the same locale, so decimal marks follow the
                                // culture whose list separator splits the columns.
                                solutionFile.Write("{1} {0}", grptotalutility[grp][k].ToString(locale), sep);
                            }
                            solutionFile.WriteLine();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Without a user-interaction service the exception is swallowed, and whatever was
                // written before the failure stays in the file.
                if (userInteraction != null)
                {
                    userInteraction.Present("An error occurred writing the solution file:\n\n" + ex.Message,
                    "File creation error", UserInteractionOption.OK, UserInteractionIcon.Error);
                }
            }
        }
    }
}
