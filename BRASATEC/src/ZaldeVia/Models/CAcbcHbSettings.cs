/*
 * Stores the sampling settings for one analysis run (burn-in and draw counts, skip factors,
 * starting seed, prior settings, graph option) and moves them between memory, a line-based study
 * file and clipboard XML. Save writes a version number followed by one value per line, and Load
 * reads that number and hands off to the reader whose line order matches that format. Settings
 * that an older format lacks keep the defaults set by the constructor. GetElement and SetElement
 * form a separate round trip with its own version string. QueryErrors, GetAnalysisSettingsSummary,
 * Clone and Equals all read the same setting objects.
 */
using Newtonsoft.Json;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace BRASATEC.ZaldeVia.Models
{
    /// <summary>
    /// The constructor creates every setting object. The study-file readers and SetElement write
    /// into each object's Value rather than replacing it, while the matrix info and covariate
    /// settings are replaced as whole objects.
    /// </summary>
    public class CAcbcHbSettings : DataClipboardModel<CAcbcHbSettings>, ISupportErrorQueries, ISupportHbCovariatesSettings
    {
        /// <summary>
        /// Study-file format version. Save writes it as the first line, and Load accepts only this
        /// value and 1.
        /// </summary>
        private const int CurrentVersion = 2;
        /// <summary>
        /// Clipboard format version. It is independent of the study-file version, and SetElement
        /// ignores XML carrying any other value.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        /// <summary>
        /// Root element name for clipboard XML. SetElement checks it and ElementName returns it.
        /// </summary>
        public const string ClipboardXmlElementName = "cacbchbsettings";

        #region Public Properties
        /// <summary>
        /// Saved to the study file as its integer value and to clipboard XML as its enum name.
        /// </summary>
        public EHbGraphOption.Enum GraphOption { get; set; }
        public IntegerSetting NumBurnInIters { get; set; }
        public IntegerSetting NumDraws { get; set; }
        public BooleanSetting OttersMethod { get; set; }
        public IntegerSetting PriorDegreesOfFreedom { get; set; }
        public DoubleSetting PriorVariance { get; set; }
        public IntegerSetting RandomStartingSeed { get; set; }
        public BooleanSetting SaveRandomDraws { get; set; }
        public IntegerSetting SkipFactorDraws { get; set; }
        public IntegerSetting SkipGraph { get; set; }
        public IntegerSetting SkipFactorLogFile { get; set; }
        public BooleanSetting UseCustomPriorCovarianceMatrix { get; set; }
        /// <summary>
        /// Kept in the study file as one XML text block and in clipboard XML as escaped XML text.
        /// </summary>
        public PriorCovarianceMatrixInfo PriorCovarianceMatrixInfo { get; set; }
        /// <summary>
        /// Writes and reads its own data after the matrix block, so its place at the end of the
        /// study-file record must not move.
        /// </summary>
        public CCovariatesSettings CovariatesSettings { get; set; }

        /// <summary>
        /// These three collections are neither saved by Save nor included by GetElement. Clone
        /// copies them and Equals compares them.
        /// </summary>
        public ObservableCollection<ReportFileOptions> FileWriteReportOptions { get; set; }
        public ObservableCollection<UtilityFileOptions> FileWriteUtilityOptions { get; set; }
        public ObservableCollection<MiscFileOptions> FileWriteMiscOptions { get; set; }
        #endregion

        #region Load/Save
        /// <summary>
        /// Reads the version line, chooses a reader, asks about conversion only for the older
        /// format, then runs the reader. A cancel or a bad version throws before any setting is
        /// changed.
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] args)
        {
            var version = studyFile.Stream.ReadLineInt32();
            var action = default(Action<StudyFile, IProjectConversion>);

            // Starts true so that every format except the current one has to be confirmed before
            // it is read.
            var convertOnFirstLoad = true;

            switch (version)
            {
                case 1:
                    action = this.ReadStudyFileVersion1; break;
                case CurrentVersion:
                    action = this.ReadStudyFileCurrentVersion;
                    convertOnFirstLoad = false;
                    break;
                default:
                    // Any version other than 1 or 2, such as 0 or 3, stops the load with the
                    // current stream line in the message.
                    throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            // When the caller declines conversion, StudyConversionCancelException is thrown and
            // the version-1 fields are never read.
            if (convertOnFirstLoad && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            action(studyFile, projectConversion);
        }

        /// <summary>
        /// The order of lines written here must match ReadStudyFileCurrentVersion line for line;
        /// reordering one line shifts every later field on load.
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] args)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(this.OttersMethod);
            studyFile.Stream.WriteLine(this.SaveRandomDraws);
            studyFile.Stream.WriteLine(this.PriorVariance);
            studyFile.Stream.WriteLine(this.NumBurnInIters);
            studyFile.Stream.WriteLine(this.NumDraws);
            studyFile.Stream.WriteLine(this.SkipGraph.Value);
            studyFile.Stream.WriteLine(this.SkipFactorDraws);
            studyFile.Stream.WriteLine(this.SkipFactorLogFile);
            studyFile.Stream.WriteLine(this.PriorDegreesOfFreedom);
            studyFile.Stream.WriteLine(this.RandomStartingSeed);
            // Written as an integer, which ReadStudyFileCurrentVersion casts back to the enum.
            studyFile.Stream.WriteLine((int)this.GraphOption);
            studyFile.Stream.WriteLine(this.UseCustomPriorCovarianceMatrix.Value);

            // The serialized matrix is written as a text block because it spans several lines, and
            // ReadTextBlock returns it as one string.
            studyFile.Stream.WriteTextBlock(XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(this.PriorCovarianceMatrixInfo));

            // Covariate settings come last, after the matrix block, matching the reader's order.
            this.CovariatesSettings.Save(studyFile);
        }

        /// <summary>
        /// Reads the version-2 layout written by Save: twelve single-line values, one matrix XML
        /// block, then the covariate settings.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            this.OttersMethod.Value = oStudyFile.Stream.ReadLineBoolean();
            this.SaveRandomDraws.Value = oStudyFile.Stream.ReadLineBoolean();
            this.PriorVariance.Value = oStudyFile.Stream.ReadLineDouble();
            this.NumBurnInIters.Value = oStudyFile.Stream.ReadLineInt32();
            this.NumDraws.Value = oStudyFile.Stream.ReadLineInt32();
            this.SkipGraph.Value = oStudyFile.Stream.ReadLineInt32();
            this.SkipFactorDraws.Value = oStudyFile.Stream.ReadLineInt32();
            this.SkipFactorLogFile.Value = oStudyFile.Stream.ReadLineInt32();
            this.PriorDegreesOfFreedom.Value = oStudyFile.Stream.ReadLineInt32();
            this.RandomStartingSeed.Value = oStudyFile.Stream.ReadLineInt32();
            // Casting an integer to an enum does not check that the value names a defined member.
            this.GraphOption = (EHbGraphOption.Enum)oStudyFile.Stream.ReadLineInt32();
            this.UseCustomPriorCovarianceMatrix.Value = oStudyFile.Stream.ReadLineBoolean();

            var sXml = oStudyFile.Stream.ReadTextBlock();
            // Renames the element tag PriorCovarianceMatrix to PriorCovarianceMatrixInfo in
            // opening and closing tags before deserializing. For example, "<PriorCovarianceMatrix
            // a=\"1\">" becomes "<PriorCovarianceMatrixInfo a=\"1\">". The \b keeps a tag that
            // already reads PriorCovarianceMatrixInfo from being renamed twice, because no word
            // boundary falls between "x" and "I".
            sXml = Regex.Replace(sXml, @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", "$1Info$2");
            this.PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString(sXml);

            this.CovariatesSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// The version-1 layout has ten lines and no SkipGraph, UseCustomPriorCovarianceMatrix,
        /// matrix block or covariate data. Those keep the values set by the constructor, such as
        /// SkipGraph at 5.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile, IProjectConversion projectConversion)
        {
            this.OttersMethod.Value = oStudyFile.Stream.ReadLineBoolean();
            this.SaveRandomDraws.Value = oStudyFile.Stream.ReadLineBoolean();
            this.PriorVariance.Value = oStudyFile.Stream.ReadLineDouble();
            this.NumBurnInIters.Value = oStudyFile.Stream.ReadLineInt32();
            this.NumDraws.Value = oStudyFile.Stream.ReadLineInt32();
            // Unlike the current layout, no SkipGraph line comes before this one, so the two
            // readers cannot share one sequence of reads.
            this.SkipFactorDraws.Value = oStudyFile.Stream.ReadLineInt32();
            this.SkipFactorLogFile.Value = oStudyFile.Stream.ReadLineInt32();
            this.PriorDegreesOfFreedom.Value = oStudyFile.Stream.ReadLineInt32();
            this.RandomStartingSeed.Value = oStudyFile.Stream.ReadLineInt32();
            this.GraphOption = (EHbGraphOption.Enum)oStudyFile.Stream.ReadLineInt32();
        }
        #endregion

        /// <summary>
        /// Sets the defaults that the version-1 reader relies on for fields that format lacks. Each
        /// numeric setting gets three numbers, and QueryErrors reports the setting's Min and Max in
        /// its messages.
        /// </summary>
        public CAcbcHbSettings()
        {
            this.OttersMethod = new BooleanSetting(false);
            this.SaveRandomDraws = new BooleanSetting(false);
            this.PriorVariance = new DoubleSetting(1.0, 0.1, 100.0);
            this.GraphOption = EHbGraphOption.Enum.POP_EXP_MOVING_AVG;
            this.NumBurnInIters = new IntegerSetting(20000, 0, 1000000);
            this.NumDraws = new IntegerSetting(20000, 1, 1000000);
            this.SkipGraph = new IntegerSetting(5, 1, 1000);
            this.SkipFactorDraws = new IntegerSetting(5, 1, 100);
            this.SkipFactorLogFile = new IntegerSetting(100, 1, 100000);
            this.PriorDegreesOfFreedom = new IntegerSetting(5, 2, 1000000);
            this.RandomStartingSeed = new IntegerSetting(1, 0, 10000);
            this.UseCustomPriorCovarianceMatrix = new BooleanSetting(false);

            this.PriorCovarianceMatrixInfo = new PriorCovarianceMatrixInfo();
            // The covariate settings are created for the ACBC_HB analysis kind.
            this.CovariatesSettings = new CCovariatesSettings(EAnalysisSettings.Enum.ACBC_HB);
            this.FileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            this.FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            this.FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        /// <summary>
        /// The dependencies argument is not used; the result is the same list that the public
        /// QueryErrors builds, converted.
        /// </summary>
        IEnumerable<ErrorQueryResult> ISupportErrorQueries.QueryErrors(IDictionary<string, object> dependencies)
        {
            return QueryErrors().ToErrorQueryResults();
        }

        /// <summary>
        /// Checks six of the settings against their own range in a fixed order and adds one error
        /// per out-of-range setting. When all six are valid, the returned list is empty.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> QueryErrors(params object[] args)
        {
            var errors = new ErrorQueryList();
            if (!this.SkipGraph.IsValid)
            {
                errors.Add(ErrorQueryType.Error, string.Format("Error: The 'Skip factor for displaying in graph' ({0}) must be between {1} and {2}.", this.SkipGraph.Value, this.SkipGraph.Min, this.SkipGraph.Max));
            }
            if (!this.NumBurnInIters.IsValid)
            {
                errors.Add(ErrorQueryType.Error, string.Format("Error: The 'Number of iterations before using results' ({0}) must be between {1} and {2}.", this.NumBurnInIters.Value, this.NumBurnInIters.Min, this.NumBurnInIters.Max));
            }
            if (!this.NumDraws.IsValid)
            {
                errors.Add(ErrorQueryType.Error, string.Format("Error: The 'Number of draws to be used for each respondent' ({0}) must be between {1} and {2}.", this.NumDraws.Value, this.NumDraws.Min, this.NumDraws.Max));
            }
            if (!this.SkipFactorDraws.IsValid)
            {
                errors.Add(ErrorQueryType.Error, string.Format("Error: The 'Skip factor for saving random draws' ({0}) must be between {1} and {2}.", this.SkipFactorDraws.Value, this.SkipFactorDraws.Min, this.SkipFactorDraws.Max));
            }
            if (!this.SkipFactorLogFile.IsValid)
            {
                errors.Add(ErrorQueryType.Error, string.Format("Error: The 'Skip factor for printing in log file' ({0}) must be between {1} and {2}.", this.SkipFactorLogFile.Value, this.SkipFactorLogFile.Min, this.SkipFactorLogFile.Max));
            }
            if (!this.RandomStartingSeed.IsValid)
            {
                errors.Add(ErrorQueryType.Error, string.Format("Error: The 'Starting Seed' ({0}) must be between {1} and {2}.", this.RandomStartingSeed.Value, this.RandomStartingSeed.Min, this.RandomStartingSeed.Max));
            }
            return errors;
        }

        #region ISupportAnalysisSettings Requirements
        /// <summary>
        /// Always lists burn-in iterations, draws, random seed, prior degrees of freedom and prior
        /// variance. Other rows appear only when their value differs from a fixed default.
        /// </summary>
        public ObservableCollection<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            var data = new ObservableCollection<BasicSettingViewModel>
            {
                new BasicSettingViewModel {Label = "Number of burn in iterations", Value = this.NumBurnInIters.Value.ToString()},
                new BasicSettingViewModel {Label = "Number of draws", Value = this.NumDraws.Value.ToString()}
            };
            // The row is added only when the setting is true, so its value is always "Yes" when it
            // appears.
            if (this.SaveRandomDraws)
            {
                data.Add(new BasicSettingViewModel { Label = "Save random draws", Value = this.SaveRandomDraws ? "Yes" : "No" });
            }
            data.Add(new BasicSettingViewModel { Label = "Random seed", Value = this.RandomStartingSeed.Value.ToString() });
            // Shown only when the value differs from the setting's Default, which is false as
            // built by the constructor.
            if (!this.OttersMethod.Value.Equals(this.OttersMethod.Default))
            {
                data.Add(new BasicSettingViewModel { Label = "Use otter's method", Value = this.OttersMethod.Value.ToString() });
            }
            // The default graph option adds no row. POP_AVG shows "Averages", and any other
            // non-default value shows "Exponential Moving Averages".
            if (!this.GraphOption.Equals(EHbGraphOption.Enum.POP_EXP_MOVING_AVG))
            {
                data.Add(new BasicSettingViewModel { Label = "Graph option", Value = this.GraphOption == EHbGraphOption.Enum.POP_AVG ? "Averages" : "Exponential Moving Averages" });
            }
            // Degrees of freedom and variance here come from CovariatesSettings, not from this
            // object's PriorDegreesOfFreedom and PriorVariance.
            data.Add(new BasicSettingViewModel { Label = "Prior degrees of freedom", Value = this.CovariatesSettings.PriorDegreesOfFreedom.Value.ToString() });
            data.Add(new BasicSettingViewModel { Label = "Prior variance", Value = this.CovariatesSettings.PriorVariance.Value.NoScientificNotation() });

            // Shown only when the value differs from its Default, which the constructor sets to
            // false.
            if (!this.UseCustomPriorCovarianceMatrix.Value.Equals(this.UseCustomPriorCovarianceMatrix.Default))
            {
                data.Add(new BasicSettingViewModel { Label = "Use custom prior covariance matrix", Value = this.UseCustomPriorCovarianceMatrix.Value.ToString() });
            }
            return data;
        }
        #endregion

        #region Overrides of DataClipboardModel<CAcbcHbSettings>

        /// <summary>
        /// Builds a new instance, copies every setting value into it, and gives it its own matrix
        /// info, covariate settings and collections.
        /// </summary>
        public override CAcbcHbSettings Clone()
        {
            // The "Setting = { Value = ... }" form assigns into the setting object that the new
            // instance's constructor created, so clone and source share no setting objects. The
            // new collections hold the same items as the source's.
            var oClone = new CAcbcHbSettings
            {
                OttersMethod = { Value = OttersMethod.Value },
                SaveRandomDraws = { Value = SaveRandomDraws.Value },
                PriorVariance = { Value = PriorVariance.Value },
                NumBurnInIters = { Value = NumBurnInIters.Value },
                NumDraws = { Value = NumDraws.Value },
                SkipGraph = { Value = SkipGraph.Value },
                SkipFactorDraws = { Value = SkipFactorDraws.Value },
                SkipFactorLogFile = { Value = SkipFactorLogFile.Value },
                PriorDegreesOfFreedom = { Value = PriorDegreesOfFreedom.Value },
                RandomStartingSeed = { Value = RandomStartingSeed.Value },
                GraphOption = GraphOption,
                UseCustomPriorCovarianceMatrix = { Value = UseCustomPriorCovarianceMatrix.Value },
                PriorCovarianceMatrixInfo = PriorCovarianceMatrixInfoExtensions.Clone(PriorCovarianceMatrixInfo),
                CovariatesSettings = CovariatesSettings.Clone(),
                FileWriteReportOptions = new ObservableCollection<ReportFileOptions>(FileWriteReportOptions),
                FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(FileWriteUtilityOptions),
                FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(FileWriteMiscOptions)
            };
            return oClone;
        }
        #endregion

        #region Overrides of ClipboardModelBase
        /// <summary>
        /// Returns the same name that GetElement writes and SetElement checks.
        /// </summary>
        public override string ElementName => ClipboardXmlElementName;
        #endregion
        #region Overrides of DataClipboardModel<CAcbcHbSettings>

        /// <summary>
        /// Writes one child element per setting, plus the matrix info and covariate settings as
        /// serialized XML text. The "version" attribute lets SetElement reject formats it cannot
        /// read.
        /// </summary>
        public override XElement GetElement()
        {
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),

                new XElement("graphoption", this.GraphOption),
                new XElement("numburniniters", this.NumBurnInIters),
                new XElement("numdraws", this.NumDraws),
                new XElement("ottersmethod", this.OttersMethod),
                new XElement("priordegreesoffreedom", this.PriorDegreesOfFreedom),
                new XElement("priorvariance", this.PriorVariance),
                new XElement("randomstartingseed", this.RandomStartingSeed),
                new XElement("saverandomdraws", this.SaveRandomDraws),
                new XElement("skipgraph", this.SkipGraph.Value),
                new XElement("skipfactordraws", this.SkipFactorDraws),
                new XElement("skipfactorlogfile", this.SkipFactorLogFile),
                new XElement("usecustompriorcovariancematrix", this.UseCustomPriorCovarianceMatrix.Value),

                new XElement("priorcovariancematrixinfo", XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(this.PriorCovarianceMatrixInfo)),
                new XElement("covariatessettings", XmlSerializer<CCovariatesSettings>.WriteToString(this.CovariatesSettings)));
        }

        /// <summary>
        /// Does nothing when the root name or version differs. Matching XML overwrites every
        /// setting that GetElement wrote, and the FileWrite collections are left as they are.
        /// </summary>
        public override void SetElement(XElement xml)
        {
            if (xml.Name == ClipboardXmlElementName)
            {
                // XAttribute lookup returns null when "version" is absent, so reading Value on it
                // throws.
                if (xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
                {
                    // GetElement writes the enum by name, so Enum.Parse turns that name back into
                    // the member; unknown text throws.
                    this.GraphOption = (EHbGraphOption.Enum)Enum.Parse(typeof(EHbGraphOption.Enum), (string)xml.Element("graphoption"));
                    // Explicit casts from XElement to int, bool or double throw when the element
                    // is missing or the text does not parse.
                    this.NumBurnInIters.Value = (int)xml.Element("numburniniters");
                    this.NumDraws.Value = (int)xml.Element("numdraws");
                    this.OttersMethod.Value = (bool)xml.Element("ottersmethod");
                    this.PriorDegreesOfFreedom.Value = (int)xml.Element("priordegreesoffreedom");
                    this.PriorVariance.Value = (double)xml.Element("priorvariance");
                    this.RandomStartingSeed.Value = (int)xml.Element("randomstartingseed");
                    this.SaveRandomDraws.Value = (bool)xml.Element("saverandomdraws");
                    this.SkipFactorDraws.Value = (int)xml.Element("skipfactordraws");
                    this.SkipFactorLogFile.Value = (int)xml.Element("skipfactorlogfile");
                    this.SkipGraph.Value = (int)xml.Element("skipgraph");
                    this.UseCustomPriorCovarianceMatrix.Value = (bool)xml.Element("usecustompriorcovariancematrix");
                    // Both objects are replaced with new deserialized instances rather than
                    // updated in place.
                    this.PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString((string)xml.Element("priorcovariancematrixinfo"));
                    this.CovariatesSettings = XmlSerializer<CCovariatesSettings>.ReadFromString((string)xml.Element("covariatessettings"));
                }
            }
        }

        #endregion

        /// <summary>
        /// A null or a different type returns false. The matrix info is compared by its
        /// serialized XML text.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is CAcbcHbSettings oth)) return false;
            // PriorVariance is compared with exact floating-point equality, and the three
            // collections are compared item by item in order.
            return this.OttersMethod.Value == oth.OttersMethod.Value
                && this.SaveRandomDraws.Value == oth.SaveRandomDraws.Value
                && this.PriorVariance.Value == oth.PriorVariance.Value
                && this.GraphOption == oth.GraphOption
                && this.NumBurnInIters.Value == oth.NumBurnInIters.Value
                && this.NumDraws.Value == oth.NumDraws.Value
                && this.SkipGraph.Value == oth.SkipGraph.Value
                && this.SkipFactorDraws.Value == oth.SkipFactorDraws.Value
                && this.SkipFactorLogFile.Value == oth.SkipFactorLogFile.Value
                && this.PriorDegreesOfFreedom.Value == oth.PriorDegreesOfFreedom.Value
                && this.RandomStartingSeed.Value == oth.RandomStartingSeed.Value
                && this.UseCustomPriorCovarianceMatrix.Value == oth.UseCustomPriorCovarianceMatrix.Value
                && XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(this.PriorCovarianceMatrixInfo) == XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(oth.PriorCovarianceMatrixInfo)
                && this.CovariatesSettings.Equals(oth.CovariatesSettings)
                && this.FileWriteReportOptions.SequenceEqual(oth.FileWriteReportOptions)
                && this.FileWriteUtilityOptions.SequenceEqual(oth.FileWriteUtilityOptions)
                && this.FileWriteMiscOptions.SequenceEqual(oth.FileWriteMiscOptions);
        }

        /// <summary>
        /// The hash is a product of field hashes. Any zero factor, such as false, 0 or a
        /// zero seed, makes the whole result 0. The matrix info and covariate settings are left out
        /// and the collections give their item counts, so two objects that Equals calls equal hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            // The multiplication wraps around on overflow in C#'s default unchecked context
            // instead of throwing.
            return 71 * this.OttersMethod.Value.GetHashCode() * this.SaveRandomDraws.Value.GetHashCode() * this.PriorVariance.Value.GetHashCode() * this.GraphOption.GetHashCode() * this.NumBurnInIters.Value.GetHashCode() * this.NumDraws.Value.GetHashCode() * this.SkipGraph.Value.GetHashCode() * this.SkipFactorDraws.Value.GetHashCode() * this.SkipFactorLogFile.Value.GetHashCode() * this.PriorDegreesOfFreedom.Value.GetHashCode() * this.RandomStartingSeed.Value.GetHashCode() * this.FileWriteReportOptions.Count.GetHashCode() * this.FileWriteUtilityOptions.Count.GetHashCode() * this.FileWriteMiscOptions.Count.GetHashCode();
        }
    }
}
