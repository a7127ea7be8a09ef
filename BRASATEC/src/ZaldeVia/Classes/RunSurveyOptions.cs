/*
 * Holds the switches for a test run of a survey: a question to jump to, display flags for question
 * and variable names, an internal respondent number, and switches that drop skip logic,
 * randomization and terminates. Each text setting is paired with a Use flag that decides whether
 * its text takes effect. ToPerlTestModeSettings flattens everything into one comma-separated
 * string. Load and Save persist the values one per line, and Load also reads the older version 1
 * layout, which lacked the terminate switch.
 */
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    //RunSurveyOptions class controls the flags and hidden debug options on the Settings Tab

    public class RunSurveyOptions : IPersistProjectData
    {
        /// <summary>
        /// Load accepts version 1 or this value and rejects every other version.
        /// </summary>
        private const int CurrentFileVersion = 2;

        #region - Constructor -

        /// <summary>
        /// Default constructor
        /// </summary>
        public RunSurveyOptions()
        {
            // The text settings start empty rather than null, and every switch starts off.
            SkipToQuestion = string.Empty;
            UseSkipToQuestion = false;
            ShowQuestionName = false;
            ShowVariableName = false;
            InternalRespondentNumber = string.Empty;
            UseInternalRespondent = false;
            RemoveSkipLogic = false;
            RemoveRandomization = false;
            RemoveTerminate = false;
        }
        #endregion

        #region - Methods -
        /// <summary>
        /// Every member is a string or a bool, so copying the fields fully separates the clone from
        /// the source.
        /// </summary>
        public RunSurveyOptions Clone()
        {
            return new RunSurveyOptions
            {
                SkipToQuestion = SkipToQuestion,
                UseSkipToQuestion = UseSkipToQuestion,
                ShowQuestionName = ShowQuestionName,
                ShowVariableName = ShowVariableName,
                InternalRespondentNumber = InternalRespondentNumber,
                UseInternalRespondent = UseInternalRespondent,
                RemoveSkipLogic = RemoveSkipLogic,
                RemoveRandomization = RemoveRandomization,
                RemoveTerminate = RemoveTerminate
            };
        }

        public string ToPerlTestModeSettings()
        {
            // Builds eight comma-separated fields: the skip target (empty unless
            // UseSkipToQuestion), five 0/1 flags, the respondent number (0 unless
            // UseInternalRespondent) and a constant trailing 0. For example, skipping to Q5 with
            // only question names shown gives Q5,1,0,0,0,0,0,0, and with the skip turned off the
            // string begins with a comma.
            return string.Format("{0},{1}{2}{3}{4}{5}{6},0",
                UseSkipToQuestion ? SkipToQuestion : string.Empty,
                ShowQuestionName ? "1," : "0,",
                ShowVariableName ? "1," : "0,",
                RemoveSkipLogic ? "1," : "0,",
                RemoveRandomization ? "1," : "0,",
                RemoveTerminate ? "1," : "0,",
                UseInternalRespondent ? InternalRespondentNumber : "0");
        }

        #endregion

        #region - Properties -
        public string SkipToQuestion { get; set; }
        public bool UseSkipToQuestion { get; set; }
        public bool ShowQuestionName { get; set; }
        public bool ShowVariableName { get; set; }
        public string InternalRespondentNumber { get; set; }
        public bool UseInternalRespondent { get; set; }
        public bool RemoveSkipLogic { get; set; }
        public bool RemoveRandomization { get; set; }
        public bool RemoveTerminate { get; set; }
        #endregion

        #region - Save and load to Project File -

        public void Load(TextStreamReader reader,
                         IProjectConversion projectConversion,
                         IDictionary<string, object> dependencies)
        {

            int fileVersion = reader.ReadLineInt32();
            // Version 1 files are read only if the reader agrees to convert; otherwise loading is
            // cancelled.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (fileVersion)
            {
                case 1:
                    ReadVersion1(reader);
                    break;
                case CurrentFileVersion:
                    ReadVersion2(reader);
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        private void ReadVersion1(TextStreamReader reader)
        {
            // Fields are read in the same order Save writes them, so a change on one side must be
            // matched on the other.
            SkipToQuestion = reader.ReadLine();
            UseSkipToQuestion = reader.ReadLineBoolean();
            ShowQuestionName = reader.ReadLineBoolean();
            ShowVariableName = reader.ReadLineBoolean();
            InternalRespondentNumber = reader.ReadLine();
            UseInternalRespondent = reader.ReadLineBoolean();
            RemoveSkipLogic = reader.ReadLineBoolean();
            RemoveRandomization = reader.ReadLineBoolean();
            //Didn't have Remove Terminate logic back in V1 of the version
        }

        /// <summary>
        /// For a version 1 file only ReadVersion1 runs, so RemoveTerminate keeps whatever value it
        /// held before Load, false on a fresh instance.
        /// </summary>
        private void ReadVersion2(TextStreamReader reader)
        {
            //Read all of version 1 of this file format
            ReadVersion1(reader);

            //Read version 2 of this file format - just one extra boolean
            RemoveTerminate = reader.ReadLineBoolean();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Always writes version 2, with RemoveTerminate last, matching what ReadVersion2
            // expects.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(SkipToQuestion);
            writer.WriteLine(UseSkipToQuestion);
            writer.WriteLine(ShowQuestionName);
            writer.WriteLine(ShowVariableName);
            writer.WriteLine(InternalRespondentNumber);
            writer.WriteLine(UseInternalRespondent);
            writer.WriteLine(RemoveSkipLogic);
            writer.WriteLine(RemoveRandomization);
            writer.WriteLine(RemoveTerminate);
        }
        #endregion
    }
}
