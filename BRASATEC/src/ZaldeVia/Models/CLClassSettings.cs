/*
 * Holds the settings for a latent class run: group-count limits, replications, iterations,
 * convergence limit, task weight and several flags, plus three lists of selected output file
 * options. The values travel two ways. Clipboard XML goes through GetElement and SetElement, and
 * FromXml builds an instance from that XML. Study files go through Save and the versioned Load
 * readers, which must read fields in exactly the order Save writes them. Clone, Equals and the
 * default and reset helpers all assume every setting object already exists from the constructor.
 * QueryErrors and GetAnalysisSettingsSummary turn the current values into validation messages and
 * display rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

namespace BRASATEC.ZaldeVia.Models
{
	public class CLClassSettings : DataClipboardModel<CLClassSettings>, ISupportErrorQueries
	{
		/// <summary>
		/// Version stamped on clipboard XML; SetElement accepts XML up to this number. It is
		/// separate from CurrentVersion, which versions the study file format.
		/// </summary>
		private const string ClipboardXmlCurrentVersion = "2";
		public const string ClipboardXmlElementName = "latentclasssettings";

		/// <summary>
		/// Study file format version that Save writes first; Load dispatches on the same number and
		/// asks for conversion when a file is older than this.
		/// </summary>
		private const int CurrentVersion = 4;

		/// <summary>
		/// Creates every setting object once. SetElement, Clone, ResetToDefault and the file
		/// readers only assign .Value on these objects, so they depend on this constructor having
		/// run.
		/// </summary>
		public CLClassSettings()
		{
			BestWorstTaskTypeDefault			= CbcBestWorstBuildOptions.None;
			MinGroups							= new IntegerSetting(1, 1, 100);
			MaxGroups							= new IntegerSetting(5, 1, 100);
			NumReplications						= new IntegerSetting(5, 1, 1000);
			MaxIterations						= new IntegerSetting(100, 1, 10000);
			ConvergenceLimit					= new DoubleSetting(0.001, 0.0000000001, 0.1);
			TaskWeight							= new DoubleSetting(1, 1, 10);
			EstimateNone						= new BooleanSetting(true);
			// BestWorstTaskTypeDefault is assigned first so that the working value starts as a
			// copy of it.
			BestWorstTaskType					= BestWorstTaskTypeDefault;
			TabulateSolutions					= new BooleanSetting(false);
			DisplayRescaledUtils				= new BooleanSetting(true);
			RandomSeed							= new IntegerSetting(1, 0, 10000);
			UseScaleConstraints					= new BooleanSetting(false);
			SelectedReportFileOptions			= new ObservableCollection<ReportFileOptions>();
			SelectedUtilityFileOptions			= new ObservableCollection<UtilityFileOptions>();
			SelectedMiscFileOptions				= new ObservableCollection<MiscFileOptions>();
		}

		public IntegerSetting MinGroups { get; set; }
		public IntegerSetting MaxGroups { get; set; }
		public IntegerSetting NumReplications { get; set; }
		public IntegerSetting MaxIterations { get; set; }
		public DoubleSetting ConvergenceLimit { get; set; }
		public DoubleSetting TaskWeight { get; set; }
		public BooleanSetting EstimateNone { get; set; }
		public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }
		public CbcBestWorstBuildOptions BestWorstTaskTypeDefault { get; set; }
		public BooleanSetting TabulateSolutions { get; set; }
		public BooleanSetting DisplayRescaledUtils { get; set; }
		public BooleanSetting UseScaleConstraints { get; set; }
		public IntegerSetting RandomSeed { get; set; }
		
		/// <summary>
		/// Gives the XML element name that GetElement writes and SetElement checks.
		/// </summary>
		public override string ElementName { get { return ClipboardXmlElementName; } }

		/// <summary>
		/// The three option lists go into study files from format version 3 onward; they are not
		/// part of the clipboard XML.
		/// </summary>
		public ObservableCollection<ReportFileOptions> SelectedReportFileOptions { get; set; }
		public ObservableCollection<UtilityFileOptions> SelectedUtilityFileOptions { get; set; }
		public ObservableCollection<MiscFileOptions> SelectedMiscFileOptions { get; set; }
		
		/// <summary>
		/// Writes the twelve scalar settings as child elements under a version-2 root; the three
		/// option lists are not included. BestWorstTaskType is stored as its integer value.
		/// </summary>
		public override XElement GetElement()
		{
			return new XElement(ClipboardXmlElementName,
				new XAttribute("version", ClipboardXmlCurrentVersion),
					new XElement("mingroups", MinGroups.Value),
					new XElement("maxgroups", MaxGroups.Value),
					new XElement("numreplications", NumReplications.Value),
					new XElement("maxiterations", MaxIterations.Value),
					new XElement("convergencelimit", ConvergenceLimit.Value),
					new XElement("taskweight", TaskWeight.Value),
					new XElement("estimatenone", EstimateNone.Value),
					new XElement("bestworsttasktype", (int)BestWorstTaskType),
					new XElement("tabulatesolutions", TabulateSolutions.Value),
					new XElement("displayrescaledutils", DisplayRescaledUtils.Value),
					new XElement("randomseed", RandomSeed.Value),
				new XElement("usescaleconstraints", UseScaleConstraints.Value)
			);
		}

		/// <summary>
		/// Applies values only when the root name matches and the version attribute is no higher
		/// than ClipboardXmlCurrentVersion; otherwise nothing changes. The version attribute must
		/// be present, and each child element read below must exist, because the explicit XElement
		/// casts throw on a missing element.
		/// </summary>
		public override void SetElement(XElement xml)
		{
			if (xml.Name == ClipboardXmlElementName
					&& Convert.ToInt32(xml.Attribute("version").Value) <=
					Convert.ToInt32(ClipboardXmlCurrentVersion))
			{
				MinGroups.Value = (Int32)xml.Element("mingroups");
				MaxGroups.Value = (Int32)xml.Element("maxgroups");
				NumReplications.Value = (Int32)xml.Element("numreplications");
				MaxIterations.Value = (Int32)xml.Element("maxiterations");
				ConvergenceLimit.Value = (Double)xml.Element("convergencelimit");
				TaskWeight.Value = (Double)xml.Element("taskweight");
				EstimateNone.Value = (Boolean)xml.Element("estimatenone");
				BestWorstTaskType = (CbcBestWorstBuildOptions)(Int32)xml.Element("bestworsttasktype");
				TabulateSolutions.Value = (Boolean)xml.Element("tabulatesolutions");
				DisplayRescaledUtils.Value = (Boolean)xml.Element("displayrescaledutils");
				RandomSeed.Value = (Int32)xml.Element("randomseed");

				// Version-1 XML carries no usescaleconstraints element, so that setting keeps its
				// current value unless the version is exactly 2.
				if (Convert.ToInt32(xml.Attribute("version").Value) == Convert.ToInt32("2"))
				{
					UseScaleConstraints.Value = (Boolean)xml.Element("usescaleconstraints");
				}
			}
		}

		/// <summary>
		/// Starts from constructor values, so XML with another root name or a newer version yields
		/// an instance with those values unchanged.
		/// </summary>
		public static CLClassSettings FromXml(XElement xml)
		{
			CLClassSettings settings = new CLClassSettings();
			settings.SetElement(xml);
			return settings;
		}

		/// <summary>
		/// Copies each value into the clone's own setting objects, so later edits to either
		/// instance do not reach the other. BestWorstTaskTypeDefault is not copied; the clone keeps
		/// the value its constructor set.
		/// </summary>
		public override CLClassSettings Clone()
		{
			CLClassSettings clone = new CLClassSettings();

			clone.MinGroups.Value = MinGroups.Value;
			clone.MaxGroups.Value = MaxGroups.Value;
			clone.NumReplications.Value = NumReplications.Value;
			clone.MaxIterations.Value = MaxIterations.Value;
			clone.ConvergenceLimit.Value = ConvergenceLimit.Value;
			clone.TaskWeight.Value = TaskWeight.Value;
			clone.EstimateNone.Value = EstimateNone.Value;
			clone.BestWorstTaskType = BestWorstTaskType;
			clone.TabulateSolutions.Value = TabulateSolutions.Value;
			clone.DisplayRescaledUtils.Value = DisplayRescaledUtils.Value;
			clone.RandomSeed.Value = RandomSeed.Value;
			clone.UseScaleConstraints.Value = UseScaleConstraints.Value;

			// Each list is copied into a new collection, so adding or removing options on the
			// clone leaves this instance's lists untouched.
			clone.SelectedUtilityFileOptions =
				new ObservableCollection<UtilityFileOptions>(SelectedUtilityFileOptions);
			clone.SelectedMiscFileOptions =
				new ObservableCollection<MiscFileOptions>(SelectedMiscFileOptions);
			clone.SelectedReportFileOptions =
				new ObservableCollection<ReportFileOptions>(SelectedReportFileOptions);
			return clone;
		}

		/// <summary>
		/// Covers only the basic group: the four integer settings and ConvergenceLimit. It mirrors
		/// ResetToDefault; UseScaleConstraints is in neither this group nor the advanced one.
		/// </summary>
		public bool IsDefault()
		{
			return (Int32)MinGroups == MinGroups.Default
				&& (Int32)MaxGroups == MaxGroups.Default
				&& (Int32)NumReplications == NumReplications.Default
				&& (Int32)MaxIterations == MaxIterations.Default
				&& (Double)ConvergenceLimit == ConvergenceLimit.Default;
		}

		/// <summary>
		/// Covers the advanced group and mirrors ResetAdvancedToDefault. BestWorstTaskType is
		/// compared with BestWorstTaskTypeDefault because it has no setting object of its own.
		/// </summary>
		public bool IsAdvancedDefault()
		{
			return (Double)TaskWeight == TaskWeight.Default
				&& (Boolean)EstimateNone == EstimateNone.Default
				&& BestWorstTaskType == BestWorstTaskTypeDefault
				&& (Boolean)TabulateSolutions == TabulateSolutions.Default
				&& (Boolean)DisplayRescaledUtils == DisplayRescaledUtils.Default
				&& (Int32)RandomSeed == RandomSeed.Default;
		}

		public void ResetToDefault()
		{
			MinGroups.Value = MinGroups.Default;
			MaxGroups.Value = MaxGroups.Default;
			NumReplications.Value = NumReplications.Default;
			MaxIterations.Value = MaxIterations.Default;
			ConvergenceLimit.Value = ConvergenceLimit.Default;
		}

		public void ResetAdvancedToDefault()
		{
			TaskWeight.Value = TaskWeight.Default;
			EstimateNone.Value = EstimateNone.Default;
			BestWorstTaskType = BestWorstTaskTypeDefault;
			TabulateSolutions.Value = TabulateSolutions.Default;
			DisplayRescaledUtils.Value = DisplayRescaledUtils.Default;
			RandomSeed.Value = RandomSeed.Default;
		}
		
		/// <summary>
		/// Compares all twelve scalar values and the three option lists with SequenceEqual, so the
		/// same options in a different order count as unequal. BestWorstTaskTypeDefault is not
		/// compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is CLClassSettings other)) return false;
			return MinGroups.Value == other.MinGroups.Value
				   && MaxGroups.Value == other.MaxGroups.Value
				   && NumReplications.Value == other.NumReplications.Value
				   && MaxIterations.Value == other.MaxIterations.Value
				   && ConvergenceLimit.Value == other.ConvergenceLimit.Value
				   && TaskWeight.Value == other.TaskWeight.Value
				   && EstimateNone.Value == other.EstimateNone.Value
				   && BestWorstTaskType == other.BestWorstTaskType
				   && TabulateSolutions.Value == other.TabulateSolutions.Value
				   && DisplayRescaledUtils.Value == other.DisplayRescaledUtils.Value
				   && RandomSeed.Value == other.RandomSeed.Value
				   && UseScaleConstraints.Value == other.UseScaleConstraints.Value

				   && SelectedUtilityFileOptions.SequenceEqual(other.SelectedUtilityFileOptions)
				   && SelectedMiscFileOptions.SequenceEqual(other.SelectedMiscFileOptions)
				   && SelectedReportFileOptions.SequenceEqual(other.SelectedReportFileOptions);
		}

		/// <summary>
		/// Multiplies the hash codes of the same values Equals compares. For the lists it uses only
		/// their counts, which stays consistent with Equals because lists that are SequenceEqual
		/// always have equal counts.
		/// </summary>
		public override int GetHashCode()
		{
			return 101
				    * MinGroups.Value.GetHashCode()
				    * MaxGroups.Value.GetHashCode()
				    * NumReplications.Value.GetHashCode()
				    * MaxIterations.Value.GetHashCode()
				    * ConvergenceLimit.Value.GetHashCode()
				    * TaskWeight.Value.GetHashCode()
				    * EstimateNone.Value.GetHashCode()
				    * BestWorstTaskType.GetHashCode()
				    * TabulateSolutions.Value.GetHashCode()
				    * DisplayRescaledUtils.Value.GetHashCode()
				    * RandomSeed.Value.GetHashCode()
				    * UseScaleConstraints.Value.GetHashCode()

				    * SelectedUtilityFileOptions.Count.GetHashCode()
				    * SelectedMiscFileOptions.Count.GetHashCode()
				    * SelectedReportFileOptions.Count.GetHashCode();
		}

		/// <summary>
		/// Uses reflection to list every public property as Name=value. It skips properties whose
		/// signature text ends in "Default", which drops BestWorstTaskTypeDefault. For a setting
		/// object it prints the object's inner Value, for example "MinGroups=1"; for other types it
		/// prints the object itself.
		/// </summary>
		public override string ToString()
		{
			return "CLClassSettings(" +
				string.Join(", ",
					GetType().GetProperties()
						.Where(p => !p.ToString().EndsWith("Default"))
						.Select(p =>
						{
							var val = p.GetValue(this, null);

							// Looks for a property named Value on the runtime type; the setting
							// wrappers have one, while enums, strings and collections fall through
							// to the plain form.
							var pValue = val.GetType().GetProperty("Value");

							if (pValue != null)
							{
								return $"{p.Name}={pValue.GetValue(val, null)}";
							}

							return $"{p.Name}={p.GetValue(this, null)}";
						}))
				+ ")";
		}
		
		/// <summary>
		/// The first line of the stream is the format version. A file older than CurrentVersion
		/// loads only if ShouldConvert agrees; otherwise the cancel exception stops the load before
		/// any field is read.
		/// </summary>
		public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
		{
			int iVersion = studyFile.Stream.ReadLineInt32();

			if (iVersion < CurrentVersion && !studyFile.ShouldConvert(projectConversion))
				throw new StudyConversionCancelException("The study load has been canceled.");

			// A version above CurrentVersion passes the check above and ends up in the default
			// branch, as does zero or any negative number.
			switch (iVersion)
			{
				case 4: ReadStudyFileVersion4(studyFile); break;
				case 3: ReadStudyFileVersion3(studyFile); break;
				case 2: ReadStudyFileVersion2(studyFile); break;
				case 1: ReadStudyFileVersion1(studyFile); break;
				default: throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
			}
		}

		/// <summary>
		/// The line order here must match ReadStudyFileVersion4 exactly, since the reader has no
		/// field names to go by. Any new field needs a new version number and a matching reader.
		/// </summary>
		public override void Save(StudyFile studyFile, params object[] a)
		{
			studyFile.Stream.WriteLine(CurrentVersion);

			studyFile.Stream.WriteLine((Int32)MinGroups);
			studyFile.Stream.WriteLine((Int32)MaxGroups);
			studyFile.Stream.WriteLine((Int32)NumReplications);
			studyFile.Stream.WriteLine((Int32)MaxIterations);
			// Written with the invariant culture, so the decimal separator does not depend on the
			// machine's locale.
			studyFile.Stream.WriteLine(ConvergenceLimit.Value.ToFriendlyString(10, CultureInfo.InvariantCulture));
			studyFile.Stream.WriteLine((Double)TaskWeight);
			studyFile.Stream.WriteLine((Boolean)EstimateNone);
			studyFile.Stream.WriteLine((int)BestWorstTaskType);
			studyFile.Stream.WriteLine((Boolean)TabulateSolutions);
			studyFile.Stream.WriteLine((Boolean)DisplayRescaledUtils);
			studyFile.Stream.WriteLine((Int32)RandomSeed);
			studyFile.Stream.WriteLine((Boolean)UseScaleConstraints);

			// Each option list becomes one line of integer enum values, read back by ReadLineList
			// in the same order: report, then utility, then misc.
			studyFile.Stream.WriteLineList(SelectedReportFileOptions.Select(v => ((Int32)v).ToString()).ToList());
			studyFile.Stream.WriteLineList(SelectedUtilityFileOptions.Select(v => ((Int32)v).ToString()).ToList());
			studyFile.Stream.WriteLineList(SelectedMiscFileOptions.Select(v => ((Int32)v).ToString()).ToList());
		}

		/// <summary>
		/// Reads the current layout: twelve scalar lines and then the three option lists. Each list
		/// replaces the existing collection with a new one.
		/// </summary>
		private void ReadStudyFileVersion4(StudyFile oStudyFile)
		{
			MinGroups.Value = oStudyFile.Stream.ReadLineInt32();
			MaxGroups.Value = oStudyFile.Stream.ReadLineInt32();
			NumReplications.Value = oStudyFile.Stream.ReadLineInt32();
			MaxIterations.Value = oStudyFile.Stream.ReadLineInt32();
			ConvergenceLimit.Value = oStudyFile.Stream.ReadLineDouble();
			TaskWeight.Value = oStudyFile.Stream.ReadLineDouble();
			EstimateNone.Value = oStudyFile.Stream.ReadLineBoolean();
			BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
			TabulateSolutions.Value = oStudyFile.Stream.ReadLineBoolean();
			DisplayRescaledUtils.Value = oStudyFile.Stream.ReadLineBoolean();
			RandomSeed.Value = oStudyFile.Stream.ReadLineInt32();
			UseScaleConstraints.Value = oStudyFile.Stream.ReadLineBoolean();

			SelectedReportFileOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
			SelectedUtilityFileOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
			SelectedMiscFileOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
		}

		/// <summary>
		/// Same layout as version 4 except for one extra boolean line after BestWorstTaskType,
		/// which is read and discarded to keep the later lines aligned.
		/// </summary>
		private void ReadStudyFileVersion3(StudyFile oStudyFile)
		{
			MinGroups.Value = oStudyFile.Stream.ReadLineInt32();
			MaxGroups.Value = oStudyFile.Stream.ReadLineInt32();
			NumReplications.Value = oStudyFile.Stream.ReadLineInt32();
			MaxIterations.Value = oStudyFile.Stream.ReadLineInt32();
			ConvergenceLimit.Value = oStudyFile.Stream.ReadLineDouble();
			TaskWeight.Value = oStudyFile.Stream.ReadLineDouble();
			EstimateNone.Value = oStudyFile.Stream.ReadLineBoolean();
			BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
			// This value is not kept; the read only advances the stream past it.
			oStudyFile.Stream.ReadLineBoolean();
			TabulateSolutions.Value = oStudyFile.Stream.ReadLineBoolean();
			DisplayRescaledUtils.Value = oStudyFile.Stream.ReadLineBoolean();
			RandomSeed.Value = oStudyFile.Stream.ReadLineInt32();
			UseScaleConstraints.Value = oStudyFile.Stream.ReadLineBoolean();

			SelectedReportFileOptions = new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (ReportFileOptions)Convert.ToInt32(v)));
			SelectedUtilityFileOptions = new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (UtilityFileOptions)Convert.ToInt32(v)));
			SelectedMiscFileOptions = new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineList().Select(v => (MiscFileOptions)Convert.ToInt32(v)));
		}

		/// <summary>
		/// Version 2 has the discarded boolean but no option lists, so the three collections keep
		/// their current contents, which are empty on a freshly constructed instance.
		/// </summary>
		private void ReadStudyFileVersion2(StudyFile oStudyFile)
		{
			MinGroups.Value = oStudyFile.Stream.ReadLineInt32();
			MaxGroups.Value = oStudyFile.Stream.ReadLineInt32();
			NumReplications.Value = oStudyFile.Stream.ReadLineInt32();
			MaxIterations.Value = oStudyFile.Stream.ReadLineInt32();
			ConvergenceLimit.Value = oStudyFile.Stream.ReadLineDouble();
			TaskWeight.Value = oStudyFile.Stream.ReadLineDouble();
			EstimateNone.Value = oStudyFile.Stream.ReadLineBoolean();
			BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
			oStudyFile.Stream.ReadLineBoolean();
			TabulateSolutions.Value = oStudyFile.Stream.ReadLineBoolean();
			DisplayRescaledUtils.Value = oStudyFile.Stream.ReadLineBoolean();
			RandomSeed.Value = oStudyFile.Stream.ReadLineInt32();
			UseScaleConstraints.Value = oStudyFile.Stream.ReadLineBoolean();
		}

		/// <summary>
		/// Version 1 also lacks UseScaleConstraints, so it keeps its current value, which comes
		/// from the constructor on a fresh instance.
		/// </summary>
		private void ReadStudyFileVersion1(StudyFile oStudyFile)
		{
			MinGroups.Value = oStudyFile.Stream.ReadLineInt32();
			MaxGroups.Value = oStudyFile.Stream.ReadLineInt32();
			NumReplications.Value = oStudyFile.Stream.ReadLineInt32();
			MaxIterations.Value = oStudyFile.Stream.ReadLineInt32();
			ConvergenceLimit.Value = oStudyFile.Stream.ReadLineDouble();
			TaskWeight.Value = oStudyFile.Stream.ReadLineDouble();
			EstimateNone.Value = oStudyFile.Stream.ReadLineBoolean();
			BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
			oStudyFile.Stream.ReadLineBoolean();
			TabulateSolutions.Value = oStudyFile.Stream.ReadLineBoolean();
			DisplayRescaledUtils.Value = oStudyFile.Stream.ReadLineBoolean();
			RandomSeed.Value = oStudyFile.Stream.ReadLineInt32();
		}

		/// <summary>
		/// The interface entry point ignores the dependencies and converts the result of the public
		/// QueryErrors.
		/// </summary>
		IEnumerable<ErrorQueryResult> ISupportErrorQueries.QueryErrors(IDictionary<string, object> dependencies)
		{
		    return QueryErrors().ToErrorQueryResults();
		}

		/// <summary>
		/// Range errors come from each setting's IsValid together with its Min and Max. The boolean
		/// settings and BestWorstTaskType are not checked.
		/// </summary>
		public IEnumerable<ErrorQueryInfo> QueryErrors(params object[] a)
		{
			ErrorQueryList errors = new ErrorQueryList();

			if (!MinGroups.IsValid)
			{
				errors.Add(ErrorQueryType.Error, $"Error: The 'Minimum number of groups' ({MinGroups.Value}) must be between {MinGroups.Min} and {MinGroups.Max}.");
			}

			if (!MaxGroups.IsValid)
			{
				errors.Add(ErrorQueryType.Error, $"Error: The 'Maximum number of groups' ({MaxGroups.Value}) must be between {MaxGroups.Min} and {MaxGroups.Max}.");
			}

			// This check runs even when both values are in range. For example, a minimum of 5 and
			// a maximum of 3 give an error here, even though each passes its own range check.
			if (MaxGroups.Value < MinGroups.Value)
			{
				errors.Add(ErrorQueryType.Error, $"Error: The 'Maximum number of groups' ({MaxGroups.Value}) must be greater than or equal to the 'Minimum number of groups' ({MinGroups.Value}).");
			}

			if (!NumReplications.IsValid)
			{
				errors.Add(ErrorQueryType.Error, $"Error: The 'Number of replications for each solution' ({NumReplications.Value}) must be between {NumReplications.Min} and {NumReplications.Max}.");
			}

			if (!MaxIterations.IsValid)
			{
				errors.Add(ErrorQueryType.Error, $"Error: The 'Maximum number of iterations' ({MaxIterations.Value}) must be between {MaxIterations.Min} and {MaxIterations.Max}.");
			}

			if (!ConvergenceLimit.IsValid)
			{
				errors.Add(ErrorQueryType.Error, $"Error: The 'Convergence limit for log likelihood' ({ConvergenceLimit.Value}) must be between {ConvergenceLimit.Min} and {ConvergenceLimit.Max}.");
			}

			if (!TaskWeight.IsValid)
			{
				errors.Add(ErrorQueryType.Error, $"Error: The 'Total task weight' ({TaskWeight.Value}) must be between {TaskWeight.Min} and {TaskWeight.Max}.");
			}
			else if (TaskWeight.Value != 1.0)
			{
				errors.Add(ErrorQueryType.Warning, $"Warning: The 'Total task weight' ({TaskWeight.Value}) should be 1.0 if the data are discrete choice.");
			}

			if (!RandomSeed.IsValid)
			{
				errors.Add(ErrorQueryType.Error, $"Error: The 'Random seed' ({RandomSeed.Value}) must be between {RandomSeed.Min} and {RandomSeed.Max}.");
			}

			return errors;
		}

		/// <summary>
		/// Builds display rows. The four group and iteration rows always appear; the remaining rows
		/// mostly appear only when a value differs from its default. When bIsMaxDiff is true, the
		/// task weight, estimate-none, scale-constraint and random-seed rows are left out. With
		/// every value at its default, the result is four rows for MaxDiff and five otherwise, the
		/// fifth being the estimate-none row.
		/// </summary>
		public IEnumerable<BasicSettingViewModel> GetAnalysisSettingsSummary(bool bIsMaxDiff = false)
		{
			List<BasicSettingViewModel> split = new List<BasicSettingViewModel>()
			{
				new BasicSettingViewModel
				{
					Label = "Minimum number of groups",
					Value = MinGroups.Value.ToString()
				},
				new BasicSettingViewModel
				{
					Label = "Maximum number of groups",
					Value = MaxGroups.Value.ToString()
				},
				new BasicSettingViewModel
				{
					Label = "Number of replications",
					Value = NumReplications.Value.ToString()
				},
				new BasicSettingViewModel
				{
					Label = "Maximum number of iterations",
					Value = MaxIterations.Value.ToString()
				}
			};

			// Exact double comparison, so any stored value other than the default adds this row.
			// Numbers are formatted with the current culture.
			if (ConvergenceLimit.Value != ConvergenceLimit.Default)
			{
				split.Add(new BasicSettingViewModel
				{
					Label = "Convergence limit",
					Value = ConvergenceLimit.Value.ToString()
				});
			}
			if (!bIsMaxDiff)
			{
				if (TaskWeight.Value != TaskWeight.Default)
				{
					split.Add(new BasicSettingViewModel
					{
						Label = "Task weight",
						Value = TaskWeight.Value.ToString()
					});
				}

				// Within the non-MaxDiff branch this row is added whatever its value, unlike the
				// conditional rows around it.
				split.Add(new BasicSettingViewModel
				{
					Label = "Estimate none if present",
					Value = EstimateNone.Value.ToString()
				});
			}
			if (!bIsMaxDiff)
			{
				// Shown as "Yes" or "No" under the label for scale constraints.
				if (UseScaleConstraints.Value != UseScaleConstraints.Default)
				{
					split.Add(new BasicSettingViewModel
					{
						Label = "Use scale constraints",
						Value = UseScaleConstraints.Value == true ? "Yes" : "No"
					});
				}
				if (RandomSeed.Value != RandomSeed.Default)
				{
					split.Add(new BasicSettingViewModel
					{
						Label = "Random seed",
						Value = RandomSeed.Value.ToString()
					});
				}
			}
			return split;
		}
	}
}
