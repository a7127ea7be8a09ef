/*
 * Imports a questionnaire from a Word .docx file into a Lighthouse project in three steps that run
 * in order on one instance. ReadWordDocument parses the file into an import model and an alert
 * list. CheckDocument asks the project, through can-add broadcasts, whether each list and question
 * name may be added, and drops the rejected items from the model. WriteToStudy announces the
 * remaining names and then builds project lists and questions. The parsed model and the alert list
 * live in fields shared across these calls, so both later steps need ReadWordDocument to have run
 * first. Writing sends each survey item, by its import type, to a Write method that maps it onto
 * the matching project question, copies its skips and adds it to the QuestionManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Core;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.WordImport;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.Wpf.Lighthouse.WordImport
{
    /// <summary>
    /// Holds one imported questionnaire at a time. Each ReadWordDocument call replaces both the
    /// model and the alert list, so alerts from an earlier file are not carried into the next one.
    /// </summary>
    public class WordImporter
    {
        /// <summary>
        /// Target project for the whole import. It receives the can-add and added broadcasts and
        /// supplies the NameManager, ListManager and QuestionManager that the Write methods fill.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;

        /// <summary>
        /// Model from the last read. CheckDocument replaces its Lists and Survey arrays with
        /// filtered copies, and WriteToStudy writes whatever those arrays hold at that moment.
        /// </summary>
        private ProjectImportModel _questionnaire;

        /// <summary>
        /// Starts as the reader's own error list. CheckDocument appends to it in place and returns
        /// this same list object rather than a copy.
        /// </summary>
        private List<ErrorQueryResult> _alerts;

        public WordImporter(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
        }

        /// <summary>
        /// DocxReader returns a pair: the questionnaire model first and the read-time errors
        /// second. Both fields are overwritten here, discarding any earlier import.
        /// </summary>
        public void ReadWordDocument(string fileName)
        {
            var readManifest = new DocxReader().Read(fileName);
            List<ErrorQueryResult> errorQueryResults = readManifest.Item2;
            _questionnaire = readManifest.Item1;
            _alerts = errorQueryResults;
        }

        /// <summary>
        /// Validates names against the project before anything is written. Each list and each
        /// question is offered to the project as a can-add broadcast. A failed reply adds an Error
        /// alert and marks the item, and marked items are removed from the model after their loop,
        /// so WriteToStudy never writes them. Returns the reader's alerts followed by any new ones.
        /// </summary>
        public IList<ErrorQueryResult> CheckDocument()
        {
            // Rejected lists are collected first and removed in one pass after the loop.
            List<PredefinedQListImportModel> badLists = new List<PredefinedQListImportModel>();
            foreach (PredefinedQListImportModel list in _questionnaire.Lists)
            {
                ListCanAddEvent request = new ListCanAddEvent()
                {
                    ListName = list.Name
                };

                // Only the reply's Success flag is read. A failure both records an alert naming
                // the list and excludes that list from the model.
                if (
                    !_lighthouseProject
                        .BroadcastMessage(request)
                        .Success
                )
                {
                    _alerts.Add(
                        new ErrorQueryResult(ErrorQueryResultType.Error,
                                "Lighthouse Studio list cannot be named '" + list.Name + "'.")
                    );
                    badLists.Add(list);
                }
            }

            // Except yields each equal element only once, so besides removing the rejected lists
            // it also collapses repeated equal list entries into one.
            _questionnaire.Lists =
                    _questionnaire.Lists.Except(badLists).ToArray();
            
            List<QuestionImportModel> badQuestions = new List<QuestionImportModel>();
            // Only QuestionImportModel instances are checked. Any other survey item passes through
            // unchecked and is never removed.
            foreach (SurveyItemImportModel item in _questionnaire.Survey)
            {
                QuestionImportModel qItem = item as QuestionImportModel;
                if (qItem != null)
                {
                    string name = qItem.Name;
                    // Stays at the enum default when the item matches none of the subclasses
                    // tested below. If an item derives from more than one of them, the earliest
                    // test in this chain decides its type.
                    QuestionType questionType = default(QuestionType);
                    if (item is SelectQuestionImportModel)
                    {
                        questionType = QuestionType.Select;
                    }
                    else if (item is NumericQuestionImportModel)
                    {
                        questionType = QuestionType.Numeric;
                    }
                    else if (item is OpenEndQuestionImportModel)
                    {
                        questionType = QuestionType.OpenEnd;
                    }
                    else if (item is ConstantSumQuestionImportModel)
                    {
                        questionType = QuestionType.ConstantSum;
                    }
                    else if (item is RankingQuestionImportModel)
                    {
                        questionType = QuestionType.RankOrder;
                    }
                    else if (item is SemanticDifferentialQuestionImportModel)
                    {
                        questionType = QuestionType.SemanticDiff;
                    }
                    else if (item is GridQuestionImportModel)
                    {
                        questionType = QuestionType.Grid;
                    }
                    else if (item is ExplanatoryTextQuestionImportModel)
                    {
                        questionType = QuestionType.ExplanatoryText;
                    }
                    else if (item is TerminationQuestionImportModel)
                    {
                        questionType = QuestionType.Termination;
                    }

                    // The same check as for lists, except that the derived question type travels
                    // with the name in the request.
                    QuestionCanAddEvent questionRequest = new QuestionCanAddEvent()
                    {
                        Name = name,
                        QuestionType = questionType
                    };

                    if (
                        !_lighthouseProject
                            .BroadcastMessage(questionRequest)
                            .Success
                    )
                    {
                        _alerts.Add(
                            new ErrorQueryResult(ErrorQueryResultType.Error,
                                    "Lighthouse Studio question cannot be named '" + name + "'.")
                        );
                        badQuestions.Add(qItem);
                    }
                }
            }
            // Survey is copied into a List so entries can be removed. Remove drops the first equal
            // entry for each rejected question. For example, Survey [Q1, PageBreak, Q2] with Q2
            // rejected becomes [Q1, PageBreak].
            var itemsList = _questionnaire.Survey.ToList();
            foreach (QuestionImportModel badQuestion in badQuestions)
            {
                itemsList.Remove(badQuestion);
            }
            _questionnaire.Survey = itemsList.ToArray();

            // Because this is the _alerts field itself, any later additions to _alerts show up in
            // the list the caller already holds.
            return _alerts;
        }
        /// <summary>
        /// Runs in two phases. It first broadcasts an added event for every list and question name,
        /// without inspecting the replies. It then creates the real objects, with lists written
        /// before survey items, because select, constant-sum, ranking, semantic-differential and
        /// grid questions refer to lists by name.
        /// </summary>
        public void WriteToStudy() 
        {
            // Sends one ListAddedEvent per list, in model order.
            foreach (PredefinedQListImportModel list in _questionnaire.Lists)
            {
                ListAddedEvent request = new ListAddedEvent()
                {
                    ListName = list.Name
                };

                _lighthouseProject.BroadcastMessage(request);
            }


            foreach (SurveyItemImportModel item in _questionnaire.Survey)
            {
                QuestionImportModel qItem = item as QuestionImportModel;
                if (qItem != null)
                {
                    string name = qItem.Name;
                    // Uses the same type mapping as CheckDocument. A question matching no listed
                    // subclass is announced with the enum default type.
                    QuestionType questionType = default(QuestionType);
                    if (item is SelectQuestionImportModel)
                    {
                        questionType = QuestionType.Select;
                    }
                    else if (item is NumericQuestionImportModel)
                    {
                        questionType = QuestionType.Numeric;
                    }
                    else if (item is OpenEndQuestionImportModel)
                    {
                        questionType = QuestionType.OpenEnd;
                    }
                    else if (item is ConstantSumQuestionImportModel)
                    {
                        questionType = QuestionType.ConstantSum;
                    }
                    else if (item is RankingQuestionImportModel)
                    {
                        questionType = QuestionType.RankOrder;
                    }
                    else if (item is SemanticDifferentialQuestionImportModel)
                    {
                        questionType = QuestionType.SemanticDiff;
                    }
                    else if (item is GridQuestionImportModel)
                    {
                        questionType = QuestionType.Grid;
                    }
                    else if (item is ExplanatoryTextQuestionImportModel)
                    {
                        questionType = QuestionType.ExplanatoryText;
                    }
                    else if (item is TerminationQuestionImportModel)
                    {
                        questionType = QuestionType.Termination;
                    }

                    QuestionAddedEvent questionRequest = new QuestionAddedEvent()
                    {
                        Name = name,
                        QuestionType = questionType
                    };

                    _lighthouseProject.BroadcastMessage(questionRequest);
                }
            }

            // Lists are added to the ListManager before any question that names them is added to
            // the QuestionManager.
            WriteLists(_questionnaire.Lists);
            WriteQuestionnaireItems(_questionnaire.Survey);
        }

        /// <summary>
        /// Turns each predefined import list into a PredefinedList of ListItem entries and adds it
        /// to the ListManager. Each entry carries its display text, respondent-specify flag and
        /// exclusive flag. List models of any other QListImportModel type write nothing.
        /// </summary>
        private void WriteLists(IList<QListImportModel> lists)
        {
            // DEFINITIONS AND PREDEFINED LISTS
            foreach (QListImportModel item in lists)
            {
                PredefinedQListImportModel predef = item as PredefinedQListImportModel;
                if (predef != null)
                {
                    PredefinedList list = new PredefinedList(predef.Name);
                    foreach (QListItemImportModel i in predef.Items)
                    {
                        ListItem listItem = new ListItem
                        {
                            DisplayText = i.Text,
                            IsRespondentSpecify = i.OtherSpecify,
                            IsExclusive = i.Exclusive
                        };
                        list.Add(listItem);
                    }
                    _lighthouseProject.ListManager.Add(list);
                }
            }
        }

        /// <summary>
        /// Tests import types in a fixed order, where the first match wins and continue skips the
        /// remaining tests. Project questions are therefore added in survey order. An item that
        /// matches none of the types writes nothing.
        /// </summary>
        private void WriteQuestionnaireItems(IEnumerable<SurveyItemImportModel> items)
        {
            // questionnaire items
            foreach (SurveyItemImportModel item in items)
            {

                if (item is PageBreakImportModel)
                {
                    WritePageBreak();
                    continue;
                }
                SelectQuestionImportModel select = item as SelectQuestionImportModel;
                if (select != null)
                {
                    WriteSelect(select);
                    continue;
                }
                NumericQuestionImportModel numeric = item as NumericQuestionImportModel;
                if (numeric != null)
                {
                    WriteNumeric(numeric);
                    continue;
                }
                OpenEndQuestionImportModel openEnd = item as OpenEndQuestionImportModel;
                if (openEnd != null)
                {
                    WriteOpenEnd(openEnd);
                    continue;
                }
                ConstantSumQuestionImportModel constantSum = item as ConstantSumQuestionImportModel;
                if (constantSum != null)
                {
                    WriteConstantSum(constantSum);
                    continue;
                }
                RankingQuestionImportModel ranking = item as RankingQuestionImportModel;
                if (ranking != null)
                {
                    WriteRanking(ranking);
                    continue;
                }
                SemanticDifferentialQuestionImportModel semanticDiff = item as SemanticDifferentialQuestionImportModel;
                if (semanticDiff != null)
                {
                    WriteSemanticDiff(semanticDiff);
                    continue;
                }
                GridQuestionImportModel grid = item as GridQuestionImportModel;
                if (grid != null)
                {
                    WriteGrid(grid);
                    continue;
                }
                ExplanatoryTextQuestionImportModel text = item as ExplanatoryTextQuestionImportModel;
                if (text != null)
                {
                    WriteText(text);
                    continue;
                }
                TerminationQuestionImportModel terminate = item as TerminationQuestionImportModel;
                if (terminate != null)
                {
                    WriteTerminate(terminate);
                }
            }
        }

        /// <summary>
        /// This writer receives no import item, so the name comes from the NameManager. AddUnique
        /// is given PageBreak as the base name and QuestionName as the kind, and its suggestedName
        /// output becomes the page break's Name.
        /// </summary>
        private void WritePageBreak()
        {
            _lighthouseProject.NameManager.AddUnique("PageBreak", NameType.QuestionName, out string nameEnglish, out string suggestedName, false);
            _lighthouseProject.QuestionManager.Add(new PageBreak()
            {
                Name = suggestedName
            });
        }

        /// <summary>
        /// Builds a SelectQuestion that references its response list by the import list's name. The
        /// texts pass through WriteFormattedText, and skips are attached before the input type is
        /// mapped.
        /// </summary>
        private void WriteSelect(SelectQuestionImportModel select)
        {
            SelectQuestion question = new SelectQuestion()
            {
                Name = select.Name,
                Header1Text = WriteFormattedText(select.Header1.ToString()),
                Header2Text = WriteFormattedText(select.Header2.ToString()),
                QuestionText = WriteFormattedText(select.QuestionText.ToString()),
                FooterText = WriteFormattedText(select.Footer.ToString()),
                ListName = select.List.Name,
                RandomizeRespOpts = select.Randomize
            };
            WriteSkips(question, select.Skips);
            // An import type outside these three cases leaves SelectType and RequireResponse at
            // the SelectQuestion's own defaults.
            switch (select.Type)
            {
                case SelectQuestionInputTypeImportModel.Single:
                    question.SelectType = SelectQuestionInputType.SingleSelect;
                    // Single and combo select read Required. Multiple select never sets
                    // RequireResponse and relies on its check range instead.
                    question.RequireResponse = select.Required.Value;
                    break;
                case SelectQuestionInputTypeImportModel.Multiple:
                    question.SelectType = SelectQuestionInputType.MultiSelect;

                    // A check range is set only when both bounds exist. For example, Minimum 1 and
                    // Maximum 3 give MinChecks 1 and MaxChecks 3 as strings, while a lone Minimum
                    // sets neither.
                    if (select.Minimum != null && select.Maximum != null)
                    {
                        question.CheckVerType = CheckVerificationType.CheckRange;
                        question.MinChecks = select.Minimum.Value.ToString();
                        question.MaxChecks = select.Maximum.Value.ToString();
                    }
                    break;
                case SelectQuestionInputTypeImportModel.Combo:
                    question.SelectType = SelectQuestionInputType.ComboBox;
                    question.RequireResponse = select.Required.Value;
                    break;
            }
            _lighthouseProject.QuestionManager.Add(question);
        }

        /// <summary>
        /// Copies the four texts, the Required flag and the skips, then stores the value limits as
        /// strings on the NumericQuestion.
        /// </summary>
        private void WriteNumeric(NumericQuestionImportModel numeric)
        {
            NumericQuestion question = new NumericQuestion
            {
                Name = numeric.Name,
                Header1Text = WriteFormattedText(numeric.Header1.ToString()),
                Header2Text = WriteFormattedText(numeric.Header2.ToString()),
                QuestionText = WriteFormattedText(numeric.QuestionText.ToString()),
                FooterText = WriteFormattedText(numeric.Footer.ToString()),
                RequireResponse = numeric.Required.Value,
            };
            WriteSkips(question, numeric.Skips);

            question.MinValue = numeric.Minimum.ToString();
            question.MaxValue = numeric.Maximum.ToString();
            // The not-applicable value is set only when the import supplies DontKnow. Otherwise
            // NAValue keeps the question's default.
            if (numeric.DontKnow != null)
            {
                question.NAValue = numeric.DontKnow.Value.ToString();
            }
            question.AllowDecimal = numeric.AllowDecimals;
                       
            _lighthouseProject.QuestionManager.Add(question);
        }

        /// <summary>
        /// Minimum, Maximum and MultipleLines are all read through .Value, so the import must carry
        /// them for every open-end question. No RequireResponse is set here.
        /// </summary>
        private void WriteOpenEnd(OpenEndQuestionImportModel openEnd)
        {
            OpenEndQuestion question = new OpenEndQuestion
            {
                Name = openEnd.Name,
                Header1Text = WriteFormattedText(openEnd.Header1.ToString()),
                Header2Text = WriteFormattedText(openEnd.Header2.ToString()),
                QuestionText = WriteFormattedText(openEnd.QuestionText.ToString()),
                FooterText = WriteFormattedText(openEnd.Footer.ToString()),
            };
            WriteSkips(question, openEnd.Skips);

            question.MinChars = openEnd.Minimum.Value;
            question.MaxChars = openEnd.Maximum.Value;
            question.MultiLine = openEnd.MultipleLines.Value;

            _lighthouseProject.QuestionManager.Add(question);
        }

        /// <summary>
        /// Uses the import list's name as the response-option list. Required is always read, and
        /// Total is stored in its string form.
        /// </summary>
        private void WriteConstantSum(ConstantSumQuestionImportModel constantSum)
        {
            ConstantSumQuestion question = new ConstantSumQuestion
            {
                Name = constantSum.Name,
                Header1Text = WriteFormattedText(constantSum.Header1.ToString()),
                Header2Text = WriteFormattedText(constantSum.Header2.ToString()),
                QuestionText = WriteFormattedText(constantSum.QuestionText.ToString()),
                FooterText = WriteFormattedText(constantSum.Footer.ToString()),
                RespOptsListName = constantSum.List.Name,
                RequireResponse = constantSum.Required.Value,
                RandomizeRespOpts = constantSum.Randomize
            };
            WriteSkips(question, constantSum.Skips);

            question.Total = constantSum.Total.ToString();
            question.AllowDecimalValues = constantSum.AllowDecimals;
            
            _lighthouseProject.QuestionManager.Add(question);
        }

        /// <summary>
        /// Maps the import ranking type onto the project's rank type. It then chooses which limits
        /// apply: drag-and-drop types use a partial item count, and the other types use a minimum
        /// and maximum.
        /// </summary>
        private void WriteRanking(RankingQuestionImportModel ranking)
        {
            RankingQuestion question = new RankingQuestion()
            {
                Name = ranking.Name,
                Header1Text = WriteFormattedText(ranking.Header1.ToString()),
                Header2Text = WriteFormattedText(ranking.Header2.ToString()),
                QuestionText = WriteFormattedText(ranking.QuestionText.ToString()),
                FooterText = WriteFormattedText(ranking.Footer.ToString()),
                RespOptsListName = ranking.List.Name,
                RequireResponse = ranking.Required.Value,
                RandomizeRespOpts = ranking.Randomize
            };
            WriteSkips(question, ranking.Skips);
            // A type outside these cases leaves RankType at its default. In that case
            // IsDragAndDrop is false, so the min/max branch below applies.
            switch (ranking.Type)
            {
                case RankingQuestionInputTypeImportModel.DragAndDropAssosc:
                    question.RankType = RankingQuestionInputType.DragAndDropAssoc;
                    break;
                case RankingQuestionInputTypeImportModel.DragAndDropOrder:
                    question.RankType = RankingQuestionInputType.DragAndDropOrder;
                    break;
                case RankingQuestionInputTypeImportModel.DragAndDropRate:
                    question.RankType = RankingQuestionInputType.DragAndDropRate;
                    break;
                case RankingQuestionInputTypeImportModel.Select:
                    question.RankType = RankingQuestionInputType.SelectRank;
                    break;
                case RankingQuestionInputTypeImportModel.TypeIn:
                    question.RankType = RankingQuestionInputType.TypeInRank;
                    break;
            }
            if (IsDragAndDrop(ranking))
            {
                // With Partial 3, for example, the question stops requiring every item to be
                // ranked and stores 3 as the partial count. Without Partial, the defaults are
                // kept.
                if (ranking.Partial != null)
                {
                    question.DragAndDropRankAllItems = false;
                    question.DragAndDropRankPartialItemsCount = ranking.Partial.Value.ToString();
                }
            }
            else
            {
                // Either bound alone turns off ranking all items. For example, Minimum 2 with no
                // Maximum sets RankAllItems false and MinRankNumItems 2, and leaves
                // MaxRankNumItems at its default.
                if (ranking.Minimum != null || ranking.Maximum != null)
                {
                    question.RankAllItems = false;
                    if (ranking.Minimum != null)
                    {
                        question.MinRankNumItems = ranking.Minimum.Value.ToString();
                    }
                    if (ranking.Maximum != null)
                    {
                        question.MaxRankNumItems = ranking.Maximum.Value.ToString();
                    }
                }
            }
            
            _lighthouseProject.QuestionManager.Add(question);
        }
        
        /// <summary>
        /// Copies headers and footer but not QuestionText. The left and right side lists are
        /// referenced by name.
        /// </summary>
        private void WriteSemanticDiff(SemanticDifferentialQuestionImportModel semanticDiff)
        {
            SemanticDiffQuestion question = new SemanticDiffQuestion()
            {
                Name = semanticDiff.Name,
                Header1Text = WriteFormattedText(semanticDiff.Header1.ToString()),
                Header2Text = WriteFormattedText(semanticDiff.Header2.ToString()),
                FooterText = WriteFormattedText(semanticDiff.Footer.ToString()),
                LeftSideList = semanticDiff.LeftSideList.Name,
                RightSideList = semanticDiff.RightSideList.Name
            };
            // Without a scale list, anchor text is switched off. With one, its name becomes the
            // anchor text list and DisplayAnchorText keeps its default.
            if (semanticDiff.ScaleList == null)
            {
                question.DisplayAnchorText = false;
            }
            else
            {
                question.AnchorTextList = semanticDiff.ScaleList.Name;
            }
            // Only the Slider import type sets the slider flag. Every other type clears it.
            question.Slider = semanticDiff.Type == SemanticDifferentialQuestionInputTypeImportModel.Slider;
            // Either end value alone enables custom scale point values, and each supplied end is
            // stored as a string. An end that is not supplied keeps its default.
            if (semanticDiff.Left != null || semanticDiff.Right != null)
            {
                question.CustomScalePointValues = true;
                if (semanticDiff.Left != null)
                {
                    question.LeftSideScalePointValue = semanticDiff.Left.ToString();
                }
                if (semanticDiff.Right != null)
                {
                    question.RightSideScalePointValue = semanticDiff.Right.ToString();
                }
            }
            question.RequireResponse = semanticDiff.Required.Value;
            question.RandomizeRowListItems = semanticDiff.RandomizeRows;
            // One import setting drives two flags. ColumnsOnly sets only the column-list
            // randomizing, and ColumnListItems sets only the item randomizing within columns. Any
            // other value clears both.
            question.RandomizeColumnLists = semanticDiff.RandomizeColumns == SemanticDifferentialQuestionColumnRandomizationImportModel.ColumnsOnly;
            question.RandomizeColumnListItems = semanticDiff.RandomizeColumns == SemanticDifferentialQuestionColumnRandomizationImportModel.ColumnListItems;
            // Skips are added last here. WriteSkips reads only the question's Name, which is
            // already set.
            WriteSkips(question, semanticDiff.Skips);

            _lighthouseProject.QuestionManager.Add(question);
        }

        /// <summary>
        /// Builds a GridQuestion with its row and column lists referenced by name. It adds one
        /// variable per row or column, depending on the direction. Like the semantic differential,
        /// it copies no QuestionText.
        /// </summary>
        private void WriteGrid(GridQuestionImportModel grid)
        {
            GridQuestion question = new GridQuestion()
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

            // Stays -1 when Direction matches neither case. The variable loops below then run zero
            // times and the grid gets no variables.
            int numberOfItems = -1;
            switch (grid.Direction)
            {
                case GridQuestionDirectionImportModel.HorizontalVariable:
                    {
                        question.VariableDir = GridQuestionVariableDirection.Horizontal;
                        // A horizontal grid gets one variable per row-list item, and a vertical
                        // grid one per column-list item. For example, a horizontal grid whose row
                        // list has 5 items gets 5 variables. The chosen list must be a
                        // PredefinedQListImportModel here, or the cast throws
                        // InvalidCastException.
                        numberOfItems = ((PredefinedQListImportModel)grid.RowList).Items.Length;
                        break;
                    }
                case GridQuestionDirectionImportModel.VerticalVariable:
                    {
                        question.VariableDir = GridQuestionVariableDirection.Vertical;
                        numberOfItems = ((PredefinedQListImportModel)grid.ColumnList).Items.Length;
                        break;
                    }
            }
            switch (grid.Type)
            {
                case GridQuestionInputTypeImportModel.Single:
                    {
                        GridVariableSelect variable = new GridVariableSelect()
                        {
                            SelectType = SelectQuestionInputType.SingleSelect,
                            RequireResponse = grid.Required.Value
                        };
                        // Adds the same variable object reference once per item, rather than a new
                        // variable for each.
                        for (int i = 1; i <= numberOfItems; i++)
                        {
                            question.Variables.Add(variable);
                        }
                        break;
                    }
                case GridQuestionInputTypeImportModel.Multiple:
                    {
                        GridVariableSelect variable = new GridVariableSelect()
                        {
                            SelectType = SelectQuestionInputType.MultiSelect
                        };
                        // Unlike the select question, either bound alone enables the check range.
                        // For example, Maximum 2 alone sets CheckRange and MaxChecks 2 and leaves
                        // MinChecks unset. Multiple-select variables do not set RequireResponse.
                        if (grid.Minimum != null || grid.Maximum != null)
                        {
                            variable.CheckVerType = CheckVerificationType.CheckRange;
                            if (grid.Minimum != null)
                            {
                                variable.MinChecks = grid.Minimum.Value.ToString();
                            }
                            if (grid.Maximum != null)
                            {
                                variable.MaxChecks = grid.Maximum.Value.ToString();
                            }
                        }
                        for (int i = 1; i <= numberOfItems; i++)
                        {
                            question.Variables.Add(variable);
                        }
                        break;
                    }
                case GridQuestionInputTypeImportModel.Numeric:
                    {
                        // Numeric grid cells read Required, Minimum, Maximum and AllowDecimals
                        // through .Value, so the import must supply all four. DontKnow is
                        // optional.
                        GridVariableNumeric variable = new GridVariableNumeric()
                        {
                            RequireResponse = grid.Required.Value,
                            MinValue = grid.Minimum.Value.ToString(),
                            MaxValue = grid.Maximum.Value.ToString()
                        };
                        if (grid.DontKnow != null)
                        {
                            variable.NAValue = grid.DontKnow.Value.ToString();
                        }
                        variable.AllowDecimalValues = grid.AllowDecimals.Value;
                        for (int i = 1; i <= numberOfItems; i++)
                        {
                            question.Variables.Add(variable);
                        }
                        break;
                    }
                case GridQuestionInputTypeImportModel.OpenEnd:
                    {
                        // Convert.ToInt32 turns the bounds into ints for the character limits. If
                        // the bound type holds fractions, it rounds to the nearest value, with
                        // ties going to even, instead of truncating.
                        GridVariableOpenEnd variable = new GridVariableOpenEnd()
                        {
                            RequireResponse = grid.Required.Value,
                            MinChars = Convert.ToInt32(grid.Minimum.Value),
                            MaxChars = Convert.ToInt32(grid.Maximum.Value),
                            MultiLine = grid.MultipleLines.Value
                        };
                        for (int i = 1; i <= numberOfItems; i++)
                        {
                            question.Variables.Add(variable);
                        }
                        break;
                    }
            }
            // Skips are attached after the variables, and before the question is added to the
            // project.
            WriteSkips(question, grid.Skips);
            
            _lighthouseProject.QuestionManager.Add(question);
        }

        /// <summary>
        /// Explanatory text has no response settings, so only the name, the four texts and the
        /// skips are copied.
        /// </summary>
        private void WriteText(ExplanatoryTextQuestionImportModel text)
        {
            TextQuestion question = new TextQuestion()
            {
                Name = text.Name,
                Header1Text = WriteFormattedText(text.Header1.ToString()),
                Header2Text = WriteFormattedText(text.Header2.ToString()),
                QuestionText = WriteFormattedText(text.QuestionText.ToString()),
                FooterText = WriteFormattedText(text.Footer.ToString())
            };
            WriteSkips(question, text.Skips);

            _lighthouseProject.QuestionManager.Add(question);
        }

        /// <summary>
        /// Copies the name and texts, then sets the termination status and an optional redirect. No
        /// skips are written for termination items.
        /// </summary>
        private void WriteTerminate(TerminationQuestionImportModel terminate)
        {
            TerminationQuestion question = new TerminationQuestion()
            {
                Name = terminate.Name,
                Header1Text = WriteFormattedText(terminate.Header1.ToString()),
                Header2Text = WriteFormattedText(terminate.Header2.ToString()),
                QuestionText = WriteFormattedText(terminate.QuestionText.ToString()),
                FooterText = WriteFormattedText(terminate.Footer.ToString())
            };
            // Qualified must carry a value. True gives a qualified termination, and false gives a
            // screened-out one.
            if (terminate.Qualified.Value)
            {
                question.TerminationStatus = RespondentTerminationStatus.TerminateQualified;
            }
            else
            {
                question.TerminationStatus = RespondentTerminationStatus.TerminateScreenedOut;
            }
            // The redirect method and URL are set only when HasUrl is true. Otherwise both keep
            // the question's defaults.
            if (terminate.HasUrl)
            {
                question.RedirectMethod = TerminationRedirectMethod.Url;
                question.RedirectUrl = terminate.Url;
            }

            _lighthouseProject.QuestionManager.Add(question);
        }

        /// <summary>
        /// Appends one project Skip to question.Skips for each import skip, in order. The caller
        /// must set question.Name first, because it becomes every skip's SkipFrom.
        /// </summary>
        private void WriteSkips(IQuestion question, IList<SkipImportModel> skips) 
        { 
            foreach (SkipImportModel skip in skips)
            {
                // An import skip type other than Show or Hide leaves SkipType at the new Skip's
                // default.
                Skip writeSkip = new Skip();
                // Skip Type
                switch (skip.Type)
                {
                    case SkipTypeImportModel.Show:
                        writeSkip.SkipType = SkipType.Show;
                        break;
                    case SkipTypeImportModel.Hide:
                        writeSkip.SkipType = SkipType.Hide;
                        break;
                }

                // Skip To
                switch (skip.ToType)
                {
                    case SkipToTypeImportModel.Question:
                        writeSkip.SkipToType = SkipToType.SkipToQuestion;
                        writeSkip.SkipTo = skip.To;
                        break;
                    // Section and the two terminate targets set no SkipTo. Only a question target,
                    // or an unlisted type, copies the destination name.
                    case SkipToTypeImportModel.Section:
                        writeSkip.SkipToType = SkipToType.SkipToSection;
                        break;
                    case SkipToTypeImportModel.TerminateQualified:
                        writeSkip.SkipToType = SkipToType.TerminateQualified;
                        break;
                    case SkipToTypeImportModel.TerminateScreenedOut:
                        writeSkip.SkipToType = SkipToType.TerminateScreenedOut;
                        break;
                    // Any other target type maps to SkipToType.Question, which is a different
                    // member from the SkipToQuestion used above, and still copies To.
                    default:
                        writeSkip.SkipToType = SkipToType.Question;
                        writeSkip.SkipTo = skip.To;
                        break;
                }
                writeSkip.SkipFrom = question.Name;
                writeSkip.AlwaysSkip = skip.AlwaysSkip;
                writeSkip.Logic = skip.Logic;
                question.Skips.Add(writeSkip);
            }
        }

        /// <summary>
        /// Wraps plain text by constructing the FormattedText with an empty string and then
        /// assigning Text. Every header, question and footer text in the Write methods is converted
        /// through here.
        /// </summary>
        private FormattedText WriteFormattedText(string text)
        {
            return new FormattedText("") { Text = text };
        }

        /// <summary>
        /// True only for the three drag-and-drop ranking types. WriteRanking uses it to choose
        /// partial counts over min/max limits.
        /// </summary>
        private static bool IsDragAndDrop(RankingQuestionImportModel q)
        {
            return q.Type == RankingQuestionInputTypeImportModel.DragAndDropAssosc
                    || q.Type == RankingQuestionInputTypeImportModel.DragAndDropOrder
                    || q.Type == RankingQuestionInputTypeImportModel.DragAndDropRate;
        }
    }
}
