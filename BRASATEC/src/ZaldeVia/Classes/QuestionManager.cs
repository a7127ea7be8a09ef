/*
 * Keeps the ordered list of survey questions and page breaks for a project, together with the page
 * randomizations, question randomizations, randomized block sets, loops and print settings that
 * refer to those questions by name. Most queries turn anchor names into question indices through
 * MapQuestionNamesToIndices, or into 1-based page numbers through MapQuestionNamesToPageIndices.
 * OrderRandomSequences first rewrites anchors so the first anchor precedes the second, and several
 * lookups rely on that order and on RandomPages and RandomQuestions being sorted by start. Load
 * and Save use the same field order behind a version number, and StudyVerify runs structural
 * checks, per-question checks in parallel, then randomization and loop checks.
 */
using LighthouseStudio.Core.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.UniqueLabelManager;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using DateTimeExtensions = BRASATEC.ZaldeVia.Extensions.DateTimeExtensions;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;
using LicenseManager = BRASATEC.Desktop.Licensing.LicenseManager;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Derives from List&lt;IQuestion&gt;, so indexing, Count, FindIndex and base.RemoveAt act
    /// directly on the question sequence. Page breaks are stored as ordinary items of type
    /// PageBreak, and they split the list into pages.
    /// </summary>
    public class QuestionManager : List<IQuestion>, IQuestionManager
    {
        /// <summary>
        /// Joins loop iteration numbers into the suffix that IterateQuestionsWithLoops appends to
        /// question names. A question in iteration 2 of an inner loop, during iteration 1 of its
        /// outer loop, gets ".1.2".
        /// </summary>
        private const string LoopNameSuffixSeparator = ".";
        /// <summary>
        /// StudyVerify sets this after one ordering pass, which makes OrderRandomSequences return
        /// at once and leaves the sequence lists unchanged while verification reads them, including
        /// the parallel per-question checks; StudyVerify clears it again in its finally block.
        /// </summary>
        private bool _dontOrderRandom;
        /// <summary>
        /// Save writes this value first. Load accepts versions 1 up to this value and asks the
        /// reader for permission before converting anything older.
        /// </summary>
        private const int CurrentFileVersion = 5;

        /// <summary>
        /// Starts with no questions, with empty non-null randomization and loop lists, and with
        /// fresh print settings, so every member can be used without null checks. Reset restores
        /// the same state on an existing instance.
        /// </summary>
        public QuestionManager()
        {
            QuotaQstOffset = 0;
            RandomBlocksQstOffset = 0;
            RandomQuestions = new RandomSequenceList();
            RandomPages = new RandomSequenceList();
            RandomBlocks = new RandomizedBlockList();
            Loops = new LoopList();

            QuestionsPS = new PrintSettings();
            SettingPS = new PrintSettings();

            SettingsDetailsPS = new PrintSettings();
            SettingsLabelsPS = new PrintSettings();
            SettingsListLogicPS = new PrintSettings();
            SettingsSkipsPS = new PrintSettings();
            SettingsErrorTextPS = new PrintSettings();
            SettingsHeadPS = new PrintSettings();
            SettingsJavaScriptPS = new PrintSettings();
            QuestionListPS = new PrintSettings();
            RandomizationPS = new PrintSettings();
            SkipsPS = new PrintSettings();
            ShowQuestionNamesGPS = new PrintSettings();
            ShowVariableNamesGPS = new PrintSettings();
            LoopsPS = new PrintSettings();
        }

		/// <summary>
		/// Reports an error for each pair of loops where loop i has exactly one page endpoint
		/// inside loop j and loop j is not fully inside loop i. Nested loops pass and crossing
		/// loops fail, and oPages must hold one page range per loop in the order of oLoops.
		/// Example: i = [2,5] and j = [4,8]; page 5 lies in j but 2 does not, and 8 lies outside i,
		/// so an error names both loops. With i = [2,8] and j = [3,5], no endpoint of i lies inside
		/// j, so the pair passes.
		/// </summary>
		internal static void VerifyNoPartialOverlapLoops(IntegerTupleList oPages, LoopList oLoops, string strPrefix, ICollection<ErrorQueryResult> oResults)
		{
			for (int i = 0; i < oLoops.Count - 1; ++i)
			{
				IntegerTuple t1 = oPages[i];

				for (int j = i + 1; j < oLoops.Count; ++j)
				{
					IntegerTuple t2 = oPages[j];
					// Records which endpoints of the first range fall inside the second, and the
					// reverse; all bounds are inclusive.
					bool bStartFirstIn = t2[0] <= t1[0] && t1[0] <= t2[1];
					bool bEndFirstIn = t2[0] <= t1[1] && t1[1] <= t2[1];
					bool bStartSecondIn = t1[0] <= t2[0] && t2[0] <= t1[1];
					bool bEndSecondIn = t1[0] <= t2[1] && t2[1] <= t1[1];

					if ((bStartFirstIn && !bEndFirstIn)
						|| (!bStartFirstIn && bEndFirstIn))
					{
						if (!(bStartSecondIn && bEndSecondIn))
						{
							oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + "Loop '" + oLoops[i].Name + "' overlaps Loop '" + oLoops[j].Name + "'. Loops cannot overlap."));
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks one loop page range, oTuple, against the page ranges of one randomized block set
		/// and adds strErrorMessage at most once. If every block lies in the loop the check passes.
		/// If exactly one block lies in the loop, that block must span exactly the loop's pages.
		/// Otherwise the loop fails when either of its endpoints falls inside a block without the
		/// other.
		/// </summary>
		internal static void VerifyRandomBlocksWithLoops(IntegerTuple oTuple, IntegerTupleList oTuples, string strErrorMessage, ICollection<ErrorQueryResult> oResults)
		{
			bool[] abRandBlockContained = new bool[oTuples.Count];
			bool[] abLoopOverlaps = new bool[oTuples.Count];

			for (int i = 0; i < oTuples.Count; ++i)
			{
				IntegerTuple t2 = oTuples[i];
				// Block i lies wholly within the loop, with inclusive bounds.
				abRandBlockContained[i] = oTuple[0] <= t2[0] && t2[1] <= oTuple[1];
				bool bStartFirstIn = t2[0] <= oTuple[0] && oTuple[0] <= t2[1];
				bool bEndFirstIn = t2[0] <= oTuple[1] && oTuple[1] <= t2[1];
				// The loop starts inside block i but ends outside it, or the reverse. Example:
				// loop [5,8] straddles block [3,6], while loop [4,5] does not, so a loop that lies
				// wholly inside a block passes.
				abLoopOverlaps[i] = (bStartFirstIn && !bEndFirstIn)				|| (!bStartFirstIn && bEndFirstIn);
			}

			// A set with no blocks counts as fully contained, because a count of 0 equals the
			// array length of 0.
			int iContained = abRandBlockContained.Count(b => b);
			if (iContained == abRandBlockContained.Length)
			{
				return;
			}

			// Example: loop [2,6] with blocks [3,4] and [7,9] contains only [3,4], which differs
			// from [2,6], so the error is added. Loop [3,6] with blocks [3,6] and [7,9] contains
			// exactly its own range and passes.
			if (iContained == 1)
			{
				int iIndex = Array.FindIndex(abRandBlockContained, b => b);
				IntegerTuple oT = oTuples[iIndex];
				if (oTuple[0] != oT[0] || oTuple[1] != oT[1])
				{
					oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrorMessage));
				}
				
			}
			else if (abLoopOverlaps.Count(b => b) > 0)
			{
				oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrorMessage));
			}
		}

		/// <summary>
		/// Checks one page randomization against one loop and adds the message when the
		/// randomization has exactly one endpoint inside the loop. Single-page loops are skipped. A
		/// randomization inside the loop passes, and so does one that encloses the whole loop,
		/// since neither of its endpoints is inside. Example: loop [3,6] with randomization [5,8];
		/// 5 is inside and 8 is not, so the error is added.
		/// </summary>
		internal static void VerifyRandomizationInLoops(IntegerTuple oTuple, IntegerTuple oRandomPage, string strErrorMessage, ICollection<ErrorQueryResult> oResults)
		{
			if (oTuple[0] == oTuple[1])
			{
				return;
			}

			// The randomization lies entirely inside the loop, with inclusive bounds.
			if (oRandomPage[0] >= oTuple[0] && oRandomPage[1] <= oTuple[1])
			{
				return;
			}

			var bStartFirstIn = oTuple[0] <= oRandomPage[0] && oRandomPage[0] <= oTuple[1];
			var bEndFirstIn = oTuple[0] <= oRandomPage[1] && oRandomPage[1] <= oTuple[1];

			if (bStartFirstIn ^ bEndFirstIn)
			{
				oResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strErrorMessage));
			}
		}

		/// <summary>
		/// Hides List&lt;T&gt;.RemoveAt for calls made through a QuestionManager reference. It also
		/// removes page breaks that the removal leaves at either end of the list or doubled in the
		/// middle; see RemoveAt(int, bool).
		/// </summary>
		public void RemoveAt(int index)
        {
            RemoveAt(index, true);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Builds a new manager from the Clone of each question, each randomization and loop list,
        /// and each print setting. The offset properties are not copied, so they keep their zero
        /// defaults in the copy.
        /// </summary>
        public IQuestionManager Clone()
        {
            QuestionManager objMgr = new QuestionManager();
            objMgr.AddRange(this.Select(q => q.Clone()));
            objMgr.RandomPages = RandomPages.Clone();
            objMgr.RandomQuestions = RandomQuestions.Clone();
            objMgr.RandomBlocks = RandomBlocks.Clone();
            objMgr.Loops = Loops.Clone();
            objMgr.QuestionsPS = QuestionsPS.Clone();
            objMgr.SettingPS = SettingPS.Clone();
            objMgr.SettingsDetailsPS = SettingsDetailsPS.Clone();
            objMgr.SettingsLabelsPS = SettingsLabelsPS.Clone();
            objMgr.SettingsListLogicPS = SettingsListLogicPS.Clone();
            objMgr.SettingsSkipsPS = SettingsSkipsPS.Clone();
            objMgr.SettingsErrorTextPS = SettingsErrorTextPS.Clone();
            objMgr.SettingsHeadPS = SettingsHeadPS.Clone();
            objMgr.SettingsJavaScriptPS = SettingsJavaScriptPS.Clone();
            objMgr.QuestionListPS = QuestionListPS.Clone();
            objMgr.RandomizationPS = RandomizationPS.Clone();
            objMgr.SkipsPS = SkipsPS.Clone();
            objMgr.ShowQuestionNamesGPS = ShowQuestionNamesGPS.Clone();
            objMgr.ShowVariableNamesGPS = ShowVariableNamesGPS.Clone();
            objMgr.LoopsPS = LoopsPS.Clone();

            return objMgr;
        }

		/// <summary>
		/// The listener id is the runtime type name of this instance.
		/// </summary>
		string IMessageEventListener.Id => GetType().Name;

		/// <summary>
		/// Handles project-wide events. For the events about adding, deleting or moving list items,
		/// deleting lists, or changing a parent list, it asks each question and collects the names
		/// of those that object. The user can then cancel through an OK/Cancel dialog. If the user
		/// continues, or no question objects, the event goes on to the randomization and loop
		/// lists. Other events reach every question in order, stop at the first failed response,
		/// and then go to those lists.
		/// </summary>
		MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
		{
			// Shows the message, one question name per line, and the follow-up question. Returns
			// true only when the user picks Cancel.
			bool QueryUserForCancel(string message, string questionForUser, IEnumerable<string> labels)
			{
				var sMessage = message + "\n\n" + string.Join("\n", labels) + "\n\n" + questionForUser;
				var result = LighthouseApplicationSingleton.Instance.DialogService.Present(sMessage, "Lighthouse Studio", UserInteractionOption.OKCancel, UserInteractionIcon.None, null);

				if (result == UserInteractionResult.Cancel)
				{
					return true;
				}

				return false;
			}

			// Every event needs the project in dependencies under this key. The dictionary indexer
			// throws if the key is absent, and the cast throws if the value has another type.
			var oProject = (ILighthouseProject)dependencies["ILighthouseProject"];

			if (messageEvent is ListItemsCanAddEvent)
			{
				// Calling ProcessMessage here is how each question reports whether it uses the
				// affected list. A question counts as affected when its response is not
				// successful.
				var oQuestionNames = this.Where(q => !q.ProcessMessage(messageEvent, dependencies).Success).Select(q => q.Name)?.ToArray();
				if (oQuestionNames != null && oQuestionNames.Any())
				{
					if (QueryUserForCancel("The following questions are using the list to which the item will be added:", "Are you sure you want to add the list member(s)?", oQuestionNames))
					{
						// Returning here stops processing before the randomization and loop lists
						// see the event.
						return new MessageEventResponse("canceled", this, false);
					}
				}
				return DoRandomBlocksPagePageBlockProcessMessage(messageEvent, dependencies);
			}
			else if (messageEvent is ListItemsCanDeleteEvent)
			{
				var oQuestionNames = this.Where(q => !q.ProcessMessage(messageEvent, dependencies).Success).Select(q => q.Name)?.ToArray();
				if (oQuestionNames != null && oQuestionNames.Any())
				{
					if (QueryUserForCancel("The following questions are using one or more of the list members that are about to be deleted:", "Are you sure you want to delete the specified list members?", oQuestionNames))
					{
						return new MessageEventResponse("canceled", this, false);
					}
				}
				return DoRandomBlocksPagePageBlockProcessMessage(messageEvent, dependencies);
			}
			else if (messageEvent is ListItemsCanMoveEvent)
			{
				var oQuestionNames = this.Where(q => !q.ProcessMessage(messageEvent, dependencies).Success).Select(q => q.Name)?.ToArray();
				if (oQuestionNames != null && oQuestionNames.Any())
				{
					if (QueryUserForCancel("The following questions are using one or more of the list members that are about to be moved:", "Are you sure you want to move the specified list members?", oQuestionNames))
					{
						return new MessageEventResponse("canceled", this, false);
					}
				}
				return DoRandomBlocksPagePageBlockProcessMessage(messageEvent, dependencies);
			}
			else if (messageEvent is ListsCanDeleteEvent)
			{
				var oQuestionNames = this.Where(q => !q.ProcessMessage(messageEvent, dependencies).Success).Select(q => q.Name)?.ToArray();
				if (oQuestionNames != null && oQuestionNames.Any())
				{
					if (QueryUserForCancel("The following questions are using one or more of the lists that are about to be deleted:", "Are you sure you want to delete the specified lists?", oQuestionNames))
					{
						return new MessageEventResponse("canceled", this, false);
					}
				}
				return DoRandomBlocksPagePageBlockProcessMessage(messageEvent, dependencies);
			}
			else if (messageEvent is QuestionsCanDeleteEvent)
			{
				var oMessageEvent = messageEvent as QuestionsCanDeleteEvent;

				// Refuses the whole request as soon as any Login question is among those to
				// delete. When there is none, control falls through to the loop at the end, which
				// passes the event to every question.
				foreach (var (_, enumQuestionType) in oMessageEvent.Questions)
				{
					var sName = enumQuestionType.ToDescription();
					if (enumQuestionType == QuestionType.Login)
					{
						return new MessageEventResponse($"{sName} questions cannot be deleted.", this, true);
					}
				}
			}
			else if (messageEvent is QuestionsDeletionRequestedEvent)
			{
				// Performs the deletion. Quota questions first broadcast the names of their quota
				// cells, and then each question is removed without page-break cleanup.
				// RemoveEmptyPages runs only if the event asks for it. After QuestionsDeletedEvent
				// is broadcast, control falls through to the generic loop below, so the remaining
				// questions and lists also see this event.
				var oMessageEvent = messageEvent as QuestionsDeletionRequestedEvent;
				foreach (var (strQuestionName, enumQuestionType) in oMessageEvent.Questions)
				{
					// Names that are missing from the list are skipped without a message.
					int iIndex = this.IndexOf(q => q.Name == strQuestionName);

					if (iIndex != -1)
					{
						if (enumQuestionType == QuestionType.Quota)
						{
							var names = new List<string>();
							// The question is looked up again by name. The cast assumes that a
							// question reported as Quota is a QuotaQuestion.
							QuotaQuestion quotaQuestion = (QuotaQuestion)this.FirstOrDefault(x => x.Name == strQuestionName);
							if (quotaQuestion != null && quotaQuestion.QuotaCells != null)
							{
								foreach (var quotaCell in quotaQuestion.QuotaCells)
								{
									names.Add(quotaCell.Name);
								}
							}

							if (names.Any())
							{
								oProject.BroadcastMessage(new QuotaCellsDeletedEvent { QuotaCellNames = names }, null);
							}
						}
						// Passing false leaves neighbouring page breaks alone. Cleanup is left to
						// RemoveEmptyPages below, and happens only when the event requests it.
						RemoveAt(iIndex, false);
					}
				}

				if (oMessageEvent.RemoveEmptyPages)
				{
					RemoveEmptyPages();
				}

				oProject.BroadcastMessage(new QuestionsDeletedEvent { Questions = oMessageEvent.Questions }, null);
			}
			else if (messageEvent is ParentListCanChangeEvent)
			{

				var oQuestionNames = this.Where(q => !q.ProcessMessage(messageEvent, dependencies).Success).Select(q => q.Name)?.ToArray();
				if (oQuestionNames != null && oQuestionNames.Any())
				{
					if (QueryUserForCancel("The following questions use the constructed list whose parent is about to be changed:", "Are you sure you want to change the parent list?", oQuestionNames))
					{
						return new MessageEventResponse("canceled", this, false);
					}
				}
				return DoRandomBlocksPagePageBlockProcessMessage(messageEvent, dependencies);
			}

			// This is the default path: the first question that returns an unsuccessful response
			// ends processing, and that response is returned.
			foreach (var question in this)
			{
				MessageEventResponse oResponse = question.ProcessMessage(messageEvent, dependencies);
				if (!oResponse.Success)
				{
					return oResponse;
				}
			}
			return DoRandomBlocksPagePageBlockProcessMessage(messageEvent, dependencies);
		}

		/// <summary>
		/// Passes the event to the randomized block sets, page randomizations, question
		/// randomizations and loops, in that order, and returns the first unsuccessful response. A
		/// default-constructed response means all four accepted.
		/// </summary>
		private MessageEventResponse DoRandomBlocksPagePageBlockProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
		{
            MessageEventResponse oResponse = RandomBlocks.ProcessMessage(messageEvent, dependencies);
            if (!oResponse.Success)
            {
                return oResponse;
            }

            oResponse = RandomPages.ProcessMessage(messageEvent, dependencies);
            if (!oResponse.Success)
            {
                return oResponse;
            }

            oResponse = RandomQuestions.ProcessMessage(messageEvent, dependencies);
            if (!oResponse.Success)
            {
                return oResponse;
            }

            oResponse = Loops.ProcessMessage(messageEvent, dependencies);
            if (!oResponse.Success)
            {
                return oResponse;
            }
            return new MessageEventResponse();
        }

        /// <summary>
        /// Neither member contributes any names at this level; both return the shared empty array.
        /// </summary>
        public IEnumerable<string> FriendlyItems => Array.Empty<string>();

        public IEnumerable<string> AllSymbolNames => Array.Empty<string>();

        /// <summary>
        /// Collects upload symbols by visiting every item index through IterateQuestionsWithLoops.
        /// A question inside loops is asked once per iteration with that iteration's suffix, and a
        /// question outside loops is asked once with an empty suffix. Page breaks are visited too
        /// and receive the same call.
        /// </summary>
        public IEnumerable<UploadSymbol> LoadUploadSymbols(
            ILighthouseProject lighthouseProject,
            SymbolUsageContext enumType,
            IProgress<ProgressUpdate> progress,
            CancellationToken cancellationToken)
        {
            var symbols = new List<UploadSymbol>();

            IterateQuestionsWithLoops(
                lighthouseProject,
                cancellationToken,
                (index, loopsuffix) =>
                {
                    // Skips the work once cancellation is requested. The iterator itself throws
                    // OperationCanceledException at its next check, so callers see cancellation as
                    // that exception and not as a partial list.
                    if (cancellationToken.IsCancellationRequested) return;

                    this[index].LoadUploadSymbols(lighthouseProject, symbols, enumType, progress, loopsuffix);
                }
            );

            return symbols;
        }

        /// <summary>
        /// Builds the print-selection tree from the print settings. The Text method yields two root
        /// nodes, Questions and Skip Section; other methods yield only Questions. Questions holds
        /// Settings with method-dependent children, Question List with every question's nodes, and,
        /// for Text only, Randomization and Loops. SetTreeViewNodes reads the nodes back in exactly
        /// this order, so the two methods must change together.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
            CheckTreeViewNode oQuestionsNode = QuestionsPS.GetCheckTreeViewNode();
            oQuestionsNode.Name = "Questions";
            // The node is yielded before its children are attached. Because this is an iterator,
            // callers must finish enumerating before they read the children of the Questions node.
            yield return oQuestionsNode;

            CheckTreeViewNode oNode;

            CheckTreeViewNode oSettingsNode = SettingPS.GetCheckTreeViewNode();
            oSettingsNode.Name = "Settings";
            // Settings is a grouping node with no check box of its own.
            oSettingsNode.CheckBox = false;
            oQuestionsNode.Children.Add(oSettingsNode);

            if (enumMethod == PrintSurveyMethod.Text)
            {
                oNode = SettingsDetailsPS.GetCheckTreeViewNode();
                oNode.Name = "Question Details";
                oSettingsNode.Children.Add(oNode);

                oNode = SettingsLabelsPS.GetCheckTreeViewNode();
                oNode.Name = "Header Labels";
                oSettingsNode.Children.Add(oNode);

                oNode = SettingsListLogicPS.GetCheckTreeViewNode();
                oNode.Name = "Constructed List Logic";
                oSettingsNode.Children.Add(oNode);

                oNode = SettingsSkipsPS.GetCheckTreeViewNode();
                oNode.Name = "Skip Logic";
                oSettingsNode.Children.Add(oNode);

                oNode = SettingsErrorTextPS.GetCheckTreeViewNode();
                oNode.Name = "Error Text";
                oSettingsNode.Children.Add(oNode);

                oNode = SettingsHeadPS.GetCheckTreeViewNode();
                oNode.Name = "HTML <head> Tag";
                oSettingsNode.Children.Add(oNode);

                oNode = SettingsJavaScriptPS.GetCheckTreeViewNode();
                oNode.Name = "Custom JavaScript Verification";
                oSettingsNode.Children.Add(oNode);
            }
            else
            {
                oNode = ShowQuestionNamesGPS.GetCheckTreeViewNode();
                oNode.Name = "Show Question Names";
                oSettingsNode.Children.Add(oNode);

                oNode = ShowVariableNamesGPS.GetCheckTreeViewNode();
                oNode.Name = "Show Variable Names";
                oSettingsNode.Children.Add(oNode);
            }

            CheckTreeViewNode oQuestionListNode = QuestionListPS.GetCheckTreeViewNode();
            oQuestionListNode.Name = "Question List";
            oQuestionsNode.Children.Add(oQuestionListNode);

            // Each question adds its own nodes under Question List. GetPrintedQuestions relies on
            // the first node each question returns to carry that question's checked state.
            foreach (IPrintSurvey q in this)
            {
                if (q != null)
                {
                    oQuestionListNode.Children.AddRange(q.GetTreeViewNodes(enumMethod));
                }
            }

            if (enumMethod == PrintSurveyMethod.Text)
            {
                oNode = RandomizationPS.GetCheckTreeViewNode();
                oNode.Name = "Randomization";
                oQuestionsNode.Children.Add(oNode);

                // Skip Section is a second root node, not a child of Questions.
                oNode = SkipsPS.GetCheckTreeViewNode();
                oNode.Name = "Skip Section";
                yield return oNode;

                oNode = LoopsPS.GetCheckTreeViewNode();
                oNode.Name = "Loops";
                oQuestionsNode.Children.Add(oNode);
            }
        }

        /// <summary>
        /// Writes the user's choices back by consuming the nodes GetTreeViewNodes produced,
        /// removing each one from the front of its parent collection as it is read. The counts and
        /// order of both methods must match exactly; otherwise a later setting reads the wrong node
        /// or the index throws. Returns true if any SetCheckTreeViewNode call or question call
        /// returned true.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
            bool bResult = false;

            // The Questions root always comes first. For Text, the Skip Section root follows it
            // and is taken later.
            CheckTreeViewNode oQuestionsNode = colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);

            if (QuestionsPS.SetCheckTreeViewNode(oQuestionsNode))
            {
                bResult = true;
            }

            CheckTreeViewNode oSettingsNode = oQuestionsNode.Children[0];
            oQuestionsNode.Children.RemoveAt(0);

            if (SettingPS.SetCheckTreeViewNode(oSettingsNode))
            {
                bResult = true;
            }

            CheckTreeViewNode oNode;

            if (enumMethod == PrintSurveyMethod.Text)
            {
                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (SettingsDetailsPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (SettingsLabelsPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (SettingsListLogicPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (SettingsSkipsPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (SettingsErrorTextPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (SettingsHeadPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (SettingsJavaScriptPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }
            }
            else
            {
                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (ShowQuestionNamesGPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = oSettingsNode.Children[0];
                oSettingsNode.Children.RemoveAt(0);

                if (ShowVariableNamesGPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }
            }

            CheckTreeViewNode oQuestionListNode = oQuestionsNode.Children[0];
            oQuestionsNode.Children.RemoveAt(0);

            if (QuestionListPS.SetCheckTreeViewNode(oQuestionListNode))
            {
                bResult = true;
            }

            // Questions take their nodes from the front of Question List's children in list order,
            // which matches the order in which GetTreeViewNodes added them.
            foreach (IQuestion q in this)
            {
                if (q.SetTreeViewNodes(oQuestionListNode.Children, enumMethod))
                {
                    bResult = true;
                }
            }

            if (enumMethod == PrintSurveyMethod.Text)
            {
                // Once Settings and Question List have been removed, Randomization and then Loops
                // are the remaining children of Questions for Text.
                oNode = oQuestionsNode.Children[0];
                oQuestionsNode.Children.RemoveAt(0);

                if (RandomizationPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);

                if (SkipsPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }

                oNode = oQuestionsNode.Children[0];
                oQuestionsNode.Children.RemoveAt(0);

                if (LoopsPS.SetCheckTreeViewNode(oNode))
                {
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Prints the question section and then the skip section; force prints a section regardless
        /// of its check box. The question-setting flags go into settings for the whole question
        /// section, so each question's PrintToFile can read them, and are removed afterwards. The
        /// question section writes the question list, the data field usage and each printed
        /// question, and then, depending on their check boxes, the randomization and loop sections.
        /// </summary>
        public void PrintToFile(IPrintToFile printToFile, IDictionary<string, object> dependencies, bool force, ref System.Collections.Hashtable settings)
        {
            var oProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            if (QuestionsPS.Checked | force)
            {
                // settings is a Hashtable, and its Add throws when a key is already present, so
                // these keys must not be in the table on entry.
                AddPrintSettings(settings);

                if (QuestionListPS.Checked | force)
                {
                    printToFile.Header1("Questions");

                    // Only checked questions are printed, or all of them when force is set, with
                    // page breaks kept only between printed questions.
                    IList<IQuestion> oPrintedQuestions = GetPrintedQuestions(PrintSurveyMethod.Text, force);

                    // List of questions
                    printToFile.Header2("Question List");
                    printToFile.WriteLine("");

                    for (int i = 0; i < oPrintedQuestions.Count; i++)
                    {
                        var oQuestion = oPrintedQuestions[i];
                        // Page breaks are left out of this list, though their index still decides
                        // whether a blank line is written before the next entry.
                        if (oQuestion.QuestionType != QuestionType.PageBreak)
                        {
                            if (i != 0)
                            {
                                printToFile.WriteLine("");
                            }
                            printToFile.WriteLine("\t" + oQuestion.Name + " (" + oQuestion.QuestionType.ToDescription() + ")");
                        }
                    }

                    // Data Field Usage
                    printToFile.Header2("Data Field Usage");

                    // Tracks whether the last non-page-break question wrote a line, so blank lines
                    // separate only printed entries. Questions that report zero variables are
                    // skipped.
                    bool bPreviousQPrinted = false;

                    for (int i = 0; i < oPrintedQuestions.Count; i++)
                    {
                        var oQuestion = oPrintedQuestions[i];
                        if (oQuestion.QuestionType != QuestionType.PageBreak)
                        {
                            if (i != 0 && bPreviousQPrinted)
                            {
                                printToFile.WriteLine("");
                            }
                            bPreviousQPrinted = false;
                            int varCount = oQuestion.GetCiWVariableCount(oProject);
                            if (varCount >= 1)
                            {
                                printToFile.WriteLine("\t" + oQuestion.Name + " (" + varCount + ")");
                                bPreviousQPrinted = true;
                            }

                        }
                    }


                    // Questionnaire
                    printToFile.Header2("Questionnaire");

                    for (int i = 0; i < oPrintedQuestions.Count; i++)
                    {
                        var oQuestion = oPrintedQuestions[i];
                        IPrintSurvey q = oQuestion;

                        if (i != 0)
                        {
                            printToFile.WriteLine("");
                        }

                        // Each item prints itself, page breaks included, using the shared settings
                        // table.
                        q.PrintToFile(printToFile, dependencies, force, ref settings);
                    }
                }

                // The randomization and loop sections follow only their own check boxes; force
                // does not turn them on.
                if (RandomizationPS.Checked)
                {
                    PrintStudyRandomize(printToFile);
                }

                if (LoopsPS.Checked)
                {
                    printToFile.Header2("Loops");

                    //Print loops
                    if (Loops.Count > 0)
                    {
                        foreach (var loop in Loops)
                        {
                            printToFile.Header3("Loop Name: " + loop.Name);

                            //Print an embedded list printout
                            printToFile.Label1("Loop Items");
                            // The loop's list is looked up by exact name in the project's list
                            // manager, and a missing list prints 'Undefined'.
                            var listToPrint = oProject.ListManager.FirstOrDefault(x => x.Name == loop.ListName);
                            if (listToPrint == null)
                            {
                                printToFile.ErrorText("Undefined");
                                printToFile.WriteLine("");
                            }
                            else
                            {
                                IPrintSurvey qs = listToPrint as IPrintSurvey;
                                // The extra key is present only while the list prints itself, and
                                // is then removed so it does not affect later output.
                                settings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW, null);
                                qs.PrintToFile(printToFile, dependencies, true, ref settings);
                                settings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_LIST_QUESTION_VIEW);
                            }
                            printToFile.WriteLine("");

                            // An anchor name that no longer matches a question prints 'Undefined'
                            // for both the page number and the name.
                            int anchor1Idx = FindIndex(q => q.Name == loop.AnchorQuestions.Question1);
                            int anchor2Idx = FindIndex(q => q.Name == loop.AnchorQuestions.Question2);

                            printToFile.WriteText("Page ");

                            if (anchor1Idx >= 0)
                            {
                                printToFile.WriteText(GetPageIndex(anchor1Idx).ToString());
                            }
                            else
                            {
                                printToFile.ErrorText("Undefined");
                            }

                            printToFile.WriteText(" to ");

                            if (anchor2Idx >= 0)
                            {
                                printToFile.WriteText(GetPageIndex(anchor2Idx).ToString());
                            }
                            else
                            {
                                printToFile.ErrorText("Undefined");
                            }

                            printToFile.WriteText(" (");

                            if (anchor1Idx >= 0)
                            {
                                printToFile.WriteText(loop.AnchorQuestions.Question1);
                            }
                            else
                            {
                                printToFile.ErrorText("Undefined");
                            }

                            printToFile.WriteText(" to ");

                            if (anchor2Idx >= 0)
                            {
                                printToFile.WriteText(loop.AnchorQuestions.Question2);
                            }
                            else
                            {
                                printToFile.ErrorText("Undefined");
                            }
                            printToFile.WriteLine(")");

                        }
                    }
                }
                // Removes all seven question-setting keys, whether or not they were added; Remove
                // on a missing key does nothing.
                RemovePrintSettings(settings);
            }

            // Prints skips for each question that has any, pre-skips first and then post-skips,
            // using the settings table as it stands after the question section.
            if (SkipsPS.Checked | force)
            {
                printToFile.Header1("Skip Section");
                foreach (IQuestion q in this)
                {
                    if (q.Skips.Count > 0)
                    {
                        q.Skips.PrintToFile(printToFile, settings, force, SkipType.PRE_SKIP);
                        q.Skips.PrintToFile(printToFile, settings, force, SkipType.POST_SKIP);
                        printToFile.WriteLine("");
                    }
                }
            }
        }

        /// <summary>
        /// Writes the randomization section: question ranges by anchor name, page ranges by page
        /// number and name, and each block set with its blocks. An empty anchor name, or a name
        /// that matches no question, prints 'Undefined' in place of the value.
        /// </summary>
        private void PrintStudyRandomize(IPrintToFile oFile)
        {
            oFile.Header2("Randomization");
            if (RandomQuestions.Count > 0)
            {
                oFile.Label1("Randomize Questions on a Page");

                for (int i = 0; i < RandomQuestions.Count; i++)
                {
                    // Question randomizations are shown by name only, so an empty anchor is the
                    // only case marked undefined here.
                    if (RandomQuestions[i].Question1 != "")
                    {
                        oFile.WriteText(RandomQuestions[i].Question1);
                    }
                    else
                    {
                        oFile.ErrorText("Undefined");
                    }

                    oFile.WriteText(" to ");

                    if (RandomQuestions[i].Question2 != "")
                    {
                        oFile.WriteText(RandomQuestions[i].Question2);
                    }
                    else
                    {
                        oFile.ErrorText("Undefined");
                    }

                    oFile.WriteLine("");
                }
            }

            if (RandomPages.Count > 0)
            {
                oFile.Label1("Randomize Pages");

                for (int i = 0; i < RandomPages.Count; i++)
                {
                    // FindIndex returns -1 for a missing anchor, which sends both the page and the
                    // name to the 'Undefined' branches.
                    int idx1 = FindIndex(q => q.Name == RandomPages[i].Question1);
                    int idx2 = FindIndex(q => q.Name == RandomPages[i].Question2);

                    oFile.WriteText("Page ");

                    if (idx1 >= 0)
                    {
                        oFile.WriteText(GetPageIndex(idx1).ToString());
                    }
                    else
                    {
                        oFile.ErrorText("Undefined");
                    }

                    oFile.WriteText(" to ");

                    if (idx2 >= 0)
                    {
                        oFile.WriteText(GetPageIndex(idx2).ToString());
                    }
                    else
                    {
                        oFile.ErrorText("Undefined");
                    }

                    oFile.WriteText(" (");

                    if (idx1 >= 0)
                    {
                        oFile.WriteText(RandomPages[i].Question1);
                    }
                    else
                    {
                        oFile.ErrorText("Undefined");
                    }

                    oFile.WriteText(" to ");

                    if (idx2 >= 0)
                    {
                        oFile.WriteText(RandomPages[i].Question2);
                    }
                    else
                    {
                        oFile.ErrorText("Undefined");
                    }

                    oFile.WriteLine(")");
                }
            }
            if (RandomBlocks.Count > 0)
            {
                oFile.Label1("Randomize Blocks");
                for (int setIndex = 0; setIndex < RandomBlocks.Count; setIndex++)
                {
                    if (setIndex > 0)
                    {
                        oFile.WriteLine();
                    }
                    oFile.Label2("Set " + (setIndex + 1).ToString());
                    RandomizedBlock oRandBlock = RandomBlocks[setIndex];
                    // A set that is not randomized takes its block order from a constructed list,
                    // which is named here.
                    if (!oRandBlock.Randomize)
                    {
                        oFile.WriteText("Using Constructed List '" + oRandBlock.ConstructedList + "'");
                    }
                    oFile.WriteLine();

                    for (int i = 0; i < oRandBlock.Blocks.Count; i++)
                    {
                        oFile.WriteTab();
                        oFile.WriteText("Block " + (i + 1) + " is page ");
                        int idx1 = FindIndex(q => q.Name == oRandBlock.Blocks[i].Question1);
                        int idx2 = FindIndex(q => q.Name == oRandBlock.Blocks[i].Question2);

                        if (idx1 >= 0)
                        {
                            oFile.WriteText(GetPageIndex(idx1).ToString());
                        }
                        else
                        {
                            oFile.ErrorText("Undefined");
                        }

                        oFile.WriteText(" to page ");

                        if (idx2 >= 0)
                        {
                            oFile.WriteText(GetPageIndex(idx2).ToString());
                        }
                        else
                        {
                            oFile.ErrorText("Undefined");
                        }

                        oFile.WriteText(" (");

                        if (idx1 >= 0)
                        {
                            oFile.WriteText(oRandBlock.Blocks[i].Question1);
                        }
                        else
                        {
                            oFile.ErrorText("Undefined");
                        }

                        oFile.WriteText(" to ");

                        if (idx2 >= 0)
                        {
                            oFile.WriteText(oRandBlock.Blocks[i].Question2);
                        }
                        else
                        {
                            oFile.ErrorText("Undefined");
                        }

                        oFile.WriteLine(")");
                    }
                }
            }
        }

        /// <summary>
        /// Adds a key with a null value for each checked question-setting option; only the presence
        /// of a key matters to readers of the table.
        /// </summary>
        private void AddPrintSettings(System.Collections.IDictionary dictSettings)
        {
            if (SettingsDetailsPS.Checked)
            {
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS, null);
            }

            if (SettingsLabelsPS.Checked)
            {
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS, null);
            }

            if (SettingsListLogicPS.Checked)
            {
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_LIST_LOGIC, null);
            }

            if (SettingsSkipsPS.Checked)
            {
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC, null);
            }

            if (SettingsErrorTextPS.Checked)
            {
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT, null);
            }

            if (SettingsHeadPS.Checked)
            {
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG, null);
            }

            if (SettingsJavaScriptPS.Checked)
            {
                dictSettings.Add(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION, null);
            }
        }

        private static void RemovePrintSettings(System.Collections.IDictionary dictSettings)
        {
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_DETAILS);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEADER_LABELS);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_LIST_LOGIC);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_SKIP_LOGIC);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_ERROR_TEXT);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_HEAD_TAG);
            dictSettings.Remove(PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_QUESTION_SETTINGS_JAVASCRIPT_VERIFICATION);
        }

        /// <summary>
        /// Reads the question list and then the randomization, loop and print-setting members in
        /// the order the file version defines. Versions 2, 3 and 4 share two older layouts, and
        /// version 1 a shorter one. Unknown versions throw InvalidFileVersionException, including
        /// versions newer than 5. Members that a version lacks keep their current values, so Loops
        /// is left as it was for versions 1 to 4, and the print settings for version 1.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var oProject = (ILighthouseProject)dependencies["ILighthouseProject"];

            int iVersion = reader.ReadLineInt32();

            if (iVersion < CurrentFileVersion)
            {
                // The check happens before anything is cleared, so a refused conversion throws and
                // leaves the list as it was.
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            switch (iVersion)
            {
                case 5:
                    LoadFile5();
                    break;

                case 4:
                    LoadFile4();
                    break;

                case 3:
                    LoadFile3();
                    break;

                // Versions 2 and 3 share one layout and one reader.
                case 2:
                    LoadFile3();
                    break;

                case 1:
                    LoadFile1();
                    break;

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            // Must read in exactly the order Save writes; a change to one needs the same change to
            // the other.
            void LoadFile5()
            {
                LoadFile();
                RandomQuestions.Load(reader, projectConversion, dependencies);
                RandomPages.Load(reader, projectConversion, dependencies);
                RandomBlocks.Load(reader, projectConversion, dependencies);
                Loops.Load(reader, projectConversion, dependencies);
                QuestionsPS.Load(reader, projectConversion, dependencies);
                SettingPS.Load(reader, projectConversion, dependencies);
                SettingsDetailsPS.Load(reader, projectConversion, dependencies);
                SettingsLabelsPS.Load(reader, projectConversion, dependencies);
                SettingsListLogicPS.Load(reader, projectConversion, dependencies);
                SettingsSkipsPS.Load(reader, projectConversion, dependencies);
                SettingsErrorTextPS.Load(reader, projectConversion, dependencies);
                SettingsHeadPS.Load(reader, projectConversion, dependencies);
                SettingsJavaScriptPS.Load(reader, projectConversion, dependencies);
                QuestionListPS.Load(reader, projectConversion, dependencies);
                RandomizationPS.Load(reader, projectConversion, dependencies);
                SkipsPS.Load(reader, projectConversion, dependencies);
                LoopsPS.Load(reader, projectConversion, dependencies);
                ShowQuestionNamesGPS.Load(reader, projectConversion, dependencies);
                ShowVariableNamesGPS.Load(reader, projectConversion, dependencies);
                PostLoad();
            }

            // Version 4 has block sets but neither Loops nor LoopsPS.
            void LoadFile4()
            {
                LoadFile();
                RandomQuestions.Load(reader, projectConversion, dependencies);
                RandomPages.Load(reader, projectConversion, dependencies);
                RandomBlocks.Load(reader, projectConversion, dependencies);
                QuestionsPS.Load(reader, projectConversion, dependencies);
                SettingPS.Load(reader, projectConversion, dependencies);
                SettingsDetailsPS.Load(reader, projectConversion, dependencies);
                SettingsLabelsPS.Load(reader, projectConversion, dependencies);
                SettingsListLogicPS.Load(reader, projectConversion, dependencies);
                SettingsSkipsPS.Load(reader, projectConversion, dependencies);
                SettingsErrorTextPS.Load(reader, projectConversion, dependencies);
                SettingsHeadPS.Load(reader, projectConversion, dependencies);
                SettingsJavaScriptPS.Load(reader, projectConversion, dependencies);
                QuestionListPS.Load(reader, projectConversion, dependencies);
                RandomizationPS.Load(reader, projectConversion, dependencies);
                SkipsPS.Load(reader, projectConversion, dependencies);
                ShowQuestionNamesGPS.Load(reader, projectConversion, dependencies);
                ShowVariableNamesGPS.Load(reader, projectConversion, dependencies);
                PostLoad();
            }

            // Versions 3 and 2 have no block sets, no Loops and no LoopsPS.
            void LoadFile3()
            {
                LoadFile();
                RandomQuestions.Load(reader, projectConversion, dependencies);
                RandomPages.Load(reader, projectConversion, dependencies);
                QuestionsPS.Load(reader, projectConversion, dependencies);
                SettingPS.Load(reader, projectConversion, dependencies);
                SettingsDetailsPS.Load(reader, projectConversion, dependencies);
                SettingsLabelsPS.Load(reader, projectConversion, dependencies);
                SettingsListLogicPS.Load(reader, projectConversion, dependencies);
                SettingsSkipsPS.Load(reader, projectConversion, dependencies);
                SettingsErrorTextPS.Load(reader, projectConversion, dependencies);
                SettingsHeadPS.Load(reader, projectConversion, dependencies);
                SettingsJavaScriptPS.Load(reader, projectConversion, dependencies);
                QuestionListPS.Load(reader, projectConversion, dependencies);
                RandomizationPS.Load(reader, projectConversion, dependencies);
                SkipsPS.Load(reader, projectConversion, dependencies);
                ShowQuestionNamesGPS.Load(reader, projectConversion, dependencies);
                ShowVariableNamesGPS.Load(reader, projectConversion, dependencies);
                PostLoad();
            }

            // Version 1 holds only the questions and the two randomization lists.
            void LoadFile1()
            {
                LoadFile();
                RandomQuestions.Load(reader, projectConversion, dependencies);
                RandomPages.Load(reader, projectConversion, dependencies);
                PostLoad();
            }

            // Clears the list and reads the count. For each question it then reads the type
            // number, creates the matching class and lets the question read itself. Several
            // related types share one class, so the type is set on the instance before Load. A
            // type number with no matching case throws NotImplementedException and stops loading.
            void LoadFile()
            {
                Clear();
                int iCount = reader.ReadLineInt32();
                for (int i = 0; i < iCount; i++)
                {
                    // The type number is the integer value of QuestionType that Save wrote.
                    QuestionType oType = (QuestionType)reader.ReadLineInt32();
                    IQuestion oQuestion;

                    switch (oType)
                    {
                        case QuestionType.ConstantSum:
                            oQuestion = new ConstantSumQuestion();
                            break;

                        case QuestionType.FreeFormat:
                            oQuestion = new FreeFormatQuestion();
                            break;

                        case QuestionType.Custom:
                            oQuestion = new global::LighthouseStudio.Core.Classes.Questionnaire.CustomQuestion.CustomQuestion();
                            break;

                        case QuestionType.Grid:
                            oQuestion = new GridQuestion();
                            break;

                        case QuestionType.Login:
                            oQuestion = new LoginQuestion();
                            break;

                        case QuestionType.Numeric:
                            oQuestion = new NumericQuestion();
                            break;

                        case QuestionType.OpenEnd:
                            oQuestion = new OpenEndQuestion();
                            break;

                        case QuestionType.PageBreak:
                            oQuestion = new PageBreak();
                            break;

                        case QuestionType.Quota:
                            oQuestion = new QuotaQuestion();
                            break;

                        case QuestionType.Ranking:
                            oQuestion = new RankingQuestion();
                            break;

                        case QuestionType.Select:
                            oQuestion = new SelectQuestion();
                            break;

                        case QuestionType.SemanticDifferential:
                            oQuestion = new SemanticDiffQuestion();
                            break;

                        case QuestionType.Termination:
                            oQuestion = new TerminationQuestion();
                            break;

                        case QuestionType.Text:
                            oQuestion = new TextQuestion();
                            break;
                        case QuestionType.AcaRating:
                        case QuestionType.AcaImportance:
                        case QuestionType.AcaPair:
                        case QuestionType.AcaCalibration:
                            oQuestion = new AcaQuestion() { QuestionType = oType };
                            break;

                        case QuestionType.AcbcByo:
                        case QuestionType.AcbcScreening:
                        case QuestionType.AcbcMustHave:
                        case QuestionType.AcbcUnacceptable:
                        case QuestionType.AcbcChoice:
                        case QuestionType.AcbcCalibration:
                            oQuestion = new AcbcQuestion { QuestionType = oType };
                            break;

                        case QuestionType.CbcRandom:
                        case QuestionType.CbcFixed:
                            oQuestion = new CbcQuestion() { QuestionType = oType };
                            break;
                        case QuestionType.Cva:
                            oQuestion = new CvaQuestion() { QuestionType = oType };
                            break;

                        case QuestionType.MaxDiff:
                            oQuestion = new MaxDiffQuestion() { QuestionType = oType };
                            break;

                        default:
                            throw new NotImplementedException("unknown question type");
                    }

                    oQuestion.Load(reader, projectConversion, dependencies);
                    Add(oQuestion);
                }
            }

            // Registers the loaded names with the project's name manager. An ordinary question
            // name must be accepted as it is, or loading fails with an exception that gives the
            // reason. Page break names go through AddUnique, which may return a different name.
            // Types not managed by the name manager are skipped.
            void PostLoad()
            {
                foreach (var oQuestion in this)
                {
                    if (QuestionTypeExtensions.IsManagedByNameManager(oQuestion.QuestionType))
                    {
                        if (oQuestion.QuestionType != QuestionType.PageBreak)
                        {
                            if (!oProject.NameManager.TryAdd(oQuestion.Name, NameType.Question, out string sMessage, false))
                            {
                                throw new Exception("The question name '" + oQuestion.Name + "' is invalid for the following reason: " + sMessage);
                            }
                        }
                        else
                        {
                            // The name AddUnique returns replaces the page break's stored name.
                            if (oProject.NameManager.AddUnique(oQuestion.Name, NameType.PageBreak, out string sMessage, out string sNewName, false))
                            {
                                oQuestion.Name = sNewName;
                            }
                            else
                            {
                                throw new Exception("The page break name '" + oQuestion.Name + "' is invalid for the following reason: " + sMessage);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the version, the question count, and each question as its type number followed by
        /// its own data. The other members follow in the order LoadFile5 reads them.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Count);

            foreach (var question in this)
            {
                writer.WriteLine((int)question.QuestionType);
                question.Save(writer, dependencies);
            }

            RandomQuestions.Save(writer, dependencies);
            RandomPages.Save(writer, dependencies);
            RandomBlocks.Save(writer, dependencies);
            Loops.Save(writer, dependencies);
            QuestionsPS.Save(writer, dependencies);
            SettingPS.Save(writer, dependencies);
            SettingsDetailsPS.Save(writer, dependencies);
            SettingsLabelsPS.Save(writer, dependencies);
            SettingsListLogicPS.Save(writer, dependencies);
            SettingsSkipsPS.Save(writer, dependencies);
            SettingsErrorTextPS.Save(writer, dependencies);
            SettingsHeadPS.Save(writer, dependencies);
            SettingsJavaScriptPS.Save(writer, dependencies);
            QuestionListPS.Save(writer, dependencies);
            RandomizationPS.Save(writer, dependencies);
            SkipsPS.Save(writer, dependencies);
            LoopsPS.Save(writer, dependencies);
            ShowQuestionNamesGPS.Save(writer, dependencies);
            ShowVariableNamesGPS.Save(writer, dependencies);
        }

        #region IStudyNode Members

        /// <summary>
        /// In the study tree, the manager's children are its questions in list order.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return this;
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion IStudyNode Members

        #region ISupportSurveyPreviewMode Members

        /// <summary>
        /// Each question prepares itself; the manager holds no preview state of its own.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            foreach (var question in this)
            {
                question.PrepareForPreview(dependencies);
            }
        }

        #endregion ISupportSurveyPreviewMode Members

        public int LoopQstOffset { get; set; }

        /// <summary>
        /// Each loop's AnchorQuestions names the first and last question of the loop, and their
        /// pages give the loop's inclusive page range.
        /// </summary>
        public LoopList Loops { get; set; }

        public PrintSettings LoopsPS { get; set; }

        public PrintSettings QuestionListPS { get; set; }

        public PrintSettings QuestionsPS { get; set; }

        public int QuotaQstOffset { get; set; }

        public RandomizedBlockList RandomBlocks { get; set; }

        public int RandomBlocksQstOffset { get; set; }

        public PrintSettings RandomizationPS { get; set; }

        /// <summary>
        /// Page and question randomizations are pairs of anchor names. OrderRandomSequences
        /// rewrites these lists in question order, and some lookups stop early because they rely on
        /// that order.
        /// </summary>
        public RandomSequenceList RandomPages { get; set; }

        public RandomSequenceList RandomQuestions { get; set; }

        public PrintSettings SettingPS { get; set; }

        public PrintSettings SettingsDetailsPS { get; set; }

        public PrintSettings SettingsErrorTextPS { get; set; }

        public PrintSettings SettingsHeadPS { get; set; }

        public PrintSettings SettingsJavaScriptPS { get; set; }

        public PrintSettings SettingsLabelsPS { get; set; }

        public PrintSettings SettingsListLogicPS { get; set; }

        public PrintSettings SettingsSkipsPS { get; set; }

        public PrintSettings ShowVariableNamesGPS { get; set; }

        public PrintSettings ShowQuestionNamesGPS { get; set; }

        public PrintSettings SkipsPS { get; set; }

        /// <summary>
        /// Returns the questions to print in list order. A page break is kept only when a printed
        /// question comes before it and another comes after it, and of several breaks between two
        /// printed questions only the last is kept. Example: Q1 checked, PB1, Q2 unchecked, PB2, Q3
        /// checked gives Q1, PB2, Q3.
        /// </summary>
        public IList<IQuestion> GetPrintedQuestions(PrintSurveyMethod enumPrintMethod, bool force = false)
        {
            IQuestion oPendingPageBreak = null;
            bool bPendingPageBreak = false;
            bool bPreviousQPrinted = false;
            var l = new List<IQuestion>();
            foreach (var oQuestion in this)
            {
                if (oQuestion.QuestionType == QuestionType.PageBreak)
                {
                    if (bPreviousQPrinted)
                    {
                        oPendingPageBreak = oQuestion;
                        bPendingPageBreak = true;
                    }
                }
                else
                {
                    // A question's checked state is read from the first node it returns for the
                    // print method; force includes every question.
                    if (oQuestion.GetTreeViewNodes(enumPrintMethod).ToList()[0].Checked | force)
                    {
                        if (bPendingPageBreak)
                        {
                            l.Add(oPendingPageBreak);
                            bPendingPageBreak = false;
                        }

                        l.Add(oQuestion);
                        bPreviousQPrinted = true;
                    }
                }
            }

            return l;
        }

        /// <summary>
        /// Page breaks are stored as items, so Count includes them; by default only real questions
        /// are counted.
        /// </summary>
        public int GetQuestionCount(bool includePageBreaks = false)
        {
            if (includePageBreaks)
            {
                return Count;
            }

            return this.Count(x => x.QuestionType != QuestionType.PageBreak);
        }

        /// <summary>
        /// Unlike GetQuestionCount, this includes page breaks by default.
        /// </summary>
        public IEnumerable<string> GetQuestionNames(bool includePageBreaks = true)
        {
            if (includePageBreaks)
            {
                return this.Select(q => q.Name);
            }
            return this.Where(q => q.QuestionType != QuestionType.PageBreak).Select(q => q.Name);
        }

        public IEnumerable<QuestionType> GetQuestionTypes(bool includePageBreaks = true)
        {
            if (includePageBreaks)
            {
                return this.Select(q => q.QuestionType);
            }
            return this.Where(q => q.QuestionType != QuestionType.PageBreak).Select(q => q.QuestionType);
        }

        /// <summary>
        /// Maps every item name, page breaks included, to its list index. Many lookups below use it
        /// to turn anchor names into positions.
        /// </summary>
        public QuestionNameToIndexDictionary MapQuestionNamesToIndices()
        {
            var map = new QuestionNameToIndexDictionary();
            for (int i = 0; i < Count; ++i)
            {
                map.Add(this[i].Name, i);
            }
            return map;
        }

        #region Question Position Functions

        /// <summary>
        /// Returns the index of the next item after questionIndex: the next item of the given type
        /// if one is passed, otherwise the next item that is not a page break. Returns -1 when
        /// there is no such item or when questionIndex is already the last index.
        /// </summary>
        public int GetNextQuestionIdx(int questionIndex, QuestionType? questionType = null)
        {
            if ((questionIndex + 1) >= Count) { return -1; }

            var t = questionType;
            if (t.HasValue)
			{
                return FindIndex(questionIndex + 1, x => x != null && x.QuestionType == t);
            }
			else
			{
				return FindIndex(questionIndex + 1, x => x != null && (x.QuestionType != QuestionType.PageBreak || x.QuestionType == QuestionType.Quota));
			}
		}

        /// <summary>
        /// Returns the first question in list order whose variable symbol names include symbol,
        /// ignoring case, or null if there is none. Questions that return a null symbol list are
        /// passed over.
        /// </summary>
        public IQuestion GetQuestionFromSymbol(ILighthouseProject lighthouseProject, string symbol)
        {
            foreach (IQuestion oQuestion in this)
            {
                var x = oQuestion.GetVariableSymbolNames(lighthouseProject)?.Any(t => string.Compare(symbol, t, StringComparison.OrdinalIgnoreCase) == 0);
                if (x == true)
                {
                    return oQuestion;
                }
            }
            return null;
        }

        /// <summary>
        /// Prefix matches in this group ignore case, so prefix 'q' matches 'Q1'.
        /// GetNextIdxWithPrefix searches strictly after idx and returns -1 at the end of the list.
        /// </summary>
        public int CountQuestionsWithPrefix(string prefix)
        {
            return this.Count(x => x != null && x.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<string> GetQuestionNamesWithPrefix(string prefix)
        {
            return this.Where(q => q.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).Select(q => q.Name);
        }

        public int GetFirstIdxWithPrefix(string prefix)
        {
            return FindIndex(x => x != null && x.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }

        public int GetNextIdxWithPrefix(string prefix, int idx)
        {
            if ((idx + 1) >= Count) { return -1; }

            return FindIndex(idx + 1, x => x != null && x.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// These alternative names forward directly to the prefix methods in this group.
        /// </summary>
        public int GetNumQuestionsWithPrefix(string prefix) => CountQuestionsWithPrefix(prefix);

        public int GetFirstIdxOfPrefix(string prefix) => GetFirstIdxWithPrefix(prefix);

        public int GetNextQuestionWithPrefix(string prefix, int idx) => GetNextIdxWithPrefix(prefix, idx);

        public int GetMaxQuestionNumFromPrefix(string prefix) => GetMaxQuestionNumWithPrefix(prefix);

        /// <summary>
        /// The next question of the type after the index (EQuestionType numbers the question types
        /// as QuestionType does).
        /// </summary>
        public int GetNextQuestionOfType(EQuestionType.Enum questionType, int questionIndex) => GetNextQuestionIdx(questionIndex, (QuestionType)(int)questionType);

        public int GetLastIdxWithPrefix(string prefix)
        {
            return FindLastIndex(x => x != null && x.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads the number after the prefix, so 'Q12' with prefix 'Q' gives 12. Convert.ToInt32
        /// throws FormatException when the rest is not an integer, so callers must pass a name that
        /// ends in digits after the prefix.
        /// </summary>
        public int GetQuestionNumWithPrefix(string questionName, string prefix)
        {
            return Convert.ToInt32(questionName.Substring(prefix.Length));
        }

        /// <summary>
        /// Returns the largest number among names with the prefix, or 0 when none matches. Each
        /// matching name is parsed, so every one of them must have a numeric remainder.
        /// </summary>
        public int GetMaxQuestionNumWithPrefix(string prefix)
        {
            var numbers = this.Where(q => q != null && q.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).Select(q => GetQuestionNumWithPrefix(q.Name, prefix));

            if (!numbers.Any())
            {
                return 0;
            }

            return numbers.Max();
        }

        /// <summary>
        /// Checks only the items strictly between the two indices. Example: 2 and 5 examine indices
        /// 3 and 4; adjacent or reversed indices examine nothing and return false.
        /// </summary>
        public bool HasPrefixBetween(string prefix, int firstIndexExclusive, int lastIndexExclusive)
        {
            if (firstIndexExclusive + 1 < lastIndexExclusive)
            {
                for (int i = firstIndexExclusive + 1; i <= lastIndexExclusive - 1; i++)
                {
                    if (this[i].Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Starts at the item named exactly prefix + '1' and walks forward through each next
        /// prefixed item, expecting the numbers 2, 3 and so on up to the largest number used.
        /// Example: Q1, Q2, Q3 in list order returns true, while Q1, Q3, Q2 fails at the first
        /// step, where 3 is found instead of 2. A largest number of 0 or 1 returns true without
        /// searching.
        /// </summary>
        public bool IsPrefixInQuestionNumOrder(string prefix)
        {
            int iMax = GetMaxQuestionNumWithPrefix(prefix);
            if (iMax > 1)
            {
                int curIdx = FindIndex(q => q.Name == prefix + "1");
                for (int iIdx = 2; iIdx <= iMax; iIdx++)
                {
                    int lNextIdx = GetNextIdxWithPrefix(prefix, curIdx);
                    if (lNextIdx == -1)
                    {
                        return false;
                    }

                    if (iIdx != GetQuestionNumWithPrefix(this[lNextIdx].Name, prefix))
                    {
                        return false; // Not in proper order
                    }

                    curIdx = lNextIdx;
                }
            }
            return true;
        }

        #endregion Question Position Functions

        #region Randomization

        /// <summary>
        /// Returns the distinct names of the lists used by list-based questions, adds the parent
        /// list of each constructed list, and drops null or empty names. Duplicates are removed
        /// with the default HashSet comparison, which is ordinal and case-sensitive.
        /// </summary>
        public IEnumerable<string> GetAllUsedLists(ILighthouseProject lighthouseProject)
        {
            // Yields each list name. When that list is a constructed list whose parent exists, the
            // parent's name follows directly after it. A null collection yields nothing.
            IEnumerable<string> WithParentLists(IEnumerable<string> collection)
            {
                if (collection != null)
                {
                    foreach (var s in collection)
                    {
                        yield return s;

                        var oList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == s);
                        if (oList != null && oList.ListType == QListType.Constructed)
                        {
                            var oParent = lighthouseProject.ListManager.GetParentListByNameOrDefault(oList.Name);
                            if (oParent != null)
                            {
                                yield return oParent.Name;
                            }
                        }
                    }
                }
            }

            var hs = new HashSet<string>(
                this
                .Where(q => q is IQListQuestion)
                .Cast<IQListQuestion>()
                .Select(q => q.GetUsedLists())
                .SelectMany(WithParentLists)
                );
            hs.RemoveWhere(x => string.IsNullOrEmpty(x)); //remove empties

            return hs;
        }

        /// <summary>
        /// Estimates the number of data fields. Without loops it is the sum of each question's
        /// variable count. With loops, each question's count is multiplied by the member counts of
        /// the parent lists of every loop whose pages contain it. Example: 2 variables in a loop
        /// over a 4-member list, nested inside a loop over a 3-member list, gives 2 × 4 × 3 = 24.
        /// Returns -1 once the running total overflows int.
        /// </summary>
        public int GetCiwFieldCount(ILighthouseProject lighthouseProject)
        {
            if (Loops.Count == 0)
            {
                return this.Sum(t => t.GetCiWVariableCount(lighthouseProject));
            }

            // for loops, determine the largest number of variables that will be used (assuming everyone reaches
            // all possible contingent variables with the greatest number of list elements)
            bool pageWithinLoop(IntegerTuple oT1, int iPageNum) => iPageNum >= oT1[0] && iPageNum <= oT1[1];

            // Anchors are ordered first so each loop's page range has its lower page first. During
            // StudyVerify this call does nothing, because ordering has already been done.
            OrderRandomSequences();
            QuestionNameToIndexDictionary mappedPageNums = MapQuestionNamesToPageIndices();
            var loopSequences = new RandomSequenceList();
            foreach (var l in Loops)
            {
                loopSequences.Add(l.AnchorQuestions);
            }
            // Missing anchors stay -1, so loopPages[j] still lines up with Loops[j].
            IntegerTupleList loopPages = RandomSequenceArrayToPageNums(loopSequences, false);
            List<int> loopIndicesInscopeForCurQuestion = new List<int>();
            int maxVars = 0;
            for (int i = 0; i < Count; ++i)
            {
                if (this[i].QuestionType != QuestionType.PageBreak)
                {
                    int numberOfVariables = this[i].GetCiWVariableCount(lighthouseProject);
                    loopIndicesInscopeForCurQuestion.Clear();

                    for (int j = 0; j < Loops.Count; ++j)
                    {
                        // Page numbers exist only for non-page-break names. A question belongs to
                        // a loop when its page lies within the loop's inclusive range.
                        if (pageWithinLoop(loopPages[j], mappedPageNums[this[i].Name]))
                        {
                            loopIndicesInscopeForCurQuestion.Add(j);
                        }
                    }

                    // Sorts the enclosing loops widest first; the order does not change the
                    // product computed below.
                    loopIndicesInscopeForCurQuestion.Sort((j, k) =>
                    {
                        if (loopPages[j][0] != loopPages[k][0] || loopPages[j][1] != loopPages[k][1])
                        {
                            if (loopPages[j][0] < loopPages[k][0] || loopPages[j][1] > loopPages[k][1])
                            {
                                return -1;
                            }
                            return 1;
                        }
                        return 0;
                    }
                    );

                    var scopedLoops = loopIndicesInscopeForCurQuestion.Select(k => Loops[k]).Reverse().ToList();
                    scopedLoops = scopedLoops.Count == 0 ? null : scopedLoops;

                    int iLoopMultiply = 1;
                    if(scopedLoops != null)
                    {
                        // Multiplies the member counts of each enclosing loop's parent list. A
                        // loop whose parent list cannot be found contributes a factor of 1.
                        iLoopMultiply = scopedLoops.Select(oLoop => lighthouseProject.ListManager.GetParentListByNameOrDefault(oLoop.ListName)).Aggregate(1, (current, oPlist) => current * (oPlist?.Count ?? 1));
                }

                    maxVars += (numberOfVariables * iLoopMultiply);
                    // Arithmetic is unchecked by default in C#, so an overflow wraps to a negative
                    // total. That case is reported as -1, which StudyVerify treats as exceeding
                    // the field limit.
                    if (maxVars < 0)
                    {
                        maxVars = -1;
                        break;
                    }
                }
            }

            return maxVars;
        }

        #endregion Randomization

        #region Page Position Functions

        /// <summary>
        /// Page breaks separate pages, so the count is the number of breaks plus one, and an empty
        /// list reports one page.
        /// </summary>
        public int GetPageCount()
        {
            return this.Count(x => x is PageBreak) + 1;
        }

        /// <summary>
        /// Returns the 1-based page of an item as the number of page breaks before it plus one; a
        /// page break counts as the last item of the page it closes. Example: for Q1, PB, Q2, Q3,
        /// index 3 gives page 2 and index 1 (the break) gives page 1. An index of -1 is passed
        /// through, so a failed FindIndex stays -1.
        /// </summary>
        public int GetPageIndex(int questionIndex)
        {
            if (questionIndex == -1)
            {
                return -1;
            }

            return this.Take(questionIndex).Count(q => q is PageBreak) + 1;
        }

        /// <summary>
        /// True for index 0, or when the previous item is a page break; the index must be in range.
        /// </summary>
        public bool IsFirstQuestionOnPage(int questionIndex)
        {
            if (questionIndex == 0) return true;

            return this[questionIndex - 1].QuestionType == QuestionType.PageBreak;
        }

        /// <summary>
        /// Two items share a page when no page break lies strictly between them. The order of the
        /// arguments does not matter, and equal indices return true.
        /// </summary>
        public bool OnSamePage(int firstQuestionIndex, int secondQuestionIndex)
        {
            int iStartPos = Math.Min(firstQuestionIndex, secondQuestionIndex);
            int iStopPos = Math.Max(firstQuestionIndex, secondQuestionIndex);

            for (int i = iStartPos + 1; i < iStopPos; i++)
            {
                if (this[i].QuestionType == QuestionType.PageBreak)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false if either name is missing, so verification treats an unknown anchor as
        /// being on a different page.
        /// </summary>
        public bool OnSamePage(string firstQuestionName, string secondQuestionName)
        {
            int iFirstIndex = this.IndexOf(q => q.Name == firstQuestionName);
            if (iFirstIndex == -1)
            {
                return false;
            }
            int iSecondIndex = this.IndexOf(q => q.Name == secondQuestionName);
            if (iSecondIndex == -1)
            {
                return false;
            }

            return OnSamePage(iFirstIndex, iSecondIndex);
        }

        /// <summary>
        /// Yields the items of a 1-based page, including the page break that closes it. Example:
        /// Q1, PB1, Q2, PB2, Q3 with page 2 yields Q2 and PB2. The loop stops once the page counter
        /// passes the requested page.
        /// </summary>
        public IEnumerable<IQuestion> GetQuestionsOnPage(int pageIndex)
        {
            for (int i = 0, curPage = 1; i < Count && curPage <= pageIndex; i++)
            {
                if (pageIndex == curPage)
                {
                    yield return this[i];
                }

                if (this[i].QuestionType == QuestionType.PageBreak)
                {
                    curPage++;
                }
            }
        }

        /// <summary>
        /// Maps each non-page-break name to its 1-based page; page break names are not added.
        /// </summary>
        public QuestionNameToIndexDictionary MapQuestionNamesToPageIndices()
        {
            var helper = new QuestionNameToIndexDictionary();
            var currentPageIdx = 1;
            foreach (var q in this)
            {
                if (q.QuestionType == QuestionType.PageBreak)
                {
                    currentPageIdx++;
                }
                else
                {
                    helper.Add(q.Name, currentPageIdx);
                }
            }
            return helper;
        }

        /// <summary>
        /// Counts the pages that hold at least one item whose name starts with the prefix, ignoring
        /// case; each page counts once, however many matches it has.
        /// </summary>
        public int CountPagesWithPrefix(string prefix)
        {
            bool bOnPage = false;
            int iCount = 0;

            foreach (var q in this)
            {
                if (q.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    if (!bOnPage)
                    {
                        iCount++;
                        bOnPage = true;
                    }
                }
                if (q.QuestionType == QuestionType.PageBreak)
                {
                    bOnPage = false;
                }
            }
            return iCount;
        }

        /// <summary>
        /// Returns -1 when no name has the prefix; otherwise returns the page of the first match,
        /// and the method below returns the page of the last match.
        /// </summary>
        public int GetFirstPageOfPrefix(string prefix)
        {
            int retVal = -1;

            int idx = GetFirstIdxWithPrefix(prefix);
            if (idx > -1)
            {
                retVal = GetPageIndex(idx);
            }

            return retVal;
        }

        public int GetLastPageOfPrefix(string prefix)
        {
            int retVal = -1;

            int idx = GetLastIdxWithPrefix(prefix);
            if (idx > -1)
            {
                retVal = GetPageIndex(idx);
            }

            return retVal;
        }

        #endregion Page Position Functions

        #region Skip Functions

        /// <summary>
        /// Gathers copies of every question's skips, made with Clone, into one list. SetSkips gives
        /// each question the skips that GetSkipsFrom selects by that question's name.
        /// </summary>
        public SkipList GetSkips()
        {
            var skips = new SkipList();
            foreach (var question in this)
            {
                var questionSkips = question.Skips;
                for (int i = 0; i < questionSkips.Count; i++)
                {
                    skips.Add(questionSkips[i].Clone());
                }
            }
            return skips;
        }

        public void SetSkips(SkipList skips)
        {
            foreach (var question in this)
            {
                question.Skips = skips.GetSkipsFrom(question.Name);
            }
        }

        #endregion Skip Functions

        #region Loop Functions

        /// <summary>
        /// Returns the largest number of loops enclosing any single item; login questions and page
        /// breaks count as 0, and an empty list returns 0.
        /// </summary>
        public int GetMaximumLoopDepth()
        {
            if (Count == 0) return 0;

            return this.Select((q, i) => GetLoopsGivenIndex(i)?.Count ?? 0).Max();
        }

        /// <summary>
        /// Returns the loops whose page ranges contain the question's page, innermost first, or
        /// null when there are none. Login questions and page breaks always return null. An index
        /// outside the list throws IndexOutOfRangeException, and this includes the -1 that
        /// GetLoopsGivenQuestionName passes for a name that is not found.
        /// </summary>
        public IList<Loop> GetLoopsGivenIndex(int questionIdx)
        {
            if (questionIdx < 0 || questionIdx > Count - 1)
            {
                throw new IndexOutOfRangeException("The question index is invalid");
            }
            if (this[questionIdx].QuestionType.IsOneOf(QuestionType.Login, QuestionType.PageBreak))
            {
                return null;
            }

            int pageIdx = GetPageIndex(questionIdx);

            return GetLoopsGivenPageNum(pageIdx);
        }

        public IList<Loop> GetLoopsGivenPageNum(int pageIdx)
        {
            return GetLoopsGivenPredicate(x => pageIdx >= x[0] && pageIdx <= x[1]);
        }

        public IList<Loop> GetLoopsGivenQuestionName(string questionName)
        {
            return GetLoopsGivenIndex(FindIndex(q => q.Name == questionName));
        }
        /// <summary>
        /// Returns the loops that contain every block of the set, ignoring blocks whose anchors are
        /// missing. A set with no usable blocks matches no loop, because allContained starts false.
        /// </summary>
        public IList<Loop> GetLoopsGivenRandomBlockSet(int blockSetIdx)
        {
            IntegerTupleList randomBlockPages = RandomSequenceArrayToPageNums(RandomBlocks[blockSetIdx].Blocks, true);
            return GetLoopsGivenPredicate(x =>
            {
                bool allContained = randomBlockPages.Count > 0;
                for (int i = 0; i < randomBlockPages.Count && allContained; i++)
                {
                    IntegerTuple blockPages = randomBlockPages[i];
                    allContained = blockPages[0] >= x[0] && blockPages[1] <= x[1];
                }
                return allContained;
            });
        }

        /// <summary>
        /// The index refers to RandomPages as stored; missing anchors are kept as -1 entries so the
        /// index still lines up with the list.
        /// </summary>
        public IList<Loop> GetLoopsGivenRandomPagesGroup(int randomPagesGroupIdx)
        {
            IntegerTupleList t = RandomSequenceArrayToPageNums(RandomPages, false);
            IntegerTuple r = t[randomPagesGroupIdx];
            return GetLoopsGivenPredicate(x => r[0] >= x[0] && r[1] <= x[1]);
        }

        public IList<Loop> GetLoopsGivenRandomQuestionsGroup(int randomQuestionsGroupIdx)
        {
            IntegerTupleList t = RandomSequenceArrayToPageNums(RandomQuestions, false);
            IntegerTuple r = t[randomQuestionsGroupIdx];
            return GetLoopsGivenPredicate(x => r[0] >= x[0] && r[1] <= x[1]);
        }

        /// <summary>
        /// Lists every non-page-break name with loop iterations expanded. Q5 in a loop over a
        /// 3-member list becomes Q5.1, Q5.2 and Q5.3, and a question outside loops keeps its plain
        /// name.
        /// </summary>
        public IList<string> GetQuestionNamesWithLoopSuffixes(ILighthouseProject lighthouseProject)
        {
            List<string> questionNames = new List<string>();

            IterateQuestionsWithLoops(lighthouseProject, CancellationToken.None, (index, strLoopSuffix) =>
               {
                   if (this[index].QuestionType != QuestionType.PageBreak)
                   {
                       questionNames.Add(this[index].Name + strLoopSuffix);
                   }
               }
           );

            return questionNames;
        }

        public bool IsQuestionInvolvedInLoop(string questionName)
        {
            return IsQuestionInvolvedInLoop(FindIndex(q => q.Name == questionName));
        }

        /// <summary>
        /// True when the item's page lies inside any loop's page range. Loops with a missing anchor
        /// are left out of the comparison, and an index outside the list returns false.
        /// </summary>
        public bool IsQuestionInvolvedInLoop(int idx)
        {
            bool bResult = false;
            if (idx >= 0 && idx < Count)
            {
                OrderRandomSequences();
                int lPageIdx = GetPageIndex(idx);

                var tmp = new RandomSequenceList();
                foreach (var l in Loops)
                {
                    tmp.Add(l.AnchorQuestions);
                }

                IntegerTupleList oSeqArray = RandomSequenceArrayToPageNums(tmp, true);

                if (oSeqArray.Any(t => lPageIdx >= t[0] && lPageIdx <= t[1]))
                {
                    bResult = true;
                }
            }

            return bResult;
        }

        /// <summary>
        /// True only when both pages fall inside one single block of some set; being in different
        /// blocks of the same set returns false.
        /// </summary>
        public bool AreQuestionsInSameRandomBlock(int lIdx1, int lIdx2)
        {
            OrderRandomSequences();
            if (lIdx1 >= 0 && lIdx2 >= 0)
            {
                int lPage1 = GetPageIndex(lIdx1);
                int lPage2 = GetPageIndex(lIdx2);

                for (int i = 0; i <= RandomBlocks.Count - 1; i++)
                {
                    IntegerTupleList oSeqArray = RandomSequenceArrayToPageNums(RandomBlocks[i].Blocks, true);
                    if (oSeqArray.Any(t => lPage1 >= t[0] && lPage1 <= t[1] && lPage2 >= t[0] && lPage2 <= t[1]))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when both pages fall inside the same page randomization. The search stops once
        /// either page lies before a range's start, because OrderRandomSequences has sorted
        /// RandomPages by first anchor, so later ranges start no earlier.
        /// </summary>
        public bool AreQuestionsInvolvedInSamePageRandomizationByIdx(int lIdx1, int lIdx2)
        {
            OrderRandomSequences();
            bool bResult = false;
            if (lIdx1 >= 0 && lIdx2 >= 0)
            {
                int lPage1 = GetPageIndex(lIdx1);
                int lPage2 = GetPageIndex(lIdx2);

                var oSeqArray = RandomSequenceArrayToPageNums(RandomPages, true);
                foreach (var t in oSeqArray)
                {
                    if (lPage1 >= t[0] && lPage1 <= t[1] && lPage2 >= t[0] && lPage2 <= t[1])
                    {
                        bResult = true;
                        break;
                    }
                    else
                    {
                        if (lPage1 < t[0])
                        {
                            break;
                        }
                        else if (lPage2 < t[0])
                        {
                            break;
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Returns the index of the first block set that has a block covering the question's page.
        /// Returns -1 for an index outside the list or when no block covers that page.
        /// </summary>
        public int FindBlockSetForQuestion(int lQIdx)
        {
            if (lQIdx >= 0 && lQIdx < Count)
            {
                OrderRandomSequences();
                int lPage = GetPageIndex(lQIdx);

                for (int i = 0; i < RandomBlocks.Count; i++)
                {
                    IntegerTupleList oSeqArray = RandomSequenceArrayToPageNums(RandomBlocks[i].Blocks, true);
                    if (oSeqArray.Any(t => lPage >= t[0] && lPage <= t[1]))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// True when the item's page is the first page of the first block of some set and the item
        /// is the first on that page. Only the first set whose first block starts on that page
        /// decides the result.
        /// </summary>
        public bool IsFirstQuestionOfFirstBlockInRandomBlockSet(int lIdx)
        {
            OrderRandomSequences();
            if (lIdx >= 0)
            {
                int lPage = GetPageIndex(lIdx);

                for (int i = 0; i < RandomBlocks.Count; i++)
                {
                    IntegerTupleList oSeqArray = RandomSequenceArrayToPageNums(RandomBlocks[i].Blocks, true);
                    if (oSeqArray.Count > 0 && lPage == oSeqArray[0][0])
                    {
                        return IsFirstQuestionOnPage(lIdx);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the page range of the prefixed questions, from the first match to the last.
        /// Reports the first block set where that range crosses a block boundary or strictly
        /// encloses a block, and stores that set's index in lBadSetIdx. Example: a prefix on pages
        /// 2 to 4 crosses block [3,5] and encloses block [3,3]. lBadSetIdx is left unchanged when
        /// the result is false.
        /// </summary>
        public bool IsPrefixPartiallyInRandomBlock(string strPrefix, ref int lBadSetIdx)
        {
            bool AreTuplesContained(IntegerTuple oTuple, IEnumerable<IntegerTuple> oTuples)
            {
                return oTuples.Any(t => (t[0] > oTuple[0]) && (t[1] < oTuple[1]));
            }

            OrderRandomSequences();
            int iLeft = GetFirstIdxWithPrefix(strPrefix);
            int iRight = GetLastIdxWithPrefix(strPrefix);

            var oPrefix = new IntegerTuple();
            oPrefix[0] = GetPageIndex(iLeft);
            oPrefix[1] = GetPageIndex(iRight);

            // Scan for overlaps
            for (int i = 0; i < RandomBlocks.Count; i++)
            {
                IntegerTupleList oSeqArray = RandomSequenceArrayToPageNums(RandomBlocks[i].Blocks, true);
                if (QuestionManager.DoTuplesOverlap(oPrefix, oSeqArray))
                {
                    lBadSetIdx = i;
                    return true;
                }
                else if (AreTuplesContained(oPrefix, oSeqArray))
                {
                    lBadSetIdx = i;
                    return true;
                }
            }
            return false;
        }

        public bool IsQuestionInvolvedInPageRandomization(string strQuestion)
        {
            int iIdx = FindIndex(q => q.Name == strQuestion);

            return IsQuestionInvolvedInPageRandomization(iIdx);
        }

        /// <summary>
        /// Sequences with a missing anchor are dropped before the search. The early break relies on
        /// RandomPages being sorted by start.
        /// </summary>
        public bool IsQuestionInvolvedInPageRandomization(int lIdx)
        {
            bool bResult = false;

            if (lIdx >= 0 && lIdx < Count)
            {
                OrderRandomSequences();
                int lPageIdx = GetPageIndex(lIdx);
                IntegerTupleList oSeqArray = RandomSequenceArrayToPageNums(RandomPages, true);
                foreach (var t in oSeqArray)
                {
                    if (lPageIdx >= t[0] && lPageIdx <= t[1])
                    {
                        bResult = true;
                        break;
                    }
                    else
                    {
                        if (lPageIdx < t[0])
                        {
                            break;
                        }
                    }
                }
            }

            return bResult;
        }

        /// <summary>
        /// Works like IsQuestionInvolvedInPageRandomization, except that the first item on a
        /// range's first page is not counted. Example: for pages 3 to 5, the first question on page
        /// 3 returns false, while a later question on page 3 or any question on pages 4 and 5
        /// returns true. The continue lets a later range be checked for that item.
        /// </summary>
        public bool IsQuestionInvolvedInPageRandomizationExceptFirstByIdx(int lIdx)
        {
            OrderRandomSequences();
            bool bResult = false;
            if (lIdx >= 0)
            {
                int lPageIdx = GetPageIndex(lIdx);
                IntegerTupleList oSeqArray = RandomSequenceArrayToPageNums(RandomPages, true);
                foreach (var t in oSeqArray)
                {
                    if (lPageIdx == t[0])
                    {
                        if (IsFirstQuestionOnPage(lIdx))
                        {
                            continue;
                        }
                        else
                        {
                            bResult = true;
                            break;
                        }
                    }
                    else if (lPageIdx > t[0] && lPageIdx <= t[1])
                    {
                        bResult = true;
                        break;
                    }
                    else
                    {
                        if (lPageIdx < t[0])
                        {
                            break;
                        }
                    }
                }
            }

            return bResult;
        }

        public bool IsQuestionInvolvedInQuestionRandomization(string strQuestion)
        {
            int iIdx = FindIndex(q => q.Name == strQuestion);

            return IsQuestionInvolvedInQuestionRandomization(iIdx);
        }

        /// <summary>
        /// Works on question indices, not pages: true when lIdx lies between a range's anchor
        /// indices, inclusive. Ranges with a missing anchor are dropped.
        /// </summary>
        public bool IsQuestionInvolvedInQuestionRandomization(int lIdx)
        {
            bool bResult = false;

            if (lIdx >= 0)
            {
                OrderRandomSequences();
                IntegerTupleList oSeqArray = RandomSequenceArrayToQuestionIdxs(RandomQuestions, true);
                foreach (var t in oSeqArray)
                {
                    if (lIdx >= t[0] && lIdx <= t[1])
                    {
                        bResult = true;
                        break;
                    }
                    else
                    {
                        if (lIdx < t[0])
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// Same test as above, except that the range's first index is excluded, so only questions
        /// after the first anchor count.
        /// </summary>
        public bool IsQuestionInvolvedInQuestionRandomizationExceptFirstByIdx(int lIdx)
        {
            OrderRandomSequences();
            bool bResult = false;
            if (lIdx >= 0)
            {
                IntegerTupleList oSeqArray = RandomSequenceArrayToQuestionIdxs(RandomQuestions, true);
                foreach (var t in oSeqArray)
                {
                    if (lIdx > t[0] && lIdx <= t[1])
                    {
                        bResult = true;
                        break;
                    }
                    else
                    {
                        if (lIdx < t[0])
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }

        #endregion Loop Functions

        #region Randomize Functions

        ///<summary>Makes sure that question name 1 in a RandomSequence comes earlier in the list
        ///than question name 2 so the "count backwards" style randomizations still work.</summary>
        public void OrderRandomSequences()
        {
            // StudyVerify sets the flag after ordering once, and this early return keeps the lists
            // fixed for the rest of verification.
            if (_dontOrderRandom) { return; }

            // Find out which randomization's anchor question comes first.
            var randomSortedPages = new RandomSequenceList();
            var randomSortedQuestions = new RandomSequenceList();

            int iIndex;

            // Walks the questions in list order. Each sequence moves to the new list the first
            // time either of its anchors is met, and is swapped if that anchor was Question2, so
            // the new lists are sorted by their earlier anchor. A sequence whose anchors match no
            // question is not carried over. The inner loops run backwards so RemoveAt does not
            // shift entries not yet visited; as a result, several sequences starting at the same
            // question are added in reverse of their stored order.
            foreach (var q in this)
            {
                string strName = q.Name;

                for (int i = RandomPages.Count - 1; i >= 0; i--)
                {
                    if (strName == RandomPages[i].Question1)
                    {
                        randomSortedPages.Add(RandomPages[i]);
                        RandomPages.RemoveAt(i);
                    }
                    else if (strName == RandomPages[i].Question2)
                    {
                        RandomPages[i].Swap();
                        randomSortedPages.Add(RandomPages[i]);
                        RandomPages.RemoveAt(i);
                    }
                }

                for (int i = RandomQuestions.Count - 1; i >= 0; i--)
                {
                    if (strName == RandomQuestions[i].Question1)
                    {
                        randomSortedQuestions.Add(RandomQuestions[i]);
                        RandomQuestions.RemoveAt(i);
                    }
                    else if (strName == RandomQuestions[i].Question2)
                    {
                        RandomQuestions[i].Swap();
                        randomSortedQuestions.Add(RandomQuestions[i]);
                        RandomQuestions.RemoveAt(i);
                    }
                }
            }
            RandomPages = randomSortedPages;
            RandomQuestions = randomSortedQuestions;

            // Block sets and loops keep their order. They are only swapped in place when Question1
            // sits after Question2.
            QuestionNameToIndexDictionary mappedQuestionNames = MapQuestionNamesToIndices();
            // Randomize Blocks
            for (int i = 0; i < RandomBlocks.Count; i++)
            {
                for (int j = 0; j < RandomBlocks[i].Blocks.Count; j++)
                {
                    RandomSequence oSeq = RandomBlocks[i].Blocks[j];
                    iIndex = mappedQuestionNames[oSeq.Question2];
                    if (iIndex >= 0 && mappedQuestionNames[oSeq.Question1] > iIndex)
                    {
                        oSeq.Swap();
                    }
                }
            }

            // Loops
            foreach (var oLoop in Loops)
            {
                iIndex = mappedQuestionNames[oLoop.AnchorQuestions.Question2];
                if (iIndex >= 0 && mappedQuestionNames[oLoop.AnchorQuestions.Question1] > iIndex)
                {
                    oLoop.AnchorQuestions.Swap();
                }
            }
        }

        /// <summary>
        /// Converts anchor pairs to 1-based page pairs by way of question indices. With
        /// bRemoveMissing false, a missing anchor stays -1 so the results line up with the input
        /// list; with true, such pairs are dropped.
        /// </summary>
        public IntegerTupleList RandomSequenceArrayToPageNums(RandomSequenceList oSequenceArray, bool bRemoveMissing)
        {
            var mappedQuestionNames = MapQuestionNamesToPageIndices();

            IntegerTupleList oSequenceIndices = RandomSequenceArrayToQuestionIdxs(oSequenceArray, bRemoveMissing);
            foreach (var t in oSequenceIndices)
            {
                if (t[0] != -1)
                {
                    t[0] = mappedQuestionNames[this[t[0]].Name];
                }
                if (t[1] != -1)
                {
                    t[1] = mappedQuestionNames[this[t[1]].Name];
                }
            }
            return oSequenceIndices;
        }

        /// <summary>
        /// Builds the page list used by the survey script, with one entry per page. Each entry
        /// holds its questions tagged with their page number, 'quest_rand' ranges local to the
        /// page, 'page_rand' while the page lies in a page randomization, 'block' for the first
        /// block covering the page, and 'loops' for the enclosing loops, innermost first. The
        /// cursors curQRand and curPageRand move forward through ranges that are expected in list
        /// order.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            IntegerTupleList randQuestionIndices = RandomSequenceArrayToQuestionIdxs(RandomQuestions, false);
            IntegerTupleList randPageIndices = RandomSequenceArrayToPageNums(RandomPages, false);
            QstItemList oPages = new QstItemList();
            int curQ = 0;
            int curPage = 0;
            int curQRand = 0;
            int curPageRand = 0;

            while (curQ < Count)
            {
                curPage++;
                QstItemDictionary oPage = new QstItemDictionary("Page", true);

                if (curQRand < randQuestionIndices.Count)
                {
                    // Finds the last index of the current page: the item before the next page
                    // break, or Count when the page runs to the end of the list.
                    int iPageBreak = curQ;
                    for (; iPageBreak < Count; iPageBreak++)
                    {
                        if (this[iPageBreak].QuestionType == QuestionType.PageBreak)
                        {
                            iPageBreak--;
                            break;
                        }
                    }

                    IntegerTupleList tupList = new IntegerTupleList();
                    // Takes each question range that ends on or before this page's last index and
                    // rewrites it as 1-based positions within the page. Example: on a page that
                    // starts at index 4, a range over indices 5 to 7 becomes 2 to 4.
                    while (randQuestionIndices[curQRand][1] <= iPageBreak)
                    {
                        IntegerTuple tup = new IntegerTuple();
                        tup[0] = randQuestionIndices[curQRand][0] - curQ + 1;
                        tup[1] = randQuestionIndices[curQRand][1] - curQ + 1;
                        tupList.Add(tup);
                        curQRand++;

                        if (curQRand >= randQuestionIndices.Count)
                        {
                            break;
                        }
                    }

                    if (tupList.Count > 0)
                    {
                        oPage.Add("quest_rand", tupList.GetQstObject());
                    }
                }

                if (curPageRand < randPageIndices.Count)
                {
                    // Every page from the range's start to its end gets the same page pair, and
                    // the cursor moves on once the range's end page is reached. Example: range
                    // [3,5] tags pages 3, 4 and 5.
                    if (randPageIndices[curPageRand][0] <= curPage)
                    {
                        oPage.Add("page_rand", randPageIndices[curPageRand].GetQstObject());
                    }

                    if (curPage >= randPageIndices[curPageRand][1])
                    {
                        curPageRand++;
                    }
                }

                QstItemList oQuestions = new QstItemList();
                // Collects items up to the next page break. The break itself is skipped by moving
                // curQ past it, so it does not appear in the page's question list.
                for (; curQ < Count; curQ++)
                {
                    if (this[curQ].QuestionType == QuestionType.PageBreak)
                    {
                        curQ++;
                        break;
                    }
                    else
                    {
                        QstNamedItemDictionary oQuestion = (QstNamedItemDictionary)this[curQ].GetQstObjectForPageListSection(scriptManager);
                        oQuestion.Add("page", new QstInteger(curPage));
                        oQuestions.Add(oQuestion);
                    }
                }
                oPage.Add("questions", oQuestions);

                bool bFound = false;
                // Only the first set and block covering the page are recorded, and both numbers
                // are 1-based.
                for (int i = 0; i < RandomBlocks.Count; i++)
                {
                    IntegerTupleList t = RandomSequenceArrayToPageNums(RandomBlocks[i].Blocks, false);
                    for (int j = 0; j < t.Count; j++)
                    {
                        if (curPage >= t[j][0] && curPage <= t[j][1])
                        {
                            QstItemDictionary oBlock = new QstItemDictionary("", true) { { "set", new QstInteger(i + 1) }, { "index", new QstInteger(j + 1) } };
                            oPage.Add("block", oBlock);

                            bFound = true;
                            break;
                        }
                    }
                    if (bFound)
                    {
                        break;
                    }
                }

                var loopsBeingTested = GetLoopsGivenPageNum(curPage);
                if (loopsBeingTested != null)
                {
                    var loopsArray = new QstItemList();
                    foreach (var loop in loopsBeingTested)
                    {
                        loopsArray.Add(new QstString(loop.Name));
                    }

                    oPage.Add("loops", loopsArray);
                }

                oPages.Add(oPage);
            }

            return oPages;
        }

        /// <summary>
        /// Emits each loop under its name, with its anchor page pair and its list name; a missing
        /// anchor appears as -1.
        /// </summary>
        public IQstItem GetLoopQstObject()
        {
            QstItemDictionary oQstItemDictionary = new QstItemDictionary("Loops", false);

            foreach (var oLoop in Loops)
            {
                QstItemDictionary oLoopQstItem = new QstItemDictionary("", true);
                RandomSequenceList oRSL = new RandomSequenceList { oLoop.AnchorQuestions };
                IntegerTuple t = RandomSequenceArrayToPageNums(oRSL, false)[0];

                oLoopQstItem.Add("anchors", t.GetQstObject());
                oLoopQstItem.Add("list_name", new QstString(oLoop.ListName));
                oQstItemDictionary.Add(oLoop.Name, oLoopQstItem);
            }

            return oQstItemDictionary;
        }

        /// <summary>
        /// Records the creation time as whole seconds since DateTimeExtensions.PerlEpoch, using
        /// local time and truncated by the int cast. Also records the names of all quota questions
        /// in list order.
        /// </summary>
        public IQstItem GetQuotaQstObject()
        {
            //fill dictionary with misc items
            QstItemDictionary oDict = new QstItemDictionary("Quotas", true);
            QstItemList quotaNames = new QstItemList();

            //current time
            oDict.Add("create_time", new QstInteger((int)(DateTime.Now.Subtract(DateTimeExtensions.PerlEpoch). //necessary for match with perl code
                TotalSeconds)));

            //name of each quota
            foreach (IQuestion oQ in this)
            {
                if (oQ.QuestionType == QuestionType.Quota)
                {
                    quotaNames.Add(new QstString(oQ.Name));
                }
            }
            oDict.Add("quota_names", quotaNames);

            return oDict;
        }

        /// <summary>
        /// Emits each block set under the keys '1', '2' and so on, with its block page pairs and
        /// either random = 1 or the name of the constructed list that orders it.
        /// </summary>
        public IQstItem GetRandomBlocksQstObject()
        {
            QstItemDictionary outer = new QstItemDictionary("Blocks", false);

            //Fill Blocks item
            for (int i = 0; i < RandomBlocks.Count; ++i)
            {
                QstItemDictionary inner = new QstItemDictionary("", true);

                //access indexes of each block
                RandomizedBlock oRandBlock = RandomBlocks[i];
                IntegerTupleList blocks = RandomSequenceArrayToPageNums(oRandBlock.Blocks, false);
                inner.Add("blocks", blocks.GetQstObject());

                if (oRandBlock.Randomize == true)
                {
                    inner.Add("random", new QstInteger(1));
                }
                else //list
                {
                    inner.Add("list_name", new QstString(oRandBlock.ConstructedList));
                }

                //accumulate (key=idx, value=block dictionary)
                outer.Add((i + 1).ToString(), inner); //set names are 1-indexed
            }

            return outer;
        }

        #endregion Randomize Functions

        /// <summary>
        /// Removes the item. With includePageBreak true, it also removes a page break that the
        /// removal left at either end or next to another break. Examples: removing index 2 from Q1,
        /// PB, Q2 leaves Q1, PB, and the trailing break is removed too. Removing index 2 from Q1,
        /// PB, Q2, PB, Q3 leaves two breaks side by side, and one of them is removed, giving Q1,
        /// PB, Q3. An emptied list needs no cleanup.
        /// </summary>
        public void RemoveAt(int index, bool includePageBreak = true)
        {
            base.RemoveAt(index);

            if (includePageBreak && Count > 0)
            {
                if (index == Count)
                {
                    // removed the last question
                    // get rid of the trailing page break
                    if (this[index - 1].QuestionType == QuestionType.PageBreak)
                    {
                        base.RemoveAt(index - 1);
                    }
                }
                else if (index == 0)
                {
                    // removed the first question
                    // get rid of the leading page break
                    if (this[index].QuestionType == QuestionType.PageBreak)
                    {
                        base.RemoveAt(index);
                    }
                }
                else
                {
                    // some question in the middle was removed
                    // get rid of the land page break if the question above or below the removed one were both page breaks
                    if (this[index].QuestionType == QuestionType.PageBreak && this[index - 1].QuestionType == QuestionType.PageBreak)
                    {
                        base.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// This function removes trailing and leading page breaks and any additional pagebreaks
        /// </summary>
        public void RemoveEmptyPages()
        {
            // Strips leading and trailing page breaks, then scans from the end and removes one
            // break of each adjacent pair. Each call goes through RemoveAt(index, true), which may
            // also remove a neighbouring break.
            while (Count > 0 && this[0].QuestionType == QuestionType.PageBreak)
            {
                RemoveAt(0);
            }
            while (Count > 0 && this[Count - 1].QuestionType == QuestionType.PageBreak)
            {
                RemoveAt(Count - 1);
            }
            for (int i = Count - 1; i > 0; i--)
            {
                if (this[i].QuestionType == QuestionType.PageBreak && this[i - 1].QuestionType == QuestionType.PageBreak)
                {
                    RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Restores the constructor's state on the same instance: lists are cleared in place and
        /// print settings are replaced.
        /// </summary>
        public void Reset()
        {
            Clear();
            QuotaQstOffset = 0;
            RandomBlocksQstOffset = 0;
            RandomQuestions.Clear();
            RandomPages.Clear();
            RandomBlocks.Clear();
            Loops.Clear();

            QuestionsPS = new PrintSettings();
            SettingPS = new PrintSettings();

            SettingsDetailsPS = new PrintSettings();
            SettingsLabelsPS = new PrintSettings();
            SettingsListLogicPS = new PrintSettings();
            SettingsSkipsPS = new PrintSettings();
            SettingsErrorTextPS = new PrintSettings();
            SettingsHeadPS = new PrintSettings();
            SettingsJavaScriptPS = new PrintSettings();
            QuestionListPS = new PrintSettings();
            RandomizationPS = new PrintSettings();
            SkipsPS = new PrintSettings();
            ShowQuestionNamesGPS = new PrintSettings();
            ShowVariableNamesGPS = new PrintSettings();
            LoopsPS = new PrintSettings();
        }

		/// <summary>
		/// Runs the checks in a fixed order and appends errors and warnings to errorQueryList. The
		/// order is field count and license, page-break placement, login and termination placement,
		/// each question's own checks in parallel, then question, page and block randomizations,
		/// and finally loops. Sequences are ordered once up front and kept fixed by
		/// _dontOrderRandom, and the finally block clears the flag even if a check throws.
		/// </summary>
		public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryList)
		{
			OrderRandomSequences();
			_dontOrderRandom = true;
			try
			{
				VerifyLoginQuestionsCount_ReturningForeach_AllQuestionsAsInstanceOfIQuestionImpl_VerifyPageBreakWithItsParent();
				VerifyZeroPageBreaksFirstOrLast_NoConsecPageBreaks();
				VerifyLoginQuestionMustBeFirst_VerifyPageWithLoginQuestion();
				VerifyTerminationQuestion();


				// Page numbers are computed once and shared, read-only, by the parallel checks.
				var helper = MapQuestionNamesToPageIndices();
				var lockErrors = new object();
				// Each question reports into its own list and merges it under a lock, because
				// errorQueryList is shared across threads. The order in which question errors
				// appear depends on thread scheduling.
				Parallel.For(0, Count, i =>
				{
					if (this[i].QuestionType == QuestionType.PageBreak)
					{
						return;
					}

					var localErrorQueryResultList = new ErrorQueryResultList();
					this[i].StudyVerify(lighthouseProject, i, helper[this[i].Name], localErrorQueryResultList);
					if (localErrorQueryResultList.Count > 0)
					{
						lock (lockErrors)
						{
							errorQueryList.AddRange(localErrorQueryResultList);
						}
					}
				});

				VerifyRandomizedBlocks_QuestionManager();
				VerifyRandomizedBlocks_RandomSequence();
				VerifyRandomizedBlocks_ResultList();
				VerifyLoops();
			}
			finally
			{
				_dontOrderRandom = false;
			}

			// GetCiwFieldCount returns -1 on overflow, which is reported as exceeding the maximum.
			// Otherwise the count is compared with the license limit, unless the license is
			// unlimited.
			void VerifyLoginQuestionsCount_ReturningForeach_AllQuestionsAsInstanceOfIQuestionImpl_VerifyPageBreakWithItsParent()
			{
				int iQCount = GetCiwFieldCount(lighthouseProject);
				if (iQCount == -1)
				{
					errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"You have exceeded the maximum number of data fields allowed for {System.Windows.Forms.Application.ProductName}.  Please email support@northwindresearch.example for more information."));
					return;
				}

				if (!LicensingExtensions.IsCiwUnlimited(LighthouseApplicationSingleton.Instance.LicenseManager))
				{
					int iLicenseSize = LighthouseApplicationSingleton.Instance.LicenseManager.GetLicenseLimit(LicenseManager.ProductCode.Ciw, LicenseManager.LicenseComponent.General);
					if (iQCount > iLicenseSize)
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, string.Format("The number of data fields ({0}) is greater than the license size ({1}).  " +
								 "The questionnaire will not run in any mode.  " +
								 "Make sure that all of the licenses that you have purchased are listed on your Northwind Research Account 'Show License Information' dialog.  " +
								 "You may also reduce the number of data fields or contact Northwind Research to upgrade the license size.",
								 iQCount, iLicenseSize)));
					}
				}
			}

			// Reports a break that is the first item, and adds one error for each pair of adjacent
			// breaks.
			void VerifyZeroPageBreaksFirstOrLast_NoConsecPageBreaks()
			{
				if (Count > 0)
				{
					if (this[0].QuestionType == QuestionType.PageBreak)
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Page breaks are not allowed before the first question."));
					}

					for (int i = 0; i < Count - 1; i++)
					{
						if (this[i].QuestionType == QuestionType.PageBreak && this[i + 1].QuestionType == QuestionType.PageBreak)
						{
							errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Consecutive page breaks are not allowed."));

						}
					}
				}
			}

			// Only the first login question is checked. Any break at or before it means it is not
			// on page 1, and this is reported once. The item directly after it and the item
			// directly before it must each be a break; otherwise an error is added for that side.
			void VerifyLoginQuestionMustBeFirst_VerifyPageWithLoginQuestion()
			{
				int iLoginIndex = FindIndex(q => q.QuestionType == QuestionType.Login);

				// If there is a login question
				if (iLoginIndex >= 0)
				{
					// Make sure the login question is either the first question or on the first page
					for (int i = 0; i <= iLoginIndex; i++)
					{
						if (this[i].QuestionType == QuestionType.PageBreak)
						{
							errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Login questions must be on the first page."));
							break;
						}
					}

					// Make sure any other questions are on different pages (other than page breaks)
					if (Count > (iLoginIndex + 1) &&
						this[iLoginIndex + 1].QuestionType != QuestionType.PageBreak &&
						this[iLoginIndex + 1].QuestionType != QuestionType.PageBreak)
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Other question and exercise types are not allowed on the same page as the login page."));
					}
					if (iLoginIndex != 0 &&
						this[iLoginIndex - 1].QuestionType != QuestionType.PageBreak &&
						this[iLoginIndex - 1].QuestionType != QuestionType.PageBreak)
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Other question and exercise types are not allowed on the same page as the login page."));
					}
				}
			}

			// For different question types...
			// 1 - Terminate
			void VerifyTerminationQuestion()
			{
				// Not checked for Writer studies, so previously saved Writer studies stay valid.
				if (lighthouseProject.StudyMode != ProjectMode.Writer)
				{
					// Each Termination question must be alone on its page, so both of its
					// neighbours, where present, must be breaks.
					for (int i = 0; i < Count; ++i)
					{
						bool bOk = true;

						if (this[i].QuestionType == QuestionType.Termination)
						{
							if (i > 0 && this[i - 1].QuestionType != QuestionType.PageBreak)
							{
								bOk = false;
							}

							if (i + 1 < Count && this[i + 1].QuestionType != QuestionType.PageBreak)
							{
								bOk = false;
							}

							if (!bOk)
							{
								errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Question '" + this[i].Name + "' - " + $"A {QuestionType.Termination.ToDescription()} question may not have any other questions on the same page."));
							}
						}
					}

					// The warning is raised only when no Termination question has Terminate set
					// and some item is neither a login question nor a break. The cast relies on
					// Termination items being TerminationQuestion instances.
					if (!this.Where(q => q.QuestionType == QuestionType.Termination).Any(q => ((TerminationQuestion)q).Terminate))
					{
						// Without a terminating question, warn if there are questions other than login questions
						if (this.Any(q => !q.QuestionType.IsOneOf(QuestionType.Login, QuestionType.PageBreak)))
						{
							errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, "The questionnaire does not contain a Terminate question marked as terminating."));
						}
					}
				}
			}

			// Checks that both anchors of each sequence are named; bAllowBothEmpty lets a sequence
			// with both anchors empty pass. When an anchor had a name before, that name is added
			// to the message as a hint.
			void VerifyRandomizedSequence_Randomize_ResultList(RandomSequenceList oRandomSequences, bool bAllowBothEmpty, string strPrefix)
			{
				for (int i = 0; i < oRandomSequences.Count; i++)
				{
					RandomSequence oRandomSequence = oRandomSequences[i];

					if (!bAllowBothEmpty || oRandomSequence.Question1 != "" || oRandomSequence.Question2 != "")
					{
						if (oRandomSequence.Question1 == "")
						{
							var sb = new StringBuilder(strPrefix + $"Randomization {i + 1} Anchor Question {1} is not fully specified.");

							if (oRandomSequence.PreviousQuestion1 != "")
							{
								sb.Append("  " + $"At one time the missing anchor was a question named '{oRandomSequence.PreviousQuestion1}'.");
							}
							errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, sb.ToString()));
						}

						if (oRandomSequence.Question2 == "")
						{
							var sb = new StringBuilder(strPrefix + $"Randomization {i + 1} Anchor Question {2} is not fully specified.");

							if (oRandomSequence.PreviousQuestion2 != "")
							{
								sb.Append("  " + $"At one time the missing anchor was a question named '{oRandomSequence.PreviousQuestion2}'.");
							}
							errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, sb.ToString()));
						}
					}
				}
			}

			// With bOnSamePage true, each pair's anchors must be on one page; with false, they
			// must be on different pages. A missing anchor name counts as a different page.
			void Verify_OnOrDiffrPage_ByBool_Randomize_ResultList(bool bOnSamePage, RandomSequenceList oRandomSequences, string strPrefix)
			{
				for (int i = 0; i < oRandomSequences.Count; i++)
				{
					var q1 = oRandomSequences[i].Question1;
					var q2 = oRandomSequences[i].Question2;
					if (bOnSamePage != OnSamePage(q1, q2))
					{
						string sMessage = bOnSamePage ? "The anchor questions '{0}' and '{1}' are on different pages. This randomization requires anchor questions on the same page." :
							"The anchor questions '{0}' and '{1}' are on the same page. This randomization requires anchor questions on different pages.";
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + string.Format(sMessage, q1, q2)));
					}
				}
			}

			// Compares each pair of ranges i < j and reports when j's start or end lies in range
			// i, inclusive. Example: [2,4] and [4,6] share page 4 and are reported. oTuples and
			// oRandoms must line up by index, because the message takes the names from oRandoms.
			void Verify_TuplesOverlap_ResultList_OptionalErrorChanges(string strError, IntegerTupleList oTuples, RandomSequenceList oRandoms)
			{
				for (int i = 0; i < oTuples.Count; i++)
				{
					int left1 = oTuples[i][0];
					int right1 = oTuples[i][1];

					for (int j = i + 1; j <= oTuples.Count - 1; j++)
					{
						int left2 = oTuples[j][0];
						int right2 = oTuples[j][1];

						if ((left2 >= left1 && left2 <= right1) ||
							(right2 >= left1 && right2 <= right1))
						{
							errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, string.Format(strError, oRandoms[i].Question1, oRandoms[i].Question2, oRandoms[j].Question1, oRandoms[j].Question2)));
						}
					}
				}
			}

			// Reports sequences with either anchor on page 1. A name that is not found gives index
			// -1 and page -1, so it is not reported here.
			void Verify_Anchor1_Or_Anchor2_Is1stPage_ResultList(string strMsg, RandomSequenceList oRandomSequences)
			{
				for (int i = 0; i < oRandomSequences.Count; ++i)
				{
					if (GetPageIndex(FindIndex(q => q.Name == oRandomSequences[i].Question1)) == 1 ||
						GetPageIndex(FindIndex(q => q.Name == oRandomSequences[i].Question2)) == 1)
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, string.Format(strMsg, oRandomSequences[i].Question1, oRandomSequences[i].Question2)));
					}
				}
			}

			// Randomize Questions
			void VerifyRandomizedBlocks_QuestionManager()
			{
				// Each stage runs only if the earlier stages added no errors, so later checks can
				// assume that anchors are named and on the right pages.
				int iErrorCount = errorQueryList.GetErrorCount();

				VerifyRandomizedSequence_Randomize_ResultList(RandomQuestions, false, "Randomize Questions on a Page - ");

				if (errorQueryList.GetErrorCount() != iErrorCount)
				{
					return;
				}

				Verify_OnOrDiffrPage_ByBool_Randomize_ResultList(true, RandomQuestions, "Randomize Questions on a Page - ");

				if (errorQueryList.GetErrorCount() != iErrorCount)
				{
					return;
				}

				// Uses question indices, not pages, because these ranges lie on one page.
				IntegerTupleList randQuestionIndices = RandomSequenceArrayToQuestionIdxs(RandomQuestions, false);

				Verify_TuplesOverlap_ResultList_OptionalErrorChanges("Randomize Questions on a Page - The randomization '{0}' to '{1}' overlaps with the randomization '{2}' to {3}'.  Randomization sequences may not overlap.",
					randQuestionIndices,
					RandomQuestions);

				Verify_Anchor1_Or_Anchor2_Is1stPage_ResultList("Randomize Questions on a Page - The randomization '{0}' to '{1}' involves the first page.  Randomization may not involve the first page in the questionnaire.",
					RandomQuestions);
			}

			// Randomize Pages
			void VerifyRandomizedBlocks_RandomSequence()
			{
				int iErrorCount = errorQueryList.GetErrorCount();

				VerifyRandomizedSequence_Randomize_ResultList(RandomPages, false, "Randomize Pages - ");

				if (errorQueryList.GetErrorCount() != iErrorCount)
				{
					return;
				}

				Verify_OnOrDiffrPage_ByBool_Randomize_ResultList(false, RandomPages, "Randomize Pages - ");

				if (errorQueryList.GetErrorCount() != iErrorCount)
				{
					return;
				}

				IntegerTupleList randomPageTuples = RandomSequenceArrayToPageNums(RandomPages, false);

				Verify_TuplesOverlap_ResultList_OptionalErrorChanges("Randomize Pages - The randomization '{0}' to '{1}' overlaps pages with the randomization '{2}' to {3}'.  Randomization sequences may not overlap.",
					randomPageTuples,
					RandomPages);

				// Reports a page randomization that has exactly one endpoint inside some block of
				// a set. One that lies wholly inside a block, or encloses it, passes this check.
				void Verify_OverlapsRandomizedBlock_ResultList(IntegerTupleList oTuples, RandomSequenceList oRandoms, string strPrefix, string strVerifyError)
				{
					for (int i = 0; i < oTuples.Count; i++)
					{
						for (int j = 0; j < RandomBlocks.Count; j++)
						{
							IntegerTupleList oSeqArray = RandomSequenceArrayToPageNums(RandomBlocks[j].Blocks, true);
							if (DoTuplesOverlap(oTuples[i], oSeqArray))
							{
								errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, strPrefix + string.Format(strVerifyError, oRandoms[i].Question1, oRandoms[i].Question2, (j + 1))));
							}
						}
					}
				}

				Verify_OverlapsRandomizedBlock_ResultList(randomPageTuples, RandomPages,
					"Randomize Pages - ",
					"The randomization '{0}' to '{1}' is partially in a random block of Randomized Blocks Set {2}.  The entire randomization must be contained in a single block.");

				Verify_Anchor1_Or_Anchor2_Is1stPage_ResultList("Randomize Pages - The randomization '{0}' to '{1}' involves the first page.  Randomization may not involve the first page in the questionnaire.",
					RandomPages);
			}

			// Randomize Blocks
			void VerifyRandomizedBlocks_ResultList()
			{
				// Checks block sets in stages: list and block presence, anchor names, overlaps
				// within a set, overlaps between sets, then page 1. A stage that adds errors stops
				// the remaining stages.
				const string errorPrefix = "Randomize Blocks - Set ";
				string prefix;
				RandomizedBlock oRandomizedBlock;
				List<IntegerTupleList> blockPageArrays = new List<IntegerTupleList>();

				// Make sure set has a list specified.
				int iErrorCount = errorQueryList.GetErrorCount();
				for (int setIndex = 0; setIndex < RandomBlocks.Count; setIndex++)
				{
					oRandomizedBlock = RandomBlocks[setIndex];

					if (!oRandomizedBlock.Randomize && oRandomizedBlock.ConstructedList == "")
					{
						prefix = errorPrefix + (setIndex + 1) + " - ";
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, prefix + $"A list must be specified."));
					}
				}

				// Make sure blocks are specified.
				for (int setIndex = 0; setIndex < RandomBlocks.Count; setIndex++)
				{
					prefix = errorPrefix + (setIndex + 1) + " - ";
					oRandomizedBlock = RandomBlocks[setIndex];

					if (oRandomizedBlock.Blocks.Count == 0)
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, prefix + $"The randomized block set does not contain any blocks. Please delete the set or add blocks."));
						continue;
					}

					// A set ordered by a list may contain blocks with both anchors empty; a
					// randomized set may not.
					bool bAllowBothEmpty = !oRandomizedBlock.Randomize;

					VerifyRandomizedSequence_Randomize_ResultList(oRandomizedBlock.Blocks, bAllowBothEmpty, prefix);
				}

				if (errorQueryList.GetErrorCount() != iErrorCount)
				{
					return;
				}

				iErrorCount = errorQueryList.GetErrorCount();

				// nothing to do with blocks in a set ... they can be in any order and
				// they can extend past page breaks as long as they are within a non-empty set

				// make sure the page ranges of each set do not overlap
				for (int setIndex = 0; setIndex < RandomBlocks.Count; setIndex++)
				{
					prefix = errorPrefix + (setIndex + 1) + " - ";
					// Works on a copy with empty sequences removed, so the page pairs and the
					// names used in messages line up by index. blockPageArrays receives one entry
					// per set, which the cross-set check uses.
					RandomSequenceList oRandomSequences = RandomBlocks[setIndex].Blocks.Clone();
					oRandomSequences.RemoveEmpty();
					blockPageArrays.Add(RandomSequenceArrayToPageNums(oRandomSequences, false));

					Verify_TuplesOverlap_ResultList_OptionalErrorChanges(prefix + "The randomization '{0}' to '{1}' overlaps pages with the randomization '{2}' to {3}'.  " +
																"Randomization sequences may not overlap.",
																blockPageArrays[setIndex],
																oRandomSequences);
				}

				if (errorQueryList.GetErrorCount() != iErrorCount)
				{
					return;
				}

				// now that each set contains non-overlapping pages, 
				// check to make sure they don't overlap with any other sets
				for (int set1 = 0; set1 <= RandomBlocks.Count - 2; set1++)
				{
					for (int set2 = set1 + 1; set2 <= RandomBlocks.Count - 1; set2++)
					{
						prefix = errorPrefix + (set1 + 1) + " and Set " + (set2 + 1) + " - ";

						// Merges both sets' pages and sequences so that an overlap between any
						// block of one set and any block of the other is reported. Pairs within
						// one set have already passed the check above.
						IntegerTupleList oTuples = blockPageArrays[set1].Clone();
						oTuples.AddRange(blockPageArrays[set2].Clone());

						RandomSequenceList combinedBlocks = RandomBlocks[set1].Blocks.Clone();
						combinedBlocks.AddRange(RandomBlocks[set2].Blocks.Clone());
						combinedBlocks.RemoveEmpty();

						Verify_TuplesOverlap_ResultList_OptionalErrorChanges(prefix + "The randomization '{0}' to '{1}' overlaps pages with the randomization '{2}' to {3}'.  " +
																	"Randomization sequences may not overlap.",
																	oTuples,
																	combinedBlocks);
					}
				}

				for (int i = 0; i < RandomBlocks.Count; i++)
				{
					prefix = errorPrefix + (i + 1) + " - ";
					RandomizedBlock oRandBlock = RandomBlocks[i];
					// The first-page check also runs on a copy without empty sequences, which
					// leaves the set itself unchanged.
					RandomizedBlock oModBlock = oRandBlock.Clone();
					oModBlock.Blocks.RemoveEmpty();

					Verify_Anchor1_Or_Anchor2_Is1stPage_ResultList(prefix + "The randomization '{0}' to '{1}' involves the first page.  " +
																   "Randomization may not involve the first page in the questionnaire.",
																	oModBlock.Blocks);
				}
			}
			
	
			// Validates each loop's list, its parent list and its two anchors, and skips the
			// overlap checks if any of that fails. Otherwise it checks that loops nest and do not
			// cross, and that every block set and page randomization relates to each loop as
			// VerifyRandomBlocksWithLoops and VerifyRandomizationInLoops require.
			void VerifyLoops()
			{
				int iErrorCount;
				var oRandomSequences = new RandomSequenceList();
				IntegerTupleList loopPageArray;
				
				iErrorCount = errorQueryList.GetErrorCount();

				foreach (Loop oLoop in Loops)
				{
					// An empty new loop should not have an anchor .. just validate the list.
					if (oLoop.ListName == "")
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Loops - {oLoop.Name} - A list must be specified."));
					}

					// A predefined list is used directly, and any other list type is resolved to
					// its parent. That parent's member count is the iteration count used elsewhere
					// in this class.
					var loopList = lighthouseProject.ListManager.FirstOrDefault(x => x.Name == oLoop.ListName);
					PredefinedList pl = null;
					if (loopList == null)
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Loops - {oLoop.Name} - The list '{oLoop.ListName}' does not exist."));
					}
					else if (loopList.ListType == QListType.Predefined)
					{
						pl = (PredefinedList)loopList;
					}
					else
					{
						pl = lighthouseProject.ListManager.GetParentListByNameOrDefault(loopList.Name);
						if (pl == null)
						{
							errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Loops - {oLoop.Name} - The parent list does not exist."));
						}
					}

					if (pl != null
						&& pl.Count == 0)
					{
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"Loops - {oLoop.Name} - The list '{oLoop.ListName}' (or parent list) does not contain any list members. Lists or parent lists used with loops must have at least 1 member."));
					}

					RandomSequence oSeq = oLoop.AnchorQuestions;
					if (oSeq.Question1 == "")
					{
						var sb = new StringBuilder("Loops - " + $"Loop {oLoop.Name} Anchor Question {1} is not fully specified.");

						if (oSeq.PreviousQuestion1 != "")
						{
							sb.Append("  " + $"At one time the missing anchor was a question named '{oSeq.PreviousQuestion1}'.");
						}
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, sb.ToString()));
					}

					if (oSeq.Question2 == "")
					{
						var sb = new StringBuilder("Loops - "+ $"Loop {oLoop.Name} Anchor Question {2} is not fully specified.");

						if (oSeq.PreviousQuestion2 != "")
						{
							sb.Append("  " + $"At one time the missing anchor was a question named '{oSeq.PreviousQuestion2}'.");
						}
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, sb.ToString()));
					}

					if (this.FirstOrDefault(x => x.Name == oSeq.Question1) == null)
					{
						var sb = new StringBuilder("Loops - " + $"Loop {oLoop.Name} has an Anchor Question {1} that doesn't exist in Question Manager.");
						if (oSeq.PreviousQuestion1 != "")
						{
							sb.Append("  " + $"At one time the missing anchor was a question named '{oSeq.PreviousQuestion1}'.");
						}
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, sb.ToString()));
					}

					if (this.FirstOrDefault(x => x.Name == oSeq.Question2) == null)
					{
						
						var sb = new StringBuilder("Loops - " + $"Loop {oLoop.Name} has an Anchor Question {2} that doesn't exist in Question Manager.");
						if (oSeq.PreviousQuestion2 != "")
						{
							sb.Append("  " + $"At one time the missing anchor was a question named '{oSeq.PreviousQuestion2}'.");
						}
						errorQueryList.Add(new ErrorQueryResult(ErrorQueryResultType.Error, sb.ToString()));
					}

					// Sequences are collected in Loops order, so the page pairs below line up with
					// Loops by index.
					oRandomSequences.Add(oSeq);
				}

				if (iErrorCount != errorQueryList.GetErrorCount())
				{
					return;
				}

				// All anchors exist at this point, so no pair carries -1.
				loopPageArray = RandomSequenceArrayToPageNums(oRandomSequences, false);
				VerifyNoPartialOverlapLoops(loopPageArray, Loops, "Loops - ", errorQueryList);

				void Verify_TuplesRandomBlocks_ForLoops_FileList(IntegerTuple oTuple, string strPrefix, string strLoopName)
				{
					for (int j = 0; j < RandomBlocks.Count; ++j)
					{
						// Blocks with a missing anchor are dropped before they are compared with
						// the loop.
						VerifyRandomBlocksWithLoops(oTuple, RandomSequenceArrayToPageNums(RandomBlocks[j].Blocks, true),
							strPrefix + $"Some blocks from Randomized Blocks Set '{j + 1}' are not contained in Loop '{strLoopName}' or Loop '{strLoopName}' is overlapping some blocks from Randomized Blocks Set '{j + 1}'.  " +
							"All blocks from Randomized Block Sets must be completely contained in Loops or Loops must be completely contained in a block."
							, errorQueryList);
					}
				}

				void Verify_TuplesRandomizations_ForLoops_FileList(IntegerTuple oTuple, string strPrefix, string strLoopName)
				{
					// Recomputed for each loop. Entries keep -1 for missing anchors, so index j
					// still names RandomPages[j] in the message.
					var oTuples = RandomSequenceArrayToPageNums(RandomPages, false);
					for (int j = 0; j < oTuples.Count; ++j)
					{
						var t2 = oTuples[j];

						VerifyRandomizationInLoops(oTuple, t2,
							strPrefix + $"The randomization '{RandomPages[j].Question1}' to '{RandomPages[j].Question2}' is partially in Loop '{strLoopName}'. " +
							 "Randomizations must be entirely in a Loop.", errorQueryList);
					}
				}

				for (int i = 0; i < loopPageArray.Count; ++i)
				{
					IntegerTuple t = loopPageArray[i];

					Verify_TuplesRandomBlocks_ForLoops_FileList(t, "Loops - ", Loops[i].Name);
					Verify_TuplesRandomizations_ForLoops_FileList(t, "Loops - ", Loops[i].Name);
				}


			}

		}

        /// <summary>
        /// Calls function once for each item index, with loops expanded by iteration. An item
        /// inside loops is visited once per combination of iterations, and an item outside loops
        /// once with an empty suffix. Loop ranges run from the first item of the first anchor's
        /// page to the last item of the second anchor's page. A stack holds each enclosing loop
        /// with its current and last iteration numbers, the last being the member count of its
        /// parent list. Cancellation throws OperationCanceledException.
        /// </summary>
        private void IterateQuestionsWithLoops(ILighthouseProject lighthouseProject, CancellationToken cancellationToken, Action<int, string> function)
        {
            var helper = MapQuestionNamesToPageIndices();
            var r = MapQuestionNamesToIndices();

            for (int qIndex = 0; qIndex < Count; qIndex++)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // scopeLoops lists the loops around this item, innermost first, or is null for
                // login questions, breaks and items outside loops.
                var scopeLoops = GetLoopsGivenIndex(qIndex);
                if (scopeLoops != null)
                {
                    var loopStack = new Stack<Tuple<Loop, int, int>>();
                    var tempLoopStack = new Stack<Tuple<Loop, int, int>>();

                    int overrideIdx = -1;
                    // Reversing pushes the outermost loop first, so the innermost loop sits on top
                    // and is iterated first while the outer ones hold iteration 1.
                    foreach (var oLoop in scopeLoops.Reverse())
                    {
                        loopStack.Push(Tuple.Create(oLoop, 1, lighthouseProject.ListManager.GetParentListByNameOrDefault(oLoop.ListName).Count));
                    }

                    while (loopStack.Count > 0)
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        bool bPushed = false;
                        var oLoopInfo = loopStack.Pop();

                        // Makes one pass for each iteration j of the popped loop, and stops early
                        // when an item inside the loop opens further loops.
                        for (int j = oLoopInfo.Item2; j <= oLoopInfo.Item3 && !bPushed; j++)
                        {
                            cancellationToken.ThrowIfCancellationRequested();

                            int lCurId;

                            // overrideIdx makes an outer loop resume just after a finished inner
                            // loop, not at the outer loop's start page.
                            if (overrideIdx != -1)
                            {
                                lCurId = overrideIdx;
                                overrideIdx = -1;
                            }
                            else
                            {
                                lCurId = r[oLoopInfo.Item1.AnchorQuestions.Question1];
                                while (lCurId > 0 && this[lCurId - 1].QuestionType != QuestionType.PageBreak)
                                {
                                    lCurId--;
                                }
                            }

                            int lEndIdx = r[oLoopInfo.Item1.AnchorQuestions.Question2];
                            while (lEndIdx < Count - 1 && this[lEndIdx + 1].QuestionType != QuestionType.PageBreak)
                            {
                                lEndIdx++;
                            }

                            //Create loop suffix
                            var strLoopName = string.Join(LoopNameSuffixSeparator, loopStack.Reverse().Select(x => x.Item2)) + LoopNameSuffixSeparator + j;
                            // The suffix is built from the iteration numbers of the loops still on
                            // the stack, outermost first, followed by j, and this step adds the
                            // leading separator when enclosing loops exist. Example: an outer loop
                            // at iteration 1 with the popped inner loop at j = 2 gives '.1.2';
                            // with no enclosing loop the result is '.2'.
                            if (!strLoopName.StartsWith(LoopNameSuffixSeparator))
                            {
                                strLoopName = LoopNameSuffixSeparator + strLoopName;
                            }

                            //Iterate loop
                            for (; lCurId <= lEndIdx && !bPushed; lCurId++) //For loops between [i..j]
                            {
                                cancellationToken.ThrowIfCancellationRequested();

                                // Loops around this item that are neither on the stack nor the
                                // current loop are nested inside it. The current loop is saved at
                                // iteration j, and the nested loops are pushed so they run before
                                // the current loop continues.
                                var childLoops = GetLoopsGivenIndex(lCurId) ?? new List<Loop>();
                                childLoops = childLoops.Except(loopStack.Select(x => x.Item1)).ToList(); //Remove parents
                                childLoops.Remove(oLoopInfo.Item1); //Remove self

                                //Recursive
                                if (childLoops.Count > 0)
                                {
                                    loopStack.Push(Tuple.Create(oLoopInfo.Item1, j, oLoopInfo.Item3));

                                    foreach (var oLoop in childLoops.Reverse())
                                    {
                                        loopStack.Push(Tuple.Create(oLoop, 1, lighthouseProject.ListManager.GetParentListByNameOrDefault(oLoop.ListName).Count));
                                    }
                                    bPushed = true;
                                }
                                else
                                {
                                    // Execute function
                                    function(lCurId, strLoopName);
                                }
                            }
                        }

                        // After a loop finishes while enclosing loops are still waiting, this step
                        // decides where the enclosing loop resumes. If both end on the same page,
                        // levels whose iterations are used up are popped, and the first level with
                        // iterations left is put back with its iteration advanced. When no level
                        // is put back, or when the loops end on different pages, resumption starts
                        // at the break that closes the finished loop's last page.
                        if (!bPushed && loopStack.Count > 0)
                        {
                            int a;
                            int b;

                            a = helper[oLoopInfo.Item1.AnchorQuestions.Question2];
                            b = helper[loopStack.Peek().Item1.AnchorQuestions.Question2];

                            if (a == b)
                            {
                                while (loopStack.Count > 0 && a == b)
                                {
                                    cancellationToken.ThrowIfCancellationRequested();

                                    var st = loopStack.Pop();
                                    bool equalPos = st.Item2 == st.Item3;
                                    if (!equalPos)
                                    {
                                        tempLoopStack.Push(Tuple.Create(st.Item1, st.Item2 + 1, st.Item3));
                                    }

                                    if (loopStack.Count == 0) //If empty, break
                                        continue;

                                    if (equalPos)
                                    {
                                        //Peek last level
                                        b = helper[loopStack.Peek().Item1.AnchorQuestions.Question2];
                                        continue;
                                    }

                                    //There are nested conditions
                                    break;
                                }

                                //There are nested conditions
                                bool nested = tempLoopStack.Count > 0;
                                while (tempLoopStack.Count > 0)
                                {
                                    loopStack.Push(tempLoopStack.Pop());
                                }

                                //Restore loops
                                if (!nested)
                                {
                                    //NOTE: the -+1 covers the case of multiple loops sharing an anchor. 
                                    overrideIdx = r[oLoopInfo.Item1.AnchorQuestions.Question2] + 1;
                                    while (overrideIdx < Count - 1 && this[overrideIdx].QuestionType != QuestionType.PageBreak)
                                    {
                                        overrideIdx++;
                                    }
                                }
                            }
                            else
                            {
                                overrideIdx = r[oLoopInfo.Item1.AnchorQuestions.Question2] + 1;
                                while (overrideIdx < Count - 1 && this[overrideIdx].QuestionType != QuestionType.PageBreak)
                                {
                                    overrideIdx++;
                                }
                            }
                        }
                    }

                    //At 'exit' jump to last loop's ending
                    qIndex = r[scopeLoops.Last().AnchorQuestions.Question2];
                    // scopeLoops is innermost first, so Last() is the outermost loop. Moving to
                    // the last item of its end page lets the for loop continue with the break that
                    // follows.
                    while (qIndex < Count - 1 && this[qIndex + 1].QuestionType != QuestionType.PageBreak)
                    {
                        qIndex++;
                    }

                }
                else
                {
                    function(qIndex, "");
                }
            }
        }

        /// <summary>
        /// True when oTuple has exactly one endpoint inside any range, inclusive. A range lying
        /// wholly inside oTuple, or one that encloses it, does not count. Example: [2,4] against
        /// [3,5] is true, and against [1,6] it is false.
        /// </summary>
        private static bool DoTuplesOverlap(IntegerTuple oTuple, IEnumerable<IntegerTuple> oTuples)
        {
            foreach (var t in oTuples)
            {
                bool bStartFirstIn = false;
                bool bEndFirstIn = false;

                if (oTuple[0] >= t[0] && oTuple[0] <= t[1])
                {
                    bStartFirstIn = true;
                }
                if (oTuple[1] >= t[0] && oTuple[1] <= t[1])
                {
                    bEndFirstIn = true;
                }
                if ((bStartFirstIn && !bEndFirstIn) ||
                        (!bStartFirstIn && bEndFirstIn))
                {
                    return true; // Overlaps if start & end don't match position
                }
            }
            return false;
        }

        /// <summary>
        /// Looks each anchor up by exact name, and a missing one becomes -1. removeMissing drops
        /// any pair that contains a -1.
        /// </summary>
        private IntegerTupleList RandomSequenceArrayToQuestionIdxs(RandomSequenceList randomSequenceArray, bool removeMissing)
        {
            var oSequenceIndices = new IntegerTupleList();
            var helper = MapQuestionNamesToIndices();
            for (int i = 0; i < randomSequenceArray.Count; ++i)
            {
                if (!helper.TryGetValue(randomSequenceArray[i].Question1, out int iIdx1))
                {
                    iIdx1 = -1;
                }
                if (!helper.TryGetValue(randomSequenceArray[i].Question2, out int iIdx2))
                {
                    iIdx2 = -1;
                }

                if (!removeMissing || (iIdx1 != -1 && iIdx2 != -1))
                {
                    var tmp = new IntegerTuple { iIdx1, iIdx2 };
                    oSequenceIndices.Add(tmp);
                }
            }
            return oSequenceIndices;
        }

        /// <summary>
        /// Tests each loop's page pair with the predicate, sorts the matches so that a loop
        /// starting earlier or ending later comes first, and then reverses them, giving innermost
        /// first. Returns null, not an empty list, when nothing matches, so callers test for null.
        /// </summary>
        private List<Loop> GetLoopsGivenPredicate(Predicate<IntegerTuple> predicate)
        {
            var tempLoopSequences = new RandomSequenceList();
            foreach (var l in Loops)
            {
                tempLoopSequences.Add(l.AnchorQuestions);
            }
            var oPages = RandomSequenceArrayToPageNums(tempLoopSequences, false);

            var indices = new List<int>();
            for (var i = 0; i < Loops.Count; i++)
            {
                if (predicate(oPages[i]))
                {
                    indices.Add(i);
                }
            }

            indices.Sort((i, j) =>
             {
                 if (oPages[i][0] != oPages[j][0] || oPages[i][1] != oPages[j][1])
                 {
                     if (oPages[i][0] < oPages[j][0] || oPages[i][1] > oPages[j][1])
                     {
                         return -1;  //Smaller [i] if scope larger or equal
                     }
                     return 1;
                 }
                 return 0;
             }
            );
            var newLoops = indices.Select(i => Loops[i]).Reverse().ToList();

            return newLoops.Count == 0 ? null : newLoops;
        }

        /// <summary>
        /// Holds the identifier that the event manager hands out on Register; Unregister passes it
        /// back.
        /// </summary>
        private string _listenerId;

        /// <summary>
        /// Registers with the program's event manager, where forms look it up by name and its
        /// messages reach it.
        /// </summary>
        public void Register()
        {
            EventListenerMessages.Register(this, GlobalVariablesSingleton.EventManager, ref _listenerId);
        }

        /// <summary>
        /// Uses the identifier stored by Register.
        /// </summary>
        public void Unregister()
        {
            EventListenerMessages.Unregister(GlobalVariablesSingleton.EventManager, ref _listenerId);
        }

        /// <summary>
        /// Both event methods delegate to EventListenerMessages, passing this instance.
        /// </summary>
        Task IEventListener.ActionMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return EventListenerMessages.ActionMessageAsync(this, enumMessage, varArgs);
        }

        Task<QueryMessageResult> IEventListener.QueryMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return EventListenerMessages.QueryMessageAsync(this, enumMessage, varArgs);
        }
    }
}
