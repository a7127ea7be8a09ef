/*
 * Builds survey content inside an existing project from a parsed import model and returns the
 * project's own verification result. Import first announces every import list with a
 * ListAddedEvent and every question with a QuestionAddedEvent, before anything is written. It then
 * writes the lists, the questionnaire items in survey order, and finally the exercises of each
 * kind. All the local functions capture the same lighthouseProject and importModel. Exercises are
 * written last, so the QuestionManager.Count they receive already includes every survey item.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Core;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Holds one extension method. All of its work is done by local functions declared inside
    /// Import, which share the project and the import model through closure.
    /// </summary>
    public static class ModelImporter_Schema_v1
    {
        /// <summary>
        /// Mutates the project in place and returns whatever StudyVerify reports afterwards. There
        /// is no try/catch here, so an exception from any step reaches the caller, and anything
        /// already added to the project stays added.
        /// </summary>
        public static ErrorQueryResultList Import(this ILighthouseProject lighthouseProject, ProjectImportModel importModel)
        {
            // Lists

            void WriteLists(IList<QListImportModel> lists)
            {
                // Each import list becomes one project list. A list that is neither predefined nor
                // constructed matches no branch and is skipped without notice.
                foreach (QListImportModel list in lists)
                {
                    // A predefined list carries its own items, copied one to one in their import
                    // order.
                    if (list is PredefinedQListImportModel predefined)
                    {
                        var outList = new PredefinedList(predefined.Name);

                        foreach (QListItemImportModel item in predefined.Items)
                        {
                            // Maps OtherSpecify to IsRespondentSpecify and Exclusive to
                            // IsExclusive. Only DisplayText and these two flags are set on each
                            // item.
                            var listItem = new ListItem
                            {
                                DisplayText = item.Text,
                                IsRespondentSpecify = item.OtherSpecify,
                                IsExclusive = item.Exclusive
                            };
                            outList.Add(listItem);
                        }

                        // No ListAddedEvent is sent here. The driver loop at the end of Import has
                        // already announced every list in importModel.Lists before this runs.
                        lighthouseProject.ListManager.Add(outList);
                    }
                    else if (list is ConstructedQListImportModel constructed)
                    {
                        // A constructed list gets no items from the import. Only its parent list
                        // name and its logic text (stored as Script) are carried over.
                        var outList = new ConstructedList(constructed.Name)
                        {
                            Parent = constructed.ParentListName,
                            Script = constructed.Logic
                        };

                        lighthouseProject.ListManager.Add(outList);
                    }
                }
            }

            // Used for lists created during import that are not in importModel.Lists. It sends the
            // ListAddedEvent before adding the list, in the same order the driver uses: announce
            // first, then write.
            void AddGeneratedList(IQList list)
            {
                lighthouseProject.BroadcastMessage(new ListAddedEvent
                {
                    ListName = list.Name
                });

                lighthouseProject.ListManager.Add(list);
            }

            // Each exercise is named and given its attributes, then added to the project. After
            // that, its pair and calibration parameters come from the exercise's own
            // recommendations.
            void WriteAcaExercises(IList<AcaExerciseImportModel> exercises)
            {
                foreach (AcaExerciseImportModel exercise in exercises)
                {
                    var aca = new AcaExercise(lighthouseProject)
                    {
                        Name = exercise.Name
                    };

                    // Attributes are written before the exercise is added to AcaManager and before
                    // the recommendation calls, which read from the filled AttManager.
                    WriteConjointAttributes(aca.AttManager, exercise.Attributes);

                    lighthouseProject.AcaManager.Add(aca);

                    // Recommendations are only asked for when there are at least two attributes.
                    // With zero or one attribute, every Par and Cal setting keeps the value
                    // AcaExercise starts with.
                    if (aca.AttManager.Count >= 2)
                    {
                        // The recommended values come back through out parameters; maxAtts and
                        // totalQuestions feed the pair settings directly.
                        aca.GetRecommendedPairSettings(out int maxAtts, out int atFirstStage, out int atLastStage, out int pairsPerStage, out int totalQuestions);
                        aca.GetRecommendedCalibrationSettings(out int calMaxAtts, out int calTotalQuestions);

                        aca.ParMaxAtts = maxAtts;
                        aca.SetNumQuestions(QuestionType.AcaPair, totalQuestions);
                        // A positive NumPairs from the import overrides the recommendation. For
                        // example, NumPairs 0 uses pairsPerStage, and NumPairs 3 uses 3 while the
                        // other recommended values still apply.
                        aca.ParNumPairsPerStage = exercise.NumPairs > 0 ? exercise.NumPairs : pairsPerStage;
                        aca.ParNumAttsAtFirstStage = atFirstStage;
                        aca.ParNumAttsAtLastStage = atLastStage;

                        // Calibration settings come only from the recommendation; the import model
                        // supplies nothing for them.
                        aca.CalMaxAtts = calMaxAtts;
                        aca.SetNumQuestions(QuestionType.AcaCalibration, calTotalQuestions);
                    }
                }
            }

            // Unlike the other exercise kinds, these attributes are not written through
            // WriteConjointAttributes. Each attribute becomes a project list of its levels, and
            // the attribute names together form one more list.
            void WriteAcbcExercises(IList<AcbcExerciseImportModel> exercises)
            {
                foreach (AcbcExerciseImportModel exercise in exercises)
                {
                    var acbc = new AcbcExercise(lighthouseProject)
                    {
                        Name = exercise.Name,
                    };

                    // With null or empty attributes, no lists are generated and AttributeListName
                    // is not assigned. The exercise is still added and its question list still
                    // updated.
                    if (exercise.Attributes != null && exercise.Attributes.Count > 0)
                    {
                        // Both list names come from ConjointImportNames, so a generated name
                        // depends only on the exercise name and, for level lists, the attribute
                        // key.
                        string docListName = ConjointImportNames.AttributeListName(exercise.Name);
                        var attList = new PredefinedList(docListName);

                        // Example: exercise Cars with attributes Brand [A, B] and Color [Red]
                        // yields an attribute list with items Brand and Color. It also yields two
                        // level lists holding A, B and Red, and two AcbcAttribute entries pointing
                        // at those level lists in dictionary order.
                        foreach (var attributeItem in exercise.Attributes)
                        {
                            var attListItem = new ListItem
                            {
                                DisplayText = attributeItem.Key
                            };
                            attList.Add(attListItem);

                            string attLevelListName = ConjointImportNames.LevelListName(exercise.Name, attributeItem.Key);
                            var attLevelList = new PredefinedList(attLevelListName);
                            foreach (var attributeLevel in attributeItem.Value)
                            {
                                var attLevelListItem = new ListItem
                                {
                                    DisplayText = attributeLevel
                                };
                                attLevelList.Add(attLevelListItem);
                            }

                            // Each level list is announced and added while the loop runs, so every
                            // level list reaches ListManager before the attribute list does.
                            AddGeneratedList(attLevelList);

                            // The AcbcAttribute records only the name of its level list. The
                            // attribute's display text lives in the attribute list item created
                            // above.
                            acbc.AttributeListManager.Attributes.Add(new AcbcAttribute
                            {
                                LevelListName = attLevelListName
                            });
                        }

                        // The attribute list is added only after all its items exist, because
                        // AddGeneratedList hands the finished list to ListManager.
                        AddGeneratedList(attList);
                        acbc.AttributeListManager.AttributeListName = docListName;
                    }

                    lighthouseProject.AcbcManager.Add(acbc);
                    // Called after the exercise has been added. It passes the number of items in
                    // QuestionManager at this moment, which includes every survey item written
                    // earlier.
                    acbc.UpdateQuestionList(lighthouseProject.QuestionManager.Count);
                }
            }

            // Each exercise gets its attributes and concepts per task, is added to the project,
            // and then has its random task count set.
            void WriteCbcExercises(IList<CbcExerciseImportModel> exercises)
            {
                foreach (CbcExerciseImportModel exercise in exercises)
                {
                    var cbc = new CbcExercise(lighthouseProject)
                    {
                        Name = exercise.Name
                    };

                    WriteConjointAttributes(cbc.AttManager, exercise.Attributes);

                    // ConceptsPerTask is copied as given; no default or range check is applied
                    // here.
                    cbc.ConceptsPerTask = exercise.ConceptsPerTask;

                    lighthouseProject.CbcManager.Add(cbc);

                    // A NumTasks of zero or less falls back to 12 tasks; any positive value is
                    // used as is.
                    int numTasks = exercise.NumTasks > 0 ? exercise.NumTasks : 12;
                    // The task count is set only after the exercise has been added to CbcManager.
                    cbc.SetTaskCount(QuestionType.CbcRandom, numTasks);
                }
            }

            // Each exercise gets its attributes, a task type and a task count, and questions are
            // generated from that count once the exercise is in the project.
            void WriteCvaExercises(IList<CvaExerciseImportModel> exercises)
            {
                foreach (CvaExerciseImportModel exercise in exercises)
                {
                    var cva = new CvaExercise(lighthouseProject)
                    {
                        Name = exercise.Name
                    };

                    WriteConjointAttributes(cva.AttManager, exercise.Attributes);

                    // Pairwise true selects pairwise comparison; false selects single-concept
                    // tasks.
                    cva.DesignParams.TaskType = exercise.Pairwise ? CvaTaskType.PairwiseComparison : CvaTaskType.SingleConcept;

                    // The default is (total levels − number of attributes + 1) × 3, with the
                    // bracket floored at 0. Example: three attributes with 3, 4 and 2 levels give
                    // (9 − 3 + 1) × 3 = 21 tasks.
                    int calcNumTasks = Math.Max(0, cva.AttManager.GetTotalLevelCount() - cva.AttManager.Count + 1) * 3;

                    // A positive NumTasks from the import replaces the computed default; zero or
                    // negative keeps it.
                    cva.DesignParams.TaskCount = exercise.NumTasks > 0 ? exercise.NumTasks : calcNumTasks;

                    lighthouseProject.CvaManager.Add(cva);

                    // Questions are generated only after the exercise has been added to the
                    // project, using the final TaskCount, after every questionnaire item written earlier.
                    cva.SetQuestions(cva.DesignParams.TaskCount, lighthouseProject.QuestionManager.Count);
                }
            }

            // Each exercise gets an item list, a set size and, when a task count can be found, its
            // questions.
            void WriteMaxDiffExercises(IList<MaxDiffExerciseImportModel> exercises)
            {
                foreach (MaxDiffExerciseImportModel exercise in exercises)
                {
                    var md = new MaxDiffExercise(lighthouseProject)
                    {
                        Name = exercise.Name
                    };

                    // When Items is null, ListName is never assigned, so the item count lookup
                    // below gets whatever default ListName holds.
                    if (exercise.Items != null)
                    {
                        QListImportModel items = exercise.Items;
                        // A predefined item list is written to ListManager here through
                        // WriteLists, without a ListAddedEvent. A constructed one is only
                        // referenced by name, and nothing is added for it here.
                        if (items is PredefinedQListImportModel predefined)
                        {
                            WriteLists(new[] { predefined });
                        }
                        md.ListName = items.Name;
                    }

                    // ItemsPerTask is copied as given, and the task count below reads the same
                    // value.
                    md.DesignParams.NumItemsPerSet = exercise.ItemsPerTask;

                    lighthouseProject.MaxDiffManager.Add(md);

                    // Looks the list up by md.ListName. If the lookup returns null, the item count
                    // is 0.
                    int itemCount = lighthouseProject.ListManager.GetParentListByNameOrDefault(md.ListName)?.Count ?? 0;
                    int itemsPerTask = exercise.ItemsPerTask;
                    // Without a positive NumTasks, the count is ceil(4 × items ÷ items per task),
                    // using integer division. Example: 10 items at 4 per task give (40 + 3) / 4 =
                    // 10, and 9 items at 5 per task give (36 + 4) / 5 = 8. A zero item count or
                    // zero set size gives 0.
                    int numTasks = exercise.NumTasks > 0 ? exercise.NumTasks : itemCount > 0 && itemsPerTask > 0 ? (4 * itemCount + (itemsPerTask - 1)) / itemsPerTask : 0;

                    // With a task count of 0, no questions are generated, but the exercise stays
                    // in MaxDiffManager.
                    if (numTasks > 0)
                    {
                        md.SetQuestions(numTasks, lighthouseProject.QuestionManager.Count);
                    }
                }
            }

            // Shared by the three exercise kinds that keep attributes in an AttributeManager. Each
            // dictionary key becomes an attribute, and its array becomes that attribute's levels
            // in array order. A null dictionary writes nothing.
            void WriteConjointAttributes(AttributeManager attManager, Dictionary<string, string[]> attributes)
            {
                if (attributes == null)
                {
                    return;
                }

                foreach (var attributeItem in attributes)
                {
                    var attr = new LhsConjointAttribute
                    {
                        DisplayText = attributeItem.Key
                    };

                    // Levels are added in the order of the string array, one LhsConjointLevel per
                    // entry, and only their display text is set.
                    foreach (string level in attributeItem.Value)
                    {
                        var lvl = new LhsConjointLevel
                        {
                            DisplayText = level
                        };
                        attr.Add(lvl);
                    }

                    // Attributes are added in the dictionary's enumeration order.
                    attManager.Add(attr);
                }
            }

            // Questions

            void WriteQuestionnaireItems(IEnumerable<SurveyItemImportModel> items)
            {
                // Dispatches on the runtime type of each survey item and writes it in survey
                // order. An item matching none of the cases is skipped without notice.
                foreach (SurveyItemImportModel item in items)
                {
                    switch (item)
                    {
                        case PageBreakImportModel _:
                            // The import item's own fields are not read; the page break gets its
                            // name from the project.
                            WritePageBreak();
                            break;

                        case SelectQuestionImportModel select:
                            WriteSelect(select);
                            break;

                        case NumericQuestionImportModel numeric:
                            WriteNumeric(numeric);
                            break;

                        case OpenEndQuestionImportModel openEnd:
                            WriteOpenEnd(openEnd);
                            break;

                        case ConstantSumQuestionImportModel constantSum:
                            WriteConstantSum(constantSum);
                            break;

                        case RankingQuestionImportModel ranking:
                            WriteRanking(ranking);
                            break;

                        case SemanticDifferentialQuestionImportModel semanticDiff:
                            WriteSemanticDiff(semanticDiff);
                            break;

                        case GridQuestionImportModel grid:
                            WriteGrid(grid);
                            break;

                        case ExplanatoryTextQuestionImportModel text:
                            WriteText(text);
                            break;

                        case TerminationQuestionImportModel terminate:
                            WriteTerminate(terminate);
                            break;
                    }
                }
            }

            void WritePageBreak()
            {
                // Asks NameManager for a unique name built from the base "PageBreak" and registers
                // it, so repeated page breaks get distinct names.
                lighthouseProject.NameManager.AddUnique(
                    "PageBreak",
                    NameType.PageBreak,
                    out string uniqueLabel,
                    out string uniqueName);

                lighthouseProject.QuestionManager.Add(new PageBreak
                {
                    Name = uniqueName
                });
            }

            // The four texts come from ToString on the import values, each wrapped by
            // WriteFormattedText. The response list is referenced only by name; WriteLists has
            // already written it.
            void WriteSelect(SelectQuestionImportModel select)
            {
                var selectQuestionIn = new SelectQuestion
                {
                    Name = select.Name,

                    Header1Text = WriteFormattedText(select.Header1.ToString()),
                    Header2Text = WriteFormattedText(select.Header2.ToString()),
                    QuestionText = WriteFormattedText(select.QuestionText.ToString()),
                    FooterText = WriteFormattedText(select.Footer.ToString()),

                    ListName = select.List.Name,

                    RandomizeRespOpts = select.Randomize
                };

                // WriteSkips reads the question's Name, which the initializer above has already
                // set.
                WriteSkips(selectQuestionIn, select.Skips);

                switch (select.Type)
                {
                    case SelectQuestionInputTypeImportModel.RadioButton:
                        selectQuestionIn.SelectType = SelectQuestionInputType.RADIO;
                        // Required applies only to radio and dropdown selects; a checkbox select
                        // ignores it.
                        if (select.Required.HasValue)
                        {
                            selectQuestionIn.RequireResponse = select.Required.Value;
                        }
                        break;

                    case SelectQuestionInputTypeImportModel.Checkbox:
                        selectQuestionIn.SelectType = SelectQuestionInputType.CHECK;
                        // Range verification is turned on only when both Minimum and Maximum are
                        // present. One bound on its own is ignored, unlike the grid checkbox,
                        // where either bound is enough.
                        if (select.Minimum.HasValue && select.Maximum.HasValue)
                        {
                            selectQuestionIn.CheckVerType = CheckVerificationType.RANGE;
                            // The check limits are stored as strings from the numeric values.
                            selectQuestionIn.MinChecks = select.Minimum.Value.ToString();
                            selectQuestionIn.MaxChecks = select.Maximum.Value.ToString();
                        }
                        break;

                    case SelectQuestionInputTypeImportModel.Dropdown:
                        selectQuestionIn.SelectType = SelectQuestionInputType.COMBO;
                        if (select.Required.HasValue)
                        {
                            selectQuestionIn.RequireResponse = select.Required.Value;
                        }
                        break;
                }

                // Questions enter QuestionManager in the order the survey lists them.
                lighthouseProject.QuestionManager.Add(selectQuestionIn);
            }

            // Texts, required flag, skips, bounds and the don't-know value are copied across. Each
            // optional setting is changed only when the import gives it.
            void WriteNumeric(NumericQuestionImportModel numeric)
            {
                var numericQuestion = new NumericQuestion
                {
                    Name = numeric.Name,

                    Header1Text = WriteFormattedText(numeric.Header1.ToString()),
                    Header2Text = WriteFormattedText(numeric.Header2.ToString()),
                    QuestionText = WriteFormattedText(numeric.QuestionText.ToString()),
                    FooterText = WriteFormattedText(numeric.Footer.ToString())
                };

                if (numeric.Required.HasValue)
                {
                    numericQuestion.RequireResponse = numeric.Required.Value;
                }

                WriteSkips(numericQuestion, numeric.Skips);

                if (numeric.Minimum.HasValue)
                {
                    // Minimum, Maximum and DontKnow are stored on the question as strings from
                    // their numeric values.
                    numericQuestion.MinValue = numeric.Minimum.Value.ToString();
                }

                if (numeric.Maximum.HasValue)
                {
                    numericQuestion.MaxValue = numeric.Maximum.Value.ToString();
                }

                if (numeric.DontKnow.HasValue)
                {
                    numericQuestion.NAValue = numeric.DontKnow.Value.ToString();
                }

                // AllowDecimals is copied on every import, unlike the grid numeric variable, where
                // it is optional.
                numericQuestion.AllowDecimal = numeric.AllowDecimals;

                lighthouseProject.QuestionManager.Add(numericQuestion);
            }

            // Length limits and the multi-line flag are assigned as plain values, and each is set
            // only when present.
            void WriteOpenEnd(OpenEndQuestionImportModel openEnd)
            {
                var openEndQuestionIn = new OpenEndQuestion
                {
                    Name = openEnd.Name,

                    Header1Text = WriteFormattedText(openEnd.Header1.ToString()),
                    Header2Text = WriteFormattedText(openEnd.Header2.ToString()),
                    QuestionText = WriteFormattedText(openEnd.QuestionText.ToString()),
                    FooterText = WriteFormattedText(openEnd.Footer.ToString())
                };

                WriteSkips(openEndQuestionIn, openEnd.Skips);

                if (openEnd.Minimum.HasValue)
                {
                    openEndQuestionIn.MinChars = openEnd.Minimum.Value;
                }

                if (openEnd.Maximum.HasValue)
                {
                    openEndQuestionIn.MaxChars = openEnd.Maximum.Value;
                }

                if (openEnd.MultipleLines.HasValue)
                {
                    openEndQuestionIn.MultiLine = openEnd.MultipleLines.Value;
                }

                lighthouseProject.QuestionManager.Add(openEndQuestionIn);
            }

            // The response list is referenced by name only. The total is stored as a string, and
            // only when present.
            void WriteConstantSum(ConstantSumQuestionImportModel constantSum)
            {
                var constantSumQuestionIn = new ConstantSumQuestion()
                {
                    Name = constantSum.Name,

                    Header1Text = WriteFormattedText(constantSum.Header1.ToString()),
                    Header2Text = WriteFormattedText(constantSum.Header2.ToString()),
                    QuestionText = WriteFormattedText(constantSum.QuestionText.ToString()),
                    FooterText = WriteFormattedText(constantSum.Footer.ToString()),
                    RespOptsListName = constantSum.List.Name,

                    RandomizeRespOpts = constantSum.Randomize
                };

                if (constantSum.Required.HasValue)
                {
                    constantSumQuestionIn.RequireResponse = constantSum.Required.Value;
                }

                WriteSkips(constantSumQuestionIn, constantSum.Skips);

                if (constantSum.Total.HasValue)
                {
                    constantSumQuestionIn.Total = constantSum.Total.Value.ToString();
                }

                // AllowDecimals is always copied here, not guarded by HasValue.
                constantSumQuestionIn.AllowDecimalValues = constantSum.AllowDecimals;

                lighthouseProject.QuestionManager.Add(constantSumQuestionIn);
            }

            // The ranking style is mapped first. After that, either the drag-and-drop partial
            // count or the numeric/dropdown min–max limits apply, never both.
            void WriteRanking(RankingQuestionImportModel ranking)
            {
                var rankingQuestion = new RankingQuestion
                {
                    Name = ranking.Name,

                    Header1Text = WriteFormattedText(ranking.Header1.ToString()),
                    Header2Text = WriteFormattedText(ranking.Header2.ToString()),
                    QuestionText = WriteFormattedText(ranking.QuestionText.ToString()),
                    FooterText = WriteFormattedText(ranking.Footer.ToString()),
                    RespOptsListName = ranking.List.Name,

                    RandomizeRespOpts = ranking.Randomize
                };

                if (ranking.Required.HasValue)
                {
                    rankingQuestion.RequireResponse = ranking.Required.Value;
                }

                WriteSkips(rankingQuestion, ranking.Skips);

                // A Type value outside these five cases leaves RankType as the question's default.
                switch (ranking.Type)
                {
                    case RankingQuestionInputTypeImportModel.DragToContainer:
                        rankingQuestion.RankType = RankingQuestionInputType.DRAG_AND_DROP_CONTAINER;
                        break;

                    case RankingQuestionInputTypeImportModel.SortVertically:
                        rankingQuestion.RankType = RankingQuestionInputType.DRAG_AND_DROP_VERTICAL;
                        break;

                    case RankingQuestionInputTypeImportModel.SortHorizontally:
                        rankingQuestion.RankType = RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL;
                        break;

                    case RankingQuestionInputTypeImportModel.Numeric:
                        rankingQuestion.RankType = RankingQuestionInputType.NUMERIC;
                        break;

                    case RankingQuestionInputTypeImportModel.Dropdown:
                        rankingQuestion.RankType = RankingQuestionInputType.COMBO;
                        break;
                }

                // Example: SortVertically with Partial 3 turns off DragAndDropRankAllItems and
                // stores "3". Numeric with only Maximum 5 turns off RankAllItems, stores "5" as
                // MaxRankNumItems and leaves MinRankNumItems untouched.
                if (IsDragAndDrop(ranking))
                {
                    if (ranking.Partial.HasValue)
                    {
                        rankingQuestion.DragAndDropRankAllItems = false;
                        rankingQuestion.DragAndDropRankPartialItemsCount = ranking.Partial.Value.ToString();
                    }
                }
                else
                {
                    // Either bound on its own is enough to stop ranking all items; each bound
                    // present is then stored as a string.
                    if (ranking.Minimum.HasValue || ranking.Maximum.HasValue)
                    {
                        rankingQuestion.RankAllItems = false;

                        if (ranking.Minimum.HasValue)
                        {
                            rankingQuestion.MinRankNumItems = ranking.Minimum.Value.ToString();
                        }

                        if (ranking.Maximum.HasValue)
                        {
                            rankingQuestion.MaxRankNumItems = ranking.Maximum.Value.ToString();
                        }
                    }
                }

                lighthouseProject.QuestionManager.Add(rankingQuestion);
            }

            // No QuestionText is set for this type; only the headers and footer are copied. The
            // left and right lists and the optional scale list are referenced by name.
            void WriteSemanticDiff(SemanticDifferentialQuestionImportModel semanticDiff)
            {
                var semanticDiffQuestion = new SemanticDiffQuestion
                {
                    Name = semanticDiff.Name,

                    Header1Text = WriteFormattedText(semanticDiff.Header1.ToString()),
                    Header2Text = WriteFormattedText(semanticDiff.Header2.ToString()),
                    FooterText = WriteFormattedText(semanticDiff.Footer.ToString()),
                    LeftSideList = semanticDiff.LeftSideList.Name,
                    RightSideList = semanticDiff.RightSideList.Name
                };

                // Without a scale list, anchor text display is turned off and AnchorTextList is
                // left unset.
                if (semanticDiff.ScaleList == null)
                {
                    semanticDiffQuestion.DisplayAnchorText = false;
                }
                else
                {
                    semanticDiffQuestion.AnchorTextList = semanticDiff.ScaleList.Name;
                }

                // Slider is true only for the Slider input type; every other type gives false.
                semanticDiffQuestion.Slider = semanticDiff.Type == SemanticDifferentialQuestionInputTypeImportModel.Slider;

                // Either side on its own enables custom scale point values. The side that is
                // absent keeps the question's default value.
                if (semanticDiff.Left.HasValue || semanticDiff.Right.HasValue)
                {
                    semanticDiffQuestion.CustomScalePointValues = true;

                    if (semanticDiff.Left.HasValue)
                    {
                        semanticDiffQuestion.LeftSideScalePointValue = semanticDiff.Left.ToString();
                    }

                    if (semanticDiff.Right.HasValue)
                    {
                        semanticDiffQuestion.RightSideScalePointValue = semanticDiff.Right.ToString();
                    }
                }

                if (semanticDiff.Required.HasValue)
                {
                    semanticDiffQuestion.RequireResponse = semanticDiff.Required.Value;
                }

                semanticDiffQuestion.RandomizeRowListItems = semanticDiff.RandomizeRows;
                // Columns randomizes the order of the column lists, and IndividualItems randomizes
                // the items within them. Any other value leaves both flags false.
                semanticDiffQuestion.RandomizeColumnLists = semanticDiff.RandomizeColumns == SemanticDifferentialQuestionColumnRandomizationImportModel.Columns;
                semanticDiffQuestion.RandomizeColumnListItems = semanticDiff.RandomizeColumns == SemanticDifferentialQuestionColumnRandomizationImportModel.IndividualItems;

                WriteSkips(semanticDiffQuestion, semanticDiff.Skips);

                lighthouseProject.QuestionManager.Add(semanticDiffQuestion);
            }

            // Builds one template variable for the chosen input type, then adds a clone of it for
            // each item along the variable direction. Every variable therefore carries identical
            // settings.
            void WriteGrid(GridQuestionImportModel grid)
            {
                var gridQuestion = new GridQuestion
                {
                    Name = grid.Name,

                    Header1Text = WriteFormattedText(grid.Header1.ToString()),
                    Header2Text = WriteFormattedText(grid.Header2.ToString()),
                    FooterText = WriteFormattedText(grid.Footer.ToString()),
                    RowListName = grid.RowList.Name,
                    ColListName = grid.ColumnList.Name,
                    RandomizeRows = grid.RandomizeRows,
                    RandomizeCols = grid.RandomizeColumns
                };

                // Stays at -1 when the direction matches no case, the list is neither kind, or a
                // constructed list's parent is not a predefined import list. Each clone loop below
                // then adds no variables.
                int varCount = -1;

                switch (grid.Direction)
                {
                    case GridQuestionDirectionImportModel.Rows:
                        gridQuestion.VariableDir = GridQuestionVariableDirection.Rows;

                        // For a predefined list, the variable count is its item count. Example:
                        // Rows direction with a five-item predefined row list gives five
                        // variables.
                        if (grid.RowList is PredefinedQListImportModel rowList)
                        {
                            varCount = rowList.Items.Length;
                        }
                        else if (grid.RowList is ConstructedQListImportModel constructedRowList)
                        {
                            // For a constructed list, it searches importModel.Lists for the first
                            // list whose name exactly matches ParentListName and uses that list's
                            // item count. A missing parent, or a parent that is itself
                            // constructed, gives -1.
                            varCount = (importModel.Lists.FirstOrDefault(l => l.Name == constructedRowList.ParentListName) as PredefinedQListImportModel)?.Items.Length ?? -1;
                        }
                        break;
                    case GridQuestionDirectionImportModel.Columns:
                        gridQuestion.VariableDir = GridQuestionVariableDirection.Columns;

                        if (grid.ColumnList is PredefinedQListImportModel colList)
                        {
                            varCount = colList.Items.Length;
                        }
                        else if (grid.ColumnList is ConstructedQListImportModel constructedColList)
                        {
                            // Same lookup as for rows, applied to the column list's parent.
                            varCount = (importModel.Lists.FirstOrDefault(l => l.Name == constructedColList.ParentListName) as PredefinedQListImportModel)?.Items.Length ?? -1;
                        }
                        break;
                }

                // Only the settings belonging to each input type are applied to its template; the
                // other grid fields are ignored for that type.
                switch (grid.Type)
                {
                    case GridQuestionInputTypeImportModel.RadioButton:
                        var radio = new GridVariableSelect
                        {
                            SelectType = SelectQuestionInputType.RADIO
                        };

                        if (grid.Required.HasValue)
                        {
                            radio.RequireResponse = grid.Required.Value;
                        }

                        // Each iteration adds a separate Clone of the template, so the variables
                        // are distinct objects with the same settings.
                        for (int i = 1; i <= varCount; i++)
                        {
                            gridQuestion.Variables.Add(radio.Clone());
                        }
                        break;

                    case GridQuestionInputTypeImportModel.Checkbox:
                        var check = new GridVariableSelect
                        {
                            SelectType = SelectQuestionInputType.CHECK
                        };

                        // Unlike a select question, either bound alone turns on range
                        // verification, and each bound present is stored as a string.
                        if (grid.Minimum.HasValue || grid.Maximum.HasValue)
                        {
                            check.CheckVerType = CheckVerificationType.RANGE;

                            if (grid.Minimum.HasValue)
                            {
                                check.MinChecks = grid.Minimum.Value.ToString();
                            }
                            if (grid.Maximum.HasValue)
                            {
                                check.MaxChecks = grid.Maximum.Value.ToString();
                            }
                        }

                        for (int i = 1; i <= varCount; i++)
                        {
                            gridQuestion.Variables.Add(check.Clone());
                        }
                        break;

                    case GridQuestionInputTypeImportModel.Numeric:
                        // The numeric template takes required, min, max, don't-know and decimal
                        // settings, each only when the import supplies it.
                        var cbo = new GridVariableNumeric();

                        if (grid.Required.HasValue)
                        {
                            cbo.RequireResponse = grid.Required.Value;
                        }

                        if (grid.Minimum.HasValue)
                        {
                            cbo.MinValue = grid.Minimum.Value.ToString();
                        }

                        if (grid.Maximum.HasValue)
                        {
                            cbo.MaxValue = grid.Maximum.Value.ToString();
                        }

                        if (grid.DontKnow.HasValue)
                        {
                            cbo.NAValue = grid.DontKnow.Value.ToString();
                        }

                        if (grid.AllowDecimals.HasValue)
                        {
                            cbo.AllowDecimalValues = grid.AllowDecimals.Value;
                        }

                        for (int i = 1; i <= varCount; i++)
                        {
                            gridQuestion.Variables.Add(cbo.Clone());
                        }
                        break;

                    case GridQuestionInputTypeImportModel.OpenEnd:
                        var openEnd = new GridVariableOpenEnd();

                        if (grid.Required.HasValue)
                        {
                            openEnd.RequireResponse = grid.Required.Value;
                        }

                        if (grid.Minimum.HasValue)
                        {
                            // Convert.ToInt32 rounds fractional values rather than truncating
                            // them, and throws OverflowException for values outside the int range.
                            openEnd.MinChars = Convert.ToInt32(grid.Minimum.Value);
                        }

                        if (grid.Maximum.HasValue)
                        {
                            openEnd.MaxChars = Convert.ToInt32(grid.Maximum.Value);
                        }

                        if (grid.MultipleLines.HasValue)
                        {
                            openEnd.MultiLine = grid.MultipleLines.Value;
                        }

                        for (int i = 1; i <= varCount; i++)
                        {
                            gridQuestion.Variables.Add(openEnd.Clone());
                        }
                        break;
                }

                // Skips are added after the variables; WriteSkips only reads the grid's Name and
                // Skips list.
                WriteSkips(gridQuestion, grid.Skips);

                lighthouseProject.QuestionManager.Add(gridQuestion);
            }

            // Plain text item: texts and skips only, with no response settings.
            void WriteText(ExplanatoryTextQuestionImportModel text)
            {
                var textQuestion = new TextQuestion
                {
                    Name = text.Name,

                    Header1Text = WriteFormattedText(text.Header1.ToString()),
                    Header2Text = WriteFormattedText(text.Header2.ToString()),
                    QuestionText = WriteFormattedText(text.QuestionText.ToString()),
                    FooterText = WriteFormattedText(text.Footer.ToString())
                };

                WriteSkips(textQuestion, text.Skips);

                lighthouseProject.QuestionManager.Add(textQuestion);
            }

            void WriteTerminate(TerminationQuestionImportModel terminate)
            {
                var terminationQuestion = new TerminationQuestion
                {
                    Name = terminate.Name,

                    Header1Text = WriteFormattedText(terminate.Header1.ToString()),
                    Header2Text = WriteFormattedText(terminate.Header2.ToString()),
                    QuestionText = WriteFormattedText(terminate.QuestionText.ToString()),
                    FooterText = WriteFormattedText(terminate.Footer.ToString())
                };

                // A missing Qualified value counts as false, so the respondent is marked
                // incomplete; only an explicit true marks them complete.
                if (terminate.Qualified.GetValueOrDefault())
                {
                    terminationQuestion.TerminationStatus = RespondentTerminationStatus.TERM_COMPLETE;
                }
                else
                {
                    terminationQuestion.TerminationStatus = RespondentTerminationStatus.TERM_INCOMPLETE;
                }

                // When HasUrl is false, the redirect method and URL are left at the question's
                // defaults.
                if (terminate.HasUrl)
                {
                    terminationQuestion.RedirectMethod = TerminationRedirectMethod.Immediately;
                    terminationQuestion.RedirectUrl = terminate.Url;
                }

                lighthouseProject.QuestionManager.Add(terminationQuestion);
            }

            // Skips

            void WriteSkips(IQuestion question, IList<SkipImportModel> skips)
            {
                // Each import skip becomes one Skip appended to the question's Skips, in import
                // order.
                foreach (SkipImportModel skip in skips)
                {
                    var skipWithinQuestion = new Skip();

                    // A skip Type outside PreSkip and PostSkip leaves SkipType at the Skip
                    // default.
                    switch (skip.Type)
                    {
                        case SkipTypeImportModel.PreSkip:
                            skipWithinQuestion.SkipType = SkipType.PRE_SKIP;
                            break;

                        case SkipTypeImportModel.PostSkip:
                            skipWithinQuestion.SkipType = SkipType.POST_SKIP;
                            break;
                    }

                    switch (skip.ToType)
                    {
                        case SkipToTypeImportModel.NextQuestion:
                            skipWithinQuestion.SkipToType = SkipToType.NEXT_QUESTION;
                            break;

                        case SkipToTypeImportModel.EndOfBlock:
                            skipWithinQuestion.SkipToType = SkipToType.END_OF_BLOCK;
                            break;

                        case SkipToTypeImportModel.NextLoopIteration:
                            skipWithinQuestion.SkipToType = SkipToType.NEXT_LOOP_ITERATION;
                            break;

                        case SkipToTypeImportModel.EndOfLoop:
                            skipWithinQuestion.SkipToType = SkipToType.END_OF_LOOP;
                            break;

                        // Any target not among the four structural ones is treated as a named
                        // question. Only in this case is skip.To copied into SkipTo.
                        default:
                            skipWithinQuestion.SkipToType = SkipToType.NAMED_QUESTION;
                            skipWithinQuestion.SkipTo = skip.To;
                            break;
                    }

                    // SkipFrom comes from the question's Name, so every caller sets Name in its
                    // object initializer before calling here.
                    skipWithinQuestion.SkipFrom = question.Name;
                    skipWithinQuestion.AlwaysSkip = skip.AlwaysSkip;
                    skipWithinQuestion.Logic = skip.Logic;

                    question.Skips.Add(skipWithinQuestion);
                }
            }

            // Helpers

            FormattedText WriteFormattedText(string text)
            {
                // The constructor gets an empty string, and the Text property is then set to the
                // given value.
                return new FormattedText("")
                {
                    Text = text
                };
            }

            // True only for the three drag-and-drop styles; Numeric and Dropdown return false.
            bool IsDragAndDrop(RankingQuestionImportModel q)
            {
                return q.Type == RankingQuestionInputTypeImportModel.DragToContainer ||
                    q.Type == RankingQuestionInputTypeImportModel.SortVertically ||
                    q.Type == RankingQuestionInputTypeImportModel.SortHorizontally;
            }

            // Driver

            foreach (QListImportModel list in importModel.Lists)
            {
                // Every list in the import model is announced before any list or question is
                // written. Lists generated later for exercises are announced one by one through
                // AddGeneratedList.
                lighthouseProject.BroadcastMessage(new ListAddedEvent
                {
                    ListName = list.Name
                });
            }

            foreach (SurveyItemImportModel question in importModel.Survey)
            {
                // Only items that are QuestionImportModel are announced; any other survey item
                // gets no QuestionAddedEvent.
                if (question is QuestionImportModel q)
                {
                    string name = q.Name;
                    // Stays Undefined when the item's runtime type matches none of the cases
                    // below, and the event is still sent with that value.
                    QuestionType type = QuestionType.Undefined;

                    switch (question)
                    {
                        case SelectQuestionImportModel _:
                            type = QuestionType.Select;
                            break;

                        case NumericQuestionImportModel _:
                            type = QuestionType.Numeric;
                            break;

                        case OpenEndQuestionImportModel _:
                            type = QuestionType.OpenEnd;
                            break;

                        case ConstantSumQuestionImportModel _:
                            type = QuestionType.ConstantSum;
                            break;

                        case RankingQuestionImportModel _:
                            type = QuestionType.Ranking;
                            break;

                        case SemanticDifferentialQuestionImportModel _:
                            type = QuestionType.SemanticDifferential;
                            break;

                        case GridQuestionImportModel _:
                            type = QuestionType.Grid;
                            break;

                        case ExplanatoryTextQuestionImportModel _:
                            type = QuestionType.Text;
                            break;

                        case TerminationQuestionImportModel _:
                            type = QuestionType.Termination;
                            break;
                    }

                    // The event carries only the name and the mapped type; the question object
                    // itself is created later by WriteQuestionnaireItems.
                    lighthouseProject.BroadcastMessage(new QuestionAddedEvent
                    {
                        Name = name,
                        QuestionType = type
                    });
                }
            }

            // Lists go in first and questionnaire items next. The exercises follow, so the
            // QuestionManager.Count they pass on includes every survey item.
            WriteLists(importModel.Lists);

            WriteQuestionnaireItems(importModel.Survey);

            // The exercise kinds are written in a fixed order. Each later kind sees the questions
            // and lists any earlier kind added to the project.
            WriteAcaExercises(importModel.AcaExercises);
            WriteAcbcExercises(importModel.AcbcExercises);
            WriteCbcExercises(importModel.CbcExercises);
            WriteCvaExercises(importModel.CvaExercises);
            WriteMaxDiffExercises(importModel.MaxDiffExercises);

            // The result is the project's own verification after all writes; Import adds no errors
            // of its own to it.
            return lighthouseProject.StudyVerify();
        }
    }
}
