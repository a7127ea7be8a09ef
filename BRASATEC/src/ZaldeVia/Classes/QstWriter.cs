/*
 * Writes a survey project to a QST file: a header line, a fixed-width line of section offsets,
 * then a series of sections. Each section is rendered from a QST item through a key map and
 * followed by a delimiter line. WriteQst drives the whole sequence, and the other members open the
 * stream, render items, report the byte position and pad numbers. Because the stream auto-flushes,
 * ByteOffset gives the position of the next byte. The code records it before each section, then
 * seeks back to overwrite placeholders and first-pass copies once later offsets are known, which
 * relies on each rewritten text keeping its original byte length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Obfuscation;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Holds at most one open StreamWriter; WriteQst closes it itself on success, and Dispose
	/// closes it if writing stops early.
	/// </summary>
	public class QstWriter : IDisposable
	{
		/// <summary>
		/// Searched for, ignoring case, in the script of each constructed list that a MaxDiff
		/// exercise names as its list.
		/// </summary>
		private const string BanditMaxDiff = "BANDITMAXDIFF";
		/// <summary>
		/// Used as the writer's line terminator so every line ends in one LF byte whatever the
		/// platform, keeping recorded byte offsets consistent.
		/// </summary>
		private const string NewLine = "\n";
		/// <summary>
		/// Passed to every item's GetText; holds either the dictionary's own values or each key
		/// mapped to itself.
		/// </summary>
		private readonly Dictionary<string, string> _obfuscationKeys;
		private readonly string _obfuscationID;
		/// <summary>
		/// Null until Create runs, and reset to null after WriteQst or Dispose closes it.
		/// </summary>
		private StreamWriter _writer;

		public QstWriter(bool obfuscate = true)
		{
			if (obfuscate)
			{
				var obfuscationDictionary = ReadObfuscationDictionary();
				_obfuscationKeys = obfuscationDictionary.ObfuscationKeys;
				_obfuscationID = obfuscationDictionary.ID;
			}
			else
			{
				_obfuscationKeys = ReadUnobfuscatedKeys();
				_obfuscationID = "0";
			}
		}

		public static Dictionary<string, string> ReadUnobfuscatedKeys()
		{
			var obfuscationKeys = ReadObfuscationDictionary().ObfuscationKeys;

			// Keys are copied with ToArray so the loop does not walk the live key collection while
			// values are being reassigned.
			foreach (var key in obfuscationKeys.Keys.ToArray())
			{
				obfuscationKeys[key] = key;
			}

			return obfuscationKeys;
		}

		private static ObfuscationDictionary ReadObfuscationDictionary()
		{
			return ObfuscationDictionary.ReadFromFile(Path.Combine(LighthouseApplicationSingleton.Instance.GetApplicationFolder(), "ObfuscationDictionary", "ObfuscationDictionary.json"));
		}

		/// <summary>
		/// Valid only after Create, and accurate because AutoFlush pushes every write to the
		/// stream; values beyond int range would not fit the cast.
		/// </summary>
		internal int ByteOffset => (int)_writer.BaseStream.Position;

		internal void Create(string fileName)
		{
			// FileMode.Create truncates any existing file, read-write access allows the later
			// seeks and overwrites, and ReadWrite sharing lets the hash helper open the file by
			// name while this stream is still open; UTF-8 without a BOM keeps offset 0 at the
			// first header byte.
			_writer = new StreamWriter(
				new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite),
				new UTF8Encoding(false)) { AutoFlush = true, NewLine = NewLine };
		}

		internal void WriteQstItem(IQstItem qstItem)
		{
			// WriteLine appends the single LF terminator, so each item takes its text bytes plus
			// one.
			_writer.WriteLine(qstItem.GetText(_obfuscationKeys));
		}

		public void WriteQst(ILighthouseProject originalLighthouseProject, string qstFileName, string layoutVersion,
			string passwordVersion, bool isPreview)
		{
			// The question list is cloned so inserting the login question and page break does not
			// change the project; the manager-level offsets further down are still set on the
			// project itself.
			var questionManager = originalLighthouseProject.QuestionManager.Clone();
			var isLicensed = LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(originalLighthouseProject);
			// Checked before any insertion, so it stays false when a login question is added
			// below, and that value is later passed to the format settings.
			var hasLoginQuestion = questionManager.Any(q => q.QuestionType == QuestionType.Login);

			// Add a login question before surveys that have none
			if (!isPreview && !hasLoginQuestion)
			{
				questionManager.Insert(0, new LoginQuestion
				{
					Header2Text = new FormattedText("") { Text = "Please click Next to continue." }
				});
				// The "N" format gives 32 hex digits with no dashes, and the first 24 become the
				// page break name.
				var loginPageBreakName = Guid.NewGuid().ToString("N").Substring(0, 24);
				questionManager.Insert(1, new PageBreak { Name = loginPageBreakName });
			}

			Create(qstFileName);

			// Number of questions, might as well include it
			_writer.Write(originalLighthouseProject.GetProjectLabel());
			_writer.Write("," + questionManager.GetQuestionCount(false));

			// Other versions
			_writer.Write("," + LighthouseApplicationSingleton.Instance.Version.FormatAsString('_', true, false, false));

			// QST hash placeholder
			string qstHashString = new string(' ', 64);

			// Position of the QST hash
			var qstHashPosition = ByteOffset + 1;
			// The position was taken before this write, so the +1 skips the comma and lands on the
			// first of the 64 placeholder spaces that the hash later overwrites.
			_writer.Write("," + qstHashString);

			// More versions
			_writer.Write("," + layoutVersion);
			_writer.Write("," + passwordVersion);
			_writer.Write("," + _obfuscationID);

			// Licensed?
			var academicLicense = LighthouseApplicationSingleton.Instance.LicenseManager.CurrentLicensingMode == BRASATEC.Desktop.Licensing.LicenseManager.LicensingMode.AcademicLab;
			// Licence flag: 0 for licensed and not academic, 2 for licensed academic, 1 for
			// unlicensed.
			if (isLicensed)
			{
				if (academicLicense)
				{
					_writer.Write(",2");
				}
				else
				{
					_writer.Write(",0");
				}
			}
			else
			{
				_writer.Write(",1");
			}

			// Chooses between the two delimiter forms written by WriteSectionDelimiter.
			var isLicensedAndNotAcademic = isLicensed && !academicLicense;

			// Project ID (May be null)
			_writer.WriteLine("," + originalLighthouseProject.ProjectId);

			// File offests
			var offsetsPosition = ByteOffset;

			// Written as 0 in the first offsets line, then set to the start of the QA settings
			// section, which fills the fourth slot in the final rewrite.
			var randomizeQstOffsets = 0;

			// Each value is padded to 9 characters, so the line is always 7×9+6 = 69 characters;
			// this lets the final rewrite overwrite it exactly in place.
			_writer.Write(GetPaddedString(originalLighthouseProject.ListManager.QstOffset, 9));
			_writer.Write("," + GetPaddedString(originalLighthouseProject.AcaManager.QstOffset, 9));
			_writer.Write("," + GetPaddedString(questionManager.QuotaQstOffset, 9));
			_writer.Write("," + GetPaddedString(randomizeQstOffsets, 9));
			_writer.Write("," + GetPaddedString(originalLighthouseProject.AcbcManager.QstOffset, 9));
			_writer.Write("," + GetPaddedString(questionManager.RandomBlocksQstOffset, 9));
			_writer.Write("," + GetPaddedString(questionManager.LoopQstOffset, 9));
			_writer.WriteLine();

			var sswQstOffsetPosition = ByteOffset;

			// SSW Script
			var sswQstObject = questionManager.GetQstObject(originalLighthouseProject.CalvaVelManager);
			// First copy of the script, written only to hold its space; it is regenerated and
			// written over this position at the end.
			WriteQstItem(sswQstObject);

			WriteSectionDelimiter();

			var hasMaxDiffBandit = false;
			for (var i = 0; i < originalLighthouseProject.MaxDiffManager.Count; i++)
			{
				var maxDiff = originalLighthouseProject.MaxDiffManager[i];
				// A MaxDiff counts only if its named list is a ConstructedList whose script
				// contains the marker; a missing list or a null script leaves the flag false, and
				// the loop stops at the first match.
				if ((originalLighthouseProject.ListManager.FirstOrDefault(x => x.Name == maxDiff.ListName) as ConstructedList)?.Script?.Contains(BanditMaxDiff, StringComparison.OrdinalIgnoreCase) == true)
				{
					hasMaxDiffBandit = true;
					break;
				}
			}
			// Receives the login flag as it was before any login question was inserted.
			WriteQstItem(originalLighthouseProject.FormatSettings.GetQstObject(originalLighthouseProject, isLicensed, isPreview, hasMaxDiffBandit, hasLoginQuestion));
			WriteSectionDelimiter();

			WriteQstItem(originalLighthouseProject.FormatSettings.ErrMsgManager.GetQstObject(originalLighthouseProject.CalvaVelManager));
			WriteSectionDelimiter();

			if (questionManager.RandomBlocks.Any())
			{
				// Write the Randomize Questions info
				questionManager.RandomBlocksQstOffset = ByteOffset;
				WriteQstItem(questionManager.GetRandomBlocksQstObject());
				WriteSectionDelimiter();
			}

			if (questionManager.Loops.Any())
			{
				// Write the Loop info
				questionManager.LoopQstOffset = ByteOffset;
				WriteQstItem(questionManager.GetLoopQstObject());
				WriteSectionDelimiter();
			}

			// With no lists the offset is stored as 0 rather than left at a stale value.
			if (originalLighthouseProject.ListManager.Any())
			{
				// Write the List Manager info
				originalLighthouseProject.ListManager.QstOffset = ByteOffset;
				WriteQstItem(originalLighthouseProject.ListManager.GetQstObject(originalLighthouseProject.CalvaVelManager));
				WriteSectionDelimiter();
			}
			else
			{
				originalLighthouseProject.ListManager.QstOffset = 0;
			}

			// Quota offset likewise falls back to 0 when the survey has no quota questions.
			var quotaCount = questionManager.Count(q => q.QuestionType == QuestionType.Quota);
			if (quotaCount > 0)
			{
				// Write the Quota lists
				questionManager.QuotaQstOffset = ByteOffset;
				WriteQstItem(questionManager.GetQuotaQstObject());
				WriteSectionDelimiter();
			}
			else
			{
				questionManager.QuotaQstOffset = 0;
			}

			// Points every question of the given type whose name yields this exercise name at the
			// given offset; callers pass ByteOffset just before writing the matching template, so
			// each question refers to that template's start.
			void SetGenericQuestQstOffsets(QuestionType questionType, int offset, string exerciseName)
			{
				foreach (var question in questionManager)
				{
					if (question.QuestionType == questionType && exerciseName == question.Name.ExerciseNameFromQuestionName())
					{
						question.QstOffset = offset;
					}
				}
			}

			void WriteConditionalText(ConditionalRelationshipManager conditionalRelationshipManager, IList<int> levelCounts)
			{
				for (var j = 0; j < conditionalRelationshipManager.Count; j++)
				{
					var condRel = conditionalRelationshipManager[j];
					condRel.InitializeTextIterator(levelCounts);
					IntegerTuple tuple = null;
					var conditionalText = string.Empty;
					// GetNextText steps through the level combinations set up from levelCounts; an
					// empty text gets offset 0 and no section, otherwise the text is converted to
					// embedded Perl and written as its own section.
					while (condRel.GetNextText(ref tuple, ref conditionalText))
					{
						if (!string.IsNullOrEmpty(conditionalText))
						{
							condRel.SetConditionalTextQstOffset(tuple, ByteOffset);
							WriteQstItem(new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(conditionalText, originalLighthouseProject.CalvaVelManager.AuthoringSymbolTable, originalLighthouseProject.CalvaVelManager.AuthoringConfiguration)));
							WriteSectionDelimiter();
						}
						else
						{
							condRel.SetConditionalTextQstOffset(tuple, 0);
						}
					}
				}
			}

			void WriteSectionDelimiter()
			{
				// The two forms differ only by one extra NUL character, so section lengths, and
				// therefore offsets, depend on the licence state.
				_writer.WriteLine(isLicensedAndNotAcademic ? "<\0" + "\0/>" : "<\0" + "/>");
			}

			// Write the ACA
			if (originalLighthouseProject.AcaManager.Any())
			{
				// ACA order: manager section, then for each exercise its own section, rating,
				// importance if default importances are used, pair and calibration templates.
				originalLighthouseProject.AcaManager.QstOffset = ByteOffset;
				WriteQstItem(originalLighthouseProject.AcaManager.GetQstObject());
				WriteSectionDelimiter();

				// First pass stores the offsets
				for (var i = 0; i < originalLighthouseProject.AcaManager.Count; i++)
				{
					var acaExercise = originalLighthouseProject.AcaManager[i];
					acaExercise.QstOffset = ByteOffset;
					WriteQstItem(acaExercise.GetQstObject(originalLighthouseProject.CalvaVelManager));
					WriteSectionDelimiter();

					SetGenericQuestQstOffsets(QuestionType.AcaRating, ByteOffset, acaExercise.Name);
					WriteQstItem(acaExercise.ACARatTemplate.GetQstObject(originalLighthouseProject.CalvaVelManager));
					WriteSectionDelimiter();

					if (acaExercise.UseDefaultImportances)
					{
						SetGenericQuestQstOffsets(QuestionType.AcaImportance, ByteOffset, acaExercise.Name);
						WriteQstItem(acaExercise.ACAImpTemplate.GetQstObject(originalLighthouseProject.CalvaVelManager));
						WriteSectionDelimiter();
					}

					SetGenericQuestQstOffsets(QuestionType.AcaPair, ByteOffset, acaExercise.Name);
					WriteQstItem(acaExercise.ACAParTemplate.GetQstObject(originalLighthouseProject.CalvaVelManager, acaExercise));
					WriteSectionDelimiter();

					SetGenericQuestQstOffsets(QuestionType.AcaCalibration, ByteOffset, acaExercise.Name);
					WriteQstItem(acaExercise.ACACalTemplate.GetQstObject(originalLighthouseProject.CalvaVelManager, acaExercise));
					WriteSectionDelimiter();
				}

				// Second pass uses the offsets stored in first pass to re-write without iterations
				var currentPosition = ByteOffset;
				// Seeks back to rewrite the manager and each exercise item after the first pass
				// has stored every exercise offset; no delimiter is written, so the rewrite must
				// match the first-pass length.
				_writer.BaseStream.Position = originalLighthouseProject.AcaManager.QstOffset;
				WriteQstItem(originalLighthouseProject.AcaManager.GetQstObject());

				for (var i = 0; i < originalLighthouseProject.AcaManager.Count; i++)
				{
					var acaExercise = originalLighthouseProject.AcaManager[i];
					_writer.BaseStream.Position = acaExercise.QstOffset;
					WriteQstItem(acaExercise.GetQstObject(originalLighthouseProject.CalvaVelManager));
				}
				_writer.BaseStream.Position = currentPosition;
			}
			else
			{
				originalLighthouseProject.AcaManager.QstOffset = 0;
			}


			// Write the main CBC task
			if (originalLighthouseProject.CbcManager.Any())
			{
				// Task offsets are kept in a local list because the second pass needs them by
				// index and the exercise objects are not given one.
				var cbcOffsets = new List<int>();
				for (var i = 0; i < originalLighthouseProject.CbcManager.Count; i++)
				{
					var cbcExercise = originalLighthouseProject.CbcManager[i];
					// Fixed and random CBC questions of one exercise both point at the same task
					// template.
					SetGenericQuestQstOffsets(QuestionType.CbcFixed, ByteOffset, cbcExercise.Name);
					SetGenericQuestQstOffsets(QuestionType.CbcRandom, ByteOffset, cbcExercise.Name);
					cbcOffsets.Add(ByteOffset);
					WriteQstItem(cbcExercise.CBCTaskTemplate.GetQstObject(originalLighthouseProject, cbcExercise));
					WriteSectionDelimiter();
					WriteConditionalText(cbcExercise.AttManager.CondRelManager, cbcExercise.AttManager.GetLevelCounts());
				}

				var currentPosition = ByteOffset;
				for (var i = 0; i < originalLighthouseProject.CbcManager.Count; i++)
				{
					var cbcExercise = originalLighthouseProject.CbcManager[i];
					// Rewrites each task template in place after its conditional texts have been
					// written and given offsets.
					_writer.BaseStream.Position = cbcOffsets[i];
					WriteQstItem(cbcExercise.CBCTaskTemplate.GetQstObject(originalLighthouseProject, cbcExercise));
				}
				_writer.BaseStream.Position = currentPosition;
			}

			// Write the main CVA task
			if (originalLighthouseProject.CvaManager.Any())
			{
				var cvaOffsets = new List<int>();
				for (var i = 0; i < originalLighthouseProject.CvaManager.Count; i++)
				{
					var cvaExercise = originalLighthouseProject.CvaManager[i];
					// Same two-pass pattern as CBC, for CVA task templates and their conditional
					// texts.
					SetGenericQuestQstOffsets(QuestionType.Cva, ByteOffset, cvaExercise.Name);
					cvaOffsets.Add(ByteOffset);
					WriteQstItem(cvaExercise.TaskTemplate.GetQstObject(originalLighthouseProject, cvaExercise));
					WriteSectionDelimiter();
					WriteConditionalText(cvaExercise.AttManager.CondRelManager, cvaExercise.AttManager.GetLevelCounts());
				}

				var currentPosition = ByteOffset;
				for (var i = 0; i < originalLighthouseProject.CvaManager.Count; i++)
				{
					var cvaExercise = originalLighthouseProject.CvaManager[i];
					_writer.BaseStream.Position = cvaOffsets[i];
					WriteQstItem(cvaExercise.TaskTemplate.GetQstObject(originalLighthouseProject, cvaExercise));
				}
				_writer.BaseStream.Position = currentPosition;
			}

			// Write the MaxDiffs
			for (var i = 0; i < originalLighthouseProject.MaxDiffManager.Count; i++)
			{
				var maxDiff = originalLighthouseProject.MaxDiffManager[i];
				// Each MaxDiff's questions point at that exercise's single section.
				SetGenericQuestQstOffsets(QuestionType.MaxDiff, ByteOffset, maxDiff.Name);
				WriteQstItem(maxDiff.GetQstObject(originalLighthouseProject));
				WriteSectionDelimiter();
			}

			// Write the rest of the main survey
			foreach (var question in questionManager)
			{
				// Every question that has a QST object gets its own section and offset; the others
				// keep whatever offset was set earlier.
				if (question.HasQstObject)
				{
					question.QstOffset = ByteOffset;
					WriteQstItem(question.GetQstObject(originalLighthouseProject));
					WriteSectionDelimiter();
				}
			}

			// Write the ACBC
			if (originalLighthouseProject.AcbcManager.Any())
			{
				// ACBC follows the ACA pattern: each exercise section and its conditional texts,
				// then BYO, then screening, must-have, unacceptable, choice and calibration
				// sections, each only when its design count is above 0.
				originalLighthouseProject.AcbcManager.QstOffset = ByteOffset;
				WriteQstItem(originalLighthouseProject.AcbcManager.GetQstObject());
				WriteSectionDelimiter();

				// First pass stores the offsets
				for (var i = 0; i < originalLighthouseProject.AcbcManager.Count; i++)
				{
					var acbcExercise = originalLighthouseProject.AcbcManager[i];
					acbcExercise.QstOffset = ByteOffset;
					WriteQstItem(acbcExercise.GetQstObject(originalLighthouseProject.CalvaVelManager));
					WriteSectionDelimiter();

					WriteConditionalText(acbcExercise.AttributeListManager.CondRelManager, acbcExercise.GetLevelCounts());

					SetGenericQuestQstOffsets(QuestionType.AcbcByo, ByteOffset, acbcExercise.Name);
					WriteQstItem(acbcExercise.ByoSettings.GetQstObject(originalLighthouseProject.CalvaVelManager, acbcExercise));
					WriteSectionDelimiter();

					if (acbcExercise.DesignParams.NumScreeners > 0)
					{
						SetGenericQuestQstOffsets(QuestionType.AcbcScreening, ByteOffset, acbcExercise.Name);
						WriteQstItem(acbcExercise.ScreenerSettings.GetQstObject(originalLighthouseProject, acbcExercise));
						WriteSectionDelimiter();
					}

					if (acbcExercise.DesignParams.NumMustHaves > 0)
					{
						SetGenericQuestQstOffsets(QuestionType.AcbcMustHave, ByteOffset, acbcExercise.Name);
						WriteQstItem(acbcExercise.MustHaveSettings.GetQstObject(originalLighthouseProject.CalvaVelManager, acbcExercise));
						WriteSectionDelimiter();
					}

					if (acbcExercise.DesignParams.NumUnacceptables > 0)
					{
						SetGenericQuestQstOffsets(QuestionType.AcbcUnacceptable, ByteOffset, acbcExercise.Name);
						WriteQstItem(acbcExercise.UnacceptableSettings.GetQstObject(originalLighthouseProject.CalvaVelManager, acbcExercise));
						WriteSectionDelimiter();
					}

					if (acbcExercise.DesignParams.MaxProdsIntoChoiceSets > 0)
					{
						SetGenericQuestQstOffsets(QuestionType.AcbcChoice, ByteOffset, acbcExercise.Name);
						WriteQstItem(acbcExercise.TournamentSettings.GetQstObject(originalLighthouseProject, acbcExercise));
						WriteSectionDelimiter();
					}

					if (acbcExercise.DesignParams.NumCalibs > 0)
					{
						SetGenericQuestQstOffsets(QuestionType.AcbcCalibration, ByteOffset, acbcExercise.Name);
						WriteQstItem(acbcExercise.CalibrationSettings.GetQstObject(acbcExercise));
						WriteSectionDelimiter();
					}
				}

				// Second pass uses the offsets stored in first pass to re-write without iterations
				var currentPosition = ByteOffset;
				// Second pass, as for ACA, rewriting the manager and exercise items at their
				// stored offsets.
				_writer.BaseStream.Position = originalLighthouseProject.AcbcManager.QstOffset;
				WriteQstItem(originalLighthouseProject.AcbcManager.GetQstObject());

				for (var i = 0; i < originalLighthouseProject.AcbcManager.Count; i++)
				{
					var acbcExercise = originalLighthouseProject.AcbcManager[i];
					_writer.BaseStream.Position = acbcExercise.QstOffset;
					WriteQstItem(acbcExercise.GetQstObject(originalLighthouseProject.CalvaVelManager));
				}
				_writer.BaseStream.Position = currentPosition;
			}
			else
			{
				originalLighthouseProject.AcbcManager.QstOffset = 0;
			}

			// Write the QA Settings
			randomizeQstOffsets = ByteOffset;
			// QA settings section with respondent identifiers and link variables; the cookie
			// restart entry is added only when enabled.
			var qstItemDic = new QstItemDictionary("QA_Settings", true)
			{
				{ "passwords", originalLighthouseProject.SurveyAccessManager.GetRespondentIdentifierQstObject(originalLighthouseProject.CalvaVelManager) },
				{ "pass_in_data", originalLighthouseProject.SurveyAccessManager.GetLinkVariableQstObject() }
			};
			if (originalLighthouseProject.SurveyAccessManager.AllowCookieRestart)
			{
				qstItemDic.Add("restart_with_cookies", new QstInteger(1, -1));
			}
			WriteQstItem(qstItemDic);
			WriteSectionDelimiter();

			// Plug in the QST hash of the file contents
			if (string.IsNullOrWhiteSpace(qstHashString))
			{
				// The placeholder is all spaces, so the hash is always computed here, over the
				// file as it stands, with the placeholder and first-pass offsets line still in
				// place.
				qstHashString = EncryptionHelpers.SHA256HashFileContents(qstFileName);
			}

			// Seeks to the first placeholder space and writes the hash over it.
			_writer.BaseStream.Position = qstHashPosition;
			_writer.Write(qstHashString);

			// Plug in the offsets
			_writer.BaseStream.Position = offsetsPosition;
			// Overwrites the 69-character offsets line with the final values; a value longer than
			// 9 digits makes GetPaddedString throw.
			_writer.Write(GetPaddedString(originalLighthouseProject.ListManager.QstOffset, 9));
			_writer.Write("," + GetPaddedString(originalLighthouseProject.AcaManager.QstOffset, 9));
			_writer.Write("," + GetPaddedString(questionManager.QuotaQstOffset, 9));
			_writer.Write("," + GetPaddedString(randomizeQstOffsets, 9));
			_writer.Write("," + GetPaddedString(originalLighthouseProject.AcbcManager.QstOffset, 9));
			_writer.Write("," + GetPaddedString(questionManager.RandomBlocksQstOffset, 9));
			_writer.Write("," + GetPaddedString(questionManager.LoopQstOffset, 9));

			// Write the SSW Script
			_writer.BaseStream.Position = sswQstOffsetPosition;
			// The script is regenerated now that all question and section offsets are set, and
			// written over its first copy.
			sswQstObject = questionManager.GetQstObject(originalLighthouseProject.CalvaVelManager);
			WriteQstItem(sswQstObject);

			// Closing here means a second WriteQst call opens a fresh writer through Create.
			_writer?.Close();
			_writer = null;
		}

		public void Dispose()
		{
			_writer?.Close();
			_writer = null;
		}

		/// <summary>
		/// Right-pads with spaces to maxLength: 1234 gives "1234" plus five spaces, and -5 gives
		/// "-5" plus seven; a string longer than maxLength makes the space count negative and the
		/// constructor throws.
		/// </summary>
		private static string GetPaddedString(int value, int maxLength)
		{
			var paddedValue = value.ToString();
			paddedValue += new string(' ', maxLength - paddedValue.Length);
			return paddedValue;
		}
	}
}
