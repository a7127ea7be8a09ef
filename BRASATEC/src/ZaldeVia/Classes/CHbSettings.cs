/*
 * Holds the hierarchical Bayes estimation settings for a choice analysis. Most numeric and yes/no
 * options are wrapped in setting objects that carry a value, a default and, for numbers, a range,
 * while the enum options keep separate default properties. The same state is stored in two places:
 * a line-oriented study-file stream, where Save writes version 3 and Load sends each stored
 * version to its own reader, and a clipboard XML element. Cloning, equality, default checks and
 * resets, range validation and a summary of non-default settings all work on these same
 * properties, so a new option must be added to each of them to take part.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BRASATEC.Analysis.Build.Cbc.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.XmlSerializers.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    ///     ZaldeVia user setting for CBC-HB
    /// </summary>
    public class CHbSettings : DataClipboardModel<CHbSettings>, ISupportErrorQueries, ISupportHbCovariatesSettings
    {
        /// <summary>
        /// Save writes this as the first line of the study record, and Load maps the literal 3 to
        /// ReadStudyFileCurrentVersion, so both must change together when the format changes.
        /// </summary>
        private const int CurrentVersion = 3;
        private const int BurnInItersMin = 0;
        private const int BurnInItersMax = 1000000;
        private const int RandSeedMin = 0;
        private const int RandSeedMax = 10000;
        private const double PriorVarianceMin = 0.01;
        private const double PriorVarianceMax = 100.0;
        /// <summary>
        /// Analysis type fixed at construction. It is passed to the covariates settings, compared
        /// in Equals and written to the clipboard XML as "analysistype".
        /// </summary>
        private readonly EAnalysisSettings.Enum m_enumSettings;
        /// <summary>
        /// SetElement ignores any clipboard element whose version attribute is not exactly this
        /// string.
        /// </summary>
        private const string ClipboardXmlCurrentVersion = "1";
        public const string ClipboardXmlElementName = "cbchbsettings";

        /// <summary>
        /// Builds an instance with every option at its default and empty file-write collections;
        /// Clone and ResetEstimationToDefault rely on these defaults.
        /// </summary>
        public CHbSettings(EAnalysisSettings.Enum enumSettings)
        {
            m_enumSettings = enumSettings;

            // The two enum options have no setting wrapper, so their defaults live in separate
            // properties, which IsEstimationDefault, ResetEstimationToDefault and the summary
            // compare against.
            BestWorstTaskTypeDefault = CbcBestWorstBuildOptions.BestAndWorst;
            VariableCodingDefault = VariableCodingMethod.CategoricalEffects;

            // Each setting is given its default, minimum and maximum here; QueryErrors quotes Min
            // and Max in its messages when a value is out of range.
            NumBurnInIterations = new IntegerSetting(defaultvalue: 10000, min: 0, max: 1000000);
            NumSavedDraws = new IntegerSetting(defaultvalue: 10000, min: 1, max: 1000000);
            SkipDraw = new IntegerSetting(defaultvalue: 5, min: 1, max: 100);
            SkipGraph = new IntegerSetting(defaultvalue: 1, min: 1, max: 1000);
            SkipLog = new IntegerSetting(defaultvalue: 100, min: 1, max: 100000);
            SaveDraws = new BooleanSetting(bDefault: false);
            // The default 1.0 is also the minimum, so any other valid weight is above 1.0 and
            // makes QueryErrors add a warning.
            TaskWeight = new DoubleSetting(defaultvalue: 1.0, min: 1.0, max: 10.0);
            EstimateNoneIfPresent = new BooleanSetting(bDefault: true);
            BestWorstTaskType = CbcBestWorstBuildOptions.BestAndWorst;
            VariableCoding = VariableCodingMethod.CategoricalEffects;
            TargetAcceptance = new DoubleSetting(defaultvalue: 0.30, min: 0.01, max: 0.99);
            RandomSeed = new IntegerSetting(defaultvalue: 1, min: 0, max: 10000);
            // Built with the same analysis type so the covariates settings match this instance.
            CovariatesSettings = new CCovariatesSettings(m_enumSettings);
            UseCustomPriorCovarianceMatrix = new BooleanSetting(bDefault: false);
            PriorCovarianceMatrixInfo = new PriorCovarianceMatrixInfo();

            FileWriteReportOptions = new ObservableCollection<ReportFileOptions>();
            FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>();
            FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>();
        }

        /// <summary>
        /// Used by FromXml; the instance defaults to the CBC_HB analysis type.
        /// </summary>
        private CHbSettings() : this(EAnalysisSettings.Enum.CBC_HB)
        {
        }

        private void ObjectInvariant()
        {
            // Debug.Assert is compiled only into debug builds, so this check does nothing in
            // release builds.
            System.Diagnostics.Debug.Assert(CovariatesSettings != null);
        }

        /// <summary>
        ///     <see cref="object.Equals(object)" />
        /// </summary>
        public override bool Equals(object obj)
        {
            // Any object that is not a CHbSettings, including null, is unequal.
            var item = obj as CHbSettings;
            if (item == null)
            {
                return false;
            }

            // Wrapped settings are compared by their Value, not by reference, so two separate
            // instances with the same numbers are equal. The prior covariance info is compared
            // through its serialized XML text, and the file-write collections are compared in
            // order, so the same options in a different order count as unequal.
            return
                m_enumSettings == item.m_enumSettings &&

                BestWorstTaskType == item.BestWorstTaskType &&

                NumBurnInIterations.Value == item.NumBurnInIterations.Value &&
                NumSavedDraws.Value == item.NumSavedDraws.Value &&
                SkipDraw.Value == item.SkipDraw.Value &&
                SkipGraph.Value == item.SkipGraph.Value &&
                SkipLog.Value == item.SkipLog.Value &&
                SaveDraws.Value == item.SaveDraws.Value &&
                TaskWeight.Value == item.TaskWeight.Value &&
                EstimateNoneIfPresent.Value == item.EstimateNoneIfPresent.Value &&
                VariableCoding == item.VariableCoding &&
                TargetAcceptance.Value == item.TargetAcceptance.Value &&
                RandomSeed.Value == item.RandomSeed.Value &&
                CovariatesSettings.Equals(item.CovariatesSettings) &&
                UseCustomPriorCovarianceMatrix.Value == item.UseCustomPriorCovarianceMatrix.Value &&
                XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(PriorCovarianceMatrixInfo) ==
                XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(item.PriorCovarianceMatrixInfo) &&
                FileWriteReportOptions.SequenceEqual(item.FileWriteReportOptions) &&
                FileWriteUtilityOptions.SequenceEqual(item.FileWriteUtilityOptions) &&
                FileWriteMiscOptions.SequenceEqual(item.FileWriteMiscOptions);
        }

        /// <summary>
        ///     <see cref="object.GetHashCode" />
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplies the hash of each part, starting from 107. A single factor of zero makes
            // the whole product zero; for example, a false Boolean hashes to 0.
            const int prime = 107;
            return prime *
                   m_enumSettings.GetHashCode() *
                   BestWorstTaskType.GetHashCode() *
                   NumBurnInIterations.Value.GetHashCode() *
                   NumSavedDraws.Value.GetHashCode() *
                   SkipDraw.Value.GetHashCode() *
                   SkipGraph.Value.GetHashCode() *
                   SkipLog.Value.GetHashCode() *
                   SaveDraws.Value.GetHashCode() *
                   TaskWeight.Value.GetHashCode() *
                   EstimateNoneIfPresent.Value.GetHashCode() *
                   VariableCoding.GetHashCode() *
                   TargetAcceptance.Value.GetHashCode() *
                   RandomSeed.Value.GetHashCode() *
                   CovariatesSettings.GetHashCode() *
                   UseCustomPriorCovarianceMatrix.Value.GetHashCode() *
                   PriorCovarianceMatrixInfo.GetHashCode() *
                   FileWriteReportOptions.GetHashCode() *
                   FileWriteUtilityOptions.GetHashCode() *
                   FileWriteMiscOptions.GetHashCode();
        }

        /// <summary>
        ///     <see cref="object.ToString" />
        /// </summary>
        public override string ToString()
        {
            // Builds "CCBCHbSettings(Name=value, ...)" by reflection over the public properties,
            // leaving out any whose signature text ends in "Default". A setting wrapper is printed
            // through its Value, so NumBurnInIterations shows as "NumBurnInIterations=10000" and
            // not as the wrapper object.
            return "CCBCHbSettings(" + string.Join(", ",
                GetType().GetProperties()
                    .Where(p => !p.ToString().EndsWith("Default"))
                    .Select(p =>
                    {
                        // Any property that has a Value property is treated as a wrapper; all
                        // other properties are printed as they are.
                        var pValue = p.GetValue(this, null);
                        var valuePropertyInfo = pValue.GetType().GetProperty("Value");
                        return valuePropertyInfo != null
                            ? p.Name + "=" + valuePropertyInfo.GetValue(pValue, null)
                            : p.Name + "=" + p.GetValue(this, null);
                    })) + ")";
        }

        /// <summary>
        ///     <see cref="DataClipboardModel.Load" />
        /// </summary>
        public override void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            // The first line of the record is the format version, written by Save.
            var version = studyFile.Stream.ReadLineInt32();
            // Picks the reader before anything else is read. An unknown version throws with the
            // stream's current line, so no conversion prompt is shown for it.
            var action = version switch
            {
                3 => new Action<StudyFile, IProjectConversion>(ReadStudyFileCurrentVersion),
                2 => ReadStudyFileVersion2,
                1 => ReadStudyFileVersion1,
                _ => throw new Exception(string.Format("Invalid study file version on line {0}.",
                    studyFile.Stream.Line))
            };
            // Older formats (1 and 2) load only if the conversion check passes; otherwise the load
            // is cancelled through StudyConversionCancelException.
            if (version != 3 && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            // Runs the chosen reader, which reads the rest of the record in its own fixed order.
            action(studyFile, projectConversion);
        }

        /// <summary>
        ///     <see cref="StudyClipboardModel.Save" />
        /// </summary>
        public override void Save(StudyFile studyFile, params object[] a)
        {
            // The order of the writes below is the format itself: ReadStudyFileCurrentVersion
            // reads the same items in the same order, so any change here must be made there too,
            // and needs a new version number.
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(NumBurnInIterations.Value);
            studyFile.Stream.WriteLine(NumSavedDraws.Value);
            studyFile.Stream.WriteLine(SkipDraw.Value);
            studyFile.Stream.WriteLine(SkipGraph.Value);
            studyFile.Stream.WriteLine(SkipLog.Value);
            studyFile.Stream.WriteLine(SaveDraws.Value);
            studyFile.Stream.WriteLine(TaskWeight.Value);
            studyFile.Stream.WriteLine(EstimateNoneIfPresent.Value);
            // Enums are stored by their integer value, so renumbering their members would change
            // how existing files load.
            studyFile.Stream.WriteLine((int)BestWorstTaskType);
            studyFile.Stream.WriteLine((int)VariableCoding);
            studyFile.Stream.WriteLine(TargetAcceptance.Value);
            studyFile.Stream.WriteLine(RandomSeed.Value);

            studyFile.Stream.WriteLine(UseCustomPriorCovarianceMatrix.Value);
            // The prior covariance info is stored as a block of XML text, not as separate lines.
            studyFile.Stream.WriteTextBlock(XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(PriorCovarianceMatrixInfo));

            // Each collection is stored as one line of integers; Cast<int> unboxes each enum to
            // its underlying value.
            studyFile.Stream.WriteLineInt32Array(FileWriteReportOptions.Cast<int>().ToArray());
            studyFile.Stream.WriteLineInt32Array(FileWriteUtilityOptions.Cast<int>().ToArray());
            studyFile.Stream.WriteLineInt32Array(FileWriteMiscOptions.Cast<int>().ToArray());

            // Covariates settings write their own part last, and every reader except the version 1
            // reader reads it last.
            CovariatesSettings.Save(studyFile);
        }

        /// <summary>
        /// Reads exactly what Save writes, in the same order.
        /// </summary>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile,
            IProjectConversion projectConversion)
        {
            NumBurnInIterations.Value = oStudyFile.Stream.ReadLineInt32();
            NumSavedDraws.Value = oStudyFile.Stream.ReadLineInt32();
            SkipDraw.Value = oStudyFile.Stream.ReadLineInt32();
            SkipGraph.Value = oStudyFile.Stream.ReadLineInt32();
            SkipLog.Value = oStudyFile.Stream.ReadLineInt32();
            SaveDraws.Value = oStudyFile.Stream.ReadLineBoolean();
            TaskWeight.Value = oStudyFile.Stream.ReadLineDouble();
            EstimateNoneIfPresent.Value = oStudyFile.Stream.ReadLineBoolean();
            BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
            VariableCoding = (VariableCodingMethod)oStudyFile.Stream.ReadLineInt32();
            TargetAcceptance.Value = oStudyFile.Stream.ReadLineDouble();
            RandomSeed.Value = oStudyFile.Stream.ReadLineInt32();

            UseCustomPriorCovarianceMatrix.Value = oStudyFile.Stream.ReadLineBoolean();
            var xmlPriorCovarianceMatrix = oStudyFile.Stream.ReadTextBlock();
            // Renames PriorCovarianceMatrix opening and closing tags to PriorCovarianceMatrixInfo
            // before deserializing, for example "</PriorCovarianceMatrix>" becomes
            // "</PriorCovarianceMatrixInfo>". The \b stops a tag that already reads
            // PriorCovarianceMatrixInfo from being renamed a second time.
            xmlPriorCovarianceMatrix = Regex.Replace(xmlPriorCovarianceMatrix,
                @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", "$1Info$2");
            PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString(xmlPriorCovarianceMatrix);

            // Each collection is replaced by a new instance, so handlers attached to the old
            // collections no longer see changes.
            FileWriteReportOptions =
                new ObservableCollection<ReportFileOptions>(oStudyFile.Stream.ReadLineInt32Array().Select(v => (ReportFileOptions)v));
            FileWriteUtilityOptions =
                new ObservableCollection<UtilityFileOptions>(oStudyFile.Stream.ReadLineInt32Array().Select(v => (UtilityFileOptions)v));
            FileWriteMiscOptions =
                new ObservableCollection<MiscFileOptions>(oStudyFile.Stream.ReadLineInt32Array().Select(v => (MiscFileOptions)v));

            CovariatesSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// Version 2 has no file-write option arrays, so the three collections keep their current
        /// contents, which are empty on a freshly built instance.
        /// </summary>
        private void ReadStudyFileVersion2(StudyFile oStudyFile,
            IProjectConversion projectConversion)
        {
            NumBurnInIterations.Value = oStudyFile.Stream.ReadLineInt32();
            NumSavedDraws.Value = oStudyFile.Stream.ReadLineInt32();
            SkipDraw.Value = oStudyFile.Stream.ReadLineInt32();
            SkipGraph.Value = oStudyFile.Stream.ReadLineInt32();
            SkipLog.Value = oStudyFile.Stream.ReadLineInt32();
            SaveDraws.Value = oStudyFile.Stream.ReadLineBoolean();
            TaskWeight.Value = oStudyFile.Stream.ReadLineDouble();
            EstimateNoneIfPresent.Value = oStudyFile.Stream.ReadLineBoolean();
            BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
            VariableCoding = (VariableCodingMethod)oStudyFile.Stream.ReadLineInt32();
            TargetAcceptance.Value = oStudyFile.Stream.ReadLineDouble();
            RandomSeed.Value = oStudyFile.Stream.ReadLineInt32();

            UseCustomPriorCovarianceMatrix.Value = oStudyFile.Stream.ReadLineBoolean();
            var xmlPriorCovarianceMatrix = oStudyFile.Stream.ReadTextBlock();
            xmlPriorCovarianceMatrix = Regex.Replace(xmlPriorCovarianceMatrix,
                @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", "$1Info$2");
            PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString(xmlPriorCovarianceMatrix);

            CovariatesSettings.Load(oStudyFile, projectConversion);
        }

        /// <summary>
        /// In version 1 the covariates prior values are stored inline, and the alpha matrix is
        /// stored after the prior covariance block, instead of in the covariates settings' own
        /// part.
        /// </summary>
        private void ReadStudyFileVersion1(StudyFile oStudyFile,
            IProjectConversion projectConversion)
        {
            NumBurnInIterations.Value = oStudyFile.Stream.ReadLineInt32();
            NumSavedDraws.Value = oStudyFile.Stream.ReadLineInt32();
            SkipDraw.Value = oStudyFile.Stream.ReadLineInt32();
            SkipGraph.Value = oStudyFile.Stream.ReadLineInt32();
            SkipLog.Value = oStudyFile.Stream.ReadLineInt32();
            SaveDraws.Value = oStudyFile.Stream.ReadLineBoolean();
            TaskWeight.Value = oStudyFile.Stream.ReadLineDouble();
            EstimateNoneIfPresent.Value = oStudyFile.Stream.ReadLineBoolean();
            BestWorstTaskType = (CbcBestWorstBuildOptions)oStudyFile.Stream.ReadLineInt32();
            VariableCoding = (VariableCodingMethod)oStudyFile.Stream.ReadLineInt32();
            TargetAcceptance.Value = oStudyFile.Stream.ReadLineDouble();
            RandomSeed.Value = oStudyFile.Stream.ReadLineInt32();

            // A fresh covariates object replaces the current one, so any covariates settings held
            // before the load are dropped, and only the two values read here differ from their
            // defaults.
            var oCovariatesSettings = new CCovariatesSettings(m_enumSettings);
            oCovariatesSettings.PriorDegreesOfFreedom.Value = oStudyFile.Stream.ReadLineInt32();
            oCovariatesSettings.PriorVariance.Value = oStudyFile.Stream.ReadLineDouble();
            CovariatesSettings = oCovariatesSettings;

            UseCustomPriorCovarianceMatrix.Value = oStudyFile.Stream.ReadLineBoolean();
            var xmlPriorCovarianceMatrix = oStudyFile.Stream.ReadTextBlock();
            xmlPriorCovarianceMatrix = Regex.Replace(xmlPriorCovarianceMatrix,
                @"(\<\/?PriorCovarianceMatrix\b)([^>]*\>)", "$1Info$2");
            PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString(xmlPriorCovarianceMatrix);

            // The alpha matrix XML gets the same tag rename as the prior matrix, AlphaMatrix
            // becoming AlphaMatrixInfo, and is then attached to the covariates settings built
            // above.
            var alphaMatrix = oStudyFile.Stream.ReadTextBlock();
            alphaMatrix = Regex.Replace(alphaMatrix, @"(\<\/?AlphaMatrix\b)([^>]*\>)", "$1Info$2");
            CovariatesSettings.AlphaMatrixInfo = XmlSerializer<AlphaMatrixInfo>.ReadFromString(alphaMatrix);
        }

        /// <summary>
        ///     <see cref="DataClipboardModel{CHbSettings}.Clone" />
        /// </summary>
        public override CHbSettings Clone()
        {
            // The constructor makes fresh setting objects. The "X = { Value = ... }" form sets
            // Value on those new objects instead of sharing the source's objects, so changes to
            // the clone do not reach the original. The two enum default properties are not copied
            // and take the constructor's values.
            var returnObject = new CHbSettings(m_enumSettings)
            {
                NumBurnInIterations = { Value = NumBurnInIterations.Value },
                NumSavedDraws = { Value = NumSavedDraws.Value },
                SkipDraw = { Value = SkipDraw.Value },
                SkipGraph = { Value = SkipGraph.Value },
                SkipLog = { Value = SkipLog.Value },
                SaveDraws = { Value = SaveDraws.Value },
                TaskWeight = { Value = TaskWeight.Value },
                EstimateNoneIfPresent = { Value = EstimateNoneIfPresent.Value },
                BestWorstTaskType = BestWorstTaskType,
                VariableCoding = VariableCoding,
                TargetAcceptance = { Value = TargetAcceptance.Value },
                RandomSeed = { Value = RandomSeed.Value },
                UseCustomPriorCovarianceMatrix = { Value = UseCustomPriorCovarianceMatrix.Value },
                PriorCovarianceMatrixInfo = PriorCovarianceMatrixInfo.Clone(),
                CovariatesSettings = CovariatesSettings.Clone(),
                FileWriteReportOptions = new ObservableCollection<ReportFileOptions>(FileWriteReportOptions),
                FileWriteUtilityOptions = new ObservableCollection<UtilityFileOptions>(FileWriteUtilityOptions),
                FileWriteMiscOptions = new ObservableCollection<MiscFileOptions>(FileWriteMiscOptions),
            };

            return returnObject;
        }

        public bool IsEstimationDefault()
        {
            // Covers only the estimation options and the prior covariance info; covariates
            // settings and the file-write collections are not checked. Each wrapper is compared
            // with its own Default.
            return NumBurnInIterations == NumBurnInIterations.Default &&
                   NumSavedDraws == NumSavedDraws.Default &&
                   SkipDraw == SkipDraw.Default &&
                   SkipGraph == SkipGraph.Default &&
                   SkipLog == SkipLog.Default &&
                   SaveDraws == SaveDraws.Default &&
                   TaskWeight == TaskWeight.Default &&
                   EstimateNoneIfPresent == EstimateNoneIfPresent.Default &&
                   BestWorstTaskType == BestWorstTaskTypeDefault &&
                   TargetAcceptance == TargetAcceptance.Default &&
                   VariableCoding == VariableCodingDefault &&
                   UseCustomPriorCovarianceMatrix == UseCustomPriorCovarianceMatrix.Default &&
                   PriorCovarianceMatrixInfo.IsDefault() &&
                   RandomSeed == RandomSeed.Default;
        }

        public bool IsAdvancedDefault()
        {
            // The prior covariance info is checked here and in IsEstimationDefault, so a custom
            // prior matrix makes both report non-default.
            return PriorCovarianceMatrixInfo.IsDefault() && CovariatesSettings.IsDefault();
        }

        /// <summary>
        /// Resets the same group of options that IsEstimationDefault checks; covariates settings
        /// and the file-write collections keep their values.
        /// </summary>
        public void ResetEstimationToDefault()
        {
            NumBurnInIterations.Value = NumBurnInIterations.Default;
            NumSavedDraws.Value = NumSavedDraws.Default;
            SkipDraw.Value = SkipDraw.Default;
            SkipGraph.Value = SkipGraph.Default;
            SkipLog.Value = SkipLog.Default;
            SaveDraws.Value = SaveDraws.Default;
            TaskWeight.Value = TaskWeight.Default;
            EstimateNoneIfPresent.Value = EstimateNoneIfPresent.Default;
            BestWorstTaskType = BestWorstTaskTypeDefault;
            TargetAcceptance.Value = TargetAcceptance.Default;
            VariableCoding = VariableCodingDefault;
            RandomSeed.Value = RandomSeed.Default;
            UseCustomPriorCovarianceMatrix.Value = UseCustomPriorCovarianceMatrix.Default;
            // A new default instance replaces the old one instead of changing it in place.
            PriorCovarianceMatrixInfo = new PriorCovarianceMatrixInfo();
        }

        #region Clipboard properties and methods

        public override string ElementName => ClipboardXmlElementName;

        public override XElement GetElement()
        {
            // The clipboard form writes the analysis type and serializes the prior covariance and
            // covariates settings as XML text inside child elements. The file-write collections
            // are not included, and enums are written as integers.
            return new XElement(ClipboardXmlElementName,
                new XAttribute("version", ClipboardXmlCurrentVersion),
                new XElement("numburniniterations", NumBurnInIterations.Value),
                new XElement("numsaveddraws", NumSavedDraws.Value),
                new XElement("skipdraw", SkipDraw.Value),
                new XElement("skipgraph", SkipGraph.Value),
                new XElement("skiplog", SkipLog.Value),
                new XElement("savedraws", SaveDraws.Value),
                new XElement("taskweight", TaskWeight.Value),
                new XElement("estimatenoneifpresent", EstimateNoneIfPresent.Value),
                new XElement("bestworsttasktype", (int)BestWorstTaskType),
                new XElement("variablecoding", (int)VariableCoding),
                new XElement("targetacceptance", TargetAcceptance.Value),
                new XElement("randomseed", RandomSeed.Value),
                new XElement("analysistype", m_enumSettings),
                new XElement("usecustompriorcovariancematrix", UseCustomPriorCovarianceMatrix.Value),
                new XElement("priorcovariancematrixinfo", XmlSerializer<PriorCovarianceMatrixInfo>.WriteToString(PriorCovarianceMatrixInfo)),
                new XElement("covariatessettings", XmlSerializer<CCovariatesSettings>.WriteToString(CovariatesSettings))
            );
        }

        public override void SetElement(XElement xml)
        {
            // An element with another name or clipboard version is ignored, and the instance keeps
            // its current values.
            if (xml.Name != ClipboardXmlElementName ||
                xml.Attribute("version").Value != ClipboardXmlCurrentVersion)
            {
                return;
            }

            // Elements are looked up by name, so their order in the XML does not matter. The
            // explicit XElement casts parse the element text, and a missing element makes a
            // non-nullable cast throw.
            NumBurnInIterations.Value = (int)xml.Element("numburniniterations");
            NumSavedDraws.Value = (int)xml.Element("numsaveddraws");
            SkipDraw.Value = (int)xml.Element("skipdraw");
            SkipGraph.Value = (int)xml.Element("skipgraph");
            SkipLog.Value = (int)xml.Element("skiplog");
            SaveDraws.Value = (bool)xml.Element("savedraws");
            TaskWeight.Value = (double)xml.Element("taskweight");
            EstimateNoneIfPresent.Value = (bool)xml.Element("estimatenoneifpresent");
            BestWorstTaskType = (CbcBestWorstBuildOptions)(int)xml.Element("bestworsttasktype");
            VariableCoding = (VariableCodingMethod)(int)xml.Element("variablecoding");
            TargetAcceptance.Value = (double)xml.Element("targetacceptance");
            RandomSeed.Value = (int)xml.Element("randomseed");


            // The analysis type and the file-write collections are not read, so they keep this
            // instance's values.
            UseCustomPriorCovarianceMatrix.Value = (bool)xml.Element("usecustompriorcovariancematrix");
            PriorCovarianceMatrixInfo = XmlSerializer<PriorCovarianceMatrixInfo>.ReadFromString((string)xml.Element("priorcovariancematrixinfo"));
            // The covariates settings are replaced by the deserialized instance rather than
            // updated in place.
            CovariatesSettings = XmlSerializer<CCovariatesSettings>.ReadFromString((string)xml.Element("covariatessettings"));
        }

        /// <summary>
        ///     Construct the object from the XML provided
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static CHbSettings FromXml(XElement xml)
        {
            // Starts from a default CBC_HB instance, so XML that SetElement rejects yields the
            // defaults.
            var retVal = new CHbSettings();
            retVal.SetElement(xml);
            return retVal;
        }

        #endregion Clipboard properties and methods

        IEnumerable<ErrorQueryResult> ISupportErrorQueries.QueryErrors(IDictionary<string, object> dependencies)
        {
            // Gives the interface caller the same results as the public QueryErrors, converted to
            // the interface's result type; the dependencies are not used.
            return QueryErrors().ToErrorQueryResults();
        }

        /// <summary>
        /// Adds an Error for each numeric setting that is not valid and quotes its current value
        /// and range; the yes/no options and covariates settings are not checked, and the arguments
        /// are not used.
        /// </summary>
        public IEnumerable<ErrorQueryInfo> QueryErrors(params object[] a)
        {
            var errors = new ErrorQueryList();

            if (!NumBurnInIterations.IsValid)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Error,
                    $"Error: The 'Number of iterations before using results' ({NumBurnInIterations.Value}) must be between {NumBurnInIterations.Min} and {NumBurnInIterations.Max}.");
            }

            if (!NumSavedDraws.IsValid)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Error,
                    $"Error: The 'Number of draws to be used for each respondent' ({NumSavedDraws.Value}) must be between {NumSavedDraws.Min} and {NumSavedDraws.Max}.");
            }

            if (!SkipDraw.IsValid)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Error,
                    $"Error: The 'Skip factor for saving random draws' ({SkipDraw.Value}) must be between {SkipDraw.Min} and {SkipDraw.Max}.");
            }

            if (!SkipGraph.IsValid)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Error,
                    $"Error: The 'Skip factor for displaying in graph' ({SkipGraph.Value}) must be between {SkipGraph.Min} and {SkipGraph.Max}.");
            }

            if (!SkipLog.IsValid)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Error,
                    $"Error: The 'Skip factor for printing in log file' ({SkipLog.Value}) must be between {SkipLog.Min} and {SkipLog.Max}.");
            }

            // For TaskWeight, an out-of-range value gives an Error, while a valid value other than
            // 1.0 gives only a Warning. For example, 0.5 is an error because the minimum is 1.0,
            // and 2.5 is a warning.
            if (!TaskWeight.IsValid)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Error,
                    $"Error: The 'Total task weight' ({TaskWeight.Value}) must be between {TaskWeight.Min} and {TaskWeight.Max}.");
            }
            else if (TaskWeight.Value != 1.0)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Warning,
                    $"Warning: The 'Total task weight' ({TaskWeight.Value}) should be 1.0 if the data are discrete choice.");
            }

            if (!TargetAcceptance.IsValid)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Error,
                    $"Error: The 'Target acceptance' ({TargetAcceptance.Value}) must be between {TargetAcceptance.Min} and {TargetAcceptance.Max}.");
            }

            if (!RandomSeed.IsValid)
            {
                errors.Add(BRASATEC.Application.ErrorQueryType.Error,
                    $"Error: The 'Random seed' ({RandomSeed.Value}) must be between {RandomSeed.Min} and {RandomSeed.Max}.");
            }

            return errors;
        }

        public IEnumerable<BasicSettingViewModel> GetAnalysisSettingsSummary()
        {
            // The burn-in and saved-draw counts are always listed; most other options appear only
            // when they differ from their default.
            var settingsSummary = new List<BasicSettingViewModel>
            {
                new BasicSettingViewModel
                {
                    Label = "Number of iterations before using results", Value = NumBurnInIterations.Value.ToString()
                },
                new BasicSettingViewModel
                {
                    Label = "Number of draws used for each respondent", Value = NumSavedDraws.Value.ToString()
                }
            };

            if (SaveDraws.Value != SaveDraws.Default)
            {
                settingsSummary.Add(new BasicSettingViewModel
                {
                    Label = "Save random draws",
                    Value = SaveDraws.Value ? "Yes" : "No"
                });
            }

            if (TaskWeight.Value != TaskWeight.Default)
            {
                settingsSummary.Add(new BasicSettingViewModel
                {
                    Label = "Total task weight for constant sum data",
                    Value = TaskWeight.Value.ToString()
                });
            }

            // Always listed, whatever its value.
            settingsSummary.Add(new BasicSettingViewModel
            {
                Label = "Estimate none if available", Value = EstimateNoneIfPresent.Value ? "Yes" : "No"
            });

            // The default properties have public setters, so the "Best and Worst" label appears
            // only when the default has been changed; any value other than BestAndWorst and
            // BestOnly is labelled "Worst only".
            if (BestWorstTaskType != BestWorstTaskTypeDefault)
                settingsSummary.Add(new BasicSettingViewModel
                {
                    Label = "Task types included",
                    Value = BestWorstTaskType == CbcBestWorstBuildOptions.BestAndWorst
                        ? "Best and Worst"
                        : BestWorstTaskType == CbcBestWorstBuildOptions.BestOnly
                            ? "Best only"
                            : "Worst only"
                });

            // Any coding other than CategoricalEffects is labelled "Dummy".
            if (VariableCoding != VariableCodingDefault)
            {
                settingsSummary.Add(new BasicSettingViewModel
                {
                    Label = "Variable coding",
                    Value = VariableCoding == VariableCodingMethod.CategoricalEffects ? "Effects" : "Dummy"
                });
            }

            if (TargetAcceptance.Value != TargetAcceptance.Default)
            {
                settingsSummary.Add(new BasicSettingViewModel
                {
                    Label = "Target acceptance", Value = TargetAcceptance.Value.ToString()
                });
            }

            if (RandomSeed.Value != RandomSeed.Default)
            {
                settingsSummary.Add(new BasicSettingViewModel
                {
                    Label = "Random seed", Value = RandomSeed.Value.ToString()
                });
            }

            // The covariates lines come before the custom prior matrix line, so this order is the
            // order shown.
            settingsSummary.AddRange(CovariatesSettings.GetAnalysisSettingsSummary());

            // Custom Covariance matrix
            if (UseCustomPriorCovarianceMatrix.Value != UseCustomPriorCovarianceMatrix.Default)
            {
                // The invariant culture gives "True" or "False"; the numeric values above use the
                // current culture instead.
                settingsSummary.Add(new BasicSettingViewModel
                {
                    Label = "Use custom prior covariance matrix",
                    Value = UseCustomPriorCovarianceMatrix.Value.ToString(CultureInfo.InvariantCulture)
                });
            }

            return settingsSummary;
        }

        /// <summary>
        ///     Number of burn-in iterations
        /// </summary>
        public IntegerSetting NumBurnInIterations { get; set; }

        /// <summary>
        ///     The number of iterations that should be saved to use to calculate upper and lower HDR95 interval
        /// </summary>
        public IntegerSetting NumSavedDraws { get; set; }

        /// <summary>
        ///     The number of iterations that should be skipped before saving the beta and delta parameters.
        /// </summary>
        public IntegerSetting SkipDraw { get; set; }

        /// <summary>
        ///     Scale parameter of beta is saved for these many iterations.
        /// </summary>
        public IntegerSetting SkipGraph { get; set; }

        /// <summary>
        ///     The number of iterations over which to skip logging the iteration progress in the console window when estimation is
        ///     running.
        /// </summary>
        public IntegerSetting SkipLog { get; set; }

        /// <summary>
        ///     Save beta and delta draws to disk for each iteration
        /// </summary>
        public BooleanSetting SaveDraws { get; set; }

        /// <summary>
        ///     Sets the weight to apply to a task. For constant sum data, the weight reflects the total amount of utility that the
        ///     alternatives in the task represent.
        /// </summary>
        public DoubleSetting TaskWeight { get; set; }

        /// <summary>
        ///     Estimate None parameters for some or all respondents, if available.
        /// </summary>
        public BooleanSetting EstimateNoneIfPresent { get; set; }

        /// <summary>
        ///     Gets or sets the best worst task type.
        /// </summary>
        /// <value>
        ///     The type of the best worst task.
        /// </value>
        public CbcBestWorstBuildOptions BestWorstTaskType { get; set; }

        /// <summary>
        ///     Gets or sets the default best worst task type.
        /// </summary>
        /// <value>
        ///     The default best worst task type.
        /// </value>
        public CbcBestWorstBuildOptions BestWorstTaskTypeDefault { get; set; }

        /// <summary>
        ///     Gets or sets the type of the variable coding.
        /// </summary>
        /// <value>
        ///     The type of the variable coding.
        /// </value>
        public VariableCodingMethod VariableCoding { get; set; }

        /// <summary>
        ///     Gets or sets the variable coding default.
        /// </summary>
        /// <value>
        ///     The variable coding default.
        /// </value>
        public VariableCodingMethod VariableCodingDefault { get; set; }

        /// <summary>
        ///     Modifies the scale used in the acceptance/rejection metric applied to candidate parameters in the random walk
        ///     heuristic.
        /// </summary>
        public DoubleSetting TargetAcceptance { get; set; }

        /// <summary>
        ///     Optionally provide a random seed for reproducibility purposes. A random seed is randomly drawn for each random
        ///     number generator and separate threads in the multithreaded application.
        /// </summary>
        public IntegerSetting RandomSeed { get; set; }

        /// <summary>
        ///     Determines whether to use a custom prior covariance matrix or not.
        /// </summary>
        public BooleanSetting UseCustomPriorCovarianceMatrix { get; set; }

        /// <summary>
        ///     Get or sets the Prior Covariance Matrix settings.
        /// </summary>
        public BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo PriorCovarianceMatrixInfo { get; set; }

        /// <summary>
        ///     Gets or sets the file write options (reports).
        /// </summary>
        /// <value>
        ///     The file write options.
        /// </value>
        public ObservableCollection<ReportFileOptions> FileWriteReportOptions { get; set; }

        /// <summary>
        ///     Gets or sets the file write utility options.
        /// </summary>
        /// <value>
        ///     The file write utility options.
        /// </value>
        public ObservableCollection<UtilityFileOptions> FileWriteUtilityOptions { get; set; }

        /// <summary>
        ///     Gets or sets the file write misc options.
        /// </summary>
        /// <value>
        ///     The file write misc options.
        /// </value>
        public ObservableCollection<MiscFileOptions> FileWriteMiscOptions { get; set; }

        /// <summary>
        /// Replaced, not updated in place, by the version 1 reader, SetElement and Clone.
        /// ObjectInvariant expects it never to be null.
        /// </summary>
        public CCovariatesSettings CovariatesSettings { get; set; }
    }
}
