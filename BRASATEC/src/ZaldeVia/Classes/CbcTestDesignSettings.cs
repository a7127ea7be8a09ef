/*
 * Holds the settings for a simulated-respondent CBC design test and converts them into a
 * CbcTestDesignSimulatedDataSettings for the design engine. Save writes a version number, then
 * each setting on its own line, then hands the same writer to AttributeEffects. Load reads those
 * lines back in exactly that order, so the two methods must change together. Clone gives an
 * independent copy, cloning the attribute effects rather than sharing them.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Design.Cbc.TestDesign.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcTestDesignSettings : IPersistProjectData
    {
        /// <summary>
        /// This is the version Save writes; Load asks before converting any lower version and
        /// rejects any value it has no case for.
        /// </summary>
        private const int CurrentFileVersion = 2;

        /// <summary>
        /// Defaults are 300 simulated respondents, a 15 percent None target, new empty effects and
        /// the advanced test switched on.
        /// </summary>
        public CbcTestDesignSettings()
        {
            NumResps = 300;
            PercentNone = 15;
            AttributeEffects = new ConjointEffects();
            AdvancedTest = true;
        }

        #region Clone

        public CbcTestDesignSettings Clone()
        {
            return new CbcTestDesignSettings
            {
                AdvancedTest = AdvancedTest,
                AttributeEffects = AttributeEffects.Clone(),
                NumResps = NumResps,
                PercentNone = PercentNone,
                ShowLegacyReport = ShowLegacyReport
            };
        }

        #endregion Clone

        #region Properties

        public bool AdvancedTest { get; set; }

        /// <summary>
        /// Attribute effects -- Betas and whether designed in by default
        /// </summary>
        public ConjointEffects AttributeEffects { get; set; }

        /// <summary>
        /// The number of simulated respondents
        /// </summary>
        public int NumResps { get; set; }

        /// <summary>
        /// The target percentage of choices where "None" is selected
        /// </summary>
        public int PercentNone { get; set; }

        /// <summary>
        /// Show Legacy (HB) CBC utility report
        /// </summary>
        public bool ShowLegacyReport { get; set; }

        #endregion Properties

        #region Converting to other types of objects

        /// <summary>
        /// Converts the test design settings to the design settings object that 
        /// the design engine understands. 
        /// </summary>
        /// <param name="attributeInfo">The attributes</param>
        public CbcTestDesignSimulatedDataSettings ToDesignerSettings(IAttributeTable attributeInfo, CbcChoiceTaskNoneOption noneOption, CbcChoiceTaskResponseType responseType)
        {
            // PercentNone is stored as a whole-number percentage and passed on as a fraction, so
            // 15 becomes 0.15; the constant-sum flag is true only for the PerConcept response
            // type.
            var dataSettings = new CbcTestDesignSimulatedDataSettings
            {
                SimulatedRespondentCount = NumResps,
                NoneOption = noneOption,
                NonePercentage = PercentNone / 100.0,
                IsConstantSum = responseType == CbcChoiceTaskResponseType.PerConcept,
                AttributeModel = AttributeEffects.ToAttributeModel(attributeInfo)
            };

            return dataSettings;
        }

        #endregion Converting to other types of objects

        #region Persistence

        /// <summary>
        /// Loads the design settings from file.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="projectConversion"></param>
        /// <param name="dependencies"></param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = reader.ReadLineInt32();
            // Older files need the user's consent, and declining aborts the whole load before any
            // setting is read.
            if (version < CurrentFileVersion)
            {
                // Prompt for conversion
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }

            switch (version)
            {
                case 1:
                {
                    Action v1 = () =>
                    {
                        // Version 1 stored a boolean in this slot that is read and discarded, so
                        // ShowLegacyReport is left unchanged.
                        reader.ReadLineBoolean();
                        AdvancedTest = reader.ReadLineBoolean();
                        NumResps = reader.ReadLineInt32();
                        PercentNone = reader.ReadLineInt32();
                        AttributeEffects.Load(reader, projectConversion, dependencies);
                    };

                    v1();
                }
                    break;

                case CurrentFileVersion:
                {
                    Action v2 = () =>
                    {
                        // Version 2 matches the layout Save writes, with ShowLegacyReport in the
                        // first slot.
                        ShowLegacyReport = reader.ReadLineBoolean();
                        AdvancedTest = reader.ReadLineBoolean();
                        NumResps = reader.ReadLineInt32();
                        PercentNone = reader.ReadLineInt32();
                        AttributeEffects.Load(reader, projectConversion, dependencies);
                    };

                    v2();
                }
                    break;

                default:
                    // Unknown versions end here, including ones above CurrentFileVersion; a value
                    // below 1 passes through the conversion prompt first.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        /// <summary>
        /// Saves the design settings from file.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="dependencies"></param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // This line order is the file format, and AttributeEffects appends its own lines last.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(ShowLegacyReport);        
            writer.WriteLine(AdvancedTest);
            writer.WriteLine(NumResps);
            writer.WriteLine(PercentNone);        
            AttributeEffects.Save(writer, dependencies);
        }

        #endregion Persistence
    }
}
