/*
 * Fills in one page of survey answers for a simulated respondent by walking the question
 * descriptions in Respondent.DataFields and dispatching on each question's type to a type-specific
 * routine. Every routine first asks GetDefinedValue for a value from DefinedValues, keyed by
 * variable name plus the loop suffix, and otherwise draws one from the shared Randomizer. It then
 * passes the result to AnswerQuestion, which records it in Respondent.DataAnswers and
 * DefinedValues.SubmittedAnswers and runs a page action supplied by a subclass. Begin clears the
 * per-respondent state (Randomizer, StopQuestion, LoopSuffix), AnswerPageQuestions sets it up for
 * each page, and ResponderAction listeners hear before and after the page, each question and each
 * variable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

using System.Xml.XPath;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Comparers;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Subclasses supply the page interactions (clicks, combo choices, value setting, sliders) and
	/// the stop-question reaction, and may override any answer routine. All random choices flow
	/// through one Randomizer, so the order of draws in every routine decides the data a seeded
	/// respondent produces; reordering draws changes the output for the same respondent number.
	/// </summary>
	public abstract class DataGeneratorResponder
	{
		/// <summary>
		/// Project whose QuestionManager.Loops list gives the order of loop indices in the loop
		/// suffix.
		/// </summary>
		private readonly ILighthouseProject _lighthouseProject;
		/// <summary>
		/// Passed through unchanged to DefinedValues.Compute with every defined-value lookup.
		/// </summary>
		private readonly int _portNumber;

		/// <summary>
		/// Threshold compared against Randomizer.Next(101) draws, which range from 0 to 100;
		/// optional questions, N/A values, open ends and other-specify texts use it to decide
		/// whether to answer.
		/// </summary>
		public int AnswerRate { get; set; }
		/// <summary>
		/// When true, AnswerPageQuestions picks one StopQuestion per respondent and the loop calls
		/// HandleStopQuestion on reaching it.
		/// </summary>
		public bool Drop { get; set; }
		/// <summary>
		/// Ordered question names; the stop question is drawn from the part of this list that
		/// starts at the page's first question.
		/// </summary>
		public IList<string> QuestionNames { get; set; }
		/// <summary>
		/// Source of defined values through Compute and the store of every submitted answer, keyed
		/// with the loop suffix.
		/// </summary>
		public DataGeneratorFieldLogic DefinedValues { get; set; }
		public DataGeneratorRespondent Respondent { get; set; }

		/// <summary>
		/// Text source for open ends and other-specify answers; GetLoremIpsum cuts or repeats it to
		/// the wanted length.
		/// </summary>
		protected const string LoremIpsum = "Lorem ipsum dolor sit amet, consectetur adipisicing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud exercitation ullamco laboris nisi ut aliquip ex ea commodo consequat. Duis aute irure dolor in reprehenderit in voluptate velit esse cillum dolore eu fugiat nulla pariatur. Excepteur sint occaecat cupidatat non proident, sunt in culpa qui officia deserunt mollit anim id est laborum.";
		/// <summary>
		/// Invariant number format so decimal answers always use a point, whatever the machine
		/// culture.
		/// </summary>
		protected readonly IFormatProvider FormatProvider = CultureInfo.InvariantCulture.NumberFormat;

		/// <summary>
		/// Null means not yet seeded for the current respondent; AnswerPageQuestions creates it and
		/// Begin clears it.
		/// </summary>
		protected Random Randomizer;
		/// <summary>
		/// Loop indices of the current page, appended to every key sent to DefinedValues; computed
		/// once per page.
		/// </summary>
		protected string LoopSuffix;
		/// <summary>
		/// Name of the question where a dropped respondent stops; chosen at most once per
		/// respondent while Drop is set.
		/// </summary>
		protected string StopQuestion;
		protected readonly IPerlToolsApiProvider PerlToolsApiProvider;

		/// <summary>
		/// Signature of ResponderAction listeners; the event args carry the order point, the
		/// respondent, the loop suffix and, where relevant, the question, name and value.
		/// </summary>
		public delegate void RespondentEvent(DataGeneratorResponderEventArgs e);

		public event RespondentEvent ResponderAction;

		/// <summary>
		/// Stores the project, the tool provider and the port used later by GetLoopSuffix and
		/// GetDefinedValue; no randomness is set up here.
		/// </summary>
		protected DataGeneratorResponder(ILighthouseProject lighthouseProject, IPerlToolsApiProvider perlToolsApiProvider, int portNumber)
		{
			_lighthouseProject = lighthouseProject;
			PerlToolsApiProvider = perlToolsApiProvider;
			_portNumber = portNumber;
		}

		/// <summary>
		/// Answers every question on the current page; Begin is expected before the first page of
		/// each respondent so that seeding and the stop question start fresh.
		/// </summary>
		public void AnswerPageQuestions()
		{
			var oDataFields = Respondent.DataFields;
			var bEndRespondentDataProvider = false;

			// Respondent number 0 gets an unseeded generator that lives only for this page, so its
			// answers are not reproducible.
			if (Randomizer == null && Respondent.RespondentNumber == 0)
			{
				bEndRespondentDataProvider = true;
				Randomizer = new Random();
			}

			// A non-zero respondent number seeds the generator once; it then persists across pages
			// until Begin, keeping the whole respondent reproducible.
			if (Randomizer == null && Respondent.RespondentNumber != 0)
			{
				SWckRand(Respondent.RespondentNumber);
			}

			// The stop question is picked only once per respondent, from the page's first question
			// onward; e.g. with 10 names and the page starting at index 4, Next(4, 10) picks one
			// of indices 4 to 9.
			if (Drop && StopQuestion == null && oDataFields.Count > 0 && Randomizer != null)
			{
				var oName = oDataFields[0].Element("name");
				var strName = oName.Value;
				var iQuestIndex = QuestionNames.IndexOf(q => q == strName);
				StopQuestion = QuestionNames[Randomizer.Next(iQuestIndex, QuestionNames.Count)];
			}

			// The suffix must be set before any event or defined-value lookup, because both use
			// it.
			LoopSuffix = GetLoopSuffix();

			FireBeforeAnswerAnyQuestions();
            
			try
			{
                AnswerQuestionLoop(oDataFields);
			}
			finally
			{
				// Dropping the per-page generator here makes the next page of respondent 0 create
				// a new one.
				if (bEndRespondentDataProvider)
				{
					Randomizer = null;
				}

				// Runs even when answering throws, so subclass events are always handled for the
				// page.
				ProcessEvents();
			}
		}

		// This makes the method virtual so that each responder can decide
		// whether the method needs to be overridden
		public virtual void ProcessEvents()
		{
		}

		/// <summary>
		/// Hook called by AnswerQuestion before every recorded variable; empty by default.
		/// </summary>
		public virtual void HandleVariableEvents()
		{
		}

		/// <summary>
		/// Resets per-respondent state so the next AnswerPageQuestions call reseeds and may choose
		/// a new stop question.
		/// </summary>
		public virtual void Begin()
		{
			StopQuestion = null;
			Randomizer = null;
			LoopSuffix = null;
		}

		/// <summary>
		/// Answers each field in page order and then fires the after-all event; a
		/// DataGeneratorRestartAnsweringPageException from anywhere inside restarts the page from
		/// its first field.
		/// </summary>
		protected void AnswerQuestionLoop(List<XElement> oDataFields)
		{
			var blnContinue = true;
			while (blnContinue)
			{
				try
				{
					foreach (var oDataField in oDataFields)
					{
						var name = oDataField.Element("name");
						// ReportingInfo is reset per question so an error raised later is reported
						// against this question with no stale field or message.
						Respondent.ReportingInfo["name"] = name.Value;
						Respondent.ReportingInfo["field"] = "";
						Respondent.ReportingInfo["message"] = "";

						var type = oDataField.Element("type");
					
						// The stop question is handled before its events fire and before it is
						// answered.
						if (name.Value == StopQuestion)
						{
							HandleStopQuestion(StopQuestion);
						}

						FireBeforeAnswerCurrentQuestion(oDataField, name.Value);
                        // Types are matched in lower case; a type with no case here is skipped
                        // without error.
                        switch (type.Value.ToLower())
						{
							case "consum":
								AnswerConstantSumQuestion(oDataField);
								break;
							case "freeformat":
								AnswerFreeFormatQuestion(oDataField);
								break;
							case "grid":
								AnswerGridQuestion(oDataField);
								break;
							case "numeric":
								AnswerNumericQuestion(oDataField);
								break;
							case "openend":
								AnswerOpenEndQuestion(oDataField);
								break;
							case "rank":
								AnswerRankingQuestion(oDataField);
								break;
							case "select":
								AnswerSelectQuestion(oDataField);
								break;
							case "semanticdiff":
								AnswerSemanticDiffQuestion(oDataField);
								break;
							case "cbc":
								AnswerCBCQuestion(oDataField);
								break;
							case "cva":
								AnswerCVAQuestion(oDataField);
								break;
							case "cbcrat":
							case "acarat":
							case "acaimp":
							case "acapar":
								AnswerRadioConjointQuestion(oDataField);
								break;
							case "acacal":
								AnswerTextConjointQuestion(oDataField);
								break;
							case "maxdiff":
								AnswerMaxDiffQuestion(oDataField);
								break;
							case "acbcbyo":
								AnswerACBCByoQuestion(oDataField);
								break;
							case "acbcscreener":
								AnswerACBCScreenerQuestion(oDataField);
								break;
							case "acbcmusthave":
							case "acbcunacceptables":
								AnswerACBCMustHaveUnacceptable(oDataField);
								break;
							case "acbcchoicetask":
								AnswerACBCChoiceTask(oDataField);
								break;
							case "acbccalibration":
								AnswerACBCCalibration(oDataField);
								break;
							// customcbc and custommaxdiff fields are answered through the
							// free-format question that contains them; terminate and text/filler
							// take no input.
							case "customcbc":
								break;
							case "terminate":
								break;
							case "custommaxdiff":
								break;
							case "text/filler":
								break;
						}

						FireAfterAnswerCurrentQuestion(oDataField, name.Value);
					}

					// Reached only when every field was handled without a restart.
					FireAfterAnswerAllQuestions();

					blnContinue = false;
				}
				catch (DataGeneratorRestartAnsweringPageException)
				{
					blnContinue = true;
				}
			}
		}

		/// <summary>
		/// Answers an ACBC build-your-own question, one variable per attribute, named question plus
		/// "_" plus attribute index. An attribute may depend on primary attributes: it is answered
		/// only when a primary's recorded level is in the set that enables it, and is otherwise
		/// submitted blank. A queue lets a dependent attribute be answered again after its primary
		/// has chosen an enabling level.
		/// </summary>
		protected virtual void AnswerACBCByoQuestion(XElement oAcbcByoQuest)
		{
			var oName = oAcbcByoQuest.Element("name");
			var name = oName.Value;
			var oStrAtts = oAcbcByoQuest.Element("atts");
			var oStrSubType = oAcbcByoQuest.Element("subtype");
			Respondent.ReportingInfo["name"] = name;
			Respondent.ReportingInfo["field"] = "attributes";
			// ReportingInfo is filled ahead of time so that an exception raised while reading the
			// attribute data is reported against the attributes field.
			Respondent.ReportingInfo["message"] = "No attributes were returned.  Check constructed list logic to return attributes. The following value was returned '" + oStrAtts.Value + "'";

			var strQName = oName.Value;
			// Attribute indices from a comma list; duplicates collapse into one.
			var htAttsVisited = new HashSet<string>(oStrAtts.Value.Split(','));

			Respondent.ReportingInfo["field"] = "BYO Layout";
			// This message stays in ReportingInfo for the rest of the method and is what a later
			// error reports.
			Respondent.ReportingInfo["message"] = "BYO Layout is expected to be either Radio buttons or Dropdown but found " + oStrSubType.Value;
			Action<string, string> oChoiceAction;
			// Only the subtype "radio" clicks; every other subtype chooses from a combo box.
			if (oStrSubType.Value == "radio")
			{
				oChoiceAction = ClickRadioCheckBox;
			}
			else
			{
				oChoiceAction = ChooseComboBox;
			}

			// levels maps attribute to its selectable levels; primaryAtts maps attribute to the
			// attributes it depends on; conditionalAtts maps a primary attribute to each dependent
			// attribute and the primary's levels that enable it, e.g. conditionalAtts["1"]["2"] =
			// {"3","4"} means attribute 2 is shown when attribute 1 is at level 3 or 4.
			var levels = new Dictionary<string, string[]>();
			var primaryAtts = new Dictionary<string, string[]>();
			var conditionalAtts = new Dictionary<string, Dictionary<string, HashSet<string>>>();

			foreach (var strAttIndex in htAttsVisited)
			{
				// Get available levels
				var strleveltags = $@"/levs[@attindex=""{strAttIndex}""]";
				XElement oLevs = oAcbcByoQuest.XPathSelectElement(strleveltags);
				// A missing levs element for an attribute makes this line throw, so each listed
				// attribute needs one.
				var oAvailableLevels = oLevs.Value.Split(',');
				levels.Add(key: strAttIndex, value: oAvailableLevels);

				// Get primary atts
				var strPrimaryTags = $@"/primaryatts[@attindex=""{strAttIndex}""]";
				XElement oPrimaryAtts = oAcbcByoQuest.XPathSelectElement(strPrimaryTags);
				if (oPrimaryAtts != null) 
				{
					primaryAtts.Add(strAttIndex, oPrimaryAtts.Value.Split(','));
				}

				// Get conditional atts
				var strConditionalAttsTags = $@"/conditionalatts[@attindex=""{strAttIndex}""]";
				XElement conditionalAttTags = oAcbcByoQuest.XPathSelectElement(strConditionalAttsTags);
				if (conditionalAttTags != null) 
				{
					var oCondAttTags = new Dictionary<string, HashSet<string>>();
					var oCondAttList = conditionalAttTags.Elements("conditionalatt");
					foreach (var condAttTag in oCondAttList)
					{
						// The att attribute names the dependent attribute, and the element text
						// lists the levels of the current attribute that enable it.
						var strSpecificPrimaryAtt = condAttTag.Attribute("att").Value;
						var requiredValue = condAttTag.Value.Split(',');
						oCondAttTags.Add(strSpecificPrimaryAtt, new HashSet<string>(requiredValue));
					}
					conditionalAtts.Add(strAttIndex, oCondAttTags);
				}
			}

			// Initialize attribute queue and create variable to store hypothetical questions
			Queue<string> htUntestedAtts = new Queue<string>(htAttsVisited);
			// A copy of the question gains a variable element whose value is set to each
			// attribute's variable name before GetDefinedValue, so the definition logic can see
			// which variable is asked.
			XElement oContextQuest = XElement.Parse(oAcbcByoQuest.ToString());
			oContextQuest.Add(new XElement("variable"));
			var comparer = new NaturalStringComparer();

			// Each listed attribute starts in the queue; attributes enabled later are enqueued
			// again, so one attribute can be answered more than once and the last answer wins.
			while (htUntestedAtts.Count > 0)
			{
				var strAttIndex = htUntestedAtts.Dequeue();
				var strlevels = levels[strAttIndex];

				// Initialize variable name
				var oVarName = strQName + "_" + strAttIndex;
				oContextQuest.SetElementValue("variable", oVarName);
				var oLoopAnswer = GetDefinedValue(oContextQuest, oVarName, false, out var bNoAnswerRequired);

				// Check if Loop or random answer
				string oVarChoice;
				if (oLoopAnswer == null)
				{
					// With no defined value a level is drawn uniformly from the attribute's
					// levels.
					oVarChoice = strlevels[Randomizer.Next(strlevels.Length)];
				}
				else if (strlevels.Contains(oLoopAnswer))
				{
					oVarChoice = oLoopAnswer;
				}
				else
				{
					// A defined value must be one of the attribute's levels.
					throw new DataGeneratorResponderErrorException("Expected " + string.Join(",", strlevels) + " for " + oVarName + " but found: " + oLoopAnswer);
				}

				// Transformation Check
				if (primaryAtts.ContainsKey(strAttIndex))
				{
					if (!primaryAtts[strAttIndex].Any(htAttsVisited.Contains))
					{
						// Not a transformation
						oVarChoice = "";
					}
					else
					{
						// Found a transformation
						var oTempChoice = oVarChoice;
						oVarChoice = "";
						foreach (var primaryAtt in primaryAtts[strAttIndex])
						{
							if (htAttsVisited.Contains(primaryAtt))
							{
								// This lookup requires the primary's conditionalatts block to list
								// the current attribute.
								var conditionalValueSet = conditionalAtts[primaryAtt][strAttIndex];
								if (Respondent.DataAnswers.ContainsKey(strQName + "_" + primaryAtt) && conditionalValueSet.Contains(Respondent.DataAnswers[strQName + "_" + primaryAtt]))
								{
									oVarChoice = oTempChoice;
									break;
								}
							}
						}
					}

					if (oVarChoice == "")
					{
						// A blank answer is submitted with no page action and then removed from
						// DataAnswers, so it shows in SubmittedAnswers but does not count as a
						// recorded level for other attributes.
						AnswerQuestion(oContextQuest, oVarName, oVarChoice, null);
                        Respondent.DataAnswers.Remove(oVarName);
						// Skipping the enqueue step means a blanked attribute never re-enables its
						// own dependents.
						continue;
					}
				}

				if (conditionalAtts.ContainsKey(strAttIndex))
				{
					// Dependents are enqueued in natural string order, e.g. "2" before "10", so
					// the answer order is stable; a dependent already waiting in the queue is not
					// added twice.
					foreach (var conditionalAttKey in conditionalAtts[strAttIndex].OrderBy(kvp => kvp.Key, comparer))
					{
						if (htAttsVisited.Contains(conditionalAttKey.Key) && !htUntestedAtts.Contains(conditionalAttKey.Key) && conditionalAttKey.Value.Contains(oVarChoice))
						{

							htUntestedAtts.Enqueue(conditionalAttKey.Key);
						}
					}
				}

				// Finally, answer the question.
				AnswerQuestion(oContextQuest, oVarName, oVarChoice, oChoiceAction);
			}
		}

		/// <summary>
		/// Marks each of the question's concepts, variables question plus "_1" to "_n", as chosen
		/// "1" or not chosen "0".
		/// </summary>
		protected virtual void AnswerACBCScreenerQuestion(XElement oAcbcScreenerQuest)
		{
			var oName = oAcbcScreenerQuest.Element("name");
			var strQName = oName.Value;
			var iNumConcepts = (int) oAcbcScreenerQuest.Element("concepts");
			XElement oContextQuest = XElement.Parse(oAcbcScreenerQuest.ToString());
			oContextQuest.Add(new XElement("variable"));

			for (var i = 1; i <= iNumConcepts; ++i)
			{
				var oVarName = strQName + "_" + i;
				oContextQuest.SetElementValue("variable", oVarName);
				var oCannedAnswer = GetDefinedValue(oContextQuest, oVarName, false, out var bNoAnswerRequired);
				string oVarValue;
				if (oCannedAnswer == null)
				{
					// NextDouble is in [0, 1), so each concept has an even chance of 1 or 0.
					oVarValue = Randomizer.NextDouble() >= 0.5 ? "1" : "0";
				}
				else if (oCannedAnswer != "1" && oCannedAnswer != "0")
				{
					// Defined values other than "0" or "1" are rejected.
					throw new DataGeneratorResponderErrorException("Expected 0 or 1 for " + oVarName + " but found: " + oCannedAnswer);
				}
				else
				{
					oVarValue = oCannedAnswer;
				}

				Action<string, string> oChoiceAction;
				oChoiceAction = ClickRadioCheckBox;
				AnswerQuestion(oContextQuest, oVarName, oVarValue, oChoiceAction);
			}
		}

		/// <summary>
		/// Picks one value from the question's value list at random unless a defined value is
		/// given.
		/// </summary>
		protected virtual void AnswerACBCMustHaveUnacceptable(XElement oAcbcQuest)
		{
			var oName = oAcbcQuest.Element("name");
			var strName = oName.Value;
			var oAcbcValues = oAcbcQuest.Element("values");
			var oFirstChoice = oAcbcValues.Elements("value").Select(x => x.Value).ToArray();
			var oValueXel = GetDefinedValue(oAcbcQuest, oName.Value, false, out _);
			if (oValueXel == null)
			{
				oValueXel = oFirstChoice[Randomizer.Next(oFirstChoice.Length)];
			}
			else if (int.TryParse(oValueXel, out var value))
			{
				// A defined whole number that is negative or not in the value list is replaced
				// with "0"; e.g. values 1,2,3 and defined "7" submit "0".
				if (value < 0 || !oFirstChoice.Contains(oValueXel))
				{
					oValueXel = "0";
				}
			}
			else
			{
				// Text that is not a whole number stops generation with an error naming the
				// variable.
				throw new DataGeneratorResponderErrorException("Expected a whole number for " + oName.Value + " but found: " + oValueXel);
			}
			AnswerQuestion(oAcbcQuest, oName.Value, oValueXel, ClickRadioCheckBox);
		}

		protected virtual void AnswerACBCChoiceTask(XElement oAcbcQuest)
		{
			AnswerConjointQuestion(oAcbcQuest, ClickRadioCheckBox);
		}

		/// <summary>
		/// Calibration answers one value from the values list; scaletype "combo" uses a combo box,
		/// every other scale clicks.
		/// </summary>
		protected virtual void AnswerACBCCalibration(XElement oAcbcQuest)
		{
			var oName = oAcbcQuest.Element("name");
			var oAcbcValues = oAcbcQuest.Element("values");
			Action<string, string> oChoiceAction;
			var strConjointType = oAcbcQuest.Element("scaletype").Value;

			if (strConjointType == "combo")
			{
				oChoiceAction = ChooseComboBox;
			}
			else
			{
				oChoiceAction = ClickRadioCheckBox;
			}

			var strQName = oName.Value;
			var oFirstChoice = oAcbcValues.Elements("value").Select(x => x.Value).ToArray();
			// The random value is drawn even when a defined value later replaces it, so the draw
			// sequence does not depend on the definitions.
			var oValue = oFirstChoice[Randomizer.Next(oFirstChoice.Length)];

			// A defined value here is a 1-based position in the values list, not the value itself.
			AnswerConjointVariableDistinctValues(oAcbcQuest, strQName, oValue, oFirstChoice, oChoiceAction);
		}

		/// <summary>
		/// Standard CBC questions use their own name for variables and the non-custom naming in
		/// AnswerCBCHelper.
		/// </summary>
		protected virtual void AnswerCBCQuestion(XElement oCBCQuest)
		{
			var oName = oCBCQuest.Element("name");

			AnswerCBCHelper(oCBCQuest, oName.Value, false);
		}

		protected virtual void AnswerCVAQuestion(XElement oCVAQuest)
		{
			// Only a single numeric-input CVA is typed as text; every other CVA layout clicks.
			if (oCVAQuest.Element("subtype").Value == "single"
				&& oCVAQuest.Element("inputtype").Value == "numeric")
			{
				AnswerTextConjointQuestion(oCVAQuest);
			}
			else
			{
				AnswerRadioConjointQuestion(oCVAQuest);
			}
		}

		/// <summary>
		/// Optional constant-sum questions may be skipped entirely by ShouldAnswer before any value
		/// is drawn.
		/// </summary>
		protected virtual void AnswerConstantSumQuestion(XElement oCsQuest)
		{
            if (!ShouldAnswer(oCsQuest))
            {
				return;
            }
			var oIndices = oCsQuest.Element("indices");
			var oName = oCsQuest.Element("name");
			var oConsum = oCsQuest.Element("consum");
			var oStrIndices = oIndices.Value.Split(',');
			var strName = oName.Value;

			// Variables are named question plus "_" plus index, e.g. "Q5_3"; other-specify texts
			// are answered for each index that receives a value.
			string oGetName(string s) => strName + "_" + s;
			void oOtherSpecify(string s) => AnswerOtherSpecify(oCsQuest, s);

			AnswerConstantSumHelper(oCsQuest, oStrIndices, oConsum.Value, oGetName, oOtherSpecify);
		}

		/// <summary>
		/// Custom conjoints take their variable base name from the freeformquest element, which
		/// names the free-format question holding them.
		/// </summary>
		protected virtual void AnswerCustomCBCQuestion(XElement oCustomCBC)
		{
			var oName = oCustomCBC.Element("freeformquest");

			AnswerCBCHelper(oCustomCBC, oName.Value, true);
		}

		protected virtual void AnswerCustomMXDQuestion(XElement oCustomMXD)
		{
			var oName = oCustomMXD.Element("freeformquest");

			AnswerMaxDiffHelper(oCustomMXD, oName.Value);
		}

		protected virtual void AnswerFreeFormatQuestion(XElement oFreeFormQuest)
		{
			// Look it up in Responder.Respondent.xmlDataFields and see if there are questions
			// with the same name (case insensitive) and that the one in xmlDataFields isn't of type freeformat
			// If that's the case fill it in, otherwise do not
			var questname = oFreeFormQuest.Element("name");
			var oVars = oFreeFormQuest.Element("vars");
			// Custom CBC and custom MaxDiff fields on the same page are answered here, before the
			// free-format vars, when they name this question as their container.
			var oCustomCBC = Respondent.DataFields
						.Find(x =>
							  IsCustomConjoint(x, "customcbc", questname.Value)
			);
			if (oCustomCBC != null)
			{
				AnswerCustomCBCQuestion(oCustomCBC);
			}

			var oCustomMXD = Respondent.DataFields
						.Find(x =>
							IsCustomConjoint(x, "custommaxdiff", questname.Value)
			);
			if (oCustomMXD != null)
			{
				AnswerCustomMXDQuestion(oCustomMXD);
			}

			// The filter is lazy, so each var is checked just before it is handled and any var
			// already present in DataAnswers is left alone.
			var oDataFields = oVars.Elements("var").Where(x =>
			{
				var oName = x.Element("name");
				return !Respondent.DataAnswers.ContainsKey(oName.Value);
			});

			foreach (var oDataField in oDataFields)
			{
				var name = oDataField.Element("name");
				var type = oDataField.Element("type");
				int iChooseCount;
				switch (type.Value)
				{
					case "RadioVar":
						AnswerFreeFormatRadioCombo(oDataField, ClickRadioCheckBox);
						break;
					case "ComboVar":
						AnswerFreeFormatRadioCombo(oDataField, ChooseComboBox);
						break;
					case "NumericVar":
						// Vars not shown on the page are not answered; ProcessEvents runs instead
						// so subclass events still progress.
						if (Respondent.ElementExistsProperlyInPage(name.Value))
						{
							AnswerNumericQuestion(oDataField);
						}
						else
						{
							ProcessEvents();
						}
						break;
					case "CheckVar":
						// numopts is the number of checkbox options, named strName plus "_1" to
						// "_numopts".
						iChooseCount = (int)oDataField.Element("numopts");
						if (iChooseCount == 0)
						{
							throw new DataGeneratorResponderErrorException(name.Value + " does not have any available options.");
						}

						int iMinChoose;
						if (oDataField.Element("min") != null)
						{
							iMinChoose = (int)oDataField.Element("min");
						}
						else
						{
							iMinChoose = 0;
						}

						int iMaxChoose;
						if (oDataField.Element("max") != null)
						{
							// The maximum is capped at the option count; a missing max allows
							// every option.
							iMaxChoose = Math.Min((int)oDataField.Element("max"), iChooseCount);
						}
						else
						{
							iMaxChoose = iChooseCount;
						}

						var strName = name.Value;
						var oCheckIndices = new List<int>();
						var oIndicesChecked = new HashSet<int>();
						var oIndicesNotChecked = new HashSet<int>();
						var oContextQuest = XElement.Parse(oDataField.ToString());
						oContextQuest.Add(new XElement("variable"));

						// First pass: collects the options present on the page and applies defined
						// values, "1" clicking and "0" recording without touching the page; other
						// defined values are ignored here.
						for (var i = 0; i < iChooseCount; ++i)
						{
							// Look for the answer
							var oName1 = strName + "_" + (i + 1);
							// Check if the hidden div is actually there
							if (!Respondent.ElementExistsProperlyInPage(oName1))
							{
								ProcessEvents();
								continue;
							}
							// Only options present on the page enter the pool for random checks.
							oCheckIndices.Add(i + 1);
							oContextQuest.SetElementValue("variable", oName1);
							var oCannedAnswer = GetDefinedValue(oContextQuest, oName1, false, out var bNoAnswerRequired);
							if (oCannedAnswer == "1")
							{
								oIndicesChecked.Add(i + 1);
								var index = i;
								AnswerQuestion(oDataField, oName1, oCannedAnswer,
											   (n, v) => ClickRadioCheckBox(strName, (index + 1).ToString()));
							}
							else if (oCannedAnswer == "0")
							{
								oIndicesNotChecked.Add(i + 1);
								AnswerQuestion(oDataField, oName1, oCannedAnswer, (n, v) => { });
							}
						}

						// The pool is shuffled so the options checked at random are a random
						// subset.
						oCheckIndices.Shuffle(Randomizer);
						// Next's upper bound is exclusive; e.g. 5 present options, min 1 and max 3
						// give Next(1, 4), so 1 to 3 options are checked in total.
						var iNumChosen = Randomizer.Next(iMinChoose, Math.Min(oCheckIndices.Count, iMaxChoose + 1));
						// Defined checks count toward the total, and iChooseCount becomes the
						// number of options still without an answer.
						iNumChosen -= oIndicesChecked.Count;
						iChooseCount -= oIndicesNotChecked.Count;
						iChooseCount -= oIndicesChecked.Count;
						// Checks shuffled options that have no defined answer until the drawn
						// count is reached.
						for (var i = 0; i < oCheckIndices.Count && iNumChosen > 0; ++i)
						{
							if (oIndicesNotChecked.Contains(oCheckIndices[i]) || !oIndicesChecked.Add(oCheckIndices[i]))
							{
								continue;
							}

							var index = i;
							var oName1 = strName + "_" + oCheckIndices[i];
							AnswerQuestion(oDataField, oName1, "1",
								(n, v) => ClickRadioCheckBox(strName, oCheckIndices[index].ToString()));
							--iNumChosen;
							--iChooseCount;
						}

						// Every remaining unanswered option is recorded as "0" without touching
						// the page.
						for (var i = 0; i < oCheckIndices.Count && iChooseCount > 0; ++i)
						{
							if (oIndicesChecked.Contains(oCheckIndices[i]) ||
								!oIndicesNotChecked.Add(oCheckIndices[i]))
							{
								continue;
							}

							var oName1 = strName + "_" + oCheckIndices[i];
							AnswerQuestion(oDataField, oName1, "0", (n, v) => { });
							--iChooseCount;
						}

						break;
					case "OpenEndVar":
						if (Respondent.ElementExistsProperlyInPage(name.Value))
						{
							AnswerOpenEndQuestion(oDataField);
						}
						else
						{
							ProcessEvents();
						}

						break;
					// Hidden vars take only defined values; with no defined value nothing is
					// submitted.
					case "HiddenVar":
						if (Respondent.ElementExistsProperlyInPage(name.Value))
						{
							var oCannedAnswer = GetDefinedValue(oDataField, name.Value, false, out _);
							if (oCannedAnswer != null)
							{
								AnswerQuestion(oDataField, name.Value, oCannedAnswer, SetValueAttribute);
							}
						}
						else
						{
							ProcessEvents();
						}
						break;
				}
			}
		}
		
		/// <summary>
		/// Answers a free-format radio or combo var with one of its index elements; a var not on
		/// the page is left for ProcessEvents, and a var without indices is an error.
		/// </summary>
		protected virtual void AnswerFreeFormatRadioCombo(XElement oVar, Action<string, string> oAction)
		{
			if (ShouldAnswer(oVar))
			{
				var name = oVar.Element("name");
				if (!Respondent.ElementExistsProperlyInPage(name.Value))
				{
					ProcessEvents();
					return;
				}

				if (oVar.Element("indices") == null)
				{
					throw new DataGeneratorResponderErrorException(name.Value + " does not have any available options.");
				}

				var indices = oVar.Element("indices").Elements("index").Select(x => x.Value).ToArray();
				if (indices.Length == 0)
				{
					throw new DataGeneratorResponderErrorException(name.Value + " does not have any available options.");
				}

				var strValue = indices[Randomizer.Next(indices.Length)];
				var strName = name.Value;
				// A var whose required flag is false lets a defined value mark it as not to be
				// answered.
				AnswerQuestionVariableDistinctValues(oVar, strName, strValue, !(bool)oVar.Element("required"), indices, oAction);
			}
		}

		/// <summary>
		/// True when x is a conjoint of the given type whose freeformquest names the given
		/// free-format question.
		/// </summary>
		protected virtual bool IsCustomConjoint(XElement x, string strConjointType, string strQuestName)
		{
			var questtype = x.Element("type");
			var containingquests = x.Element("freeformquest");
			return questtype.Value == strConjointType && containingquests != null && containingquests.Value == strQuestName;
		}

		/// <summary>
		/// Answers a grid var by var; each var is a row or column, according to questdirection, and
		/// unknown var types are skipped.
		/// </summary>
		protected virtual void AnswerGridQuestion(XElement oGridQuest)
		{
			var oLabels = oGridQuest.Element("vars");
			foreach (var oVar in oLabels.Elements("var"))
			{
				switch (oVar.Element("type").Value)
				{
					case "RadioVar":
						AnswerGridRadio(oGridQuest, oVar);
						break;
					case "ComboVar":
						AnswerGridCombo(oGridQuest, oVar);
						break;
					case "CheckVar":
						AnswerGridChecks(oGridQuest, oVar);
						break;
					case "NumericVar":
						AnswerGridNumeric(oGridQuest, oVar);
						break;
					case "OpenEndVar":
						AnswerGridOpenEnd(oGridQuest, oVar);
						break;
					case "RankVar":
						AnswerGridRanking(oGridQuest, oVar);
						break;
					case "ConsumVar":
						AnswerGridConstantSum(oGridQuest, oVar);
						break;
				}
			}
		}

		/// <summary>
		/// Picks one answer for a grid radio row or column; optional vars may be skipped by
		/// ShouldAnswer.
		/// </summary>
		protected virtual void AnswerGridRadio(XElement oGridQuest, XElement oVar)
		{
            if (!ShouldAnswer(oVar))
            {
				return;
            }
			var strDir = oGridQuest.Element("questdirection").Value;
			// With questdirection "rows" each var is a row answered across the column indices;
			// otherwise it is a column answered across the row indices.
			var oIndices = oGridQuest.Element(strDir == "rows" ? "colindices" : "rowindices");
			var oVarName = oVar.Element("name");
			var strAnswers = oIndices.Value.Split(',');
			var strValue = strAnswers[Randomizer.Next(strAnswers.Length)];

			var strName = oVarName.Value;
			// The grid click target joins name and value, e.g. var "Q1_r2" with value "3" gives
			// "Q1_r2_3".
			AnswerQuestionVariableDistinctValues(oVar, strName, strValue, !(bool)oVar.Element("required"), strAnswers, (n, v) => ClickRadioCheckBoxGrid(n + "_" + v));

			// Other-specify texts are answered only when the var actually received an answer.
			if (Respondent.DataAnswers.ContainsKey(strName))
			{
				AnswerGridOtherSpecifies(oGridQuest, oVar, strValue);
			}
		}

		/// <summary>
		/// Answers each cell of a grid combo var, first applying defined values and then filling a
		/// random number of further cells with random combo options.
		/// </summary>
		protected virtual void AnswerGridCombo(XElement oGridQuest, XElement oVar)
		{
			var strDir = oGridQuest.Element("questdirection").Value;
			var oIndices = oGridQuest.Element(strDir == "rows" ? "colindices" : "rowindices");
			var oCannedAnswers = oVar.Element("indices");
			var strAnswers = oIndices.Value.Split(',');
			var strCannedAnswers = oCannedAnswers.Value.Split(',');
			var bValueRequired = (bool)oVar.Element("required");

			var oIndicesDef = new HashSet<string>();
			var oIndicesChecked = new HashSet<string>();
			var oContextQuest = XElement.Parse(oVar.ToString());
			oContextQuest.Add(new XElement("variable"));
			foreach (var strAnswer in strAnswers)
			{
				var strName = GetGridVarName(oVar, strDir, strAnswer);
				oContextQuest.SetElementValue("variable", strName);
				// Optional vars pass the not-required flag so a definition can mark a cell as not
				// to be answered; such cells are never filled at random.
				var strCannedValue = GetDefinedValue(oContextQuest, strName, !bValueRequired, out var bNoAnswerRequired);
				if (bNoAnswerRequired)
				{
					oIndicesDef.Add(strName);
				}
				else if (strCannedValue != null)
				{
					// A defined cell value must be one of the var's own combo options.
					if (Array.IndexOf(strCannedAnswers, strCannedValue) != -1)
					{
						oIndicesChecked.Add(strName);
						AnswerQuestion(oVar, strName, strCannedValue, ChooseComboBox);
						if (strDir == "rows")
						{
							AnswerGridColOtherSpecifies(oGridQuest, oVar, strAnswer);
						}
						else
						{
							AnswerGridRowOtherSpecifies(oGridQuest, oVar, strAnswer);
						}
					}
					else
					{
						throw new DataGeneratorResponderErrorException("Expected " + string.Join(",", strCannedAnswers) + " for " + strName + " but found: " + strCannedValue);
					}
				}
			}

			// Required vars fill every cell, others fill 0 to n cells; e.g. 4 cells, optional,
			// draw 3, with one defined and one marked unanswered leaves 1 random cell.
			var iChecks = (bool)oVar.Element("required") ? strAnswers.Length : Randomizer.Next(strAnswers.Length + 1);
			iChecks -= oIndicesChecked.Count;
			iChecks -= oIndicesDef.Count;
			// Shuffling in place picks which cells are filled at random.
			strAnswers.Shuffle(Randomizer);
			for (var i = 0; i < strAnswers.Length && iChecks > 0; ++i)
			{
				var strAnswer = strAnswers[i];
				var strName = GetGridVarName(oVar, strDir, strAnswer);
				// Add returns false for cells already filled, so a cell is never answered twice.
				if (oIndicesDef.Contains(strName) || !oIndicesChecked.Add(strName))
				{
					continue;
				}

				--iChecks;

				// Do combo things
				AnswerQuestion(oVar, strName, strCannedAnswers[Randomizer.Next(strCannedAnswers.Length)], ChooseComboBox);
				if (strDir == "rows")
				{
					AnswerGridColOtherSpecifies(oGridQuest, oVar, strAnswer);
				}
				else
				{
					AnswerGridRowOtherSpecifies(oGridQuest, oVar, strAnswer);
				}
			}

			// The var's own other-specify is offered once any cell was answered; the empty index
			// is not used on that path.
			if (oIndicesChecked.Count > 0)
			{
				if (strDir == "rows")
				{
					AnswerGridRowOtherSpecifies(oGridQuest, oVar, "");
				}
				else
				{
					AnswerGridColOtherSpecifies(oGridQuest, oVar, "");
				}
			}
        }

		/// <summary>
		/// Answers a grid checkbox var cell by cell with the same rules as AnswerChecks: defined
		/// values first, a random total between min and max, and exclusive options that leave only
		/// one option checked.
		/// </summary>
		protected virtual void AnswerGridChecks(XElement oGridQuest, XElement oVar)
		{
			var strDir = oGridQuest.Element("questdirection").Value;
			var oIndices = oGridQuest.Element(strDir == "rows" ? "colindices" : "rowindices");
			var oExclusives = oVar.Element("exclusiveindices");
			var oMin = oVar.Element("min");
			var oMax = oVar.Element("max");
			var strAnswers = oIndices.Value.Split(',');
			// Empty entries are removed so an empty exclusive list gives an empty set.
			var oExclusiveIndices = new HashSet<string>(oExclusives.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			// An empty min means 0 and an empty max means all cells; a given max is capped at the
			// cell count.
			var iMin = oMin.Value != "" ? (int)oMin : 0;
			var iMax = oMax.Value != "" ? Math.Min((int)oMax, strAnswers.Length) : strAnswers.Length;
			var oIndicesChecked = new HashSet<int>();
			var oIndicesNotChecked = new HashSet<int>();
			var oExclusiveIndicesChecked = new HashSet<int>();
			// The total number of checks is drawn before the defined values are read, inclusive of
			// both bounds.
			var iTotalChecked = Randomizer.Next(iMin, iMax + 1);
			var oContextQuest = XElement.Parse(oVar.ToString());
			oContextQuest.Add(new XElement("variable"));
			for (var i = 0; i < strAnswers.Length; ++i)
			{
				var strName = GetGridVarName(oVar, strDir, strAnswers[i]);
				oContextQuest.SetElementValue("variable", strName);
				var strAnswer = GetDefinedValue(oContextQuest, strName, false, out var bNoAnswerRequired);
				// Defined "1" checks a cell, "0" keeps it unchecked, and any other non-null value
				// stops generation.
				if (strAnswer == "1")
				{
					oIndicesChecked.Add(i);
					if (oExclusiveIndices.Contains(strAnswers[i]))
					{
						oExclusiveIndicesChecked.Add(i);
					}
				}
				else if (strAnswer == "0")
				{
					oIndicesNotChecked.Add(i);
				}
				else if (strAnswer != null)
				{
					throw new DataGeneratorResponderErrorException("Invalid value for " + strName + ": " + strAnswer);
				}
			}

			var bExclusiveFound = false;
			// Several defined exclusive checks keep one of them at random and drop every other
			// check; a single exclusive check keeps only itself.
			if (oExclusiveIndicesChecked.Count > 1)
			{
				oIndicesChecked.Clear();
				oIndicesChecked.Add(oExclusiveIndicesChecked.ToArray()[Randomizer.Next(oExclusiveIndicesChecked.Count)]);
				bExclusiveFound = true;
			}
			else if (oExclusiveIndicesChecked.Count > 0)
			{
				oIndicesChecked = oExclusiveIndicesChecked;
				bExclusiveFound = true;
			}

			if (!bExclusiveFound)
			{
				// Defined answers, checked or not, count toward the drawn total; e.g. total 3 with
				// one defined "1" and one defined "0" adds one random check.
				for (var i = oIndicesChecked.Count + oIndicesNotChecked.Count; i < iTotalChecked && oIndicesChecked.Count < strAnswers.Length; ++i)
				{
					var index = Randomizer.Next(strAnswers.Length);
					// Redraws until it hits a cell that is neither defined as unchecked nor
					// already checked.
					while (oIndicesNotChecked.Contains(index) || !oIndicesChecked.Add(index))
					{
						index = Randomizer.Next(strAnswers.Length);
					}

					if (oExclusiveIndices.Contains(strAnswers[index]))
					{
						oExclusiveIndicesChecked.Add(index);
					}
				}
				// Random checks are also cut down to one cell if any exclusive option was hit.
				if (oExclusiveIndicesChecked.Count > 1)
				{
					oIndicesChecked.Clear();
					oIndicesChecked.Add(oExclusiveIndicesChecked.ToArray()[Randomizer.Next(oExclusiveIndicesChecked.Count)]);
				}
				else if (oExclusiveIndicesChecked.Count > 0)
				{
					oIndicesChecked = oExclusiveIndicesChecked;
				}
			}

			// Every cell is recorded, checked cells with a grid click and the rest as "0" without
			// touching the page.
			for (var i = 0; i < strAnswers.Length; ++i)
			{
				var strName = GetGridVarName(oVar, strDir, strAnswers[i]);
				if (oIndicesChecked.Contains(i))
				{
					AnswerQuestion(oVar, strName, "1", (n, v) => ClickRadioCheckBoxGrid(n));
					if (strDir == "rows")
					{
						AnswerGridColOtherSpecifies(oGridQuest, oVar, strAnswers[i]);
					}
					else
					{
						AnswerGridRowOtherSpecifies(oGridQuest, oVar, strAnswers[i]);
					}
				}
				else
				{
					AnswerQuestion(oVar, strName, "0", (n, v) => { });
				}
			}

			// The var's own other-specify is always offered for check grids, even with no cell
			// checked.
			if (strDir == "rows")
			{
				AnswerGridRowOtherSpecifies(oGridQuest, oVar, "");
			}
			else
			{
				AnswerGridColOtherSpecifies(oGridQuest, oVar, "");
			}
		}

		/// <summary>
		/// Answers each cell of a grid numeric var: defined values first, then a random set of
		/// further cells with the N/A value, a decimal or a whole number.
		/// </summary>
		protected virtual void AnswerGridNumeric(XElement oGridQuest, XElement oVar)
		{
			var strDir = oGridQuest.Element("questdirection").Value;
			var oIndices = oGridQuest.Element(strDir == "rows" ? "colindices" : "rowindices");
			var strAnswers = oIndices.Value.Split(',');
			var bValueRequired = (bool)oVar.Element("required");
			// Required vars fill every cell, optional ones 0 to n cells, less those answered or
			// marked by definitions.
			var iChecks = bValueRequired ? strAnswers.Length : Randomizer.Next(strAnswers.Length + 1);
			var oIndicesDef = new HashSet<string>();
			var oIndicesChecked = new HashSet<string>();
			var oContextQuest = XElement.Parse(oVar.ToString());
			oContextQuest.Add(new XElement("variable"));
			foreach (var strAnswer in strAnswers)
			{
				var strName = GetGridVarName(oVar, strDir, strAnswer);
				oContextQuest.SetElementValue("variable", strName);
				var strCannedValue = GetDefinedValue(oContextQuest, strName, !bValueRequired, out var bNoAnswerRequired);
				if (bNoAnswerRequired)
				{
					oIndicesDef.Add(strName);
				}
				else if (strCannedValue != null)
				{
					oIndicesChecked.Add(strName);
					AnswerQuestion(oVar, strName, strCannedValue, SetValueAttribute);
					if (strDir == "rows")
					{
						AnswerGridColOtherSpecifies(oGridQuest, oVar, strAnswer);
					}
					else
					{
						AnswerGridRowOtherSpecifies(oGridQuest, oVar, strAnswer);
					}
				}
			}

			iChecks -= oIndicesChecked.Count;
			iChecks -= oIndicesDef.Count;
			strAnswers.Shuffle(Randomizer);
			for (var i = 0; i < strAnswers.Length && iChecks > 0; ++i)
			{
				var strAnswer = strAnswers[i];
				var strName = GetGridVarName(oVar, strDir, strAnswer);
				// ReportingInfo is set before each conversion so that a failed number conversion
				// is reported against the field being read.
				Respondent.ReportingInfo["name"] = strName;
				if (!oIndicesDef.Contains(strName) && oIndicesChecked.Add(strName))
				{
					--iChecks;
					Respondent.ReportingInfo["field"] = "N/A Value";
					var oNa = oVar.Element("na");
					// The N/A value is used when the draw from 0 to 100 is above AnswerRate.
					if (oNa != null && Randomizer.Next(101) > AnswerRate)
					{
						Respondent.ReportingInfo["message"] = "An invalid value was found for N/A Value.  Expected a number but the following value was returned '" + oNa.Value + "'";
						AnswerQuestion(oVar, strName, oNa.Value, SetValueAttribute);
					}
					else if ((bool)oVar.Element("decimal"))
					{
						Respondent.ReportingInfo["field"] = "Minimum Value";
						Respondent.ReportingInfo["message"] = "An invalid value was found for Minimum Value.  Expected a number but the following value was returned '" + oVar.Element("min").Value + "'";
						var fMin = (double)oVar.Element("min");
						Respondent.ReportingInfo["field"] = "Maximum Value";
						Respondent.ReportingInfo["message"] = "An invalid value was found for Maximum Value.  Expected a number but the following value was returned '" + oVar.Element("max").Value + "'";
						var fMax = (double)oVar.Element("max");
						var iMin = Convert.ToInt32(Math.Floor(fMin));
						var iMax = Convert.ToInt32(Math.Floor(fMax));
						// The fraction sums two draws in [0, 1); e.g. min 1.5 and max 4.2 give a
						// whole part of 1 to 3 plus up to just under 2, capped at 4.2 and
						// formatted with at most two decimals.
						var iFrac = Randomizer.NextDouble() + Randomizer.NextDouble();

						AnswerQuestion(oVar, strName, Math.Min(Randomizer.Next(iMin, iMax) + iFrac, fMax).ToString("0.##", FormatProvider), SetValueAttribute);
					}
					else
					{
						Respondent.ReportingInfo["name"] = strName;
						Respondent.ReportingInfo["field"] = "Minimum Value";
						Respondent.ReportingInfo["message"] = "An invalid value was found for Minimum Value.  Expected a number but the following value was returned '" + oVar.Element("min").Value + "'";
						var iMin = (int)oVar.Element("min");
						Respondent.ReportingInfo["field"] = "Maximum Value";
						Respondent.ReportingInfo["message"] = "An invalid value was found for Maximum Value.  Expected a number but the following value was returned '" + oVar.Element("max").Value + "'";
						var iMax = (int)oVar.Element("max");
						// Whole-number cells use an inclusive range, e.g. min 1 and max 5 give 1
						// to 5.
						AnswerQuestion(oVar, strName, Randomizer.Next(iMin, iMax + 1).ToString(), SetValueAttribute);
					}

					if (strDir == "rows")
					{
						AnswerGridColOtherSpecifies(oGridQuest, oVar, strAnswers[i]);
					}
					else
					{
						AnswerGridRowOtherSpecifies(oGridQuest, oVar, strAnswers[i]);
					}
				}
			}

			if (oIndicesChecked.Count > 0)
			{
				if (strDir == "rows")
				{
					AnswerGridRowOtherSpecifies(oGridQuest, oVar, "");
				}
				else
				{
					AnswerGridColOtherSpecifies(oGridQuest, oVar, "");
				}
			}
        }

		/// <summary>
		/// Answers each cell of a grid open-end var with text cut from the filler, in shuffled
		/// order.
		/// </summary>
		protected virtual void AnswerGridOpenEnd(XElement oGridQuest, XElement oVar)
		{

			var strDir = oGridQuest.Element("questdirection").Value;
			var oIndices = oGridQuest.Element(strDir == "rows" ? "colindices" : "rowindices");
			var strAnswers = oIndices.Value.Split(',');
			strAnswers.Shuffle(Randomizer);
			var oContextQuest = XElement.Parse(oVar.ToString());
			oContextQuest.Add(new XElement("variable"));
			foreach (var strAnswer in strAnswers)
			{
				var strName = GetGridVarName(oVar, strDir, strAnswer);
				var iMin = (int)oVar.Element("min");
				// Cells with a zero minimum are left blank on a draw below AnswerRate.
				if (iMin == 0 && Randomizer.Next(101) < AnswerRate)
				{
					continue;
				}

				var iMax = (int)oVar.Element("max");
				// The upper bound here is exclusive, so a length of exactly max is never drawn.
				// The retry loop avoids empty text when min is 0 and max is above 1.
				var iLength = Randomizer.Next(iMin, iMax);
				while (iLength == 0 && iMax > 1)
				{
					iLength = Randomizer.Next(iMin, iMax);
				}

				var strValue = GetLoremIpsum(iLength);
				oContextQuest.SetElementValue("variable", strName);
				// A zero minimum makes the cell optional, so a definition may mark it as not to be
				// answered.
				TryAnswerQuestion(oContextQuest, strName, strValue, SetValueAttribute, s => true, iMin == 0);
				// Other-specify texts follow only cells that were actually answered.
				if (!Respondent.DataAnswers.ContainsKey(strName))
				{
					continue;
				}

				if (strDir == "rows")
				{
					AnswerGridColOtherSpecifies(oGridQuest, oVar, strAnswer);
				}
				else
				{
					AnswerGridRowOtherSpecifies(oGridQuest, oVar, strAnswer);
				}
			}

			if (strDir == "rows")
			{
				AnswerGridRowOtherSpecifies(oGridQuest, oVar, "");
			}
			else
			{
				AnswerGridColOtherSpecifies(oGridQuest, oVar, "");
			}
        }

		/// <summary>
		/// Splits a total across the cells of a grid constant-sum var through
		/// AnswerConstantSumHelper; optional vars may be skipped by ShouldAnswer.
		/// </summary>
		protected virtual void AnswerGridConstantSum(XElement oGridQuest, XElement oVar)
		{
            if (!ShouldAnswer(oVar))
            {
    			return;
            }

			var oDir = oGridQuest.Element("questdirection");
			var strVarDir = oDir.Value;
			var oIndices = oGridQuest.Element(strVarDir == "rows" ? "colindices" : "rowindices");
			string oGetName(string s) => GetGridVarName(oVar, strVarDir, s);
			var strIndices = oIndices.Value.Split(',');
			Action<string> oOtherSpecify;
			if (strVarDir == "rows")
			{
				oOtherSpecify = s => AnswerGridColOtherSpecifies(oGridQuest, oVar, s);
				// The var's own other-specify is offered before the cells, and each cell with a
				// value offers the other-direction one.
				AnswerGridRowOtherSpecifies(oGridQuest, oVar, "");
			}
			else
			{
				oOtherSpecify = s => AnswerGridRowOtherSpecifies(oGridQuest, oVar, s);
				AnswerGridColOtherSpecifies(oGridQuest, oVar, "");
			}

			var oConsum = oVar.Element("consum");
			AnswerConstantSumHelper(oVar, strIndices, oConsum.Value, oGetName, oOtherSpecify);
		}

		/// <summary>
		/// Ranks the cells of a grid ranking var with 1-based ranks, keeping defined ranks and
		/// giving the lowest unused ranks to cells picked at random.
		/// </summary>
		protected virtual void AnswerGridRanking(XElement oGridQuest, XElement oVar)
		{
			if (!this.ShouldAnswer(oVar))
			{
				return;
			}

			var strDir = oGridQuest.Element("questdirection").Value;
			var oIndices = oGridQuest.Element(strDir == "rows" ? "colindices" : "rowindices");
			var strAnswers = oIndices.Value.Split(',');
			// -1 marks a missing bound; the count is drawn only when both bounds are present.
			var iMin = oVar.Element("min") != null ? (int)oVar.Element("min") : -1;
			var iMax = oVar.Element("max") != null ? (int)oVar.Element("max") : -1;
			var bValueRequired = (bool)oVar.Element("required");
			var oIndicesDef = new HashSet<string>();
			var oIndicesChecked = new HashSet<string>();
			var oIndicesGiven = new HashSet<int>();
			var oContextQuest = XElement.Parse(oVar.ToString());
			oContextQuest.Add(new XElement("variable"));
			foreach (var strAnswer in strAnswers)
			{
				var strName = GetGridVarName(oVar, strDir, strAnswer);
				oContextQuest.SetElementValue("variable", strName);
				var strCannedValue = GetDefinedValue(oContextQuest, strName, !bValueRequired, out var bNoAnswerRequired);
				if (bNoAnswerRequired)
				{
					oIndicesDef.Add(strName);
				}
				else if (strCannedValue != null)
				{
					oIndicesChecked.Add(strName);
					if (!int.TryParse(strCannedValue, out var iCannedAnswer))
					{
						throw new DataGeneratorResponderErrorException("Expected a whole number for " + strName + " but found: " + strCannedValue);
					}

					// Ranks are held 0-based in oIndicesGiven, so rank 3 is stored as 2.
					oIndicesGiven.Add(iCannedAnswer - 1);
					AnswerQuestion(oVar, strName, strCannedValue, SetValueAttribute);
					if (strDir == "rows")
					{
						AnswerGridColOtherSpecifies(oGridQuest, oVar, strAnswer);
					}
					else
					{
						AnswerGridRowOtherSpecifies(oGridQuest, oVar, strAnswer);
					}
				}
			}

			// Without both bounds every cell is ranked.
			var iChecks = strAnswers.Length;
			if (iMin != -1 && iMax != -1)
			{
				iChecks = Randomizer.Next(iMin, iMax + 1);
			}
			iChecks -= oIndicesDef.Count;
			iChecks -= oIndicesChecked.Count;
			strAnswers.Shuffle(Randomizer);
			for (var i = 0; i < strAnswers.Length && iChecks > 0; ++i)
			{
				var strAnswer = strAnswers[i];
				var strName = GetGridVarName(oVar, strDir, strAnswer);
				if (oIndicesDef.Contains(strName) || !oIndicesChecked.Add(strName))
				{
					continue;
				}

				// Finds the lowest unused rank; e.g. with ranks 1 and 3 given, the next cell gets
				// 2 and the one after gets 4.
				var iNext = 0;
				while (!oIndicesGiven.Add(iNext) && iNext < strAnswers.Length)
				{
					++iNext;
				}

				// Stops once every rank up to the cell count is used.
				if (strAnswers.Length == iNext)
				{
					break;
				}

				AnswerQuestion(oVar, strName, (iNext + 1).ToString(), SetValueAttribute);
				if (strDir == "rows")
				{
					AnswerGridColOtherSpecifies(oGridQuest, oVar, strAnswer);
				}
				else
				{
					AnswerGridRowOtherSpecifies(oGridQuest, oVar, strAnswer);
				}

				--iChecks;
			}

			if (oIndicesChecked.Count > 0)
			{
				if (strDir == "rows")
				{
					AnswerGridRowOtherSpecifies(oGridQuest, oVar, "");
				}
				else
				{
					AnswerGridColOtherSpecifies(oGridQuest, oVar, "");
				}
			}
        }

		/// <summary>
		/// Offers both row and column other-specify texts for the given index.
		/// </summary>
		protected virtual void AnswerGridOtherSpecifies(XElement oGridQuest, XElement oVar, string strIndex)
		{
			AnswerGridRowOtherSpecifies(oGridQuest, oVar, strIndex);
			AnswerGridColOtherSpecifies(oGridQuest, oVar, strIndex);
		}

		protected virtual void AnswerGridRowOtherSpecifies(XElement oGridQuest, XElement oVar, string strIndex)
		{
			AnswerGridDirOtherSpecifies(oGridQuest, oVar, strIndex, "rowotherindices", "rows", "_r");
		}

		protected virtual void AnswerGridColOtherSpecifies(XElement oGridQuest, XElement oVar, string strIndex)
		{
			AnswerGridDirOtherSpecifies(oGridQuest, oVar, strIndex, "colotherindices", "cols", "_c");
		}

		/// <summary>
		/// Answers one other-specify text of a grid. If the grid runs in this direction, the entry
		/// whose index ends the var name is used, e.g. var "Q1_r3" with suffix "_r" matches index 3
		/// and writes "Q1_r3_other", and strIndex is ignored. Otherwise the entry whose index
		/// equals strIndex is used, writing e.g. "Q1_c2_other" from grid "Q1".
		/// </summary>
		protected virtual void AnswerGridDirOtherSpecifies(XElement oGridQuest,
														  XElement oVar,
														  string strIndex,
														  string strDirKey,
														  string strDirstring,
														  string strDirSuffix
		)
		{
			var strDir = oGridQuest.Element("questdirection").Value;

			var oColOtherIndices = oGridQuest.Element(strDirKey);
			// Grids without other-specify entries in this direction do nothing.
			if (oColOtherIndices == null)
			{
				return;
			}

			XElement oOtherSpec;
			string strOtherVarName;
			var oName = oVar.Element("name");
			if (strDir == strDirstring)
			{
				oOtherSpec = oColOtherIndices.Elements("otherspecify").FirstOrDefault(x =>
								 {
									 var oIndex = x.Element("index");
									 return oName.Value.EndsWith(strDirSuffix + oIndex.Value, StringComparison.Ordinal);
								 }
				);
				strOtherVarName = oName.Value + "_other";
			}
			else
			{
				oOtherSpec = oColOtherIndices.Elements("otherspecify")
											.FirstOrDefault(x => x.Element("index").Value == strIndex);
				strOtherVarName = oGridQuest.Element("name").Value + strDirSuffix + strIndex + "_other";
			}

			// An other-specify already answered, for example by an earlier cell, is not answered
			// again.
			if (oOtherSpec == null || Respondent.DataAnswers.ContainsKey(strOtherVarName))
			{
				return;
			}

			var iMax = (int)oOtherSpec.Element("max");
			var iMin = (int)oOtherSpec.Element("min");
			// With a zero minimum the text is skipped on a draw above AnswerRate.
			if (iMin == 0 && Randomizer.Next(101) > AnswerRate)
			{
				return;
			}

			// Length is inclusive of max; a zero draw is retried while max is positive so an
			// answered text is never empty.
			var iLength = Randomizer.Next(iMin, iMax + 1);
			while (iLength == 0 && iMax > 0)
			{
				iLength = Randomizer.Next(iMin, iMax + 1);
			}

			var strValue = GetLoremIpsum(iLength);
			var oContextQuest = XElement.Parse(oVar.ToString());
			// The context copy names the other-specify variable so definitions can address it.
			oContextQuest.Add(new XElement("variable", strOtherVarName));
			TryAnswerQuestion(oContextQuest, strOtherVarName, strValue, SetValueAttribute, s => true);
		}

		/// <summary>
		/// Uses the question name for best, worst and anchor variables.
		/// </summary>
		protected virtual void AnswerMaxDiffQuestion(XElement oMaxDiffQuest)
		{
			var oName = oMaxDiffQuest.Element("name");
			AnswerMaxDiffHelper(oMaxDiffQuest, oName.Value);
		}

		/// <summary>
		/// Answers a numeric question with the N/A value, a decimal or a whole number; optional
		/// questions may be skipped by ShouldAnswer.
		/// </summary>
		protected virtual void AnswerNumericQuestion(XElement oNumQuest)
		{
            if (!ShouldAnswer(oNumQuest))
            {
				return;
            }
			var oName = oNumQuest.Element("name");
			var oNa = oNumQuest.Element("na");
			var strName = oName.Value;
			var bValueRequired = (bool)oNumQuest.Element("required");

			// The N/A value is chosen on a draw above AnswerRate, so a rate of 100 never picks it.
			if (oNa != null && Randomizer.Next(101) > AnswerRate)
			{
				TryAnswerQuestion(oNumQuest, strName, oNa.Value, SetValueAttribute, s => true, !bValueRequired);
				return;
			}

			string strValue;
			// The whole part comes from Next(floor(min), floor(max)) and two NextDouble draws add
			// up to just under 2; the sum is capped at max and formatted with at most two
			// decimals.
			if ((bool)oNumQuest.Element("decimal"))
			{
				var fMin = (double)oNumQuest.Element("min");
				var fMax = (double)oNumQuest.Element("max");
				var iMin = Convert.ToInt32(Math.Floor(fMin));
				var iMax = Convert.ToInt32(Math.Floor(fMax));
				var iFrac = Randomizer.NextDouble() + Randomizer.NextDouble();
				strValue = Math.Min(Randomizer.Next(iMin, iMax) + iFrac, fMax).ToString("0.##", FormatProvider);
			}
			else
			{
				var iMin = (int)oNumQuest.Element("min");
				var iMax = (int)oNumQuest.Element("max");
				// Whole-number answers include both bounds.
				strValue = Randomizer.Next(iMin, iMax + 1).ToString();
			}
			TryAnswerQuestion(oNumQuest, strName, strValue, SetValueAttribute, s => true, !bValueRequired);
		}

		/// <summary>
		/// Answers the other-specify text tied to one option index, named question plus "_" plus
		/// index plus "_other", e.g. "Q7_5_other"; options without an otherspecify entry do
		/// nothing.
		/// </summary>
		protected virtual void AnswerOtherSpecify(XElement oQuest, string strIndex)
		{
			var oOtherIndices = oQuest.Element("otherindices");
			if (oOtherIndices == null)
			{
				return;
			}

			var oOtherSpec =
				oOtherIndices.Elements("otherspecify").FirstOrDefault(x => x.Element("index").Value == strIndex);
			if (oOtherSpec == null)
			{
				return;
			}

			var iMax = (int)oOtherSpec.Element("max");
			var iMin = (int)oOtherSpec.Element("min");
			// Optional texts (min 0) are skipped on a draw above AnswerRate.
			if (iMin == 0 && Randomizer.Next(101) > AnswerRate)
			{
				return;
			}

			var iLength = Randomizer.Next(iMin, iMax + 1);
			while (iLength == 0 && iMax > 0)
			{
				iLength = Randomizer.Next(iMin, iMax + 1);
			}

			var strValue = GetLoremIpsum(iLength);
			var oName = oQuest.Element("name");
			var strOtherVarName = oName.Value + "_" + strIndex + "_other";
			var oContextQuest = XElement.Parse(oQuest.ToString());
			oContextQuest.Add(new XElement("variable", strOtherVarName));
			TryAnswerQuestion(oContextQuest, strOtherVarName, strValue, SetValueAttribute, s => true);
		}

		/// <summary>
		/// Writes filler text between min and max characters; with a zero minimum the question is
		/// optional.
		/// </summary>
		protected virtual void AnswerOpenEndQuestion(XElement oOeQuest)
		{
			var iMin = (int)oOeQuest.Element("min");
			// A zero minimum leaves the question blank on a draw below AnswerRate.
			if (iMin == 0 && Randomizer.Next(101) < AnswerRate)
			{
				return;
			}

			var iMax = (int)oOeQuest.Element("max");
			// Length includes max here, and a zero draw is retried while max is positive.
			var iLength = Randomizer.Next(iMin, iMax+1);
			while (iLength == 0 && iMax > 0)
			{
				iLength = Randomizer.Next(iMin, iMax + 1);
			}

			var strValue = GetLoremIpsum(iLength);
			var oName = oOeQuest.Element("name");
			var strName = oName.Value;
			TryAnswerQuestion(oOeQuest, strName, strValue, SetValueAttribute, s => true, iMin == 0);
		}

		/// <summary>
		/// Ranks options with 1-based ranks, keeping defined ranks and giving the lowest unused
		/// ranks to randomly picked options; subtype "combo" selects ranks from combo boxes, every
		/// other subtype sets values.
		/// </summary>
		protected virtual void AnswerRankingQuestion(XElement oRankQuest)
		{
            if (!ShouldAnswer(oRankQuest))
            {
				return;
            }
			var oIndices = oRankQuest.Element("indices");
			var oName = oRankQuest.Element("name");
			var oSubType = oRankQuest.Element("subtype");
			var oStrIndices = oIndices.Value.Split(',');
			// numranks is the default number of ranked options, replaced by a random count when
			// both min and max are present.
			var iRanks = (int)oRankQuest.Element("numranks");
			var strName = oName.Value;
			var iMin = oRankQuest.Element("min") != null ? (int)oRankQuest.Element("min") : -1;
			var iMax = oRankQuest.Element("max") != null ? (int)oRankQuest.Element("max") : -1;
			var bValueRequired = (bool)oRankQuest.Element("required");
			Action<string, string> oAction;
			if (oSubType.Value == "combo")
			{
				oAction = ChooseComboBox;
			}
			else
			{
				oAction = SetValueAttribute;
			}

			var oIndicesDef = new HashSet<string>();
			var oIndicesChecked = new HashSet<string>();
			var oIndicesGiven = new HashSet<int>();
			var oContextQuest = XElement.Parse(oRankQuest.ToString());
			oContextQuest.Add(new XElement("variable"));
			foreach (var strIndex in oStrIndices)
			{
				oContextQuest.SetElementValue("variable", strName + "_" + strIndex);
				var strCannedValue = GetDefinedValue(oContextQuest, strName + "_" + strIndex, !bValueRequired, out var bNoAnswerRequired);
				if (bNoAnswerRequired)
				{
					oIndicesDef.Add(strIndex);
				}
				else if (strCannedValue != null)
				{
					oIndicesChecked.Add(strIndex);
					if (!int.TryParse(strCannedValue, out var iCannedAnswer))
					{
						throw new DataGeneratorResponderErrorException("Expected a whole number for " + strName + "_" + strIndex + " but found: " + strCannedValue);
					}

					oIndicesGiven.Add(iCannedAnswer - 1);
					AnswerQuestion(oRankQuest, strName + "_" + strIndex, strCannedValue, oAction);
					AnswerOtherSpecify(oRankQuest, strIndex);
				}
			}

			// Shuffling decides which options receive the random ranks.
			oStrIndices.Shuffle(Randomizer);
			if (iMin != -1 && iMax != -1)
			{
				iRanks = Randomizer.Next(iMin, iMax + 1);
			}
			// Defined ranks and options marked unanswered count toward the number to rank.
			iRanks -= oIndicesChecked.Count;
			iRanks -= oIndicesDef.Count;
			for (var i = 0; i < oStrIndices.Length && iRanks > 0; ++i)
			{
				if (oIndicesDef.Contains(oStrIndices[i]) || !oIndicesChecked.Add(oStrIndices[i]))
				{
					continue;
				}

				// Same lowest-free-rank search as in grid ranking; ranks are stored 0-based.
				var iNext = 0;
				while (!oIndicesGiven.Add(iNext) && iNext < oStrIndices.Length)
				{
					++iNext;
				}

				if (oStrIndices.Length == iNext)
				{
					break;
				}

				AnswerQuestion(oRankQuest, strName + "_" + oStrIndices[i], (iNext + 1).ToString(), oAction);
				AnswerOtherSpecify(oRankQuest, oStrIndices[i]);
				--iRanks;
			}
		}

		/// <summary>
		/// Subtypes are matched in lower case; an unknown subtype is not answered.
		/// </summary>
		protected virtual void AnswerSelectQuestion(XElement oSelQuest)
		{
            var selquesttype = oSelQuest.Element("subtype").Value.ToLower();
            switch (selquesttype)
			{
				case "radio":
					AnswerRadioCombo(oSelQuest, true, ClickRadioCheckBox);
					break;
				case "combo":
					AnswerRadioCombo(oSelQuest, false, ChooseComboBox);
					break;
				case "check":
					AnswerChecks(oSelQuest);
					break;
			}
		}

		/// <summary>
		/// Selects one option at random, or the defined one, and for radios also answers the chosen
		/// option's other-specify.
		/// </summary>
		protected virtual void AnswerRadioCombo(XElement oRadioQuest, bool bHandleOtherSpecify, Action<string, string> oAction)
		{
			if (ShouldAnswer(oRadioQuest))
			{
				var oIndices = oRadioQuest.Element("indices");
				var oName = oRadioQuest.Element("name");
				var oStrIndices = oIndices.Value.Split(',');
				var strSelect = oStrIndices[Randomizer.Next(oStrIndices.Length)];
				var strName = oName.Value;
				AnswerQuestionVariableDistinctValues(oRadioQuest, strName, strSelect, !(bool)oRadioQuest.Element("required"), oStrIndices, oAction);
				if (bHandleOtherSpecify && Respondent.DataAnswers.ContainsKey(strName))
				{
					// The recorded answer, which may come from a definition, decides which
					// option's other-specify is offered.
					AnswerOtherSpecify(oRadioQuest, Respondent.DataAnswers[strName]);
				}
			}
		}

		/// <summary>
		/// Answers a checkbox question: defined values first, then random checks up to a total
		/// drawn between min and max, with exclusive options leaving only one checked; every option
		/// is then recorded as "1" or "0", variables named question plus "_" plus index.
		/// </summary>
		protected virtual void AnswerChecks(XElement oCheckQuest)
		{
			var oIndices = oCheckQuest.Element("indices");
			var oMin = oCheckQuest.Element("min");
			var oMax = oCheckQuest.Element("max");
			var oName = oCheckQuest.Element("name");
			var oExclusives = oCheckQuest.Element("exclusiveindices");

			var oStrIndices = oIndices.Value.Split(',');
			var oExclusiveIndices = new HashSet<string>(oExclusives.Value.Split(new[]{','}, StringSplitOptions.RemoveEmptyEntries));
			// An empty min means 0 and an empty max means all options; a given max is capped at
			// the option count.
			var iMin = oMin.Value != "" ? (int)oMin : 0;
			var iMax = oMax.Value != "" ? Math.Min((int)oMax, oStrIndices.Length) : oStrIndices.Length;
			var strQName = oName.Value;
			
			var oIndicesChecked = new HashSet<int>();
			var oIndicesNotChecked = new HashSet<int>();
			var oExclusiveIndicesChecked = new HashSet<int>();
			var iTotalChecked = Randomizer.Next(iMin, iMax + 1);
			var oContextQuest = XElement.Parse(oCheckQuest.ToString());
			oContextQuest.Add(new XElement("variable"));
			for (var i = 0; i < oStrIndices.Length; ++i)
			{
				var oVarName = strQName + "_" + oStrIndices[i];
				oContextQuest.SetElementValue("variable", oVarName);
				var oValueXel = GetDefinedValue(oContextQuest, oVarName, false, out var bNoAnswerRequired);
				if (oValueXel == "1")
				{
					oIndicesChecked.Add(i);
					if (oExclusiveIndices.Contains(oStrIndices[i]))
					{
						oExclusiveIndicesChecked.Add(i);
					}
				}
				else if (oValueXel == "0")
				{
					oIndicesNotChecked.Add(i);
				}
				else if (oValueXel != null)
				{
					throw new DataGeneratorResponderErrorException("Invalid value for " + oVarName + ": " + oValueXel);
				}
			}

			var bExclusiveFound = false;
			if (oExclusiveIndicesChecked.Count > 1)
			{
				oIndicesChecked.Clear();
				// More than one exclusive option checked by definition keeps one of them at random
				// and nothing else.
				oIndicesChecked.Add(oExclusiveIndicesChecked.ToArray()[Randomizer.Next(oExclusiveIndicesChecked.Count)]);
				bExclusiveFound = true;
			}
			else if (oExclusiveIndicesChecked.Count > 0)
			{
				oIndicesChecked = oExclusiveIndicesChecked;
				bExclusiveFound = true;
			}

			if (!bExclusiveFound)
			{
				// Defined answers of either kind count toward the drawn total before random checks
				// are added.
				for (var i = oIndicesChecked.Count + oIndicesNotChecked.Count; i < iTotalChecked && oIndicesChecked.Count < oStrIndices.Length; ++i)
				{
					var index = Randomizer.Next(oStrIndices.Length);
					while (oIndicesNotChecked.Contains(index) || !oIndicesChecked.Add(index))
					{
						index = Randomizer.Next(oStrIndices.Length);
					}

					if (oExclusiveIndices.Contains(oStrIndices[index]))
					{
						oExclusiveIndicesChecked.Add(index);
					}
				}
				if (oExclusiveIndicesChecked.Count > 1)
				{
					oIndicesChecked.Clear();
					oIndicesChecked.Add(oExclusiveIndicesChecked.ToArray()[Randomizer.Next(oExclusiveIndicesChecked.Count)]);
				}
				else if (oExclusiveIndicesChecked.Count > 0)
				{
					oIndicesChecked = oExclusiveIndicesChecked;
				}
			}


            for (var i = 0; i < oStrIndices.Length; ++i)
            {
	            if (oIndicesChecked.Contains(i))
	            {
		            var index = i;
                    AnswerQuestion(oCheckQuest, strQName + "_" + oStrIndices[i], "1",
						               (n, v) => ClickRadioCheckBox(strQName, oStrIndices[index]));
		            AnswerOtherSpecify(oCheckQuest, oStrIndices[i]);
	            }
	            else
	            {
                    AnswerQuestion(oCheckQuest, strQName + "_" + oStrIndices[i], "0", (n, v) => { });
	            }
            }
		}

		/// <summary>
		/// Answers a shuffled subset of the question's items, one scale option each; required
		/// questions answer every item, optional ones 0 to n items.
		/// </summary>
		protected virtual void AnswerSemanticDiffQuestion(XElement oSemDiffQuest)
		{
			var oIndices = oSemDiffQuest.Element("indices");
			var oOptions = oSemDiffQuest.Element("options");
			var oName = oSemDiffQuest.Element("name");
			var oType = oSemDiffQuest.Element("subtype");
			var oStrIndices = oIndices.Value.Split(',');
			oStrIndices.Shuffle(Randomizer);
			var strInices = oOptions.Value.Split(',');
			var strQName = oName.Value;
			var bValueRequired = (bool)oSemDiffQuest.Element("required");
			var iAnswered = bValueRequired ? oStrIndices.Length : Randomizer.Next(oStrIndices.Length + 1);
			Action<string, string> oAction;
			if (oType.Value == "slider")
			{
				// Sliders also receive the question element so the subclass can read its settings.
				oAction = (n, v) => MoveSlider(n, v, oSemDiffQuest);
			}
			else
			{
				oAction = ClickRadioCheckBox;
			}
			var oContextQuest = XElement.Parse(oSemDiffQuest.ToString());
			oContextQuest.Add(new XElement("variable"));
			for (var i = 0; i < iAnswered; ++i)
			{
				var oVarName = strQName + "_" + oStrIndices[i];
				oContextQuest.SetElementValue("variable", oVarName);
				// Each item draws a random scale option, replaced by a defined value that must be
				// one of the options.
				AnswerQuestionVariableDistinctValues(oContextQuest, oVarName, strInices[Randomizer.Next(strInices.Length)], !bValueRequired, strInices, oAction);
			}
		}

		protected virtual void AnswerRadioConjointQuestion(XElement oConjointQuest)
		{
			AnswerConjointQuestion(oConjointQuest, ClickRadioCheckBox);
		}

		protected virtual void AnswerTextConjointQuestion(XElement oConjointQuest)
		{
			// Numeric conjoint answers are set as values rather than clicked.
			AnswerConjointQuestion(oConjointQuest, (n, v) => SetValueAttribute(n, v));
		}

		protected virtual void AnswerButtonConjointQuestion(XElement oConjointQuest)
		{
			AnswerConjointQuestion(oConjointQuest, ClickCbcTask);
		}

		/// <summary>
		/// Answers a conjoint rating within min and max; min and max both zero mean a random number
		/// in [0, 1) checked against the range 0 to 1.
		/// </summary>
		protected virtual void AnswerConjointQuestion(XElement oConjointQuest, Action<string, string> oAction)
		{
			var oName = oConjointQuest.Element("name");
			var oMin = oConjointQuest.Element("min");
			var oMax = oConjointQuest.Element("max");
			var iMin = (int)oMin;
			var iMax = (int)oMax;

			if (iMin == 0 && iMax == 0)
			{
				var strValue = Randomizer.NextDouble().ToFriendlyString();
				AnswerConjointVariableRange(oConjointQuest, oName.Value, strValue, "0", "1", oAction);
			}
			else
			{
				// Otherwise a whole number from min to max inclusive.
				var strValue = Randomizer.Next(iMin, iMax + 1).ToString();
				AnswerConjointVariableRange(oConjointQuest, oName.Value, strValue, oMin.Value, oMax.Value, oAction);
			}
		}

		/// <summary>
		/// Picks the best item and, unless the question is best-only, a different worst item; a
		/// dual-response anchor adds an answer of 1, 2 or 3.
		/// </summary>
		protected virtual void AnswerMaxDiffHelper(XElement oMaxDiffQuest, string strName)
		{
			var oStrIndices = oMaxDiffQuest.Element("indices").Value.Split(',');
			var oContextQuest = XElement.Parse(oMaxDiffQuest.ToString());
			oContextQuest.Add(new XElement("variable", strName + "_b"));
			var oBestChoice = AnswerConjointVariableDistinctValues(oContextQuest, strName + "_b", oStrIndices[Randomizer.Next(oStrIndices.Length)], oStrIndices, ClickRadioCheckBox);
			
			if (!(bool)oMaxDiffQuest.Element("bestonly"))
			{
				var o = oStrIndices[Randomizer.Next(oStrIndices.Length)];
				// The worst item is redrawn until it differs from the best, which may be a defined
				// best; this needs at least two items.
				while (o == oBestChoice)
				{
					o = oStrIndices[Randomizer.Next(oStrIndices.Length)];
				}

				oContextQuest.SetElementValue("variable", strName + "_w");
				AnswerConjointVariableDistinctValues(oContextQuest, strName + "_w", o, oStrIndices, ClickRadioCheckBox);
			}

			if ((bool)oMaxDiffQuest.Element("dualresponseanchor"))
			{
				// Next(1, 4) yields 1, 2 or 3.
				var oAnchor = Randomizer.Next(1, 4).ToString();
				oContextQuest.SetElementValue("variable", strName + "_anchor");
				AnswerConjointVariableDistinctValues(oContextQuest, strName + "_anchor", oAnchor, new[] { "1", "2", "3" }, ClickRadioCheckBox);
			}
		}

		/// <summary>
		/// Answers with the given value, or with a defined value read as a 1-based position in
		/// oIndices, and returns what was submitted; e.g. defined "2" with items a,b,c submits "b".
		/// </summary>
		protected virtual string AnswerConjointVariableDistinctValues(XElement oQuest, string strName, string strAnswer, IList<string> oIndices, Action<string, string> oAction)
		{
			var oValueXel = GetDefinedValue(oQuest, strName, false, out var _);
			if (oValueXel == null)
			{
				AnswerQuestion(oQuest, strName, strAnswer, oAction);
				return strAnswer;
			}


			if (int.TryParse(oValueXel, out var iOption))
			{
				if (1 <= iOption && iOption <= oIndices.Count)
				{
					strAnswer = oIndices[iOption-1];
					AnswerQuestion(oQuest, strName, strAnswer, oAction);
				}
				else
				{
					// Positions outside 1 to the item count, or non-numbers, stop generation with
					// an error.
					throw new DataGeneratorResponderErrorException("Expected a number between 1 and " + oIndices.Count + " for " + strName + "but found: " + oValueXel);
				}
			}
			else
			{
				throw new DataGeneratorResponderErrorException("Expected a number for " + strName + " but found: " + oValueXel);
			}

			return strAnswer;
		}

		/// <summary>
		/// Answers with the given value, or with a defined number that must lie between min and max
		/// inclusive; the defined text is submitted as written.
		/// </summary>
		protected virtual string AnswerConjointVariableRange(XElement oQuest, string strName, string strAnswer, string min, string max, Action<string, string> oAction)
		{
			var oValueXel = GetDefinedValue(oQuest, strName, false, out var _);
			if (oValueXel == null)
			{
				AnswerQuestion(oQuest, strName, strAnswer, oAction);
			}
            else
			{
				var minimumValue = NumericHelpers.ToDouble(min, false);
				var maximumValue = NumericHelpers.ToDouble(max, false);
				if (NumericHelpers.IsDouble(oValueXel, out var value, false))
				{
					if (minimumValue <= value && value <= maximumValue)
					{
						strAnswer = oValueXel;
						AnswerQuestion(oQuest, strName, strAnswer, oAction);
					}
					else
					{
						throw new DataGeneratorResponderErrorException("Expected a number between " + min + " and " + max + " for " + strName + " but found: " + oValueXel);
					}
				}
				else
				{
					throw new DataGeneratorResponderErrorException("Expected a number for " + strName + " but found: " + oValueXel);
				}
			}

			return strAnswer;
		}

		/// <summary>
		/// Routes CBC and custom CBC questions by subtype; unknown subtypes are not answered.
		/// </summary>
		protected virtual void AnswerCBCHelper(XElement oCBCQuest, string strName, bool bCustom)
		{
			var oSubType = oCBCQuest.Element("subtype");
			// A copy of the question collects the variable element so the caller's element is not
			// altered.
			var oContextXel = XElement.Parse(oCBCQuest.ToString());
			switch (oSubType.Value)
			{
				case "constantsum":
					AnswerCBCConstantSumHelper(oCBCQuest, strName);
					break;
				case "bestworst":
					{
						var oMin = oCBCQuest.Element("min");
						var oMax = oCBCQuest.Element("max");
						var iMin = (int)oMin;
						var iMax = (int)oMax;
						var strBest = "_b";
						var strWorst = "_w";
						if (bCustom)
						{
							// Custom CBC uses the freeformvars base name with "best" and "worst"
							// joined directly, while standard CBC uses "_b" and "_w".
							strName = oCBCQuest.Element("freeformvars").Value;
							strBest = "best";
							strWorst = "worst";
						}

						oContextXel.Add(new XElement("variable", strName + strBest));
						var strAnswer1 = AnswerConjointVariableRange(oContextXel, strName + strBest, Randomizer.Next(iMin, iMax + 1).ToString(), oMin.Value, oMax.Value, ClickCbcTask);
						var strAnswer2 = Randomizer.Next(iMin, iMax + 1).ToString();
                        // The worst answer is redrawn until it differs from best unless min equals
                        // max, where only one answer exists.
                        while (strAnswer2 == strAnswer1 && iMin != iMax)
						{
							strAnswer2 = Randomizer.Next(iMin, iMax + 1).ToString();
						}

						oContextXel.SetElementValue("variable", strName + strWorst);
						AnswerConjointVariableRange(oContextXel, strName + strWorst, strAnswer2, oMin.Value, oMax.Value, ClickCbcTask);
                        if ((bool)oCBCQuest.Element("dualresponsenone"))
						{
                            oContextXel.SetElementValue("variable", strName + "_none");
							// The none answer is 1 or 2, drawn with Next(1, 3).
							var strAnswer = Randomizer.Next(1, 3).ToString();
							AnswerConjointVariableDistinctValues(oContextXel, strName + "_none", strAnswer, new[] { "1", "2" }, ClickCbcTask);
						}
						break;
					}
				case "discretechoice":
					// Custom discrete-choice tasks are answered only for their dual-response none
					// question here.
					if (!bCustom)
					{
						AnswerButtonConjointQuestion(oCBCQuest);
					}

					if ((bool)oCBCQuest.Element("dualresponsenone"))
					{
						oContextXel.Add(new XElement("variable", strName + "_none"));
						var strAnswer = Randomizer.Next(1, 3).ToString();
						AnswerConjointVariableDistinctValues(oContextXel, strName + "_none", strAnswer, new[] { "1", "2" }, ClickCbcTask);
					}
					break;
			}
		}

		/// <summary>
		/// Splits a randomized total across the CBC concepts numbered min to max, with no
		/// other-specify texts.
		/// </summary>
		protected virtual void AnswerCBCConstantSumHelper(XElement oCBCQuest, string strName)
		{
			var oCs = oCBCQuest.Element("constantsum");
			var bDecimal = oCs.Element("decimal");
			var iMin = (int)oCBCQuest.Element("min");
			var iMax = (int)oCBCQuest.Element("max");
			// The concept names are the numbers min to max, e.g. min 1 and max 3 give "1", "2",
			// "3".
			var strIndices = new string[iMax];
			var j = 0;
			for (var i = iMin; i <= iMax; ++i)
			{
				strIndices[j] = i.ToString();
				++j;
			}
			
			strIndices.Shuffle(Randomizer);
            string strTotal;
            if ((bool)bDecimal)
            {
                var fCs = (double)oCs.Element("consum");
                // The total is drawn around consum, using the constantsum element's min and max as
                // downward and upward spreads; e.g. consum 100, min 10 and max 5 give a total from
                // 90 to 105.
                fCs = Randomizer.Next((int)(fCs - (double)oCs.Element("min")), (int)(fCs + (double)oCs.Element("max") + 1));
                strTotal = fCs.ToFriendlyString();
            }
            else
            {
                var iCs = (int)oCs.Element("consum");
                iCs = Randomizer.Next(iCs - (int)oCs.Element("min"), iCs + (int)oCs.Element("max") + 1);
                strTotal = iCs.ToString();
			}

			string oGetName(string s) => strName + "_" + s;
			void oOtherSpecify(string a) {}

            AnswerConstantSumHelper(oCs, strIndices, strTotal, oGetName, oOtherSpecify);
		}

        /// <summary>
        /// Splits strTotal across the indices: defined values first, then random shares for all but
        /// one open index, the rest to one index, and zeros for any left. Variable names come from
        /// oGetName, and oOtherSpecify runs for indices that receive a share.
        /// </summary>
        protected virtual void AnswerConstantSumHelper(XElement oCsQuest, string[] oIndices, string strTotal, Func<string, string> oGetName, Action<string> oOtherSpecify)
        {
			var bWholeN = (bool)oCsQuest.Element("wholereq");
			// A question without a required element is treated as required.
			var bValueRequired = oCsQuest.Element("required") == null || (bool)oCsQuest.Element("required");
			var oIndicesDef = new HashSet<string>();
			var oContextQuest = XElement.Parse(oCsQuest.ToString());
			oContextQuest.Add(new XElement("variable"));
			foreach (var oIndex in oIndices)
			{
				var strIndex = oGetName(oIndex);
				oContextQuest.SetElementValue("variable", strIndex);
				// Defined values are submitted as given; indices a definition marks as not to be
				// answered are kept out of the split.
				var strValue = GetDefinedValue(oContextQuest, strIndex, !bValueRequired, out var bAlreadyAnswered);
				if (bAlreadyAnswered)
				{
					oIndicesDef.Add(strIndex);
				}
				else if (strValue != null)
				{
					AnswerQuestion(oContextQuest, strIndex, strValue, SetValueAttribute);
					oOtherSpecify(oIndex);
				}
			}

			// Shuffling decides which indices receive the larger random shares.
			oIndices.Shuffle(Randomizer);
			if ((bool)oCsQuest.Element("decimal"))
			{
				// Every value already recorded, defined or earlier, is taken off the total before
				// the split.
				var dTotal = NumericHelpers.ToDouble(strTotal, false);
				string strIndex;
				foreach (var strIndex1 in oIndices)
				{
					strIndex = oGetName(strIndex1);
					oContextQuest.SetElementValue("variable", strIndex);
					if (!Respondent.DataAnswers.TryGetValue(strIndex, out var strValue))
					{
						continue;
					}

					if (NumericHelpers.IsDouble(strValue, out var dValue, false))
					{
						dTotal -= dValue;
					}
					else
					{
						throw new DataGeneratorResponderErrorException("Expected a number for " + strIndex + " but found: " + strValue);
					}
				}

				// True when the remaining total has digits past the second decimal place.
				var bHasDecimal = Math.Round(dTotal, 2) != dTotal;
				int i;
				// Random shares go to all but the last index while more than 1 remains.
				for (i = 0; i < oIndices.Length - 1 && dTotal > 1; ++i)
				{
					strIndex = oGetName(oIndices[i]);

					if (oIndicesDef.Contains(strIndex) || Respondent.DataAnswers.ContainsKey(strIndex))
					{
						continue;
					}

					double dX = 0;
					if (bHasDecimal)
					{
						// Next(floor(total)) plus a fraction, rounded to two decimals; e.g. a
						// remaining 100 gives a share of up to 99.99.
						dX = Math.Round(Randomizer.Next((int)Math.Floor(dTotal)) + Randomizer.NextDouble(), 2);
						dTotal -= dX;
					}
					else
					{
						int j;
						// Up to 50 tries find a share that leaves a remainder with at most two
						// decimals; a failed try restores the total.
						for (j = 0; j < 50; ++j)
						{
							dX = Math.Round(Randomizer.Next((int)Math.Floor(dTotal)) + Randomizer.NextDouble(), 2);
							var fBackup = dTotal;
							dTotal -= dX;
							if (dTotal == Math.Round(dTotal, 2))
							{
								break;
							}

							dTotal = fBackup;
						}

						// After 50 failed tries a whole-number share is taken instead.
						if (j == 50)
						{
							dX = Randomizer.Next((int)Math.Floor(dTotal));
							dTotal -= dX;
						}

					}

					oContextQuest.SetElementValue("variable", strIndex);
					AnswerQuestion(oContextQuest, strIndex, dX.ToString("0.##", FormatProvider), SetValueAttribute);

                    oOtherSpecify(oIndices[i]);
				}

				// The index where the loop stopped receives the whole remainder, which may be 0 or
				// a value up to 1.
				strIndex = oGetName(oIndices[i]);
				if (!oIndicesDef.Contains(strIndex) && !Respondent.DataAnswers.ContainsKey(strIndex))
				{
					oContextQuest.SetElementValue("variable", strIndex);
					AnswerQuestion(oContextQuest, strIndex, dTotal.ToString("0.##", FormatProvider), SetValueAttribute);

					// Both sides are evaluated; the other-specify follows when the remainder is
					// positive or whole-number entry is required.
					if ((dTotal > 0) | bWholeN)
					{
						oOtherSpecify(oIndices[i]);
					}
				}

				// The index after the remainder holder starts the zero-filled part.
				++i;
				for (; i < oIndices.Length; ++i)
				{
					strIndex = oGetName(oIndices[i]);
					if (oIndicesDef.Contains(strIndex) || Respondent.DataAnswers.ContainsKey(strIndex))
					{
						continue;
					}

					oContextQuest.SetElementValue("variable", strIndex);
					// With wholereq the zeros are written to the page and other-specify texts are
					// offered; otherwise zeros are only recorded.
					if (bWholeN)
					{
						AnswerQuestion(oContextQuest, strIndex, "0", SetValueAttribute);
						oOtherSpecify(oIndices[i]);
					}
					else
					{
						AnswerQuestion(oContextQuest, strIndex, "0", (n, v) => { });
					}
				}
			}
			else
			{
				// The integer branch parses the total as a whole number.
				var iTotal = int.Parse(strTotal);
				string strIndex;
				foreach (var strIndex1 in oIndices)
				{
					strIndex = oGetName(strIndex1);
					if (!Respondent.DataAnswers.TryGetValue(strIndex, out var strValue))
					{
						continue;
					}

					if (int.TryParse(strValue, out var iValue))
					{
						iTotal -= iValue;
					}
					else
					{
						throw new DataGeneratorResponderErrorException("Expected a whole number for " + strIndex + " but found: " + strValue);
					}
				}

				int i;
				// e.g. total 100 over 3 indices: the first takes Next(100), say 37, the second
				// Next(63), say 20, and the last takes 43.
				for (i = 0; i < oIndices.Length - 1 && iTotal > 0; ++i)
				{
					strIndex = oGetName(oIndices[i]);

					if (oIndicesDef.Contains(strIndex) || Respondent.DataAnswers.ContainsKey(strIndex))
					{
						continue;
					}

					// A share is from 0 to one less than the remaining total, so the remainder
					// stays positive until the last index.
					var iX = Randomizer.Next(iTotal);
					iTotal -= iX;


					oContextQuest.SetElementValue("variable", strIndex);
					AnswerQuestion(oContextQuest, strIndex, iX.ToString(), SetValueAttribute);

					oOtherSpecify(oIndices[i]);
				}

				// The remainder goes to the stopping index only if positive; otherwise that index
				// falls into the zero-filled part below.
				strIndex = oGetName(oIndices[i]);
				if (!oIndicesDef.Contains(strIndex) && !Respondent.DataAnswers.ContainsKey(strIndex) &&
					iTotal > 0)
				{
					oContextQuest.SetElementValue("variable", strIndex);
					AnswerQuestion(oContextQuest, strIndex, iTotal.ToString(), SetValueAttribute);

					if (bWholeN)
					{
						oOtherSpecify(oIndices[i]);
					}

					++i;
				}

				// Indices after the split are filled with zeros, written to the page only when
				// wholereq is set.
				for (; i < oIndices.Length; ++i)
				{
					strIndex = oGetName(oIndices[i]);
					if (oIndicesDef.Contains(strIndex) || Respondent.DataAnswers.ContainsKey(strIndex))
					{
						continue;
					}

					oContextQuest.SetElementValue("variable", strIndex);
					if (bWholeN)
					{
						AnswerQuestion(oContextQuest, strIndex, "0", SetValueAttribute);
						oOtherSpecify(oIndices[i]);
					}
					else
					{
						AnswerQuestion(oContextQuest, strIndex, "0", (n, v) => { });
					}
				}
			}
		}

		/// <summary>
		/// Answers from a fixed option list, using a defined value when one is given; returns the
		/// answer, or null when a definition says an optional variable is not answered.
		/// </summary>
		protected virtual string AnswerQuestionVariableDistinctValues(XElement oQuest, string strName,
																	  string strAnswer, bool bNotRequired,
																	  IList<string> oIndices, Action<string, string> oAction)
		{
			var strValue = GetDefinedValue(oQuest, strName, bNotRequired, out var bNoAnswerRequired);
			if (bNoAnswerRequired)
			{
				return null;
			}

			if (strValue != null)
			{
				if (oIndices.IndexOf(strValue) != -1)
				{
					strAnswer = strValue;
					AnswerQuestion(oQuest, strName, strValue, oAction);
				}
				else
				{
					// A defined value outside the option list stops generation with an error
					// listing the allowed values.
					throw new DataGeneratorResponderErrorException("Expected " + string.Join(",", oIndices) + " for " + strName + " but found: " + strValue);
				}

			}

			AnswerQuestion(oQuest, strName, strAnswer, oAction);
			return strAnswer;
		}

		/// <summary>
		/// Answers with strValue, or with a defined value the predicate accepts; when a definition
		/// marks an optional variable as not answered, nothing is submitted.
		/// </summary>
		protected void TryAnswerQuestion(XElement oQuest, string strKey, string strValue, Action<string, string> oAction, Predicate<string> oValidDefinedAnswer, bool bNotRequired = false)
		{
			var strDefinedValue = GetDefinedValue(oQuest, strKey, bNotRequired, out var bNoResponseRequired);
			if (bNoResponseRequired)
			{
				return;
			}

			if (strDefinedValue != null && oValidDefinedAnswer(strDefinedValue))
			{
				strValue = strDefinedValue;
			}

			AnswerQuestion(oQuest, strKey, strValue, oAction);
		}

		/// <summary>
		/// Central step for every answer: hook, before event, record under the plain key in
		/// DataAnswers and the loop-suffixed key in SubmittedAnswers, page action, after event. The
		/// value is recorded before the page action runs.
		/// </summary>
		protected void AnswerQuestion(XElement oQuest, string strKey, string strValue, Action<string, string> oAction)
		{
			HandleVariableEvents();
			FireBeforeAnswerCurrentQuestionVariable(oQuest, strKey, strValue);
			Respondent.DataAnswers[strKey] = strValue;
			DefinedValues.SubmittedAnswers[strKey+LoopSuffix] = strValue;
			// A null action records the answer without touching the page.
			oAction?.Invoke(strKey, strValue);
			FireAfterAnswerCurrentQuestionVariable(oQuest, strKey, strValue);
		}

		/// <summary>
		/// Two pages are equal when their UTF-8 SHA-256 hashes match.
		/// </summary>
		protected static bool ComparePages(string strOldPage, string strNewPage)
		{
			var strOldHash = Sha256Hash(strOldPage);
			var strNewHash = Sha256Hash(strNewPage);

			return strOldHash == strNewHash;
		}

		protected static string Sha256Hash(string str)
		{
			var oSha = System.Security.Cryptography.SHA256.Create();
			var hash = oSha.ComputeHash(Encoding.UTF8.GetBytes(str));
			// Lowercase hex digest, 64 characters.
			return hash.Select(b => b.ToString("x2")).Aggregate((x, y) => x + y);
		}

		protected string GetLoremIpsum(int iLength)
		{
			// Returns exactly iLength characters, cutting the filler or repeating it from its
			// start; e.g. length 10 gives "Lorem ipsu".
			var oStr = new StringBuilder(LoremIpsum.Substring(0, Math.Min(iLength, LoremIpsum.Length)));
			while (oStr.Length < iLength)
			{
				oStr.Append(LoremIpsum.Substring(0, Math.Min(iLength - oStr.Length, LoremIpsum.Length)));
			}

			return oStr.ToString();
		}

		/// <summary>
		/// Asks DefinedValues for a value under the loop-suffixed key, sharing the responder's
		/// Randomizer. A successful call may signal a stop question, handled at once; the ignore
		/// flag survives only for optional variables. An unsuccessful call with a value stops
		/// generation with that value as the error text; null means no defined value.
		/// </summary>
		protected string GetDefinedValue(XElement xml, string strKey, bool bNotRequired, out bool bIgnore)
		{
			if (DefinedValues.Compute(PerlToolsApiProvider, _portNumber, xml, Randomizer, strKey + LoopSuffix, Respondent.RespondentNumber, Respondent.PageNumber, out var strValue, out bIgnore, out var bStopQuestion))
			{
				if (bStopQuestion)
				{
					HandleStopQuestion(strKey + LoopSuffix);
				}
				// For required variables the ignore flag is cleared, so callers answer them
				// anyway.
				bIgnore &= bNotRequired;
			}
			else if (strValue != null)
			{
				throw new DataGeneratorResponderErrorException("Encountered error on '" + strKey + LoopSuffix + "' - " + strValue);
			}
			return strValue;
		}

		/// <summary>
		/// Page actions take the variable name and value; subclasses decide how each reaches the
		/// page.
		/// </summary>
		protected abstract void ClickRadioCheckBox(string strName, string strValue);

		protected abstract void ClickRadioCheckBoxGrid(string strName);

		protected abstract void ClickCbcTask(string strName, string strValue);

		protected abstract void ChooseComboBox(string strName, string strValue);

		protected abstract void TypeValueAttribute(string strName, string strValue);

		protected abstract void SetValueAttribute(string strName, string strValue);

		protected abstract void MoveSlider(string strName, string strValue, XElement oSemDiffQuest);

		/// <summary>
		/// Called when the loop reaches StopQuestion or a definition asks to stop; a subclass may
		/// throw from here to end or restart the page.
		/// </summary>
		protected abstract void HandleStopQuestion(string strQuestionName);

		/// <summary>
		/// Seeds the generator from the respondent number so the same number always yields the same
		/// seed, then discards 1 to 5 values; e.g. seed 12345 gives 28310246 and discards 2 values,
		/// since 28310246 % 5 + 1 = 2.
		/// </summary>
		protected void SWckRand(int iSeed)
		{
			var iTemp0 = iSeed % 10000;
			var iTemp1 = ((((iTemp0 * 3141 + (iSeed / 10000) * 5821) % 10000) * 10000 + (iTemp0 * 5821)) % 100000000 + 1) % 100000000;
			Randomizer = new Random(iTemp1);
			iTemp0 = iTemp1 % 5 + 1;
			for (; iTemp0 > 0; --iTemp0)
			{
				Randomizer.Next();
			}
		}

		/// <summary>
		/// Builds the loop suffix in the project's loop order, one "." plus index for each loop the
		/// respondent is in; e.g. loops A at 2 and C at 1 give ".2.1", and no loops give an empty
		/// suffix.
		/// </summary>
		protected string GetLoopSuffix()
		{
			var loops = Respondent.Loops;
			var strLoop = "";
			if (loops != null)
			{
				foreach (var loop in _lighthouseProject.QuestionManager.Loops)
				{
					if (loops.TryGetValue(loop.Name, out var iLoopIndex))
					{
						strLoop += "." + iLoopIndex;
					}
				}
			}

			return strLoop;
		}

		/// <summary>
		/// Required questions are always answered; otherwise the question is answered when a draw
		/// from 0 to 100 is at most AnswerRate, e.g. rate 80 answers 81 of 101 draws. The draw
		/// happens only for questions that are not required.
		/// </summary>
		protected bool ShouldAnswer(XElement oQuest)
		{
			var oRequired = oQuest.Element("required");
			return oRequired != null && (bool)oRequired || !(Randomizer.Next(101) > AnswerRate);
		}

		/// <summary>
		/// Rows append "_c" plus the index, e.g. "Q1_r2" with 4 gives "Q1_r2_c4"; columns insert
		/// "_r" plus the index before a trailing "_c" number, e.g. "Q1_c2" with 3 gives "Q1_r3_c2",
		/// and a name without one is returned unchanged.
		/// </summary>
		protected static string GetGridVarName(XElement oVar, string strVarDir, string strIndex)
		{
			var oName = oVar.Element("name");
			return strVarDir == "rows" ? oName.Value + "_c" + strIndex : Regex.Replace(oName.Value, @"(.*?)(_c\d+)$", "$1_r" + strIndex + "$2");
		}

		/// <summary>
		/// Each Fire method raises ResponderAction with its order point and does nothing when no
		/// listener is attached.
		/// </summary>
		protected void FireBeforeAnswerAnyQuestions()
		{
			ResponderAction?.Invoke(new DataGeneratorResponderEventArgs { Order = DataGeneratorResponderOrder.BeforeAll, Respondent = Respondent, LoopSuffix = LoopSuffix });
		}

		protected void FireBeforeAnswerCurrentQuestion(XElement strQuestionXML, string strName)
		{
			ResponderAction?.Invoke(new DataGeneratorResponderEventArgs { Order = DataGeneratorResponderOrder.BeforeQuestion, Respondent = Respondent, Question = strQuestionXML, Name = strName, LoopSuffix = LoopSuffix });
		}

		protected void FireBeforeAnswerCurrentQuestionVariable(XElement strQuestionXML, string strName, string strValue)
		{
			ResponderAction?.Invoke(new DataGeneratorResponderEventArgs { Order = DataGeneratorResponderOrder.BeforeVariable, Respondent = Respondent, Question = strQuestionXML, Name = strName, Value = strValue, LoopSuffix = LoopSuffix });
		}

		protected void FireAfterAnswerCurrentQuestionVariable(XElement strQuestionXML, string strName, string strValue)
		{
			ResponderAction?.Invoke(new DataGeneratorResponderEventArgs { Order = DataGeneratorResponderOrder.AfterVariable, Respondent = Respondent, Question = strQuestionXML, Name = strName, Value = strValue, LoopSuffix = LoopSuffix });
		}

		protected void FireAfterAnswerCurrentQuestion(XElement strQuestionXML, string strName)
		{
			ResponderAction?.Invoke(new DataGeneratorResponderEventArgs { Order = DataGeneratorResponderOrder.AfterQuestion, Respondent = Respondent, Question = strQuestionXML, LoopSuffix = LoopSuffix });
		}

		protected void FireAfterAnswerAllQuestions()
		{
			ResponderAction?.Invoke(new DataGeneratorResponderEventArgs { Order = DataGeneratorResponderOrder.AfterAll, Respondent = Respondent, LoopSuffix = LoopSuffix });
		}
	}
}
