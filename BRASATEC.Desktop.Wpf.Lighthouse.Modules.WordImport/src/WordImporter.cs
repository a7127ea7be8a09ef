/*
 * Imports a questionnaire parsed from a Word document into a Lighthouse Studio project.
 * ReadWordDocument parses the file with DocxReader and stores the questionnaire and the reader's
 * alerts in fields. CheckDocument then asks the project, by broadcast messages, whether each list
 * and question name may be added, removes the refused ones and returns the alerts. WriteToStudy
 * announces each remaining list and question, then builds project lists and question objects from
 * them. The calls must come in that order, because the later methods read the fields the first one
 * sets. Each private Write method maps one imported item type onto its project counterpart and
 * adds it to the project's question manager.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.WordImport.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Linq;
using ListItem = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.ListItem;
using Question = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.Question;
using SelectQuestion = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.SelectQuestion;
using NumericQuestion = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.NumericQuestion;
using OpenEndQuestion = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.OpenEndQuestion;
using ConstantSumQuestion = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.ConstantSumQuestion;
using RankingQuestion = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.RankingQuestion;
using GridQuestion = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.GridQuestion;
using TextQuestion = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.TextQuestion;
using Skip = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.Skip;
using SkipType = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.SkipType;
using SkipToType = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions.SkipToType;

namespace BRASATEC.Desktop.Wpf.Lighthouse.Modules.WordImport
{
    using Abstractions = BRASATEC.Desktop.Data.Lighthouse.WordImport.Abstractions;
    using Classes = BRASATEC.ZaldeVia.Classes;
    using Modules = BRASATEC.ZaldeVia.Modules;

    /// <summary>
    /// Keeps one import's state across the three public calls. Each ReadWordDocument call replaces
    /// the questionnaire and the alert list, so a later check or write works on the most recently
    /// read document.
    /// </summary>
    public class WordImporter
    {
        /// <summary>
        /// Project that receives the broadcast messages and whose list, name and question managers
        /// the Write methods fill.
        /// </summary>
        private readonly ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Null until ReadWordDocument runs. CheckDocument prunes it in place, and WriteToStudy
        /// writes whatever remains.
        /// </summary>
        private Questionnaire? _questionnaire;
        /// <summary>
        /// Starts as the reader's alerts. CheckDocument appends one error per refused list or
        /// question name and returns this same list object to the caller.
        /// </summary>
        private List<ErrorQueryResult>? _alerts;

        /// <summary>
        /// Only stores the project; nothing is read until ReadWordDocument is called.
        /// </summary>
        public WordImporter(ILighthouseProject lighthouseProject)
        {
            _lighthouseProject = lighthouseProject;
        }

        /// <summary>
        /// Parses the .docx file and replaces both fields with the reader's results, so alerts from
        /// an earlier document are not carried over.
        /// </summary>
        public void ReadWordDocument(string fileName)
        {
            var docxReader = new DocxReader();
            (_questionnaire, _alerts) = docxReader.Read(fileName);
        }

        /// <summary>
        /// Sends one ListCanAddEvent per list and one QuestionCanAddEvent per question. A refused
        /// name adds an error alert and removes that item from the questionnaire, so WriteToStudy
        /// never sees it. Returns the whole alert list, including the reader's alerts from
        /// ReadWordDocument. Requires ReadWordDocument to have run first, because both fields are
        /// null before that.
        /// </summary>
        public IList<ErrorQueryResult> CheckDocument()
        {
            // Refused lists are collected first and removed after the loop, so the Lists
            // collection is not changed while the foreach is enumerating it.
            List<BrasatecList> listsToRemove = [];

            foreach (var list in _questionnaire.Lists)
            {
                var listCanAdd = new ListCanAddEvent { ListName = list.Name };
                var result = _lighthouseProject.BroadcastMessage(listCanAdd);

                // A result whose Success is false means the project refuses the name. The alert
                // quotes the name so the user can see which list was dropped.
                if (!result.Success)
                {
                    _alerts.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Lighthouse Studio list cannot be named '{list.Name}'."));
                    listsToRemove.Add(list);
                }
            }

            // List.Remove drops one matching entry per call, so each refused list is removed
            // exactly once.
            foreach (var list in listsToRemove)
            {
                _questionnaire.Lists.Remove(list);
            }

            // Same two-phase pattern as for lists: collect during the loop, remove afterwards.
            List<Question> questionsToRemove = [];

            foreach (var item in _questionnaire.Items)
            {
                // Only Question items are checked. Any other item stays in the questionnaire
                // without a name check.
                if (item is Question question)
                {
                    var name = question.Name;
                    // An item that matches none of the cases below keeps default(QuestionType) and
                    // is checked with that value. This switch must stay in step with the one in
                    // WriteToStudy, so that a name is checked with the same type it is later
                    // announced with.
                    var type = default(QuestionType);
                    switch (item)
                    {
                        case SelectQuestion:
                            type = QuestionType.Select;
                            break;
                        case NumericQuestion:
                            type = QuestionType.Numeric;
                            break;
                        case OpenEndQuestion:
                            type = QuestionType.OpenEnd;
                            break;
                        case ConstantSumQuestion:
                            type = QuestionType.ConstantSum;
                            break;
                        case RankingQuestion:
                            type = QuestionType.Ranking;
                            break;
                        case SemanticDifferentialQuestion:
                            type = QuestionType.SemanticDifferential;
                            break;
                        case GridQuestion:
                            type = QuestionType.Grid;
                            break;
                        case TextQuestion:
                            type = QuestionType.Text;
                            break;
                        case TerminationQuestionImportSettings:
                            type = QuestionType.Termination;
                            break;
                    }

                    // The project is asked about the name and type together, so the same name can
                    // get a different answer for a different question type.
                    var questionCanAdd = new QuestionCanAddEvent { Name = name, QuestionType = type };
                    var result = _lighthouseProject.BroadcastMessage(questionCanAdd);

                    if (!result.Success)
                    {
                        _alerts.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Lighthouse Studio question cannot be named '{name}'."));
                        questionsToRemove.Add(question);
                    }
                }
            }

            // Items is copied into a new list, pruned and assigned back. Each Remove drops the
            // first equal entry, and the surviving items keep their original order.
            var questionnaireItems = _questionnaire.Items.ToList();
            foreach (var question in questionsToRemove)
            {
                questionnaireItems.Remove(question);
            }
            _questionnaire.Items = questionnaireItems;

            // Returns the field itself, so later appends by another CheckDocument call would show
            // up in the list the caller already holds.
            return _alerts;
        }

        /// <summary>
        /// Works in two passes. It first broadcasts one ListAddedEvent per list and one
        /// QuestionAddedEvent per question, ignoring the results. It then builds the actual project
        /// lists and questionnaire items. Call it after ReadWordDocument, and after CheckDocument
        /// if refused names should already be pruned, because nothing here checks names again.
        /// </summary>
        public void WriteToStudy()
        {
            foreach (var list in _questionnaire.Lists)
            {
                _lighthouseProject.BroadcastMessage(new ListAddedEvent { ListName = list.Name });
            }

            // Page breaks and other non-Question items are not announced; they are still written
            // later by WriteQuestionnaireItems.
            foreach (var item in _questionnaire.Items)
            {
                if (item is Question question)
                {
                    var name = question.Name;
                    // Same type mapping as in CheckDocument. An unmatched item is announced with
                    // default(QuestionType).
                    var type = default(QuestionType);
                    switch (item)
                    {
                        case SelectQuestion:
                            type = QuestionType.Select;
                            break;
                        case NumericQuestion:
                            type = QuestionType.Numeric;
                            break;
                        case OpenEndQuestion:
                            type = QuestionType.OpenEnd;
                            break;
                        case ConstantSumQuestion:
                            type = QuestionType.ConstantSum;
                            break;
                        case RankingQuestion:
                            type = QuestionType.Ranking;
                            break;
                        case SemanticDifferentialQuestion:
                            type = QuestionType.SemanticDifferential;
                            break;
                        case GridQuestion:
                            type = QuestionType.Grid;
                            break;
                        case TextQuestion:
                            type = QuestionType.Text;
                            break;
                        case TerminationQuestionImportSettings:
                            type = QuestionType.Termination;
                            break;
                    }

                    var questionAdded = new QuestionAddedEvent { Name = name, QuestionType = type };
                    _lighthouseProject.BroadcastMessage(questionAdded);
                }
            }

            // Lists are written before the questionnaire items, which refer to lists only by their
            // names.
            WriteLists(_questionnaire.Lists);

            WriteQuestionnaireItems(_questionnaire.Items);
        }

        /// <summary>
        /// Builds one PredefinedList per imported list, keeping the item order. Each item copies
        /// its text and its other-specify and exclusive flags. Every list is added to the list
        /// manager.
        /// </summary>
        private void WriteLists(IList<BrasatecList> lists)
        {
            foreach (var list in lists)
            {
                var lighthouseList = new PredefinedList(list.Name);

                foreach (var item in list.Items)
                {
                    var lighthouseItem = new Classes.ListItem
                    {
                        DisplayText = item.Text,
                        IsRespondentSpecify = item.OtherSpecify,
                        IsExclusive = item.Exclusive
                    };

                    lighthouseList.Add(lighthouseItem);
                }

                _lighthouseProject.ListManager.Add(lighthouseList);
            }
        }

        /// <summary>
        /// Sends each item to its writer in questionnaire order, so page breaks and questions enter
        /// the project in the order they appear in the document. An item that matches no case is
        /// skipped without an alert.
        /// </summary>
        private void WriteQuestionnaireItems(IEnumerable<QuestionnaireItem> items)
        {
            foreach (var item in items)
            {
                switch (item)
                {
                    // The pattern binds no variable because WritePageBreak uses nothing from the
                    // item.
                    case Abstractions.PageBreak:
                        WritePageBreak();
                        continue;
                    case SelectQuestion select:
                        WriteSelect(select);
                        continue;
                    case NumericQuestion numeric:
                        WriteNumeric(numeric);
                        continue;
                    case OpenEndQuestion openEnd:
                        WriteOpenEnd(openEnd);
                        continue;
                    case ConstantSumQuestion constantSum:
                        WriteConstantSum(constantSum);
                        continue;
                    case RankingQuestion ranking:
                        WriteRanking(ranking);
                        continue;
                    case SemanticDifferentialQuestion semanticDiff:
                        WriteSemanticDiff(semanticDiff);
                        continue;
                    case GridQuestion grid:
                        WriteGrid(grid);
                        continue;
                    case TextQuestion text:
                        WriteText(text);
                        continue;
                    case TerminationQuestionImportSettings terminate:
                        WriteTerminate(terminate);
                        continue;
                }
            }
        }

        /// <summary>
        /// Each page break gets its name from the name manager's userName output, with "PageBreak"
        /// as the base name.
        /// </summary>
        private void WritePageBreak()
        {
            _lighthouseProject.NameManager.AddMangleIfVerified("PageBreak", NameType.PageBreak, out var mangledName, out var userName);

            var pageBreak = new Classes.PageBreak()
            {
                Name = userName
            };

            _lighthouseProject.QuestionManager.Add(pageBreak);
        }

        /// <summary>
        /// Copies the four text blocks, the list name and the randomize flag, adds the skips, and
        /// then applies settings that depend on the input type before the question is added.
        /// </summary>
        private void WriteSelect(SelectQuestion select)
        {

            var lighthouseSelect = new Classes.SelectQuestion
            {
                Name = select.Name,
                Header1Text = WriteFormattedText(select.Header1.ToString()),
                Header2Text = WriteFormattedText(select.Header2.ToString()),
                QuestionText = WriteFormattedText(select.QuestionText.ToString()),
                FooterText = WriteFormattedText(select.Footer.ToString()),
                ListName = select.List.Name,
                RandomizeRespOpts = select.Randomize
            };

            WriteSkips(lighthouseSelect, select.Skips);

            // Radio and dropdown set RequireResponse; checkbox does not. A checkbox gets a range
            // check only when both Minimum and Maximum are present. For example, 1 and 3 give
            // MinChecks "1" and MaxChecks "3". With only one bound, no range is set.
            switch (select.Type)
            {
                case SelectInputType.RadioButton:
                    lighthouseSelect.SelectType = SelectQuestionInputType.RADIO;
                    lighthouseSelect.RequireResponse = select.Required.Value;
                    break;
                case SelectInputType.Checkbox:
                    lighthouseSelect.SelectType = SelectQuestionInputType.CHECK;
                    if (select.Minimum != null)
                    {
                        if (select.Maximum != null)
                        {
                            lighthouseSelect.CheckVerType = CheckVerificationType.RANGE;
                            lighthouseSelect.MinChecks = select.Minimum.Value.ToString();
                            lighthouseSelect.MaxChecks = select.Maximum.Value.ToString();
                        }
                    }
                    break;
                case SelectInputType.Dropdown:
                    lighthouseSelect.SelectType = SelectQuestionInputType.COMBO;
                    lighthouseSelect.RequireResponse = select.Required.Value;
                    break;
            }

            _lighthouseProject.QuestionManager.Add(lighthouseSelect);
        }

        /// <summary>
        /// Copies text blocks and the required flag, adds skips, then writes the numeric limits as
        /// strings.
        /// </summary>
        private void WriteNumeric(NumericQuestion numeric)
        {
            var lighthouseNumeric = new Classes.NumericQuestion()
            {
                Name = numeric.Name,
                Header1Text = WriteFormattedText(numeric.Header1.ToString()),
                Header2Text = WriteFormattedText(numeric.Header2.ToString()),
                QuestionText = WriteFormattedText(numeric.QuestionText.ToString()),
                FooterText = WriteFormattedText(numeric.Footer.ToString()),
                RequireResponse = numeric.Required.Value
            };

            WriteSkips(lighthouseNumeric, numeric.Skips);

            lighthouseNumeric.MinValue = numeric.Minimum.ToString();
            lighthouseNumeric.MaxValue = numeric.Maximum.ToString();

            // The don't-know value is written only when present. Otherwise NAValue keeps whatever
            // the new question object starts with.
            if (numeric.DontKnow != null)
            {
                lighthouseNumeric.NAValue = numeric.DontKnow.Value.ToString();
            }

            // Decides whether the project question accepts decimal input or only whole numbers.
            lighthouseNumeric.AllowDecimal = numeric.AllowDecimals;

            _lighthouseProject.QuestionManager.Add(lighthouseNumeric);
        }

        /// <summary>
        /// Copies text blocks and skips, then the character limits and the multi-line flag, read
        /// through their Value members.
        /// </summary>
        private void WriteOpenEnd(OpenEndQuestion openEnd)
        {
            var lighthouseOpenEnd = new Classes.OpenEndQuestion()
            {
                Name = openEnd.Name,
                Header1Text = WriteFormattedText(openEnd.Header1.ToString()),
                Header2Text = WriteFormattedText(openEnd.Header2.ToString()),
                QuestionText = WriteFormattedText(openEnd.QuestionText.ToString()),
                FooterText = WriteFormattedText(openEnd.Footer.ToString())
            };

            WriteSkips(lighthouseOpenEnd, openEnd.Skips);

            lighthouseOpenEnd.MinChars = openEnd.Minimum.Value;
            lighthouseOpenEnd.MaxChars = openEnd.Maximum.Value;
            lighthouseOpenEnd.MultiLine = openEnd.MultipleLines.Value;

            _lighthouseProject.QuestionManager.Add(lighthouseOpenEnd);
        }

        /// <summary>
        /// Constant sum questions take their response options from the named list, like select
        /// questions do.
        /// </summary>
        private void WriteConstantSum(ConstantSumQuestion constantSum)
        {
            var lighthouseConstantSum = new Classes.ConstantSumQuestion()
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

            WriteSkips(lighthouseConstantSum, constantSum.Skips);

            // The total is stored as text; for example, a total of 100 becomes "100".
            lighthouseConstantSum.Total = constantSum.Total.ToString();
            lighthouseConstantSum.AllowDecimalValues = constantSum.AllowDecimals;

            _lighthouseProject.QuestionManager.Add(lighthouseConstantSum);
        }

        /// <summary>
        /// Maps the ranking input type, then writes the partial-ranking limits that apply to that
        /// type.
        /// </summary>
        private void WriteRanking(RankingQuestion ranking)
        {
            var lighthouseRanking = new Classes.RankingQuestion()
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

            WriteSkips(lighthouseRanking, ranking.Skips);

            // An input type not listed here leaves RankType as the new object sets it.
            switch (ranking.Type)
            {
                case RankingInputType.DragToContainer:
                    lighthouseRanking.RankType = RankingQuestionInputType.DRAG_AND_DROP_CONTAINER;
                    break;
                case RankingInputType.SortVertically:
                    lighthouseRanking.RankType = RankingQuestionInputType.DRAG_AND_DROP_VERTICAL;
                    break;
                case RankingInputType.SortHorizontally:
                    lighthouseRanking.RankType = RankingQuestionInputType.DRAG_AND_DROP_HORIZONTAL;
                    break;
                case RankingInputType.Numeric:
                    lighthouseRanking.RankType = RankingQuestionInputType.NUMERIC;
                    break;
                case RankingInputType.Dropdown:
                    lighthouseRanking.RankType = RankingQuestionInputType.COMBO;
                    break;
            }

            // Drag-and-drop types only use a partial count. For example, Partial 3 sets
            // DragAndDropRankAllItems to false and the count to "3". Without Partial, nothing
            // changes. Non-drag types use Minimum and Maximum instead, and Partial is ignored for
            // them.
            if (ranking.IsDragAndDrop && ranking.Partial.HasValue)
            {
                lighthouseRanking.DragAndDropRankAllItems = false;
                lighthouseRanking.DragAndDropRankPartialItemsCount = ranking.Partial.Value.ToString();
            }
            else if (ranking.IsDragAndDrop == false)
            {
                // Either bound turns off RankAllItems, and only the given bounds are written. For
                // example, Minimum 2 alone sets MinRankNumItems to "2" and leaves MaxRankNumItems
                // untouched.
                if (ranking.Minimum.HasValue || ranking.Maximum.HasValue)
                {
                    lighthouseRanking.RankAllItems = false;

                    if (ranking.Minimum.HasValue)
                    {
                        lighthouseRanking.MinRankNumItems = ranking.Minimum.Value.ToString();
                    }

                    if (ranking.Maximum.HasValue)
                    {
                        lighthouseRanking.MaxRankNumItems = ranking.Maximum.Value.ToString();
                    }
                }
            }

            _lighthouseProject.QuestionManager.Add(lighthouseRanking);
        }

        /// <summary>
        /// Uses the left and right lists for the two ends of each row and an optional scale list
        /// for anchor text. No QuestionText is copied for this type.
        /// </summary>
        private void WriteSemanticDiff(SemanticDifferentialQuestion semanticDiff)
        {
            var lighthouseSemanticDiff = new Classes.SemanticDiffQuestion()
            {
                Name = semanticDiff.Name,
                Header1Text = WriteFormattedText(semanticDiff.Header1.ToString()),
                Header2Text = WriteFormattedText(semanticDiff.Header2.ToString()),
                FooterText = WriteFormattedText(semanticDiff.Footer.ToString()),
                LeftSideList = semanticDiff.LeftSideList.Name,
                RightSideList = semanticDiff.RightSideList.Name
            };

            // Without a scale list, anchor text display is turned off. With one, its name becomes
            // the anchor text list.
            if (semanticDiff.ScaleList == null)
            {
                lighthouseSemanticDiff.DisplayAnchorText = false;
            }
            else
            {
                lighthouseSemanticDiff.AnchorTextList = semanticDiff.ScaleList.Name;
            }

            // Slider input is the only type that sets Slider; every other input type leaves it
            // false.
            lighthouseSemanticDiff.Slider = semanticDiff.Type == SemanticDifferentialInputType.Slider;

            // Either endpoint turns on custom scale values, and only the endpoints that have
            // values are written. For example, Left 1 with no Right sets only the left value to
            // "1".
            if (semanticDiff.Left.HasValue || semanticDiff.Right.HasValue)
            {
                lighthouseSemanticDiff.CustomScalePointValues = true;

                if (semanticDiff.Left.HasValue)
                {
                    lighthouseSemanticDiff.LeftSideScalePointValue = semanticDiff.Left.ToString();
                }

                if (semanticDiff.Right.HasValue)
                {
                    lighthouseSemanticDiff.RightSideScalePointValue = semanticDiff.Right.ToString();
                }
            }

            lighthouseSemanticDiff.RequireResponse = semanticDiff.Required.Value;
            lighthouseSemanticDiff.RandomizeRowListItems = semanticDiff.RandomizeRows;
            // The single column-randomization choice maps to two flags, at most one of them true.
            // Columns randomizes the lists, IndividualItems randomizes the items, and any other
            // value leaves both false.
            lighthouseSemanticDiff.RandomizeColumnLists = semanticDiff.RandomizeColumns == SemanticDifferentialColumnRandomization.Columns;
            lighthouseSemanticDiff.RandomizeColumnListItems = semanticDiff.RandomizeColumns == SemanticDifferentialColumnRandomization.IndividualItems;

            WriteSkips(lighthouseSemanticDiff, semanticDiff.Skips);

            _lighthouseProject.QuestionManager.Add(lighthouseSemanticDiff);
        }

        /// <summary>
        /// Builds a grid whose variables all share one input setting, repeated once for each row or
        /// for each column depending on the variable direction.
        /// </summary>
        private void WriteGrid(GridQuestion grid)
        {
            var lighthouseGrid = new Classes.GridQuestion()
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

            // Stays -1 when Direction is neither Rows nor Columns, so every loop below then adds
            // no variables.
            int variables = -1;

            switch (grid.Direction)
            {
                case GridDirection.Rows:
                    lighthouseGrid.VariableDir = GridQuestionVariableDirection.Rows;
                    // For example, a row list of 5 items in Rows direction gives 5 variables.
                    variables = grid.RowList.Items.Count;
                    break;
                case GridDirection.Columns:
                    lighthouseGrid.VariableDir = GridQuestionVariableDirection.Columns;
                    variables = grid.ColumnList.Items.Count;
                    break;
            }

            switch (grid.Type)
            {
                case GridInputType.RadioButton:
                    // One settings object is created per grid, and this same instance is added for
                    // every variable.
                    var select1 = new Classes.GridVariableSelect()
                    {
                        SelectType = SelectQuestionInputType.RADIO,
                        RequireResponse = grid.Required.Value
                    };

                    for (int i = 1; i <= variables; i++)
                    {
                        lighthouseGrid.Variables.Add(select1);
                    }

                    break;
                case GridInputType.Checkbox:
                    var selectN = new Classes.GridVariableSelect()
                    {
                        SelectType = SelectQuestionInputType.CHECK
                    };

                    // Unlike WriteSelect, one bound is enough here to set a range check. A missing
                    // bound is left unset.
                    if (grid.Minimum.HasValue || grid.Maximum.HasValue)
                    {
                        selectN.CheckVerType = CheckVerificationType.RANGE;

                        if (grid.Minimum.HasValue)
                        {
                            selectN.MinChecks = grid.Minimum.Value.ToString();
                        }

                        if (grid.Maximum.HasValue)
                        {
                            selectN.MaxChecks = grid.Maximum.Value.ToString();
                        }
                    }

                    for (int i = 1; i <= variables; i++)
                    {
                        lighthouseGrid.Variables.Add(selectN);
                    }

                    break;
                case GridInputType.Numeric:
                    // Minimum and Maximum must both have values here, because .Value on an empty
                    // nullable throws InvalidOperationException.
                    var numeric = new Classes.GridVariableNumeric()
                    {
                        RequireResponse = grid.Required.Value,
                        MinValue = grid.Minimum.Value.ToString(),
                        MaxValue = grid.Maximum.Value.ToString(),
                    };

                    // The don't-know value is optional and is written only when present.
                    if (grid.DontKnow.HasValue)
                    {
                        numeric.NAValue = grid.DontKnow.Value.ToString();
                    }

                    numeric.AllowDecimalValues = grid.AllowDecimals.Value;

                    for (int i = 1; i <= variables; i++)
                    {
                        lighthouseGrid.Variables.Add(numeric);
                    }

                    break;
                case GridInputType.OpenEnd:
                    // When a bound is fractional, Convert.ToInt32 rounds it to the nearest whole
                    // number with halves going to even. For example, 2.5 becomes 2 and 3.5 becomes
                    // 4.
                    var openEnd = new Classes.GridVariableOpenEnd()
                    {
                        RequireResponse = grid.Required.Value,
                        MinChars = Convert.ToInt32(grid.Minimum.Value),
                        MaxChars = Convert.ToInt32(grid.Maximum.Value),
                        MultiLine = grid.MultipleLines.Value
                    };

                    for (int i = 1; i <= variables; i++)
                    {
                        lighthouseGrid.Variables.Add(openEnd);
                    }

                    break;
            }

            // Skips are attached after the variables are built, just before the grid is added.
            WriteSkips(lighthouseGrid, grid.Skips);

            _lighthouseProject.QuestionManager.Add(lighthouseGrid);
        }

        /// <summary>
        /// Text items carry only the four text blocks and their skips, with no response settings.
        /// </summary>
        private void WriteText(TextQuestion text)
        {
            var lighthouseText = new Classes.TextQuestion()
            {
                Name = text.Name,
                Header1Text = WriteFormattedText(text.Header1.ToString()),
                Header2Text = WriteFormattedText(text.Header2.ToString()),
                QuestionText = WriteFormattedText(text.QuestionText.ToString()),
                FooterText = WriteFormattedText(text.Footer.ToString())
            };

            WriteSkips(lighthouseText, text.Skips);

            _lighthouseProject.QuestionManager.Add(lighthouseText);
        }

        /// <summary>
        /// Copies text blocks, then sets how the respondent's interview ends. No skips are written
        /// for this item type.
        /// </summary>
        private void WriteTerminate(TerminationQuestionImportSettings terminate)
        {
            var lighthouseTerminate = new Classes.TerminationQuestion()
            {
                Name = terminate.Name,
                Header1Text = WriteFormattedText(terminate.Header1.ToString()),
                Header2Text = WriteFormattedText(terminate.Header2.ToString()),
                QuestionText = WriteFormattedText(terminate.QuestionText.ToString()),
                FooterText = WriteFormattedText(terminate.Footer.ToString())
            };

            // Qualified true ends the interview as complete; false ends it as incomplete.
            if (terminate.Qualified.Value)
            {
                lighthouseTerminate.TerminationStatus = RespondentTerminationStatus.TERM_COMPLETE;
            }
            else
            {
                lighthouseTerminate.TerminationStatus = RespondentTerminationStatus.TERM_INCOMPLETE;
            }

            // With a URL, the respondent is sent there immediately. Without one, the redirect
            // settings stay as the new object sets them.
            if (terminate.HasUrl)
            {
                lighthouseTerminate.RedirectMethod = Desktop.Data.Lighthouse.Core.TerminationRedirectMethod.Immediately;
                lighthouseTerminate.RedirectUrl = terminate.Url;
            }

            _lighthouseProject.QuestionManager.Add(lighthouseTerminate);
        }

        /// <summary>
        /// Converts each imported skip into a project skip and appends it to the question's own
        /// Skips list. SkipFrom is always the name of the question the skip is added to.
        /// </summary>
        private void WriteSkips(IQuestion question, IList<Skip> skips)
        {
            foreach (var skip in skips)
            {
                var lighthouseSkip = new Classes.Skip();

                // Only pre and post skips are mapped. Any other type leaves SkipType as the new
                // skip sets it.
                switch (skip.Type)
                {
                    case SkipType.PreSkip:
                        lighthouseSkip.SkipType = Modules.SkipType.PRE_SKIP;
                        break;
                    case SkipType.PostSkip:
                        lighthouseSkip.SkipType = Modules.SkipType.POST_SKIP;
                        break;
                }

                // Any target not named in the cases falls to the default branch, which treats it
                // as a jump to the question named by skip.To.
                switch (skip.ToType)
                {
                    case SkipToType.NextQuestion:
                        lighthouseSkip.SkipToType = Modules.SkipToType.NEXT_QUESTION;
                        break;
                    case SkipToType.EndOfBlock:
                        lighthouseSkip.SkipToType = Modules.SkipToType.END_OF_BLOCK;
                        break;
                    case SkipToType.NextLoopIteration:
                        lighthouseSkip.SkipToType = Modules.SkipToType.NEXT_LOOP_ITERATION;
                        break;
                    case SkipToType.EndOfLoop:
                        lighthouseSkip.SkipToType = Modules.SkipToType.END_OF_LOOP;
                        break;
                    default:
                        lighthouseSkip.SkipToType = Modules.SkipToType.NAMED_QUESTION;
                        lighthouseSkip.SkipTo = skip.To;
                        break;

                }

                lighthouseSkip.SkipFrom = question.Name;
                lighthouseSkip.AlwaysSkip = skip.AlwaysSkip;
                // The condition text is copied as-is, without any parsing or checking.
                lighthouseSkip.Logic = skip.Logic;

                question.Skips.Add(lighthouseSkip);
            }
        }

        /// <summary>
        /// Builds the FormattedText with an empty constructor argument and then assigns the text
        /// through the Text property. Callers pass the ToString() result of the imported text
        /// blocks.
        /// </summary>
        private FormattedText WriteFormattedText(string text)
        {
            var formattedText = new FormattedText("")
            {
                Text = text
            };
            return formattedText;
        }
    }
}
