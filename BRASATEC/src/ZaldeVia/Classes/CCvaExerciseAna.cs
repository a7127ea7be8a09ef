/*
 * Holds the analysis settings of one CVA exercise for HB, monotone regression and OLS runs, and
 * turns them into settings summaries, constraint tuples and task selections. Settings reach an
 * instance in one of three ways: the service constructor with defaults, Load from a study file, or
 * the serialization constructor. Save and GetObjectData write them back out. Exercise data such as
 * names, attribute models and scale ranges is not stored here; it is looked up by ExerciseId
 * through a CVA manager. IsDirty compares against another settings object through Equals, which
 * can first fill an unset scale range from the exercise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using BRASATEC.Data.Conjoint;
using BRASATEC.LighthouseStudio.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using ZalmeRex.Core;
using WPF.Core;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Settings are persisted along two separate paths: ISerializable (GetObjectData and the
	/// SerializationInfo constructor) and the line-based study file (Save and Load). A field added
	/// to one path has to be added to the other by hand.
	/// </summary>
	[Serializable]
	public class CCvaExerciseAna : ExerciseAnaBase, ISerializable, ICloneable<CCvaExerciseAna>, IExerciseAna
	{
		/// <summary>
		/// Version tag that Save writes as the first line; Load reads this version without asking
		/// for conversion.
		/// </summary>
		private const int CurrentVersion = 3;
		/// <summary>
		/// Backing field for ExerciseId; the file readers, Save, Clone and GetObjectData use it
		/// directly.
		/// </summary>
		private int m_lExerciseId;

		/// <summary>
		/// Custom constraints, consulted only when ConstraintsFromStudy is false. Each tuple holds
		/// either an attribute index and a ranking code, or an attribute index and two level
		/// indexes (see GetConstraintsForAnalysis).
		/// </summary>
		public CTupleArray Constraints { get; set; }

		/// <summary>
		/// When true, analysis constraints come from each attribute's a priori ranking in the
		/// study, and Constraints is ignored by GetConstraintsForAnalysis.
		/// </summary>
		public bool ConstraintsFromStudy { get; set; }

		public CCvaHbSettings CvaHbSettings { get; set; }

		public override int ExerciseId
		{
			get
			{
				return this.m_lExerciseId;
			}
			set
			{
				this.m_lExerciseId = value;
			}
		}

		/// <summary>
		/// Filter expressions handed to the respondent view; an empty list adds no filter row to
		/// the settings summary.
		/// </summary>
		public List<string> RespFilter { get; set; }

		public override string RespondentNumbering => RespondentNumberingHelpers.EnumToRespondentNumberingColumnName(this.RespNumbering, this.RespNumVar);

		public ERespondentNumbering.Enum RespNumbering { get; set; }

		public EResponseCoding.Enum ResponseCoding { get; set; }

		public string RespNumVar { get; set; }

		public EScaleDirection.Enum ScaleDirection { get; set; }

		/// <summary>
		/// Scale bounds. Equal values, including the 0 and 0 set by the constructor, count as
		/// unset, and Equals then replaces both with the exercise's own range.
		/// </summary>
		public double ScaleMin { get; set; }

		public double ScaleMax { get; set; }

		public bool ShowAdvanced { get; set; }

		public bool ShowRespDiagnostics { get; set; }

		/// <summary>
		/// Zero-based task indexes left out of the analysis; GetTasksIncluded walks them assuming
		/// ascending order.
		/// </summary>
		public List<int> TasksNotIncluded { get; set; }

		public bool UseConstraintsHb { get; set; }

		/// <summary>
		/// Counts the respondents passing RespFilter under the current numbering and returns the
		/// count as text. Any exception while building the view is caught and turned into the fixed
		/// "N/A (Filter errors)" text, so a bad filter shows up in the summary rather than as an
		/// error.
		/// </summary>
		public override string RespondentCountMatchingFilter
		{
			get
			{
				RespondentsDataView respondentsDataView = new RespondentsDataView(base.LicenseManager)
				{
					Numbering = this.RespNumbering,
					NumberingField = this.RespNumVar
				};
				string result;
				try
				{
					// The last argument tells the view whether the study is a sample CVA study;
					// this is checked again on every read of the property.
					respondentsDataView.SetView(this.RespFilter, base.DataManager, base.DialogService, SampleChecker.IsSampleCvaStudy(base.LicenseManager, base.DialogService, base.DataManager, true));
					result = respondentsDataView.Count.ToString();
				}
				catch
				{
					result = "N/A (Filter errors)";
				}
				return result;
			}
		}

		public override ExerciseType ExerciseType => ExerciseType.CVA;

		public ObservableCollection<ReportFileOptions> SelectedMonoRegFileWriteReportOptions { get; set; }

		public ObservableCollection<UtilityFileOptions> SelectedMonoRegFileWriteUtilityOptions { get; set; }

		public ObservableCollection<MiscFileOptions> SelectedMonoRegFileWriteMiscOptions { get; set; }

		public ObservableCollection<ReportFileOptions> SelectedOlsFileWriteReportOptions { get; set; }

		public ObservableCollection<UtilityFileOptions> SelectedOlsFileWriteUtilityOptions { get; set; }

		public ObservableCollection<MiscFileOptions> SelectedOlsFileWriteMiscOptions { get; set; }

		/// <summary>
		/// Pairs display labels with analysis kinds; these three kinds are the only values the
		/// switch statements below accept.
		/// </summary>
		public override List<KeyValuePair<string, AnalysisSettingsEnum>> GetAnalysisOptions()
		{
			return new List<KeyValuePair<string, AnalysisSettingsEnum>>
			{
				new KeyValuePair<string, AnalysisSettingsEnum>("HB", AnalysisSettingsEnum.CVA_HB),
				new KeyValuePair<string, AnalysisSettingsEnum>("Monotone Regression", AnalysisSettingsEnum.CVA_MONOREG),
				new KeyValuePair<string, AnalysisSettingsEnum>("OLS", AnalysisSettingsEnum.CVA_OLS)
			};
		}

		/// <summary>
		/// For OLS and monotone regression the summary holds only the constraints source. For HB it
		/// is the HB settings' own summary, with the two constraint rows appended only when
		/// constraints are used for HB. Any other kind throws ArgumentOutOfRangeException.
		/// </summary>
		public override ObservableCollection<BasicSettingViewModel> GetTypeSpecificSettingsSummary(AnalysisSettingsEnum selectedAnalysisType)
		{
			ObservableCollection<BasicSettingViewModel> observableCollection = new ObservableCollection<BasicSettingViewModel>();
			if (selectedAnalysisType != AnalysisSettingsEnum.CVA_HB)
			{
				observableCollection.Add(new BasicSettingViewModel
				{
					Label = "Constraints source",
					Value = (ConstraintsFromStudy ? "Study" : "Custom")
				});
			}
			switch (selectedAnalysisType)
			{
			case AnalysisSettingsEnum.CVA_HB:
				// Replaces the collection outright, so nothing added before the switch would
				// survive; the check above already leaves the collection empty for HB.
				observableCollection = this.CvaHbSettings.GetAnalysisSettingsSummary();
				if (this.UseConstraintsHb)
				{
					observableCollection.Add(new BasicSettingViewModel
					{
						Label = "Use constraints for HB",
						Value = (this.UseConstraintsHb ? "Yes" : "No")
					});
					observableCollection.Add(new BasicSettingViewModel
					{
						Label = "Constraints source",
						Value = (this.ConstraintsFromStudy ? "Study" : "Custom")
					});
				}
				break;
			case AnalysisSettingsEnum.CVA_OLS:
			case AnalysisSettingsEnum.CVA_MONOREG:
				break;
			default:
				throw new ArgumentOutOfRangeException("Invalid analysis type");
			}
			return observableCollection;
		}

		/// <summary>
		/// Builds the exercise-wide rows in display order; the optional rows appear only when their
		/// setting differs from the constructor default.
		/// </summary>
		public override ObservableCollection<BasicSettingViewModel> GetExerciseSettingsSummary(string respondentCountMatchingFilter)
		{
			// Internal and sequential numbering show fixed system column names; every other mode
			// shows RespNumVar as entered.
			string value = this.RespNumVar;
			if (this.RespNumbering == ERespondentNumbering.Enum.INTERNAL)
			{
				value = "sys_RespNum";
			}
			else if (this.RespNumbering == ERespondentNumbering.Enum.SEQUENTIAL)
			{
				value = "sys_SequentialRespNum";
			}
			ObservableCollection<BasicSettingViewModel> observableCollection = new ObservableCollection<BasicSettingViewModel>();
			observableCollection.Add(new BasicSettingViewModel
			{
				Label = "Exercise name",
				Value = GlobalVariablesSingleton.Study.CvaManager.ExerciseById(this.ExerciseId).Name
			});
			observableCollection.Add(new BasicSettingViewModel
			{
				Label = "Filtered respondent count",
				Value = respondentCountMatchingFilter
			});
			observableCollection.Add(new BasicSettingViewModel
			{
				Label = "Respondent numbering",
				Value = value
			});
			if (this.RespFilter.Count > 0)
			{
				observableCollection.Add(new BasicSettingViewModel
				{
					Label = "Respondent filter",
					Value = string.Join(", ", this.RespFilter)
				});
			}
			// Stored indexes are zero-based but shown one-based; for example, [0, 2] is displayed
			// as "1, 3".
			if (this.TasksNotIncluded.Count > 0)
			{
				observableCollection.Add(new BasicSettingViewModel
				{
					Label = "Excluded tasks",
					Value = string.Join(", ", (from v in this.TasksNotIncluded
					select v + 1).ToArray())
				});
			}
			// The count is listed only for custom constraints, because study constraints are built
			// later from the attributes.
			if (!this.ConstraintsFromStudy && this.Constraints.Count > 0)
			{
				observableCollection.Add(new BasicSettingViewModel
				{
					Label = "Number of constraints",
					Value = this.Constraints.Count.ToString()
				});
			}
			observableCollection.Add(new BasicSettingViewModel
			{
				Label = "Scale minimum",
				Value = this.ScaleMin.ToString()
			});
			observableCollection.Add(new BasicSettingViewModel
			{
				Label = "Scale maximum",
				Value = this.ScaleMax.ToString()
			});
			// Only a reversed scale gets a row; the standard direction is left out.
			if (this.ScaleDirection == EScaleDirection.Enum.REVERSED)
			{
				observableCollection.Add(new BasicSettingViewModel
				{
					Label = "Scale direction",
					Value = "Reversed"
				});
			}
			// LOGIT is the default and is omitted. NONE shows "None", and any other coding shows
			// "Zero-centered".
			if (this.ResponseCoding != EResponseCoding.Enum.LOGIT)
			{
				observableCollection.Add(new BasicSettingViewModel
				{
					Label = "Response coding",
					Value = ((this.ResponseCoding == EResponseCoding.Enum.NONE) ? "None" : "Zero-centered")
				});
			}
			return observableCollection;
		}

		/// <summary>
		/// Every accepted analysis kind produces utilities; the switch exists only to reject
		/// unknown kinds with ArgumentOutOfRangeException.
		/// </summary>
		public override bool GeneratesUtilities(AnalysisSettingsEnum selectedAnalysisType)
		{
			bool result = false;
			switch (selectedAnalysisType)
			{
			case AnalysisSettingsEnum.CVA_OLS:
			case AnalysisSettingsEnum.CVA_MONOREG:
			case AnalysisSettingsEnum.CVA_HB:
				result = true;
				break;
			default:
				throw new ArgumentOutOfRangeException("Invalid analysis type");
			}
			return result;
		}

		/// <summary>
		/// Takes the model from the study's CVA exercise with this object's id.
		/// </summary>
		public override BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel GetAttributeModel(bool bExpandSummedPriceToPartWorth = false)
		{
			return GlobalVariablesSingleton.Study.CvaManager.ExerciseById(this.m_lExerciseId).GetAttributeModel();
		}

		public override void SetAttributeModelLabels(List<KeyValuePair<string, List<string>>> attsAndLablesDictionary)
		{
		}

		/// <summary>
		/// True when the chosen analysis has at least one selected report, utility or misc file
		/// option. HB reads its selections from CvaHbSettings; OLS and monotone regression use this
		/// object's own collections.
		/// </summary>
		public override bool WritesAnyOutputFiles(AnalysisSettingsEnum analysisType)
		{
			bool result = false;
			switch (analysisType)
			{
			case AnalysisSettingsEnum.CVA_OLS:
				result = (SelectedOlsFileWriteReportOptions.Any() || SelectedOlsFileWriteUtilityOptions.Any() || SelectedOlsFileWriteMiscOptions.Any());
				break;
			case AnalysisSettingsEnum.CVA_MONOREG:
				result = (SelectedMonoRegFileWriteReportOptions.Any() || SelectedMonoRegFileWriteUtilityOptions.Any() || SelectedMonoRegFileWriteMiscOptions.Any());
				break;
			case AnalysisSettingsEnum.CVA_HB:
				result = (CvaHbSettings.SelectedFileWriteReportOptions.Any() || CvaHbSettings.SelectedFileWriteUtilityOptions.Any() || CvaHbSettings.SelectedFileWriteMiscOptions.Any());
				break;
			default:
				throw new ArgumentOutOfRangeException("analysisType", analysisType, null);
			}
			return result;
		}

		/// <summary>
		/// Reports dirty whenever Equals finds any setting differing, so ana must be a
		/// CCvaExerciseAna. Attribute tables are always reported compatible, with an empty
		/// incompatibility list.
		/// </summary>
		public override bool IsDirty(IExerciseAna ana, string strRunName, out bool bCompatibleAttributeTables, out List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>> runsAndLevelsNotCompatible)
		{
			bCompatibleAttributeTables = true;
			runsAndLevelsNotCompatible = new List<KeyValuePair<List<string>, List<KeyValuePair<string, List<double>>>>>();
			return !this.Equals((object)ana);
		}

		/// <summary>
		/// Hands the exercise's current attribute model to newModel so it can update its level
		/// values and counts from it.
		/// </summary>
		public override void SetAttributeModelValues(BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel newModel)
		{
			var attributeModel = GlobalVariablesSingleton.Study.CvaManager.ExerciseById(this.ExerciseId).GetAttributeModel();
			newModel.UpdateAttributeLevelValuesAndCount(attributeModel);
		}

		/// <summary>
		/// Reads the version tag first, then picks the matching reader. Versions 1 and 2 need
		/// conversion. If the study file declines (ShouldConvert returns false), loading stops with
		/// StudyConversionCancelException before any field is read. An unknown version throws with
		/// the stream's current line in the message.
		/// </summary>
		public override void Load(StudyFile studyFile, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IProjectConversion projectConversion, params object[] p2)
		{
			int version = studyFile.Stream.ReadLineInt32();
			Action<StudyFile> readStudyFile;
			bool needsConversion = true;
			switch (version)
			{
			case 3:
				readStudyFile = ReadStudyFileCurrentVersion;
				needsConversion = false;
				break;
			case 2:
				readStudyFile = ReadStudyFileVersion2;
				break;
			case 1:
				readStudyFile = ReadStudyFileVersion1;
				break;
			default:
				throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
			}
			if (needsConversion && !studyFile.ShouldConvert())
			{
				throw new StudyConversionCancelException("The study load has been canceled.");
			}
			readStudyFile(studyFile);
		}

		/// <summary>
		/// Writes the version 3 layout. The stream carries no field names, so the order here must
		/// match ReadStudyFileCurrentVersion line for line.
		/// </summary>
		public override void Save(StudyFile studyFile, params object[] p1)
		{
			studyFile.Stream.WriteLine(3);
			studyFile.Stream.WriteLine(this.m_lExerciseId);
			studyFile.Stream.WriteLine(this.UseConstraintsHb);
			studyFile.Stream.WriteLine(this.ConstraintsFromStudy);
			this.Constraints.Save(studyFile);
			studyFile.Stream.WriteLine(this.ShowRespDiagnostics);
			studyFile.Stream.WriteLine(this.ScaleMin);
			studyFile.Stream.WriteLine(this.ScaleMax);
			studyFile.Stream.WriteLine((int)this.RespNumbering);
			studyFile.Stream.WriteLine(this.RespNumVar);
			studyFile.Stream.WriteLine((int)this.ResponseCoding);
			studyFile.Stream.WriteLine((int)this.ScaleDirection);
			studyFile.Stream.WriteLine(this.ShowAdvanced);
			studyFile.Stream.WriteLineList(this.RespFilter);
			studyFile.Stream.WriteLineInt32Array(this.TasksNotIncluded.ToArray());
			this.CvaHbSettings.Save(studyFile);
		}

		/// <summary>
		/// Reads fields in exactly Save's order. Constraints and CvaHbSettings load themselves from
		/// the same stream and advance it past whatever lines their own Save wrote.
		/// </summary>
		private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
		{
			this.m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
			this.UseConstraintsHb = oStudyFile.Stream.ReadLineBoolean();
			this.ConstraintsFromStudy = oStudyFile.Stream.ReadLineBoolean();
			this.Constraints.Load(oStudyFile);
			this.ShowRespDiagnostics = oStudyFile.Stream.ReadLineBoolean();
			this.ScaleMin = oStudyFile.Stream.ReadLineDouble();
			this.ScaleMax = oStudyFile.Stream.ReadLineDouble();
			this.RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
			this.RespNumVar = oStudyFile.Stream.ReadLine();
			this.ResponseCoding = (EResponseCoding.Enum)oStudyFile.Stream.ReadLineInt32();
			this.ScaleDirection = (EScaleDirection.Enum)oStudyFile.Stream.ReadLineInt32();
			this.ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
			this.RespFilter = oStudyFile.Stream.ReadLineList();
			this.TasksNotIncluded = oStudyFile.Stream.ReadLineInt32Array().ToList();
			this.CvaHbSettings.Load(oStudyFile);
		}

		/// <summary>
		/// Same layout as version 3 except for one extra integer line before the task list, which
		/// is read and discarded to keep the stream aligned.
		/// </summary>
		private void ReadStudyFileVersion2(StudyFile oStudyFile)
		{
			this.m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
			this.UseConstraintsHb = oStudyFile.Stream.ReadLineBoolean();
			this.ConstraintsFromStudy = oStudyFile.Stream.ReadLineBoolean();
			this.Constraints.Load(oStudyFile);
			this.ShowRespDiagnostics = oStudyFile.Stream.ReadLineBoolean();
			this.ScaleMin = oStudyFile.Stream.ReadLineDouble();
			this.ScaleMax = oStudyFile.Stream.ReadLineDouble();
			this.RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
			this.RespNumVar = oStudyFile.Stream.ReadLine();
			this.ResponseCoding = (EResponseCoding.Enum)oStudyFile.Stream.ReadLineInt32();
			this.ScaleDirection = (EScaleDirection.Enum)oStudyFile.Stream.ReadLineInt32();
			this.ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
			this.RespFilter = oStudyFile.Stream.ReadLineList();
			oStudyFile.Stream.ReadLineInt32();
			this.TasksNotIncluded = oStudyFile.Stream.ReadLineInt32Array().ToList();
			this.CvaHbSettings.Load(oStudyFile);
		}

		/// <summary>
		/// Version 1 has two integer lines where later versions store RespFilter and the extra
		/// line. Both are discarded, so RespFilter keeps whatever value the instance already held.
		/// </summary>
		private void ReadStudyFileVersion1(StudyFile oStudyFile)
		{
			this.m_lExerciseId = oStudyFile.Stream.ReadLineInt32();
			this.UseConstraintsHb = oStudyFile.Stream.ReadLineBoolean();
			this.ConstraintsFromStudy = oStudyFile.Stream.ReadLineBoolean();
			this.Constraints.Load(oStudyFile);
			this.ShowRespDiagnostics = oStudyFile.Stream.ReadLineBoolean();
			this.ScaleMin = oStudyFile.Stream.ReadLineDouble();
			this.ScaleMax = oStudyFile.Stream.ReadLineDouble();
			this.RespNumbering = (ERespondentNumbering.Enum)oStudyFile.Stream.ReadLineInt32();
			this.RespNumVar = oStudyFile.Stream.ReadLine();
			this.ResponseCoding = (EResponseCoding.Enum)oStudyFile.Stream.ReadLineInt32();
			this.ScaleDirection = (EScaleDirection.Enum)oStudyFile.Stream.ReadLineInt32();
			this.ShowAdvanced = oStudyFile.Stream.ReadLineBoolean();
			oStudyFile.Stream.ReadLineInt32();
			oStudyFile.Stream.ReadLineInt32();
			this.TasksNotIncluded = oStudyFile.Stream.ReadLineInt32Array().ToList();
			this.CvaHbSettings.Load(oStudyFile);
		}

		/// <summary>
		/// Both Clone forms return the same copy built by the typed Clone below.
		/// </summary>
		public override object Clone()
		{
			return ((ICloneable<CCvaExerciseAna>)this).Clone();
		}

		/// <summary>
		/// The copy gets its own lists and option collections plus cloned Constraints and
		/// CvaHbSettings, while the four service references are shared with this object.
		/// </summary>
		CCvaExerciseAna ICloneable<CCvaExerciseAna>.Clone()
		{
			return new CCvaExerciseAna(base.DialogService, base.LicenseManager, base.EventManager, base.DataManager)
			{
				CvaHbSettings = this.CvaHbSettings.Clone(),
				UseConstraintsHb = this.UseConstraintsHb,
				ConstraintsFromStudy = this.ConstraintsFromStudy,
				Constraints = this.Constraints.Clone(),
				ExerciseId = this.m_lExerciseId,
				RespFilter = ListExtensions.Clone(this.RespFilter),
				RespNumbering = this.RespNumbering,
				ResponseCoding = this.ResponseCoding,
				RespNumVar = this.RespNumVar,
				ScaleDirection = this.ScaleDirection,
				ScaleMin = this.ScaleMin,
				ScaleMax = this.ScaleMax,
				ShowAdvanced = this.ShowAdvanced,
				ShowRespDiagnostics = this.ShowRespDiagnostics,
				TasksNotIncluded = new List<int>(this.TasksNotIncluded),
				SelectedMonoRegFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(this.SelectedMonoRegFileWriteMiscOptions),
				SelectedMonoRegFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(this.SelectedMonoRegFileWriteReportOptions),
				SelectedMonoRegFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(this.SelectedMonoRegFileWriteUtilityOptions),
				SelectedOlsFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(this.SelectedOlsFileWriteMiscOptions),
				SelectedOlsFileWriteReportOptions = new ObservableCollection<ReportFileOptions>(this.SelectedOlsFileWriteReportOptions),
				SelectedOlsFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(this.SelectedOlsFileWriteUtilityOptions)
			};
		}

		/// <summary>
		/// Returns the constraint tuples for estimation as (attribute, level, level), where a
		/// best-to-worst ranking puts the better level first. In study mode, each attribute ranked
		/// best-to-worst or worst-to-best adds one chain over its adjacent levels; attributes with
		/// any other ranking add nothing.
		/// </summary>
		public CTupleArray GetConstraintsForAnalysis(AttributeManager oAttMgr)
		{
			CTupleArray cTupleArray = new CTupleArray();
			if (this.ConstraintsFromStudy)
			{
				for (int i = 0; i < oAttMgr.Count; i++)
				{
					var aPrioriRanking = oAttMgr[i].APrioriRanking;
					if (aPrioriRanking == global::BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.BestToWorst || aPrioriRanking == global::BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.WorstToBest)
					{
						cTupleArray.Append(CreateAPrioriRankingConstraint(aPrioriRanking == global::BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.BestToWorst ? EAprioriRanking.Enum.BEST_TO_WORST : EAprioriRanking.Enum.WORST_TO_BEST, i, oAttMgr[i].LevelCount));
					}
				}
			}
			else
			{
				// Two-element tuples are (attribute, ranking code) and expand into a full chain;
				// those naming an attribute index at or beyond the manager's count are dropped.
				// Three-element tuples are copied as they are, and tuples of any other length are
				// ignored.
				foreach (CTuple constraint in this.Constraints)
				{
					if (constraint.Count == 2)
					{
						int attributeIndex = constraint[0];
						if (attributeIndex < oAttMgr.Count)
						{
							EAprioriRanking.Enum lAPriori = (EAprioriRanking.Enum)constraint[1];
							cTupleArray.Append(CreateAPrioriRankingConstraint(lAPriori, attributeIndex, oAttMgr[attributeIndex].LevelCount));
						}
					}
					else if (constraint.Count == 3)
					{
						cTupleArray.Add(constraint.Clone());
					}
				}
			}
			return cTupleArray;
		}

		/// <summary>
		/// Returns 0 to n-1 minus the excluded tasks, walking the tasks with a cursor into
		/// TasksNotIncluded, which must be ascending. An empty exclusion list returns every task.
		/// </summary>
		public List<int> GetTasksIncluded(int lNumTasksInExercise)
		{
			List<int> tasksIncluded = new List<int>();
			if (this.TasksNotIncluded.Count == 0)
			{
				for (int i = 0; i < lNumTasksInExercise; i++)
				{
					tasksIncluded.Add(i);
				}
			}
			else
			{
				// Example with 5 tasks and exclusions [1, 3]: 0 is kept, 1 matches and the cursor
				// moves on, 2 is kept, 3 matches, 4 is kept, giving [0, 2, 4].
				int excludedCursor = 0;
				for (int j = 0; j < lNumTasksInExercise; j++)
				{
					if (this.TasksNotIncluded[excludedCursor] == j)
					{
						// The cursor stops on the last exclusion instead of running past the end
						// of the list; later tasks cannot match it again because j only grows.
						if (excludedCursor < this.TasksNotIncluded.Count - 1)
						{
							excludedCursor++;
						}
					}
					else
					{
						tasksIncluded.Add(j);
					}
				}
			}
			return tasksIncluded;
		}

		/// <summary>
		/// Inverse of GetTasksIncluded: oTasksIncluded must be ascending. An empty list marks every
		/// task as excluded, not none.
		/// </summary>
		public void SetTasksIncluded(int lNumTasksInExercise, List<int> oTasksIncluded)
		{
			this.TasksNotIncluded = new List<int>();
			if (oTasksIncluded.Count == 0)
			{
				for (int i = 0; i < lNumTasksInExercise; i++)
				{
					this.TasksNotIncluded.Add(i);
				}
			}
			else
			{
				// Example with 4 tasks and included [0, 2]: 0 matches, 1 is excluded, 2 matches
				// with the cursor held on the last entry, 3 is excluded, giving TasksNotIncluded
				// [1, 3].
				int includedCursor = 0;
				for (int j = 0; j < lNumTasksInExercise; j++)
				{
					if (oTasksIncluded[includedCursor] == j)
					{
						if (includedCursor < oTasksIncluded.Count - 1)
						{
							includedCursor++;
						}
					}
					else
					{
						this.TasksNotIncluded.Add(j);
					}
				}
			}
		}

		/// <summary>
		/// Key names here must match those read in the serialization constructor exactly.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("ConstraintsFromStudy", this.ConstraintsFromStudy);
			info.AddValue("UseConstraintsHb", this.UseConstraintsHb);
			info.AddValue("Constraints", this.Constraints);
			info.AddValue("ShowAdvanced", this.ShowAdvanced);
			info.AddValue("ShowRespDiagnostics", this.ShowRespDiagnostics);
			info.AddValue("ScaleMin", this.ScaleMin);
			info.AddValue("ScaleMax", this.ScaleMax);
			info.AddValue("RespFilter", this.RespFilter);
			info.AddValue("RespNumbering", this.RespNumbering);
			info.AddValue("ResponseCoding", this.ResponseCoding);
			info.AddValue("ScaleDirection", this.ScaleDirection);
			info.AddValue("m_lExerciseId", this.m_lExerciseId);
			info.AddValue("CvaHbSettings", this.CvaHbSettings);
			info.AddValue("RespNumVar", this.RespNumVar);
			info.AddValue("TasksNotIncluded", this.TasksNotIncluded);
			info.AddValue("SelectedMonoRegFileWriteMiscOptions", this.SelectedMonoRegFileWriteMiscOptions);
			info.AddValue("SelectedMonoRegFileWriteReportOptions", this.SelectedMonoRegFileWriteReportOptions);
			info.AddValue("SelectedMonoRegFileWriteUtilityOptions", this.SelectedMonoRegFileWriteUtilityOptions);
			info.AddValue("SelectedOlsFileWriteMiscOptions", this.SelectedOlsFileWriteMiscOptions);
			info.AddValue("SelectedOlsFileWriteReportOptions", this.SelectedOlsFileWriteReportOptions);
			info.AddValue("SelectedOlsFileWriteUtilityOptions", this.SelectedOlsFileWriteUtilityOptions);
		}

		/// <summary>
		/// Builds lLevelCount minus 1 tuples linking each pair of adjacent levels. For example, 4
		/// levels best-to-worst on attribute 2 give (2,0,1), (2,1,2), (2,2,3); worst-to-best swaps
		/// each pair to (2,1,0) and so on. Fewer than two levels give an empty array.
		/// </summary>
		private static CTupleArray CreateAPrioriRankingConstraint(EAprioriRanking.Enum enumAPriori, int lAttIdx, int lLevelCount)
		{
			CTupleArray cTupleArray = new CTupleArray();
			for (int i = 0; i <= lLevelCount - 2; i++)
			{
				CTuple cTuple = new CTuple();
				cTuple.Initialize(3);
				cTuple[0] = lAttIdx;
				switch (enumAPriori)
				{
				case EAprioriRanking.Enum.WORST_TO_BEST:
					cTuple[1] = i + 1;
					cTuple[2] = i;
					break;
				case EAprioriRanking.Enum.BEST_TO_WORST:
					cTuple[1] = i;
					cTuple[2] = i + 1;
					break;
				}
				cTupleArray.Add(cTuple);
			}
			return cTupleArray;
		}

		/// <summary>
		/// Defaults are: constraints from the study, no filter or excluded tasks, internal
		/// numbering, logit coding, standard direction, empty option selections, and an unset scale
		/// range of 0 to 0 that Equals later fills from the exercise.
		/// </summary>
		public CCvaExerciseAna(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, BRASATEC.Desktop.Licensing.LicenseManager.ILicenseManager licenseManager, Interfaces.IEventManager eventManager, DataManager dataManager)
			: base(dialogService, licenseManager, eventManager, dataManager)
		{
			this.ConstraintsFromStudy = true;
			this.UseConstraintsHb = false;
			this.Constraints = new CTupleArray();
			this.ShowAdvanced = false;
			this.ShowRespDiagnostics = false;
			this.ScaleMin = 0.0;
			this.ScaleMax = 0.0;
			this.RespFilter = new List<string>();
			this.RespNumbering = ERespondentNumbering.Enum.INTERNAL;
			this.ResponseCoding = EResponseCoding.Enum.LOGIT;
			this.ScaleDirection = EScaleDirection.Enum.STANDARD;
			this.m_lExerciseId = 0;
			this.CvaHbSettings = new CCvaHbSettings();
			this.RespNumVar = "";
			this.TasksNotIncluded = new List<int>();
			this.SelectedMonoRegFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
			this.SelectedMonoRegFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
			this.SelectedMonoRegFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
			this.SelectedOlsFileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
			this.SelectedOlsFileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
			this.SelectedOlsFileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
		}

		/// <summary>
		/// Passes null for all four services to the base, so an instance built this way lacks the
		/// services the other constructor supplies. Every key read here must be present, or
		/// GetValue throws.
		/// </summary>
		public CCvaExerciseAna(SerializationInfo info, StreamingContext context)
			: base(null, null, null, null)
		{
			this.ConstraintsFromStudy = info.GetBoolean("ConstraintsFromStudy");
			this.UseConstraintsHb = info.GetBoolean("UseConstraintsHb");
			this.Constraints = (CTupleArray)info.GetValue("Constraints", typeof(CTupleArray));
			this.ShowAdvanced = info.GetBoolean("ShowAdvanced");
			this.ShowRespDiagnostics = info.GetBoolean("ShowRespDiagnostics");
			this.ScaleMin = info.GetDouble("ScaleMin");
			this.ScaleMax = info.GetDouble("ScaleMax");
			this.RespFilter = (List<string>)info.GetValue("RespFilter", typeof(List<string>));
			this.RespNumbering = (ERespondentNumbering.Enum)info.GetValue("RespNumbering", typeof(ERespondentNumbering.Enum));
			this.ResponseCoding = (EResponseCoding.Enum)info.GetValue("ResponseCoding", typeof(EResponseCoding.Enum));
			this.ScaleDirection = (EScaleDirection.Enum)info.GetValue("ScaleDirection", typeof(EScaleDirection.Enum));
			this.m_lExerciseId = info.GetInt32("m_lExerciseId");
			this.CvaHbSettings = (CCvaHbSettings)info.GetValue("CvaHbSettings", typeof(CCvaHbSettings));
			this.RespNumVar = info.GetString("RespNumVar");
			this.TasksNotIncluded = (List<int>)info.GetValue("TasksNotIncluded", typeof(List<int>));
			this.SelectedMonoRegFileWriteReportOptions = (ObservableCollection<ReportFileOptions>)info.GetValue("SelectedMonoRegFileWriteReportOptions", typeof(ObservableCollection<ReportFileOptions>));
			this.SelectedMonoRegFileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue("SelectedMonoRegFileWriteUtilityOptions", typeof(ObservableCollection<UtilityFileOptions>));
			this.SelectedMonoRegFileWriteMiscOptions = (ObservableCollection<MiscFileOptions>)info.GetValue("SelectedMonoRegFileWriteMiscOptions", typeof(ObservableCollection<MiscFileOptions>));
			this.SelectedOlsFileWriteReportOptions = (ObservableCollection<ReportFileOptions>)info.GetValue("SelectedOlsFileWriteReportOptions", typeof(ObservableCollection<ReportFileOptions>));
			this.SelectedOlsFileWriteUtilityOptions = (ObservableCollection<UtilityFileOptions>)info.GetValue("SelectedOlsFileWriteUtilityOptions", typeof(ObservableCollection<UtilityFileOptions>));
			this.SelectedOlsFileWriteMiscOptions = (ObservableCollection<MiscFileOptions>)info.GetValue("SelectedOlsFileWriteMiscOptions", typeof(ObservableCollection<MiscFileOptions>));
		}

		/// <summary>
		/// obj must be a CCvaExerciseAna, or the cast throws. Before comparing, an unset scale
		/// range (min equal to max) on either side is overwritten with that exercise's range from
		/// the CVA manager. This means the comparison changes both objects, and a stored range of 0
		/// to 0 compares equal to the exercise's actual range.
		/// </summary>
		public override bool Equals(object obj)
		{
			CCvaExerciseAna other = (CCvaExerciseAna)obj;
			if (this.ScaleMin == this.ScaleMax)
			{
				((CvaManager)GlobalVariablesSingleton.EventManager.GetListener("CvaManager")).ExerciseById(this.ExerciseId).GetScaleMinMax(out double scaleMin, out double scaleMax);
				this.ScaleMin = scaleMin;
				this.ScaleMax = scaleMax;
			}
			if (other.ScaleMin == other.ScaleMax)
			{
				((CvaManager)GlobalVariablesSingleton.EventManager.GetListener("CvaManager")).ExerciseById(other.ExerciseId).GetScaleMinMax(out double otherScaleMin, out double otherScaleMax);
				other.ScaleMin = otherScaleMin;
				other.ScaleMax = otherScaleMax;
			}
			// Lists and option collections compare element by element in order, so the same
			// options selected in a different order count as different.
			return this.Constraints.Equals(other.Constraints) && this.CvaHbSettings.Equals(other.CvaHbSettings) && this.ConstraintsFromStudy == other.ConstraintsFromStudy && this.ShowRespDiagnostics == other.ShowRespDiagnostics && this.ScaleMin == other.ScaleMin && this.ScaleMax == other.ScaleMax && this.TasksNotIncluded.SequenceEqual(other.TasksNotIncluded) && this.ResponseCoding == other.ResponseCoding && this.ScaleDirection == other.ScaleDirection && this.ExerciseId == other.ExerciseId && this.RespFilter.SequenceEqual(other.RespFilter) && this.RespNumbering == other.RespNumbering && this.RespNumVar == other.RespNumVar && this.ShowAdvanced == other.ShowAdvanced && this.UseConstraintsHb == other.UseConstraintsHb && this.SelectedOlsFileWriteMiscOptions.SequenceEqual(other.SelectedOlsFileWriteMiscOptions) && this.SelectedOlsFileWriteReportOptions.SequenceEqual(other.SelectedOlsFileWriteReportOptions) && this.SelectedOlsFileWriteUtilityOptions.SequenceEqual(other.SelectedOlsFileWriteUtilityOptions) && this.SelectedMonoRegFileWriteReportOptions.SequenceEqual(other.SelectedMonoRegFileWriteReportOptions) && this.SelectedMonoRegFileWriteUtilityOptions.SequenceEqual(other.SelectedMonoRegFileWriteUtilityOptions) && this.SelectedMonoRegFileWriteMiscOptions.SequenceEqual(other.SelectedMonoRegFileWriteMiscOptions);
		}

		/// <summary>
		/// Combines the members' hash codes by multiplying them together, starting from 71.
		/// </summary>
		public override int GetHashCode()
		{
			return 71 * this.Constraints.GetHashCode() * this.CvaHbSettings.GetHashCode() * this.ExerciseId.GetHashCode() * this.RespFilter.GetHashCode() * this.RespNumbering.GetHashCode() * this.RespNumVar.GetHashCode() * this.ShowAdvanced.GetHashCode() * this.ShowRespDiagnostics.GetHashCode() * this.ScaleMin.GetHashCode() * this.ScaleMax.GetHashCode() * this.TasksNotIncluded.GetHashCode() * this.ResponseCoding.GetHashCode() * this.ScaleDirection.GetHashCode() * this.UseConstraintsHb.GetHashCode() * this.ConstraintsFromStudy.GetHashCode() * this.SelectedOlsFileWriteMiscOptions.GetHashCode() * this.SelectedOlsFileWriteReportOptions.GetHashCode() * this.SelectedOlsFileWriteUtilityOptions.GetHashCode() * this.SelectedMonoRegFileWriteReportOptions.GetHashCode() * this.SelectedMonoRegFileWriteUtilityOptions.GetHashCode() * this.SelectedMonoRegFileWriteMiscOptions.GetHashCode();
		}
	}
}
