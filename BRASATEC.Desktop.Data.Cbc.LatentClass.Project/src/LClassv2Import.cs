/*
 * Builds latent-class project parameters from a legacy choice data file plus optional companion
 * files, chosen by extension (.att, .eff, .val, .con). Readers are created for each companion file
 * first, and then applied in a fixed order. The attribute model comes from the ATT file or,
 * failing that, is derived from the choice data. VAL labels and values are then checked against
 * that model. EFF codings and interactions, the task list, and CON constraints come after. When
 * ATT and VAL disagree on a label or on level values, the user picks which file to keep.
 */
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Legacy.Progress;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Data.RespondentWeightInfo;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Files.Readers.Cbc;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Conjoint.LegacyAtt;
using BRASATEC.Files.Readers.Conjoint.LegacyEffects;
using BRASATEC.Files.Readers.Conjoint.LegacyVal;
using BRASATEC.Desktop.Licensing.LicenseManager;
using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project {
    [ExcludeFromCodeCoverage]
    internal class LClassv2Import {
        /// <summary>
        /// The data file must end in .cho or .chs, or the method throws before any companion file
        /// is read or backed up; status and its progress calls are optional, while request is only
        /// used when ATT and VAL values disagree.
        /// </summary>
        public static LClassProjectParams Import (string strDataFile, string [] astrImportFiles,
            bool bAddBakExtensions, BRASATEC.Desktop.Legacy.Progress.IStatus status, BRASATEC.Desktop.Application.Abstractions.IUserInteraction request)
        {
            LClassProjectParams lcParamsData = new LClassProjectParams();
            LegacyAttributeFileReader attReader = null;
            LegacyEffectsFileReader effReader = null;
            LegacyLevelValuesFileReader valReader = null;
            LegacyConstraintFileReader conReader = null;

            // A null status skips all progress reporting.
            if (status != null)
            {
                status.Begin();
                status.SetPosition(0, "Creating a new project, please wait...");
            }

            // Extensions are compared case-insensitively, so "STUDY.CHO" is accepted while
            // "study.txt" throws.
            var dataExt = Path.GetExtension(strDataFile);
            if (string.Compare(dataExt, ".cho", true) == 0 || string.Compare(dataExt, ".chs", true) == 0)
            {
                lcParamsData.CBCData.SetFileType(DataFileTypes.LegacyChoice);
                lcParamsData.CBCData.SetDataFile(strDataFile);
            }
            else
            {
                throw new Exception("The data file is invalid.");
            }

            // If two files share an extension, the later one's reader replaces the earlier one.
            // Files with unrecognised extensions are ignored but are still backed up when
            // requested.
            foreach (var fileName in astrImportFiles)
            {
                if (status != null)
                {
                    status.IncrementPosition(string.Format("Reading '{0}'...", fileName));
                }

                var ext = Path.GetExtension(fileName);
                if (string.Compare(ext, ".att", true) == 0)
                {
                    attReader = new LegacyAttributeFileReader(fileName);
                }
                else if (string.Compare(ext, ".eff", true) == 0)
                {
                    effReader = new LegacyEffectsFileReader(fileName);
                }
                else if (string.Compare(ext, ".val", true) == 0)
                {
                    valReader = new LegacyLevelValuesFileReader(fileName);
                }
                else if (string.Compare(ext, ".con", true) == 0)
                {
                    conReader = new LegacyConstraintFileReader(fileName);
                }

                // Each file is copied to a ".bak" name and then deleted, after its reader has been
                // constructed from the original path.
                if (bAddBakExtensions)
                {
                    File.Copy(fileName, fileName + ".bak", true);
                    File.Delete(fileName);
                }
            }

            // valueSet means the ATT file has an attribute info section and a VAL file exists, so
            // the two are reconciled with prompts. labelSet means a VAL file exists without that
            // section, so VAL labels and values overwrite the model without asking.
            var valueSet = false;
            var labelSet = false;
            if (attReader != null && attReader.AttributeTable.Count > 0)
            {
                lcParamsData.AttributeModel = new AttributeModel(attReader.AttributeTable);
                valueSet = valReader != null && attReader.ContainsAttributeInfoSection;
                labelSet = valReader != null && !attReader.ContainsAttributeInfoSection;

                // Without a VAL file, uninitialised level values default to their 1-based
                // position, so an attribute with three levels gets values 1, 2, 3.
                if (!lcParamsData.AttributeModel.AreAttributeLevelValuesInitialized() && valReader == null)
                {
                    for (var i = 0; i < lcParamsData.AttributeModel.Count; i++)
                    {
                        var att = lcParamsData.AttributeModel[i];
                        if (!att.AreLevelValuesInitialized())
                        {
                            for (var l = 0; l < att.Count; l++)
                            {
                                att[l].Value = l + 1;
                            }
                        }
                    }
                }

                // Empty labels default to a 1-based name, so the attribute at index 2 becomes
                // "Attribute 3".
                if (!lcParamsData.AttributeModel.AreAttributeLabelsInitialized() && valReader == null)
                {
                    for (var i = 0; i < lcParamsData.AttributeModel.Count; i++)
                    {
                        if (lcParamsData.AttributeModel[i].Label.Length == 0)
                        {
                            lcParamsData.AttributeModel[i].Label = string.Format("Attribute {0}", i + 1);
                        }
                    }
                }
            }
            else if (File.Exists(lcParamsData.CBCData.DataFile))
            {
                // With no usable ATT table, attributes are inferred from the choice data. For
                // example, totalLevels {3, 2} yields "Attribute 1" with Level 1–3 (values 1–3) and
                // "Attribute 2" with Level 1–2. Each attribute also takes the coding read from the
                // data.
                int[] totalLevels;
                AttributeCodingMethod[] codingTable;
                LegacyChoiceFileReader.BuildAttributeTable(lcParamsData.CBCData.DataFile,
                    out totalLevels, out codingTable);
                for (var i = 0; i < totalLevels.Length; i++)
                {
                    var att = new Attribute(string.Format("Attribute {0}", i + 1), AttributeRankOrder.None, false);
                    for (var l = 0; l < totalLevels[i]; l++)
                    {
                        att.Add(new AttributeLevel(string.Format("Level {0}", l + 1), l + 1));
                    }
                    lcParamsData.AttributeModel.Add(att);
                    lcParamsData.AttributeModel.AttributeCodingMethods[i] = codingTable[i];
                }

                // An inferred model has no ATT values to reconcile, so a VAL file, if present,
                // simply overwrites its labels and values.
                valueSet = false;
                labelSet = valReader != null;
            }

            if (valReader != null)
            {
                // Attribute and level counts must match exactly; any difference aborts the import.
                // The messages refer to the ATT file even when the model was inferred from the
                // choice data.
                if (valReader.AttributeLabels.Length != lcParamsData.AttributeModel.Count)
                {
                    throw new Exception("The number of attributes from the VAL file does not match the ATT");
                }

                for (var i = 0; i < lcParamsData.AttributeModel.Count; i++)
                {
                    var att = lcParamsData.AttributeModel[i];
                    if (att.Count != valReader.LevelValues[i].Length)
                    {
                        throw new Exception(string.Format("The number of levels for attribute {0} from the VAL file does not match the ATT", i + 1));
                    }

                    if (valueSet)
                    {
                        bool areValuesEqual;
                        if (att.Label != valReader.AttributeLabels[i])
                        {
                            var message = string.Format("The label for attribute {0} found in the ATT file\n\n   '{1}'\n\ndoes not match the one found in the VAL file\n\n   '{2}'\n\nWould you like to use the label from the ATT file or the VAL file?",
                                                        i + 1, att.Label, valReader.AttributeLabels[i]);
                            // Present returns the chosen option's index, so 1 means the VAL file;
                            // any other answer keeps the ATT label.
                            if (request.Present(message, "Label Mismatch", new[] { "Use the ATT file", "Use the VAL file" }) == 1)
                            {
                                att.Label = valReader.AttributeLabels[i];
                            }
                        }

                        // Every level is compared, and any single difference raises one prompt for
                        // the whole attribute. Choosing VAL replaces all of its level values
                        // together.
                        areValuesEqual = true;
                        for (var j = 0; j < att.Count; j++)
                        {
                            if (att[j].Value != valReader.LevelValues[i][j])
                            {
                                areValuesEqual = false;
                            }
                        }

                        if (!areValuesEqual)
                        {
                            var message = string.Format("The level values for attribute {0} found in the ATT file do not match those found in the VAL file.  Would you like to use the values from the ATT file or the VAL file?",
                                                        i + 1, att.Label, valReader.AttributeLabels[i]);
                            if (request.Present(message, "Level Value Mismatch", new[] { "Use the ATT file", "Use the VAL file" }) == 1)
                            {
                                for (var j = 0; j < att.Count; j++)
                                {
                                    att[j].Value = valReader.LevelValues[i][j];
                                }
                            }
                        }
                    }
                    else if (labelSet)
                    {
                        att.Label = valReader.AttributeLabels[i];
                        for (var j = 0; j < att.Count; j++)
                        {
                            att[j].Value = valReader.LevelValues[i][j];
                        }
                    }
                }
            }

            // All codings are first reset to PartWorth, and then the first Codings.Length entries
            // are overwritten. An EFF listing two codings for a four-attribute model therefore
            // leaves attributes 3 and 4 as PartWorth. An exception here is discarded, keeping the
            // codings assigned before it.
            if (effReader != null && effReader.Codings != null)
            {
                try
                {
                    for (var i = 0; i < lcParamsData.AttributeModel.Count; i++)
                    {
                        lcParamsData.AttributeModel.AttributeCodingMethods[i] = AttributeCodingMethod.PartWorth;
                    }

                    for (var i = 0; i < effReader.Codings.Length; i++)
                    {
                        lcParamsData.AttributeModel.AttributeCodingMethods[i] = effReader.Codings[i];
                    }
                }
                catch (Exception)
                {
                }
            }

            if (effReader != null && effReader.Interactions != null)
            {
                foreach (var cbcInteraction in effReader.Interactions)
                {
                    // Each EFF interaction is copied as an attribute pair into the model's
                    // interaction list.
                    lcParamsData.AttributeModel.Interactions.Add(new BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeInteraction(cbcInteraction.Attribute1,
                                                                                        cbcInteraction.Attribute2));
                }
            }

            // Check the ATT file for the task list.  If it does not contain one, check the CHO file.
            if (attReader != null && attReader.TaskListInfo.Count() > 0)
            {
                // A task list from the ATT file takes precedence. The choice data is scanned only
                // when the ATT provides none and the data file exists.
                lcParamsData.CBCData.TaskInfoList = attReader.TaskListInfo
                    .ToCbcChoiceTaskListItemList().ToArray();
            }
            else if (File.Exists(lcParamsData.CBCData.DataFile))
            {
                lcParamsData.CBCData.TaskInfoList = BuildChoiceTaskList
                    .BuildTaskListFromLegacyChoice(lcParamsData.CBCData.DataFile).ToArray();
            }

            if (conReader != null)
            {
                // Ignore an .CON file containing all zero constraints.
                lcParamsData.ConstraintList.Enabled = conReader.Constraints.Length > 0;
                // Constraints are added even when the list stays disabled, though with zero
                // constraints the loop adds nothing.
                foreach (var cbcConstraint in conReader.Constraints)
                {
                    lcParamsData.ConstraintList.AddConstraint(cbcConstraint);
                }
            }

            if ( effReader != null )
            {
                // The estimate-none setting is only changed when an EFF file was supplied;
                // otherwise it keeps its default.
                lcParamsData.EstimateNoneIfPresent.Value = effReader.EstimateNone;
            }

            if (status != null)
            {
                status.End();
            }

            // The returned parameters have only the fields that the supplied files provided;
            // everything else keeps the values from the LClassProjectParams constructor.
            return lcParamsData;
        }
    }
}
