using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Strings used in study conversion
    /// </summary>
    [Obsolete("Move these closer to where they're used")]
    public static class StudyConversionStrings
    {
        /// <summary>
        /// Output when password question switched to login question
        /// </summary>
        public static readonly string PasswordChangedToLogin = "The Password question has been changed to the Login question.";
        /// <summary>
        /// Output when "use quota control" option changed
        /// </summary>
        public static readonly string DroppedUseQuotaControl = "Previously, the study had quota control disabled, yet quota cells existed.  QUOTA CONTROL IS NOW ENABLED.  If you do not wish to use quota control, please delete the quota question in the question list.";
        /// <summary>
        /// Output when quota closed option is dropped
        /// </summary>
        public static readonly string DroppedCloseWhenQuotaFull = "The quota control feature 'Close the survey after all of the quota cells are closed' is no longer supported.  We recommend you use the AreAllQuotasClosed() function in a skip on the first question of the study to skip to a terminate question.  The terminate question should display a message to respondents informing them the survey is closed.  Previously, the following message was used:\n{0}";
        /// <summary>
        /// Output when changed how error messages appear
        /// </summary>
        public static readonly string ErrorMessagesOnPage = "A change has been made to the way error messages work.  Error messages now appear on the browser page instead of in a JavaScript popup box.  Please review your error messages.";
        /// <summary>
        /// Output when changes dat.dat filename
        /// </summary>
        public static readonly string ConvertDatDotDat = "Respondent data is stored in a new file format.  You must accumulate the {0}dat.dat file by clicking on the 'File' menu, selecting 'Data Management', and then choosing the 'Get Data' tab.  Choose 'Import study data files' as the Data Source, and select the {0}dat.dat file for accumulation.";
        /// <summary>
        /// Output when choosing reset respondent filters
        /// </summary>
        public static readonly string ResetRespondentFilters = "Respondent Filter options have changed, and the study's respondent filters (used in export and analysis) have been reset to include all respondents.";
        /// <summary>
        /// Output when 3.6 single cell alt spec conversion invalidates attribute
        /// </summary>
        public static readonly string Version970InvalidAltSpec = "A prohibition between all levels of attribute {0} and attribute {1} has been removed from the CBC exercise '{2}'.";
        /// <summary>
        /// Output when converting conditional price tables
        /// </summary>
        public static readonly string Version970CheckYoConditionalPrice = "Due to a bug in previous versions, additional conditional pricing tables, design prohibitions, and alternative-specific rules you have added to the simulator beyond those contained in the exercise may need to be re-added.  Make sure to check all of your conditional price tables and design constraints in the simulator area.";
        /// <summary>
        /// Output when extra files removed from analysis actions due to incompatibility
        /// </summary>
        public static readonly string Version990ExtraFileSelectionsRemoved = "Due to an incompatibility during conversion, Advanced Output Options for analysis runs have been reset to default values.";
        /// <summary>
        /// Output when v9.90 exercise has fewer items than constructed list allows
        /// </summary>
        public static readonly string Version990MaxDiffNumberOfItems = "MaxDiff '{0}' Number of Items ({1}) was inconsistent with the constructed list's SetListLength value ({2}). This version now has no Number of Items field for MaxDiffs with constructed lists, but the constructed list still has a SetListLength value ({2}).";
        /// <summary>
        /// Output when v9.10 project would require json module
        /// </summary>
        public static readonly string Version9_10_0JsonPerlPackage = "Lighthouse Studio v9.10 and later versions require the Perl module JSON::PP to be installed for use within the Admin Module. If you are self-hosting surveys, this module needs to be installed on the web server before the Admin Module will function correctly.";
        /// <summary>
        /// Output when v9_13_0 project has admin users with no password
        /// </summary>
        public static readonly string Version9_13_0AdminUsers = "Lighthouse Studio v9.13 and later versions have changed requirements on Admin Module user passwords. The password in the project may not comply with the new requirements.";

        /// <summary>
        /// String denoting user is required field
        /// </summary>
        public static readonly string AsteriskUserName = "* User Name";
        /// <summary>
        /// String denoting password is required field
        /// </summary>
        public static readonly string AsteriskPassword = "* Password";
        /// <summary>
        /// Generic .ini key for a cbc exercise
        /// </summary>
        public static readonly string KeyCbcExercisePrefix = "CbcExercise_";
        /// <summary>
        /// Project name key in .ini
        /// </summary>
        public static readonly string KeyStudyName = "StudyName";
        /// <summary>
        /// Last maxdiff exercise id
        /// </summary>
        public static readonly string KeyLastMaxDiffExerciseId = "LatestMaxDiffExerciseId";
        /// <summary>
        /// Maxdiff number of items key in .ini
        /// </summary>
        public static readonly string KeyMaxDiffNumberOfItems = "MaxDiffNumberOfItems";
    }
}
