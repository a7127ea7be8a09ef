/*
 * Redirects type names read from a binary serialization stream to types this assembly can load.
 * BindToType builds a lookup key from the incoming type and assembly names and checks
 * _mappedTypes. On a miss it asks MapToNewNamespaceAndAssembly for a replacement name and traces
 * the pair. The mapper switches on the short assembly name: listed legacy types move to their
 * *BinaryFormatter counterparts, and generic List, Dictionary, KeyValuePair and
 * ObservableCollection instantiations are rewritten by regex because their element types carry
 * their own assembly names. Other names keep their type name, and every mapper result is added to
 * Incoming.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats
{
    public partial class LighthouseSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Lookup from the incoming "typeName, assemblyName" key to a full target name; a hit
        /// bypasses MapToNewNamespaceAndAssembly and the trace line entirely.
        /// </summary>
        private readonly Dictionary<string, string> _mappedTypes = new();

        /// <summary>
        /// Distinct target names produced by MapToNewNamespaceAndAssembly, each prefixed with "NOT:
        /// " when no explicit rule matched, so the set separates mapped types from those that fell
        /// through; being a HashSet, a type bound many times appears once.
        /// </summary>
        internal HashSet<string> Incoming = new();

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Same "Type, Assembly" order as an assembly-qualified name, so keys in _mappedTypes
            // read like the names Type.GetType accepts.
            var key = $"{typeName}, {assemblyName}";

            if (!_mappedTypes.TryGetValue(key, out var result))
            {
                result = MapToNewNamespaceAndAssembly(typeName, assemblyName);

                // Written as a ["source"] = "target", entry, so the trace output has the shape of
                // a dictionary initializer keyed like _mappedTypes.
                Trace.WriteLine($"Mapped: [\"{typeName}, {assemblyName}\"] = \"{result}\",");
            }

            // Type.GetType(string) returns null instead of throwing when the assembly or type
            // cannot be found, so an unresolvable target surfaces here as a null binding.
            return Type.GetType(result);
        }

        private string MapToNewNamespaceAndAssembly(string typeName, string fullAssemblyName)
        {
            var assemblyName = fullAssemblyName.Substring(0, fullAssemblyName.IndexOf(","));
            string newAssembly, newType;
            // Set only by the explicit rules; every fall-through branch leaves it false, which
            // tags the Incoming entry with "NOT: ".
            var isMapping = false;

            switch (assemblyName)
            {
                // Types already in the target assembly keep their name, but the result carries
                // only the short assembly name, e.g. "X, LighthouseStudio.BinaryFormatter", and is
                // logged as unmapped.
                case "LighthouseStudio.BinaryFormatter":
                    {
                        newType = typeName;
                        newAssembly = assemblyName;
                    }
                    break;
                case "LighthouseStudio":
                case "LighthouseStudio.Core":
                    {
                        // Default target for both legacy assemblies, set before the inner switch
                        // so every case that does not override it, including default, resolves
                        // into LighthouseStudio.BinaryFormatter version 1.0.0.0.
                        newAssembly = "LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                        switch (typeName)
                        {
                            case "BRASATEC.ZaldeVia.UtilityClasses.ConjointProject":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.ConjointProjectBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.UtilityClasses.ConjointExerciseInfo":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.ConjointExerciseInfoBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CCbcExerciseAna":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.CbcAnalysisSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Models.CCbcCountsReportSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.CbcCountsReportSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Models.CLClassSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.LatentClassSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CHbSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.HbSettingsBinaryFormatter";
                                break;
                            // Nested types use the CLR '+' separator, so the Enum nested in
                            // EAnalysisSettings maps to the Enum nested in
                            // EAnalysisSettingsBinaryFormatter; the "+Enum" suffix has to match
                            // exactly on the incoming side.
                            case "BRASATEC.ZaldeVia.Modules.EAnalysisSettings+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EAnalysisSettingsBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CCovariatesSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.CovariatesSettingsBinaryFormatter";
                                break;
                            // The three file-option types keep their type name and only move to
                            // the fixed LighthouseStudio.Core identity, overriding the assembly
                            // set above; the List and ObservableCollection rules further down
                            // target the same identity.
                            case "BRASATEC.ZaldeVia.Modules.ReportFileOptions":
                                isMapping = true;
                                newType = "BRASATEC.ZaldeVia.Modules.ReportFileOptions";
                                newAssembly = "LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.UtilityFileOptions":
                                isMapping = true;
                                newType = "BRASATEC.ZaldeVia.Modules.UtilityFileOptions";
                                newAssembly = "LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.MiscFileOptions":
                                isMapping = true;
                                newType = "BRASATEC.ZaldeVia.Modules.MiscFileOptions";
                                newAssembly = "LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CAcbcExerciseAna":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AcbcAnalysisSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.ERespondentNumbering+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.ERespondentNumberingBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Models.CAcbcCountsReportSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AcbcCountsReportSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EAcbcReportMissingCode+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EAcbcReportMissingCodeBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Models.CAcbcHbSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AcbcHbSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EHbGraphOption+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EHbGraphOptionBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Models.CAcbcMonoRegSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AcbcMonoRegSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EMonoRegFitCriterion+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EMonoRegFitCriterionBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EMissingLevels+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EMissingLevelsBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Models.CAcbcNoneThresholdSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AcbcNoneThresholdSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CAttListAnaManager":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AnalysisAttributeListManagerBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CAttListMemberAnaArray":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AnalysisAttributeListMemberArrayBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CEffects":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EffectsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CAttListMemberAna":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AnalysisAttributeListMemberBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CEffects+SEffect":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EffectsBinaryFormatter+SEffect";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EUtilityCodingMethod+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EUtilityCodingMethodBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EPriceConstraint+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EPriceConstraintBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CDoubleArray":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.DoubleArrayBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CMaxDiffExerciseAna":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.MaxDiffAnalysisSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EMaxdiffResponses+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EMaxDiffResponsesBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CMaxDiffScoresSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.MaxDiffScoresSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CTupleArray":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.TupleArrayBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CTuple":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.TupleBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CCvaExerciseAna":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.CvaAnalysisSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EResponseCoding+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EResponseCodingBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EScaleDirection+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EScaleDirectionBinaryFormatter+Enum";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CCvaHbSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.CvaHbSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CAcaExerciseAna":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AcaAnalysisSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Classes.CAcaHbSettings":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.AcaHbSettingsBinaryFormatter";
                                break;
                            case "BRASATEC.ZaldeVia.Modules.EAcaHbFitModel+Enum":
                                isMapping = true;
                                newType = "BRASATEC.LighthouseStudio.BinaryFormatter.EAcaHbFitModelBinaryFormatter+Enum";
                                break;
                            // Unlisted types from these assemblies keep their name but are still
                            // looked up in LighthouseStudio.BinaryFormatter, so such a type must
                            // exist there under the same full name or Type.GetType yields null.
                            default:
                                newType = typeName;
                                break;
                        }
                    }
                    break;
                // Both simulation assembly names share one rule. Only IConjointExerciseInfo is
                // renamed, and it lands on the same class as the ConjointExerciseInfo case above,
                // so both source types deserialize into one type.
                case "BRASATECSim":
                case "Simulation.Conjoint":
                    newAssembly = "LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                    if (typeName is "BRASATEC.Analysis.Simulation.Conjoint.IConjointExerciseInfo")
                    {
                        isMapping = true;
                        newType = "BRASATEC.LighthouseStudio.BinaryFormatter.ConjointExerciseInfoBinaryFormatter";
                    }
                    else
                    {
                        newType = typeName;
                    }

                    break;
                // Same pattern for the CBC analysis assembly, with BestWorstBuildOptions as its
                // only renamed type and everything else redirected by name into
                // LighthouseStudio.BinaryFormatter.
                case "CBCAnalysis":
                    newAssembly = "LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
                    if (typeName is "BRASATEC.Analysis.CBC.BestWorstBuildOptions")
                    {
                        isMapping = true;
                        newType = "BRASATEC.LighthouseStudio.BinaryFormatter.CbcBestWorstBuildOptionsBinaryFormatter";
                    }
                    else
                    {
                        newType = typeName;
                    }

                    break;
                // Generic collections report mscorlib as their assembly even when their element
                // types live in legacy assemblies, so the element's name and assembly are matched
                // inside typeName. The patterns accept any four-part version for the element's
                // assembly, and the replacement pins it to 1.0.0.0.
                case "mscorlib":
                    {
                        newAssembly = assemblyName;
                        // Matches List<IConjointExerciseInfo> from either simulation assembly,
                        // with the element's token being either the listed value or null; the
                        // element is replaced the same way as in the non-generic
                        // IConjointExerciseInfo case.
                        if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.List`1\[\[BRASATEC\.Analysis\.Simulation\.Conjoint\.IConjointExerciseInfo, (BRASATECSim|Simulation.Conjoint), Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=(df1bb1de634191a4|null)]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.Generic.List`1[[BRASATEC.LighthouseStudio.BinaryFormatter.ConjointExerciseInfoBinaryFormatter, LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.Dictionary`2\[\[System\.String, mscorlib, Version=4\.0\.0\.0, Culture=neutral, PublicKeyToken=b77a5c561934e089],\[BRASATEC\.ZaldeVia\.UtilityClasses\.ConjointExerciseInfo, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.Generic.Dictionary`2[[System.String, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089],[BRASATEC.LighthouseStudio.BinaryFormatter.ConjointExerciseInfoBinaryFormatter, LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.KeyValuePair`2\[\[System\.String, mscorlib, Version=4\.0\.0\.0, Culture=neutral, PublicKeyToken=b77a5c561934e089],\[BRASATEC\.ZaldeVia\.UtilityClasses\.ConjointExerciseInfo, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            // KeyValuePair with the same type arguments gets the same element
                            // target as the Dictionary rule above, so both resolve against one
                            // value type.
                            isMapping = true;
                            newType = "System.Collections.Generic.KeyValuePair`2[[System.String, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089],[BRASATEC.LighthouseStudio.BinaryFormatter.ConjointExerciseInfoBinaryFormatter, LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.List`1\[\[BRASATEC\.ZaldeVia\.Modules\.ReportFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.Generic.List`1[[BRASATEC.ZaldeVia.Modules.ReportFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.List`1\[\[BRASATEC\.ZaldeVia\.Modules\.UtilityFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.Generic.List`1[[BRASATEC.ZaldeVia.Modules.UtilityFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.List`1\[\[BRASATEC\.ZaldeVia\.Modules\.MiscFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.Generic.List`1[[BRASATEC.ZaldeVia.Modules.MiscFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.List`1\[\[BRASATEC\.ZaldeVia\.Classes\.CAttListMemberAna, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            // Lists of renamed element types get the element's BinaryFormatter
                            // counterpart, mirroring the non-generic CAttListMemberAna,
                            // CEffects+SEffect and CTuple cases; the nested SEffect keeps its '+'
                            // form inside the brackets.
                            isMapping = true;
                            newType = "System.Collections.Generic.List`1[[BRASATEC.LighthouseStudio.BinaryFormatter.AnalysisAttributeListMemberBinaryFormatter, LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.List`1\[\[BRASATEC\.ZaldeVia\.Classes\.CEffects\+SEffect, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.Generic.List`1[[BRASATEC.LighthouseStudio.BinaryFormatter.EffectsBinaryFormatter+SEffect, LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.Generic\.List`1\[\[BRASATEC\.ZaldeVia\.Classes\.CTuple, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.Generic.List`1[[BRASATEC.LighthouseStudio.BinaryFormatter.TupleBinaryFormatter, LighthouseStudio.BinaryFormatter, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else
                        {
                            // Any other mscorlib type, generic or not, keeps its name with the
                            // bare "mscorlib" assembly name and is logged as unmapped.
                            newType = typeName;
                        }
                    }
                    break;
                // ObservableCollection lives in WindowsBase, so its instantiations over the three
                // file-option types arrive here. Each has a companion rule for the nested
                // SimpleMonitor type, whose generic argument list follows the "+SimpleMonitor"
                // part of the name.
                case "WindowsBase":
                    {
                        newAssembly = assemblyName;
                        if (Regex.IsMatch(typeName, @"System\.Collections\.ObjectModel\.ObservableCollection`1\[\[BRASATEC\.ZaldeVia\.Modules\.ReportFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.ObjectModel.ObservableCollection`1[[BRASATEC.ZaldeVia.Modules.ReportFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.ObjectModel\.ObservableCollection`1\+SimpleMonitor\[\[BRASATEC\.ZaldeVia\.Modules\.ReportFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.ObjectModel.ObservableCollection`1+SimpleMonitor[[BRASATEC.ZaldeVia.Modules.ReportFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.ObjectModel\.ObservableCollection`1\[\[BRASATEC\.ZaldeVia\.Modules\.UtilityFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.ObjectModel.ObservableCollection`1[[BRASATEC.ZaldeVia.Modules.UtilityFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.ObjectModel\.ObservableCollection`1\+SimpleMonitor\[\[BRASATEC\.ZaldeVia\.Modules\.UtilityFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.ObjectModel.ObservableCollection`1+SimpleMonitor[[BRASATEC.ZaldeVia.Modules.UtilityFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.ObjectModel\.ObservableCollection`1\[\[BRASATEC\.ZaldeVia\.Modules\.MiscFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.ObjectModel.ObservableCollection`1[[BRASATEC.ZaldeVia.Modules.MiscFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else if (Regex.IsMatch(typeName, @"System\.Collections\.ObjectModel\.ObservableCollection`1\+SimpleMonitor\[\[BRASATEC\.ZaldeVia\.Modules\.MiscFileOptions, LighthouseStudio(\.Core)?, Version=\d+\.\d+\.\d+\.\d+, Culture=neutral, PublicKeyToken=null]]"))
                        {
                            isMapping = true;
                            newType = "System.Collections.ObjectModel.ObservableCollection`1+SimpleMonitor[[BRASATEC.ZaldeVia.Modules.MiscFileOptions, LighthouseStudio.Core, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null]]";
                        }
                        else
                        {
                            // Other WindowsBase types keep their name with the bare short assembly
                            // name.
                            newType = typeName;
                        }
                    }
                    break;
                // Assemblies not named above pass through by type name, with version, culture and
                // token dropped, and are logged as unmapped.
                default:
                    newType = typeName;
                    newAssembly = assemblyName;
                    break;
            }

            // Same "Type, Assembly" order that Type.GetType parses in BindToType.
            var result = $"{newType}, {newAssembly}";

            // Records every result, prefixed "NOT: " when no rule matched; for example an
            // unmatched System.String from mscorlib is stored as "NOT: System.String, mscorlib".
            Incoming.Add($"{(isMapping ? "" : "NOT: ")}{result}");

            return result;
        }
    }
}
