/*
 * Converts conjoint data between its in-memory model types and mirror types meant for
 * BinaryFormatter, in both directions. Saving starts at ToConjointProjectBinaryFormatterAsync,
 * which loads each exercise and passes it to ToConjointExerciseInfoBinaryFormatter; that method
 * calls the attribute, scenario, price-table, pricing and design-constraint converters. Loading
 * runs the other way, from ToConjointProject through ToConjointExerciseInfo to ToIAttributeModel,
 * ToConditionalPriceInfo and ToPricingInfo. Every enum passes through a pair of switches, one for
 * each direction, and both throw on a member they do not list. All methods are static, and the
 * class holds no state, so the converters can be called in any order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BRASATEC.Analysis.Simulation.Conjoint;
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Demographics.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Shared.SpecializedDictionaries;
using BinaryFormatter = BRASATEC.LighthouseStudio.BinaryFormatter;
using ZaldeVia = BRASATEC.ZaldeVia;
using Data = BRASATEC.Data;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace LighthouseStudio.Core.UtilityClasses
{
    //Translation Extensions for BinaryFormatter compatible models
    public static partial class BinaryFormatterModelTranslationExtensions
    {
        /// <summary>
        /// Saves attributes in their current order along with levels, coding method and
        /// interactions. The index-based coding lookup is what lets ToIAttributeModel rebuild the
        /// same pairing on load.
        /// </summary>
        public static BinaryFormatter.AttributeModelBinaryFormatter ToAttributeModelBinaryFormatter(this IAttributeModel model)
        {
            // Select supplies attributeIndex in enumeration order, and that index is the key into
            // AttributeCodingMethods. The dictionary therefore needs a key for each position: with
            // three attributes the keys must be 0, 1 and 2. Levels keep their enumeration order,
            // and each level saves only its label and value.
            return new BinaryFormatter.AttributeModelBinaryFormatter()
            {
                Attributes = model.Select((att, attributeIndex) => new BinaryFormatter.AttributeBinaryFormatter()
                {
                    Label = att.Label,
                    CodingMethod = ToBinaryFormatterAttributeCodingMethod(model.AttributeCodingMethods[attributeIndex]),
                    IsPrice = att.IsPrice,
                    RankOrder = ToBinaryFormatterAttributeRankOrder(att.RankOrder),
                    VariableType = ToBinaryFormatterVariableDataType(att.VariableType),
                    Levels = att.Select(lev => new BinaryFormatter.AttributeLevelBinaryFormatter()
                    {
                        Label = lev.Label,
                        Value = lev.Value
                    }).ToArray()
                }).ToArray(),
                Interactions = model.Interactions.Select(interaction => new BinaryFormatter.AttributeInteractionBinaryFormatter()
                {
                    Attribute1 = interaction.Attribute1,
                    Attribute2 = interaction.Attribute2
                }).ToArray()
            };
        }

        /// <summary>
        /// An attribute table carries no coding methods or interactions, so every attribute is
        /// saved as PartWorth and Interactions is left unset. Loading such a model back gives PartWorth
        /// for every attribute and, because of the null check in ToIAttributeModel, an empty
        /// interaction list.
        /// </summary>
        public static BinaryFormatter.AttributeModelBinaryFormatter ToAttributeModelBinaryFormatter(this IAttributeTable model)
        {
            // Rank order and variable type go through the same converters as the IAttributeModel
            // overload. An enum value those converters do not handle therefore stops a save from
            // either overload.
            return new BinaryFormatter.AttributeModelBinaryFormatter()
            {
                Attributes = model.Select((att, attributeIndex) => new BinaryFormatter.AttributeBinaryFormatter()
                {
                    Label = att.Label,
                    CodingMethod = BinaryFormatter.AttributeCodingMethodBinaryFormatter.PartWorth,
                    IsPrice = att.IsPrice,
                    RankOrder = ToBinaryFormatterAttributeRankOrder(att.RankOrder),
                    VariableType = ToBinaryFormatterVariableDataType(att.VariableType),
                    Levels = att.Select(lev => new BinaryFormatter.AttributeLevelBinaryFormatter()
                    {
                        Label = lev.Label,
                        Value = lev.Value
                    }).ToArray()
                }).ToArray(),
            };
        }

        /// <summary>
        /// Each enum mapping below is one-to-one and mirrored by a reverse mapping further down. A
        /// member added to either enum must be added to both switches, or saving or loading throws
        /// NotImplementedException.
        /// </summary>
        public static BinaryFormatter.AttributeCodingMethodBinaryFormatter ToBinaryFormatterAttributeCodingMethod(this AttributeCodingMethod codingMethod)
        {
            switch (codingMethod)
            {
                // The mapping uses explicit cases rather than a cast. The two enums can therefore
                // use different numeric values, as long as every member has a case here and in
                // ToAttributeCodingMethod.
                case AttributeCodingMethod.PartWorth:
                    return BinaryFormatter.AttributeCodingMethodBinaryFormatter.PartWorth;

                case AttributeCodingMethod.Linear:
                    return BinaryFormatter.AttributeCodingMethodBinaryFormatter.Linear;

                case AttributeCodingMethod.UserSpecified:
                    return BinaryFormatter.AttributeCodingMethodBinaryFormatter.UserSpecified;

                case AttributeCodingMethod.LogLinear:
                    return BinaryFormatter.AttributeCodingMethodBinaryFormatter.LogLinear;

                case AttributeCodingMethod.Piecewise:
                    return BinaryFormatter.AttributeCodingMethodBinaryFormatter.Piecewise;

                case AttributeCodingMethod.Excluded:
                    return BinaryFormatter.AttributeCodingMethodBinaryFormatter.Excluded;

                // An unknown coding method stops the save instead of quietly writing a default.
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Maps the three known rank orders one-to-one and is mirrored by ToAttributeRankOrder. Any
        /// other value, such as an integer cast to the enum, throws NotImplementedException.
        /// </summary>
        public static BinaryFormatter.AttributeRankOrderBinaryFormatter ToBinaryFormatterAttributeRankOrder(this AttributeRankOrder rankOrder)
        {
            switch (rankOrder)
            {
                case AttributeRankOrder.None:
                    return BinaryFormatter.AttributeRankOrderBinaryFormatter.None;

                case AttributeRankOrder.BestToWorst:
                    return BinaryFormatter.AttributeRankOrderBinaryFormatter.BestToWorst;

                case AttributeRankOrder.WorstToBest:
                    return BinaryFormatter.AttributeRankOrderBinaryFormatter.WorstToBest;

                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Maps the six known variable types by name and is mirrored by ToVariableDataType. A
        /// member added to either enum must be added to both methods, or the save or load throws.
        /// </summary>
        public static BinaryFormatter.VariableDataTypeBinaryFormatter ToBinaryFormatterVariableDataType(this Data.Abstractions.VariableType dataType)
        {
            switch (dataType)
            {
                case Data.Abstractions.VariableType.Categorical:
                    return BinaryFormatter.VariableDataTypeBinaryFormatter.Categorical;

                case Data.Abstractions.VariableType.Continuous:
                    return BinaryFormatter.VariableDataTypeBinaryFormatter.Continuous;

                case Data.Abstractions.VariableType.UserSpecifiedContinuous:
                    return BinaryFormatter.VariableDataTypeBinaryFormatter.UserSpecifiedContinuous;

                case Data.Abstractions.VariableType.Text:
                    return BinaryFormatter.VariableDataTypeBinaryFormatter.Text;

                case Data.Abstractions.VariableType.CategoricalLogic:
                    return BinaryFormatter.VariableDataTypeBinaryFormatter.CategoricalLogic;

                case Data.Abstractions.VariableType.ContinuousLogic:
                    return BinaryFormatter.VariableDataTypeBinaryFormatter.ContinuousLogic;

                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Rebuilds an editable AttributeModel from saved data. bfModel.Attributes must be
        /// non-null, because its Length is read before anything else.
        /// </summary>
        public static Data.Conjoint.Attributes.Abstractions.IAttributeModel ToIAttributeModel(this BinaryFormatter.AttributeModelBinaryFormatter bfModel)
        {
            var model = new Data.Conjoint.Attributes.Core.AttributeModel();
            var attributeCount = bfModel.Attributes.Length;
            // A new dictionary is filled below by position. The loaded model therefore carries
            // coding methods only for the indices that were saved.
            model.AttributeCodingMethods = new Dictionary<int, AttributeCodingMethod>();
            // Each saved attribute is added in array order and its coding method is keyed by the
            // same index, so attribute i and AttributeCodingMethods[i] stay paired. Reordering the
            // attributes without rekeying would attach coding methods to the wrong attributes.
            for(int attIndex = 0; attIndex < attributeCount; attIndex++)
            {
                var currentBfAttribute = bfModel.Attributes[attIndex];
                // Rank order and variable type are converted back through the reverse switches.
                // Levels are rebuilt in saved order from their label and value.
                model.Add(new Attribute(currentBfAttribute.Label, currentBfAttribute.RankOrder.ToAttributeRankOrder(), currentBfAttribute.IsPrice,
                    currentBfAttribute.VariableType.ToVariableDataType(), currentBfAttribute.Levels.Select(lev => new AttributeLevel(lev.Label, lev.Value))));
                // For example, saved attributes [Brand, Price] with PartWorth and Linear give keys
                // 0→PartWorth and 1→Linear.
                model.AttributeCodingMethods[attIndex] = currentBfAttribute.CodingMethod.ToAttributeCodingMethod();
            }
            // Interactions may be null in saved data, which is treated as an empty interaction
            // list, so a loaded model never carries a null Interactions.
            model.Interactions = bfModel.Interactions != null ? new Data.Conjoint.Attributes.Core.AttributeInteractionList(bfModel.Interactions.Select(interaction => new AttributeInteraction(interaction.Attribute1, interaction.Attribute2))) :
                 new Data.Conjoint.Attributes.Core.AttributeInteractionList();
            return model;
        }

        public static AttributeCodingMethod ToAttributeCodingMethod(this BinaryFormatter.AttributeCodingMethodBinaryFormatter codingMethod)
        {
            // Reverses ToBinaryFormatterAttributeCodingMethod case for case. A round trip returns
            // the same member for each of the six known methods.
            switch (codingMethod)
            {
                case BinaryFormatter.AttributeCodingMethodBinaryFormatter.PartWorth:
                    return AttributeCodingMethod.PartWorth;

                case BinaryFormatter.AttributeCodingMethodBinaryFormatter.Linear:
                    return AttributeCodingMethod.Linear;

                case BinaryFormatter.AttributeCodingMethodBinaryFormatter.UserSpecified:
                    return AttributeCodingMethod.UserSpecified;

                case BinaryFormatter.AttributeCodingMethodBinaryFormatter.LogLinear:
                    return AttributeCodingMethod.LogLinear;

                case BinaryFormatter.AttributeCodingMethodBinaryFormatter.Piecewise:
                    return AttributeCodingMethod.Piecewise;

                case BinaryFormatter.AttributeCodingMethodBinaryFormatter.Excluded:
                    return AttributeCodingMethod.Excluded;

                // Saved data holding a coding method outside the known set stops the load instead
                // of being mapped to a default.
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Reverse of ToBinaryFormatterAttributeRankOrder. An unlisted value read from saved data
        /// stops the load.
        /// </summary>
        public static AttributeRankOrder ToAttributeRankOrder(this BinaryFormatter.AttributeRankOrderBinaryFormatter rankOrder)
        {
            switch (rankOrder)
            {
                case BinaryFormatter.AttributeRankOrderBinaryFormatter.None:
                    return AttributeRankOrder.None;

                case BinaryFormatter.AttributeRankOrderBinaryFormatter.BestToWorst:
                    return AttributeRankOrder.BestToWorst;

                case BinaryFormatter.AttributeRankOrderBinaryFormatter.WorstToBest:
                    return AttributeRankOrder.WorstToBest;

                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Reverse of ToBinaryFormatterVariableDataType, with the same six cases.
        /// </summary>
        public static Data.Abstractions.VariableType ToVariableDataType(this BinaryFormatter.VariableDataTypeBinaryFormatter dataType)
        {
            switch (dataType)
            {
                case BinaryFormatter.VariableDataTypeBinaryFormatter.Categorical:
                    return Data.Abstractions.VariableType.Categorical;

                case BinaryFormatter.VariableDataTypeBinaryFormatter.Continuous:
                    return Data.Abstractions.VariableType.Continuous;

                case BinaryFormatter.VariableDataTypeBinaryFormatter.UserSpecifiedContinuous:
                    return Data.Abstractions.VariableType.UserSpecifiedContinuous;

                case BinaryFormatter.VariableDataTypeBinaryFormatter.Text:
                    return Data.Abstractions.VariableType.Text;

                case BinaryFormatter.VariableDataTypeBinaryFormatter.CategoricalLogic:
                    return Data.Abstractions.VariableType.CategoricalLogic;

                case BinaryFormatter.VariableDataTypeBinaryFormatter.ContinuousLogic:
                    return Data.Abstractions.VariableType.ContinuousLogic;

                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Builds a project around the given providers. The label comes from projectLabel rather
        /// than from saved data, because the save direction writes no project label.
        /// </summary>
        public static ZaldeVia.UtilityClasses.ConjointProject ToConjointProject(this BinaryFormatter.ConjointProjectBinaryFormatter bfProject, IDemographicProvider demographicsProvider,
            IPersistResultInfo resultsProvider, string projectLabel)
        {
            // SelectedExerciseLabel is restored as saved. Nothing here checks that it names one of
            // the exercises added below.
            var project = new ZaldeVia.UtilityClasses.ConjointProject(demographicsProvider, resultsProvider)
            {
                SelectedExerciseLabel = bfProject.SelectedExerciseLabel,
                AdditionalSettings = new SerializableDictionary<string, string>(bfProject.AdditionalSettings),
                ProjectLabel = projectLabel
            };
            // Exercises are added in their saved order, each under its saved ExerciseName. When no
            // name was saved, ExerciseLabel is the key the project registers.
            foreach (var bfExercise in bfProject.SerializedExercises)
            {
                // For example, an exercise saved with a null ExerciseName and the ExerciseLabel
                // "Ex1" is registered under "Ex1".
                project.AddExercise(bfExercise.ToConjointExerciseInfo(), bfExercise.ExerciseName ?? bfExercise.ExerciseLabel);
            }
            return project;
        }

        /// <summary>
        /// Produces the saved form of a project. ProjectLabel is not written, so the caller must
        /// supply it again to ToConjointProject.
        /// </summary>
        public static async Task<BinaryFormatter.ConjointProjectBinaryFormatter> ToConjointProjectBinaryFormatterAsync(this ZaldeVia.UtilityClasses.ConjointProject project,
            System.Threading.CancellationToken token)
        {
            // SerializedExercises is not created here. The loop below depends on the formatter
            // type providing a non-null list to Add to.
            var bfProject = new BinaryFormatter.ConjointProjectBinaryFormatter()
            {
                SelectedExerciseLabel = project.SelectedExerciseLabel,
                AdditionalSettings = new SerializableDictionary<string, string>(project.AdditionalSettings)
            };
            // Exercises are loaded one at a time in the order of ExerciseLabels, so the saved list
            // keeps that order. Cancelling through the token abandons the whole save with no
            // partial project returned.
            foreach (var exerciseLabel in project.ExerciseLabels)
            {
                // ConfigureAwait(false) means the rest of this method may run off the calling
                // thread, so nothing after this await may touch UI-bound state.
                var exercise = await project.GetExerciseAsync(exerciseLabel, token).ConfigureAwait(false);
                // ExerciseName is not assigned on this path. On load, ToConjointProject uses
                // ExerciseLabel whenever the name is null.
                bfProject.SerializedExercises.Add(exercise.ToConjointExerciseInfoBinaryFormatter());
            }
            // Returned only after every exercise has been awaited and converted.
            return bfProject;
        }

        /// <summary>
        /// Rebuilds one exercise. AttributeModel must be non-null, because ToIAttributeModel reads
        /// its Attributes directly.
        /// </summary>
        public static ZaldeVia.UtilityClasses.ConjointExerciseInfo ToConjointExerciseInfo(this BinaryFormatter.ConjointExerciseInfoBinaryFormatter bfExerciseInfo)
        {
            // A null Scenarios stays null here, while the save direction writes null as an empty
            // list. After a round trip, null scenarios therefore come back as an empty array. Both
            // conditional price infos must be present in saved data, while a null pricing info or
            // design-constraint info is handled only as far as those converters allow.
            return new ZaldeVia.UtilityClasses.ConjointExerciseInfo()
            {
                ExerciseLabel = bfExerciseInfo.ExerciseLabel,
                AttributeInfo = bfExerciseInfo.AttributeModel.ToIAttributeModel(),
                Scenarios = bfExerciseInfo.Scenarios?.Select(s => s.ToConjointScenario()).ToArray(),
                NoneParameter = bfExerciseInfo.NoneParameter,
                ReadOnlyConditionalPriceInfo = bfExerciseInfo.ReadOnlyConditionalPriceInfo.ToConditionalPriceInfo(),
                ConditionalPriceInfo = bfExerciseInfo.ConditionalPriceInfo.ToConditionalPriceInfo(),
                PricingInfo = bfExerciseInfo.PricingInfo.ToPricingInfo(),
                ReadOnlyDesignConstraintInfo = bfExerciseInfo.ReadOnlyDesignConstraintInfo.ToDesignConstraintInfo(),
                DesignConstraintInfo = bfExerciseInfo.DesignConstraintInfo.ToDesignConstraintInfo(),
                AdditionalSettings = new SerializableDictionary<string, string>(bfExerciseInfo.AdditionalSettings),
            };
        }

        /// <summary>
        /// Produces the saved form of one exercise. AttributeInfo is converted by the
        /// IAttributeModel overload, so its coding methods and interactions are kept.
        /// </summary>
        public static BinaryFormatter.ConjointExerciseInfoBinaryFormatter ToConjointExerciseInfoBinaryFormatter(this IConjointExerciseInfo exerciseInfo)
        {
            // Null scenarios and null conditional price infos are written as empty collections. A
            // load therefore never meets null for them. NoneParameter is copied as is.
            return new BinaryFormatter.ConjointExerciseInfoBinaryFormatter()
            {
                ExerciseLabel = exerciseInfo.ExerciseLabel,
                AttributeModel = exerciseInfo.AttributeInfo.ToAttributeModelBinaryFormatter(),
                Scenarios = exerciseInfo.Scenarios?.Select(s => s.ToConjointScenarioBinaryFormatter()).ToList() ?? new List<BinaryFormatter.ConjointScenarioBinaryFormatter>(),
                NoneParameter = exerciseInfo.NoneParameter,
                ReadOnlyConditionalPriceInfo = exerciseInfo.ReadOnlyConditionalPriceInfo.ToConditionalPriceInfoBinaryFormatter(),
                ConditionalPriceInfo = exerciseInfo.ConditionalPriceInfo.ToConditionalPriceInfoBinaryFormatter(),
                PricingInfo = exerciseInfo.PricingInfo.ToPricingInfoBinaryFormatter(),
                ReadOnlyDesignConstraintInfo = exerciseInfo.ReadOnlyDesignConstraintInfo.ToDesignConstraintInfoBinaryFormatter(),
                DesignConstraintInfo = exerciseInfo.DesignConstraintInfo.ToDesignConstraintInfoBinaryFormatter(),
                AdditionalSettings = new SerializableDictionary<string, string>(exerciseInfo.AdditionalSettings),
            };
        }

        /// <summary>
        /// Unlike the save direction there is no null check, so a null saved price info throws on
        /// enumeration.
        /// </summary>
        public static IConditionalPriceInfo ToConditionalPriceInfo(this BinaryFormatter.ConditionalPriceInfoBinaryFormatter bfPriceInfo)
        {
            // Tables are added in saved order, each rebuilt by ToConditionalPriceTable.
            var priceInfo = new BRASATEC.Analysis.Simulation.Conjoint.Abstractions.ConditionalPriceInfo();
            foreach(var table in bfPriceInfo)
            {
                priceInfo.Add(table.ToConditionalPriceTable());
            }
            return priceInfo;
        }

        public static BinaryFormatter.ConditionalPriceInfoBinaryFormatter ToConditionalPriceInfoBinaryFormatter(this IConditionalPriceInfo priceInfo)
        {
            var bfPriceInfo = new BinaryFormatter.ConditionalPriceInfoBinaryFormatter();
            // A null price info is saved as an empty collection, so loading it back gives an empty
            // ConditionalPriceInfo rather than null.
            if (priceInfo != null)
            {
                // Tables are saved in the order the price info enumerates them.
                foreach (var table in priceInfo)
                {
                    bfPriceInfo.Add(table.ToConditionalPriceTableBinaryFormatter());
                }
            }
            return bfPriceInfo;
        }

        public static ConditionalPriceTable ToConditionalPriceTable(this BinaryFormatter.ConditionalPriceTableBinaryFormatter bfPriceTable)
        {
            // Enabled, PriceAttribute and ParticipatingAttributes are assigned directly, before
            // any entries are filled in.
            var table = new ConditionalPriceTable()
            {
                Enabled = bfPriceTable.Enabled,
                PriceAttribute = bfPriceTable.PriceAttribute,
                ParticipatingAttributes = bfPriceTable.ParticipatingAttributes,
            };
            foreach(var tableTuple in bfPriceTable)
            {
                // Each entry is copied as a value pair. A key seen twice keeps its last value
                // because the indexer overwrites.
                table[tableTuple.Key] = (tableTuple.Value.Item1, tableTuple.Value.Item2);
            }
            return table;
        }

        public static BinaryFormatter.ConditionalPriceTableBinaryFormatter ToConditionalPriceTableBinaryFormatter(this ConditionalPriceTable priceTable)
        {
            // Mirrors ToConditionalPriceTable field for field, so a saved table loads back with
            // the same flags, price attribute and participating attributes.
            var bfPriceTable = new BinaryFormatter.ConditionalPriceTableBinaryFormatter()
            {
                Enabled = priceTable.Enabled,
                PriceAttribute = priceTable.PriceAttribute,
                ParticipatingAttributes = priceTable.ParticipatingAttributes,
            };
            foreach (var tableTuple in priceTable)
            {
                // Each entry is rebuilt as a value pair from Item1 and Item2. A duplicate key
                // keeps the last value written, as on load.
                bfPriceTable[tableTuple.Key] = (tableTuple.Value.Item1, tableTuple.Value.Item2);
            }
            return bfPriceTable;
        }

        /// <summary>
        /// Rebuilds pricing info from saved data. Both Tables and UserDefinedVariables must be
        /// non-null, because each is enumerated without a check.
        /// </summary>
        public static IPricingInfo ToPricingInfo(this BinaryFormatter.PricingInfoBinaryFormatter bfPricingInfo)
        {
            var info = new BRASATEC.Analysis.Simulation.Conjoint.Core.PricingInfo();
            foreach(var bfTable in bfPricingInfo.Tables)
            {
                // Each table is added before its tuples are set, so tuple keys must fit the
                // participating attributes passed to AddTable.
                var table = info.AddTable(bfTable.Label, bfTable.ParticipatingAttributes, bfTable.PriceAttribute);
                // SetValue is applied in saved order, so if a key appears twice in Tuples, the
                // later value is the one that remains.
                foreach(var tuple in bfTable.Tuples)
                {
                    table.SetValue(tuple.Key, tuple.Value);
                }
            }
            // User-defined variables are restored after all tables, in saved order.
            foreach(var bfVar in bfPricingInfo.UserDefinedVariables)
            {
                // Add throws on a duplicate variable key, which ends the load.
                info.UserDefinedVariables.Add(bfVar.Key, bfVar.Value);
            }
            return info;
        }
    }
}
