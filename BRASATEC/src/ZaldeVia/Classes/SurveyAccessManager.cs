/*
 * Keeps a project's survey access settings and uses them throughout the project's life. These
 * settings are the respondent identifier fields, merged fields and link variables (each with its
 * own print settings), plus flags for external identifiers and cookie restart. The identifier data
 * itself lives in a CSV in the project folder named after the project label: StudyVerify reads it,
 * adds the study's columns, writes it back and then checks every row, while UploadIdentifiers
 * reads the same file and writes it out as a server file. The lists also feed the Qst item tree,
 * print output and preview links. Save writes a line-based version 3 record that Load reads back
 * in the same order, and Load also re-registers every field name with the project's NameManager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class manages the Survey Access options available in BRASATEC Web Admin
    /// </summary>
    public class SurveyAccessManager
        : IPrintSurvey
        , IPersistProjectData
        , IStudyNode
        , ISupportSurveyPreviewMode
    {
        public const int MinimumRespondentIdLength = 1;

        /// <summary>
        /// Save always writes this number first. Load reads versions 1 through 3, and versions
        /// below 3 need the reader's conversion consent.
        /// </summary>
        private const int CurrentFileVersion = 3;
        //Version 3:  No changes were made to SurveyAccessManager so this is just a version change for project files.
        //Version 2:  Removed Login Datafile and Export Login Datafile
        //Version 1:  Added Respondent Identification handling.

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyAccessManager"/> class.
        /// </summary>
        public SurveyAccessManager()
        {
        #region Code
            // The defaults are external identifiers allowed, both converted field names empty and
            // cookie restart off, so a new project has no mapping to the sys_ columns until names
            // are set.
            this.AllowExternalRespondentIds = true;
            this.ConvertedUserNameFieldName = string.Empty;
            this.ConvertedIdentifierFieldName = string.Empty;
            this.AllowCookieRestart = false;
            // The identifier list is handed this instance as its owner when it is built.
            this.RespondentIdentifiers = new RespondentIdentifierList(this);
            
            this.RespondentIdentifiersPS = new PrintSettings();
            this.MergedFields = new MergedFieldList();
            this.MergedFieldPS = new PrintSettings();
            this.LinkVariables = new LinkVariableList();
            this.LinkVariablePS = new PrintSettings();
        #endregion
        }

        /// <summary>
        /// Deep copies and returns the calling <see cref="SurveyAccessManager"/> instance.
        /// </summary>
        /// <returns></returns>
        public SurveyAccessManager Clone()
        {
        #region Code
            // Flags and names are copied as values. Each list and print settings object is taken
            // from its own Clone method, so nothing here assigns the original's objects to the
            // copy.
            return new SurveyAccessManager
                       {
                           AllowExternalRespondentIds = this.AllowExternalRespondentIds,
                           ConvertedUserNameFieldName = this.ConvertedUserNameFieldName,
                           ConvertedIdentifierFieldName = this.ConvertedIdentifierFieldName,
                           AllowCookieRestart = this.AllowCookieRestart,
                           RespondentIdentifiers = this.RespondentIdentifiers.Clone(),
                           RespondentIdentifiersPS = this.RespondentIdentifiersPS.Clone(),
                           MergedFields = this.MergedFields.Clone(),
                           MergedFieldPS = this.MergedFieldPS.Clone(),
                           LinkVariables = this.LinkVariables.Clone(),
                           LinkVariablePS = this.LinkVariablePS.Clone(),
                       };
        #endregion
        }

        /// <summary>
        /// Gets or sets a value indicating whether [external respondent ids].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [external respondent ids]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowExternalRespondentIds { get; set; }

        /// <summary>
        /// Gets or sets the converted user name field name.
        /// </summary>
        /// <value>
        /// The converted user name field name.
        /// </value>
        public string ConvertedUserNameFieldName { get; set; }

        /// <summary>
        /// Gets or sets the converted identifier field name.
        /// </summary>
        /// <value>
        /// The converted identifier field name.
        /// </value>
        public string ConvertedIdentifierFieldName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow cookie restart].
        /// </summary>
        /// <value>
        /// <c>true</c> if [allow cookie restart]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowCookieRestart { get; set; }

        /// <summary>
        /// Gets or sets the respondent IDs.
        /// </summary>
        /// <value>
        /// The respondent IDs.
        /// </value>
        public RespondentIdentifierList RespondentIdentifiers { get; set; }

        /// <summary>
        /// Gets or sets the respondent Is Print Settings.
        /// </summary>
        /// <value>
        /// Print Settings of the Respondent IDs.
        /// </value>
        public PrintSettings RespondentIdentifiersPS { get; set; }

        /// <summary>
        /// Gets or sets the merged fields.
        /// </summary>
        /// <value>
        /// The merged fields.
        /// </value>
        public MergedFieldList MergedFields { get; set; }

        /// <summary>
        /// Gets or sets the Merged Field Print Settings.
        /// </summary>
        /// <value>
        /// Print Settings of the Merged Fields.
        /// </value>
        public PrintSettings MergedFieldPS { get; set; }

        /// <summary>
        /// Gets or sets the link variables.
        /// </summary>
        /// <value>
        /// The link variables.
        /// </value>
        public LinkVariableList LinkVariables { get; set; }

        /// <summary>
        /// Gets or sets the Link Variable Print Settings.
        /// </summary>
        /// <value>
        /// Print Settings of the Link Variables.
        /// </value>
        public PrintSettings LinkVariablePS { get; set; }

        /// <summary>
        /// Returns (value, isNull) for a symbol in a respondent record. A symbol equal to
        /// ConvertedUserNameFieldName or ConvertedIdentifierFieldName reads the sys_UserName or
        /// sys_Password column instead, but only when that column is in the schema and holds a
        /// value. Otherwise it falls through to the record's own column of that name. Example: with
        /// ConvertedUserNameFieldName "Email", symbol "Email" yields sys_UserName's export value.
        /// </summary>
        public Tuple<string, bool> GetSymbolData(ILighthouseProject lighthouseProject, RespondentRecord respondentRecord, string strSymbolName)
        {
        #region Local Variables
            string strValue = string.Empty;
            bool bIsNull = false;
            Tuple<string, bool> returnObject;
        #endregion

        #region Code
            // The comparison is ordinal and case-sensitive, so "email" does not match a converted
            // name "Email". While a converted name is empty, only an empty symbol can match it.
            if (string.Equals(strSymbolName, this.ConvertedUserNameFieldName, StringComparison.Ordinal)
                && lighthouseProject.DataManager.Schema.Columns.Contains("sys_UserName")
                && !respondentRecord.IsNull("sys_UserName"))
            {
                strValue = respondentRecord.GetExportValue("sys_UserName");
            }

            else if (string.Equals(strSymbolName, this.ConvertedIdentifierFieldName, StringComparison.Ordinal)
                     && lighthouseProject.DataManager.Schema.Columns.Contains("sys_Password")
                     && !respondentRecord.IsNull("sys_Password"))
            {
                strValue = respondentRecord.GetExportValue("sys_Password");
            }

            else if (!respondentRecord.IsNull(strSymbolName))
            {
                // This is reached both for ordinary symbols and for converted names whose sys_
                // column is missing or null in this record.
                strValue = respondentRecord.GetExportValue(strSymbolName);
            }

            else
            {
                // The value stays an empty string here, so callers must read Item2 to tell a null
                // column from an empty export value.
                bIsNull = true;
            }

            returnObject = new Tuple<string, bool>(strValue, bIsNull);
        #endregion

        #region Return
            return returnObject;
        #endregion
        }

        /// <summary>
        /// Uploads the identifiers file to the provided server folder.
        /// </summary>
        /// <param name="strFolder">The folder.</param>
        /// <param name="lighthouseProject">The project.</param>
        /// <returns></returns>
        public string UploadIdentifiers(string strFolder, ILighthouseProject lighthouseProject, CancellationToken cancellationToken)
        {
        #region Local Variables
            // An empty string is returned when there are no identifier fields or when the
            // identifiers CSV does not exist.
            string strReturnValue = "";
        #endregion

        #region Code
            // The server-side file goes into the given folder and is named after the project label
            // with a .cgi extension.
            string strSrcPath = Path.Combine(strFolder, lighthouseProject.GetProjectLabel() + "_pwds.cgi");

            // Any earlier upload is deleted first, so a study that now has no identifiers or no
            // CSV leaves no old file behind in the folder.
            if (File.Exists(strSrcPath))
            {
                File.Delete(strSrcPath);
            }

            // With no identifier fields, the method stops after the delete and writes nothing.
            if (this.RespondentIdentifiers.Count == 0)
            {
                return strReturnValue;
            }

            // copy the username/password file
            string dataFile = this.GetIdentifiersFile(lighthouseProject);
            if (File.Exists(dataFile))
            {
                RespondentIdentifierDataManager newPasswordMgr = new RespondentIdentifierDataManager();
                newPasswordMgr.ReadFromFile(dataFile, cancellationToken);
                // The hash is taken from the data just read from the project's CSV, before the
                // server file is written, and is the method's result.
                strReturnValue = newPasswordMgr.GetHash();

                // The same data manager that produced the hash writes the server file, so both
                // come from one read of the CSV.
                newPasswordMgr.WriteToServerFile(strSrcPath, cancellationToken);
            }
        #endregion

        #region Return
            return strReturnValue;
        #endregion
        }

        /// <summary>
        /// Gets the qst object.
        /// </summary>
        /// <param name="scriptManager">The script manager.</param>
        public IQstItem GetRespondentIdentifierQstObject(ICalvaVelManager scriptManager)
        {
        #region Local Variables
            // The method builds a "Passwords" dictionary. Its "password_keys" entry always holds
            // the identifier items, and the associated_data and respondents_define_passwords
            // entries are added only when their conditions hold.
            QstItemDictionary collectionObject;
        #endregion

        #region Code
            // Null is returned when there are no identifier fields, even if merged fields exist,
            // so merged fields never reach the output without identifiers. Outside end-user mode,
            // StudyVerify reports that combination as an error.
            if (this.RespondentIdentifiers.Count == 0)
            {
                return null;
            }

            collectionObject = new QstItemDictionary("Passwords", true);
            QstItemList passwordKeys = new QstItemList();
            // Each identifier builds its own item through the script manager, and the list keeps
            // the identifiers' order.
            foreach (RespondentIdentifier respondentId in this.RespondentIdentifiers)
            {
                passwordKeys.Add(respondentId.GetQstObject(scriptManager));
            }

            collectionObject.Add("password_keys", passwordKeys);

            // The associated_data key is left out entirely when there are no merged fields, rather
            // than being added as an empty list.
            if (this.MergedFields.Count > 0)
            {
                QstItemList mergedFieldKeys = new QstItemList();
                foreach (MergedField mergedField in this.MergedFields)
                {
                    mergedFieldKeys.Add(mergedField.GetQstObject());
                }

                collectionObject.Add("associated_data", mergedFieldKeys);
            }

            // This entry is added only when external identifiers are allowed. Its "min" value is
            // built from QstInteger(1, -1).
            if (this.AllowExternalRespondentIds)
            {
                QstItemDictionary defineRespondents = new QstItemDictionary("Respondents_Define", true);
                defineRespondents.Add("min", new QstInteger(1, -1));
                collectionObject.Add("respondents_define_passwords", defineRespondents);
            }
        #endregion

        #region Return
            return collectionObject;
        #endregion
        }

        /// <summary>
        /// Returns null when there are no link variables; otherwise returns a list with one item
        /// per variable, in list order.
        /// </summary>
        public IQstItem GetLinkVariableQstObject()
        {
        #region Local Variables
            QstItemList linkVariableKeys = null;
        #endregion

        #region Code
            if (this.LinkVariables.Count > 0)
            {
                linkVariableKeys = new QstItemList();
                foreach (LinkVariable linkVariable in this.LinkVariables)
                {
                    linkVariableKeys.Add(linkVariable.GetQstObject());
                }
            }
        #endregion

        #region Return
            return linkVariableKeys;
        #endregion
        }

        /// <summary>
        /// Verifies this instance.
        /// </summary>
        /// <returns></returns>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults)
        {
        #region Local Variables

            // The two counts are taken once and used both for the early exit and for the column
            // index ranges in the row loop below.
            int respondentIdCount = this.RespondentIdentifiers.Count;
            int mergedFieldCount = this.MergedFields.Count;
        #endregion

        #region Code

            // With neither identifiers nor merged fields the method returns at once, so the CSV is
            // not rewritten and the licence check does not run.
            if (respondentIdCount == 0 && mergedFieldCount == 0)
            {
                return;
            }

            // There is one result slot per identifier, and each parallel iteration writes only
            // results[i]. The slots are merged afterwards in index order, so the label errors
            // follow the identifiers' order.
            ErrorQueryResultList[] results = new ErrorQueryResultList[respondentIdCount];
            Parallel.For(0, respondentIdCount, i => 
                {
                    RespondentIdentifier respondentId = this.RespondentIdentifiers[i];
                    results[i] = new ErrorQueryResultList();
                    // Each display label is verified as script text, and the error prefix names
                    // the field so the user can find the offending label.
                    results[i].AddRange(lighthouseProject.VerifyScript(respondentId.DisplayLabel, "Questionnaire Access - Field '" + respondentId.Name + "' Label - ", true));
                });

            // Empty slots are skipped. Non-empty ones are appended in index order, not in the
            // order the threads finished.
            foreach (var item in results.Where(c => c.Count > 0))
            {
                errorQueryResults.AddRange(item);
            }

            // In end-user mode only the label checks run. The structural checks, the CSV rewrite
            // and the row checks are all skipped.
            if (lighthouseProject.StudyMode == ProjectMode.EndUser)
            {
                return;
            }

            // This error is added only when there are merged fields but no identifier fields.
            if (respondentIdCount == 0 && mergedFieldCount > 0)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Questionnaire Access - At least one identifier field must exist if merged fields exist."));
            }

            // The cap applies to the sum of the two lists. Example: 1000 identifiers plus 801
            // merged fields gives 1801, which is over 1800, so the error is added and verification
            // carries on.
            if (respondentIdCount + mergedFieldCount > 1800)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Questionnaire Access - " + string.Format("There are too many respondent identifier and merged fields.  The number of identifiers plus the number of merged fields may not be greater than {0}.", 1800)));
            }

            var respondentIdNames = this.RespondentIdentifiers.Select(x => x.Name).ToList();
            var mergedFieldsNames = this.MergedFields.Select(x => x.Name).ToList();

            RespondentIdentifierDataManager dataManager = new RespondentIdentifierDataManager();
            // The read uses CancellationToken.None, so this part of verification cannot be
            // cancelled.
            dataManager.ReadFromFile(this.GetIdentifiersFile(lighthouseProject), CancellationToken.None);

            // The column order is identifiers, then merged fields, then "Max Respondents" last,
            // and the row loop finds each column's role by its index. Example: 2 identifiers and 3
            // merged fields give indices 0–1, 2–4 and 5.
            List<string> oFieldNames = new List<string>();
            oFieldNames.AddRange(respondentIdNames);
            oFieldNames.AddRange(mergedFieldsNames);
            oFieldNames.Add("Max Respondents");

            // The data-type list is kept index-aligned with oFieldNames. Max Respondents gets
            // Undefined, so the numeric check below never applies to it.
            var fieldDataTypes = this.RespondentIdentifiers.Select(x => x.DataType).ToList();
            fieldDataTypes.AddRange(this.MergedFields.Select(x => x.DataType));
            fieldDataTypes.Add(LegacyDataType.Undefined); // Max Respondents

            // Each flag reports its kind of problem once, however many rows or columns show it.
            // Once a flag is set, its check is skipped for the rest of the scan.
            bool bEmptyFields = false;
            bool bInvalidChars = false;
            bool bInvalidMaxRespondents = false;
            bool bInvalidNumericFields = false;

            // Add fields to data
            foreach (string strFieldName in oFieldNames)
            {
                // Every expected column is added to the data before it is written back, so the
                // file carries the study's current columns.
                dataManager.AddColumn(strFieldName);
            }

            // Write data file
            try
            {
                // The CSV is written back to the same path it was read from. Any IOException here
                // ends verification with a single error.
                dataManager.WriteToFile(this.GetIdentifiersFile(lighthouseProject));
            }
            catch (System.IO.IOException e)
            {
                string userError;

                // The pattern matches the framework's English message for a file locked by another
                // process. Group 1 captures the file name together with its quotes. Any other
                // message, including a localized one, is passed through as it stands.
                Match match = Regex.Match(e.Message, @"The process cannot access the file ('[^']*') because it is being used by another process\.", RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    userError = "Lighthouse Studio cannot access the file " + match.Groups[1].Value + " because it is being used by another program.  Please close the other program and try again.";
                }
                else
                {
                    userError = e.Message;
                }

                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, userError));
                // Returning here skips every later data check, including the extra-column
                // warnings, which compare data columns to the expected names ignoring case.
                return;
            }

            //Check for extra columns
            errorQueryResults.AddRange((from varCol in dataManager.ColumnNames
                                        select new {varCol, bFound = (from varField in oFieldNames
                                                                      where varCol.Equals(varField, System.StringComparison.OrdinalIgnoreCase)
                                                                      select varField).Any()} into a
                                        where !a.bFound
                                        select new ErrorQueryResult(ErrorQueryResultType.Warning, "Questionnaire Access - The field '" + Convert.ToString(a.varCol) + "' in the data does not exist in the study (for more details, go to the Questionnaire Access window).")));

            // Only the identifier column names are passed for the duplicate check; merged fields
            // and Max Respondents take no part in it.
            if (dataManager.DuplicatesExist(respondentIdNames))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Questionnaire Access - Duplicate identifier fields are not allowed. (Please check the identifier data in the Define IDs window.)"));
            }

            // When identifiers must be defined inside the program, the data needs at least one
            // row, whatever is in the columns.
            if (!this.AllowExternalRespondentIds && dataManager.RecordCount == 0)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Questionnaire Access - Identifiers are set to be defined in Lighthouse Studio, but none are defined."));
            }

            // One warning is added per merged field column that has no data. Identifier columns
            // are not checked here because empty identifier values are caught row by row.
            errorQueryResults.AddRange((from varField in mergedFieldsNames
                                        where !dataManager.ColumnHasData(varField)
                                        select new ErrorQueryResult(ErrorQueryResultType.Warning, "Questionnaire Access - The field '" + varField + "' does not contain any data.")));

           // Verify fields
           for (int i = 0; i < dataManager.RecordCount; i++)
            {
                // Each row comes back as a column-name-to-value dictionary and is checked against
                // oFieldNames in index order.
                Dictionary<string, string> rowDictionary = dataManager.GetRecord(i);
                for (int j = 0; j < oFieldNames.Count; j++)
                {
                    string strValue;
                    // When a column is absent from the row, TryGetValue leaves strValue null. A
                    // null identifier counts as empty, and the numeric checks skip null.
                    rowDictionary.TryGetValue(oFieldNames[j], out strValue);
                
                    // Indices below the identifier count are identifier columns, and only these
                    // get the empty and character checks.
                    if (j < respondentIdCount)
                    {
                        // A single empty or missing identifier value in any row is enough to raise
                        // the error.
                        if (!bEmptyFields && string.IsNullOrEmpty(strValue))
                        {
                            bEmptyFields = true;
                        }

                        // See HasInvalidChars: for example "ab 12" sets the flag because of the
                        // space, while "ab-12" does not.
                        if (!bInvalidChars && strValue != null && HasInvalidChars(strValue))
                        {
                            bInvalidChars = true;
                        }
                    }
                    else if (j == (respondentIdCount + mergedFieldCount) && !bInvalidMaxRespondents)
                    {
                        // This branch is reached only at the last index, the Max Respondents
                        // column, and only until that flag is set.
                        int iTest;
                        // An empty value is accepted. Otherwise the value must parse as an int
                        // under NumberStyles.Number with the invariant culture, so "1,000" passes
                        // and "abc" sets the flag.
                        if (!string.IsNullOrEmpty(strValue) && !int.TryParse(strValue, NumberStyles.Number, CultureInfo.InvariantCulture, out iTest))
                        {
                            bInvalidMaxRespondents = true;
                        }
                    }

                    // The numeric check covers every column whose data type is Integer or Numeric,
                    // identifiers and merged fields alike.
                    if (!bInvalidNumericFields)
                    {
                        if (fieldDataTypes[j] == LegacyDataType.Integer || fieldDataTypes[j] == LegacyDataType.Numeric)
                        {
                            if (!string.IsNullOrEmpty(strValue))
                            {
                                // More than 9 characters sets the flag. For example, "1234567890"
                                // has 10 characters and is flagged.
                                if (strValue.Length > 9)
                                {
                                    bInvalidNumericFields = true;
                                }
                                else if (!NumericHelpers.IsDouble(strValue, false))
                                {
                                    bInvalidNumericFields = true;
                                }
                                // A leading zero is flagged only when there is more than one
                                // character: "007" and "0.5" are flagged, while "0" alone passes.
                                if (strValue[0] == '0' && strValue.Length > 1)
                                {
                                    bInvalidNumericFields = true;
                                }
                            }
                        }
                    }
                }
            }

           // Each flag adds its one error only after all rows have been scanned.
           if (bEmptyFields)
           {
               errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Questionnaire Access - Empty identifier fields are not allowed. (Please check the identifier data in the Define IDs window.)"));
           }

            if (bInvalidChars)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Questionnaire Access - Identifiers cannot contain invalid characters. (Please check the identifier data in the Define IDs window.)"));
            }

            if (bInvalidMaxRespondents)
            {
                // The upper bound shown in the message is 999999999.
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Questionnaire Access - " + "'Max Respondents' must be a number between 1 and " + 999999999.ToString() + ". (Please check the identifier data in the Define IDs window.)"));
            }

            if (bInvalidNumericFields)
            {
                // The 9 in this message is the same length limit applied in the row loop.
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, string.Format("{0}Numeric fields cannot contain non-numeric characters, start with 0 (zero), or be longer than {1} characters.{2}", "Questionnaire Access - ", 9, " (Please check the identifier data in the Define IDs window.)")));
            }

            // The licence check runs only when the project is unlicensed, and it runs last, after
            // all data checks.
            if (!LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(lighthouseProject))
            {
                int iTotalMaxResps = dataManager.TotalMaxResps;
                // The demo limit is 10, so a TotalMaxResps of 11 adds the error and a total of
                // exactly 10 does not.
                if (iTotalMaxResps > 10)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, "Questionnaire Access - " + string.Format("The number of respondent identifiers ({0}) is greater than a demo study permits ({1}).", iTotalMaxResps, 10)));
                }
            }
        #endregion
        }

        /// <summary>
        /// Creates a fully-formed survey preview URL from the specified part
        /// and the project's configured identifiers and variables.
        /// </summary>
        /// <param name="baseUrl">The guest server's base URL.</param>
        /// <param name="projectName">The project folder's name, escaped in the preview link.</param>
        /// <param name="projectIdentifier">The corresponding project's unique identifier.</param>
        /// <param name="respondentIdentifiers">The names of the respondent identifiers.</param>
        /// <param name="linkVariables">The names of the link variables.</param>
        /// <param name="includeRespIds">
        /// <c>True</c> if the link is to specify respondent IDs; otherwise, <c>false</c>.
        /// </param>
        /// <param name="includeLinkVariables">
        /// <c>True</c> if the link is to specify respondent link variables; otherwise, <c>false</c>.
        /// </param>
        /// <param name="testMode">
        /// <c>True</c> if the link is to be formed for the guest server's test mode; otherwise, <c>false</c>.
        /// </param>
        /// <returns>
        /// A fully-formed survey preview URL based on the specified part
        /// and the project's configured identifiers and variables.
        /// </returns>
        public static string CreatePreviewLink(string baseUrl,
                                               string projectName,
                                               string projectIdentifier,
                                               IEnumerable<string> respondentIdentifiers,
                                               IEnumerable<string> linkVariables,
                                               bool includeRespIds = true,
                                               bool includeLinkVariables = true,
                                               bool testMode = false)
        {
        #region Locals
            // The link is built as base URL, fixed study and page parameters, then optional
            // identifier, link variable and test mode parameters, in that order.
            var sb = new StringBuilder();
        #endregion

        #region Construct

            // baseUrl is used as given and followed by the script path. The study name is escaped
            // with Uri.EscapeDataString, so "My Study" becomes "My%20Study". The page number is
            // always 1.
            sb.Append(baseUrl + "/cgi-bin/ciwweb.pl?hid_studyname=" + Uri.EscapeDataString(projectName) + "&hid_pagenum=1");
            if (includeRespIds)
            {
                // Each name is escaped and given the literal value VALUE. Example: identifiers
                // ["id"] and link variables ["src"] append "&id=VALUE&src=VALUE".
                foreach (string respId in respondentIdentifiers) sb.Append("&" + Uri.EscapeDataString(respId) + "=VALUE");
            }
            if (includeLinkVariables)
            {
                // Link variables always come after the identifiers in the query string.
                foreach (string variable in linkVariables) sb.Append("&" + Uri.EscapeDataString(variable) + "=VALUE");
            }
            if (testMode)
            {
                // The project identifier is appended without escaping, unlike the other parts.
                sb.Append("&hid_test_mode=" + projectIdentifier);
            }
        #endregion

        #region Return
            return sb.ToString();
        #endregion
        }
        #region IPrintSurvey interface methods

        /// <summary>
        /// Only the Text print method yields nodes: three of them, in the order identifiers, merged
        /// fields, link variables. Other methods yield none. Because this is an iterator, the nodes
        /// are created only when the sequence is enumerated.
        /// </summary>
        public IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod enumMethod)
        {
        #region Code
            if (enumMethod == PrintSurveyMethod.Text)
            {
                CheckTreeViewNode ctvnChildNode1 = this.RespondentIdentifiersPS.GetCheckTreeViewNode();
                ctvnChildNode1.Name = "Respondent Identifierss";
                yield return ctvnChildNode1;

                CheckTreeViewNode ctvnChildNode2 = this.MergedFieldPS.GetCheckTreeViewNode();
                ctvnChildNode2.Name = "Merged Fields";
                yield return ctvnChildNode2;

                CheckTreeViewNode ctvnChildNode3 = this.LinkVariablePS.GetCheckTreeViewNode();
                ctvnChildNode3.Name = "Link Variables";
                yield return ctvnChildNode3;
            }
        #endregion
        }

        /// <summary>
        /// Removes the first three nodes from the front of the shared list in the same order
        /// GetTreeViewNodes produced them, so the remaining nodes line up for the next component.
        /// Returns true if any print settings object reported a change. For other print methods the
        /// list is left untouched and false is returned.
        /// </summary>
        public bool SetTreeViewNodes(IList<CheckTreeViewNode> colTreeViewNodes, PrintSurveyMethod enumMethod)
        {
        #region Local Variables
            bool bPrinted = false;
        #endregion

        #region Code
            if (enumMethod == PrintSurveyMethod.Text)
            {
                CheckTreeViewNode ctvnChildNode1 = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                if (this.RespondentIdentifiersPS.SetCheckTreeViewNode(ctvnChildNode1))
                    bPrinted = true;

                CheckTreeViewNode ctvnChildNode2 = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                if (this.MergedFieldPS.SetCheckTreeViewNode(ctvnChildNode2))
                    bPrinted = true;

                CheckTreeViewNode ctvnChildNode3 = colTreeViewNodes[0];
                colTreeViewNodes.RemoveAt(0);
                if (this.LinkVariablePS.SetCheckTreeViewNode(ctvnChildNode3))
                    bPrinted = true;
            }
        #endregion

        #region Return
            return bPrinted;
        #endregion
        }

        public void PrintToFile(IPrintToFile oFile, IDictionary<string, object> dependencies, bool bForce, ref System.Collections.Hashtable dictSettings)
        {
        #region Code
            // With bForce true, every section is printed regardless of its print settings.
            if (!bForce && !this.RespondentIdentifiersPS.Checked)
                return;

            //Respondent Identifiers
            oFile.Header1("Respondent Identifierss");
            foreach (RespondentIdentifier respondentId in this.RespondentIdentifiers)
            {
                oFile.Label1(respondentId.Name);

                oFile.Label2("Type");
                oFile.WriteLine(respondentId.DataType.ToDescription());
                // Masked and Case Sensitive lines are written only when true, and the Label line
                // only when the label is not an empty string.
                if (true == respondentId.IsMasked)
                {
                    oFile.Label2("Masked");
                    oFile.WriteLine("YES");
                }

                if (true == respondentId.IsCaseSensitive)
                {
                    oFile.Label2("Case Sensitive");
                    oFile.WriteLine("YES");
                }

                if (respondentId.DisplayLabel != "")
                {
                    oFile.Label2("Label");
                    oFile.WriteLine(respondentId.DisplayLabel);
                }
            }

            //Merged Fields
            if (!bForce && !this.MergedFieldPS.Checked)
                return;
            oFile.Header1("Merged Fields");
            foreach (MergedField mergedField in this.MergedFields)
            {
                oFile.Label1(mergedField.Name);
                oFile.Label2("Type");
                oFile.WriteLine(mergedField.DataType.ToDescription());
                // A comment line is written only when the comment is not an empty string.
                if (mergedField.Comment != "")
                {
                    oFile.Label2("Comment");
                    oFile.WriteLine(mergedField.Comment);
                }
            }

            //Link Variables
            if (!bForce && !this.LinkVariablePS.Checked)
                return;
            oFile.Header1("Link Variables");
            foreach (LinkVariable linkField in this.LinkVariables)
            {
                oFile.Label1(linkField.Name);
                oFile.Label2("Type");
                oFile.WriteLine(linkField.DataType.ToDescription());
                if (linkField.Comment != "")
                {
                    oFile.Label2("Comment");
                    oFile.WriteLine(linkField.Comment);
                }
            }
        #endregion
        }
        #endregion // IPrintSurvey interface methods

        #region IPersistProjectData interface methods 
        /// <summary>
        /// Reads the version line, then a layout that depends on the version. After reading, it
        /// clears and re-adds the field names in the project's NameManager. Any name that TryAdd
        /// rejects ends the load with an exception that carries the rejection reason.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
        #region Local Variables
            int iVersion;
            // The dependencies must hold an "ILighthouseProject" entry. It is cast before the
            // version line is read, so a missing key fails before anything is consumed.
            ILighthouseProject oProject = (ILighthouseProject)dependencies["ILighthouseProject"];
        #endregion

        #region Code
            iVersion = reader.ReadLineInt32();

            // Versions 1 and 2 load only when the reader agrees to convert; otherwise the load is
            // cancelled by exception before any field is read.
            if (iVersion < 3 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (iVersion)
            {
                // The version 3 layout matches Save line for line. Any change to one must be made
                // in the other.
                case 3:
                    {
                        this.AllowExternalRespondentIds = reader.ReadLineBoolean();
                        // This value is read only to move past it; Save always writes it.
                        reader.ReadLineInt32(); // Login Datafile
                        this.ConvertedUserNameFieldName = reader.ReadLine();
                        this.ConvertedIdentifierFieldName = reader.ReadLine();
                        this.AllowCookieRestart = reader.ReadLineBoolean();
                        
                        // The lists and their print settings load in the same order Save writes
                        // them.
                        this.RespondentIdentifiers.Load(reader, projectConversion, dependencies);
                        this.RespondentIdentifiersPS.Load(reader, projectConversion, dependencies);
                        this.MergedFields.Load(reader, projectConversion, dependencies);
                        this.MergedFieldPS.Load(reader, projectConversion, dependencies);
                        this.LinkVariables.Load(reader, projectConversion, dependencies);
                        this.LinkVariablePS.Load(reader, projectConversion, dependencies);

                        // Names of this type are cleared and then re-added, so names left from
                        // earlier loads are dropped. Registration happens after all data is read,
                        // so a rejected name aborts the load after the fields are already set.
                        oProject.NameManager.RemoveAllOfType(NameType.RespondentIdentifier);
                        foreach (var item in this.RespondentIdentifiers)
                        {
                            string reason;
                            if (!oProject.NameManager.TryAdd(item.Name, NameType.RespondentIdentifier, out reason, false))
                            {
                                throw new Exception("The respondent identifier name '" + item.Name + "' is invalid for the following reason: \n\n" + reason);
                            }
                        }

                        oProject.NameManager.RemoveAllOfType(NameType.MergedField);
                        foreach (var item in this.MergedFields)
                        {
                            string reason;
                            if (!oProject.NameManager.TryAdd(item.Name, NameType.MergedField, out reason, false))
                            {
                                throw new Exception("The merged field name '" + item.Name + "' is invalid for the following reason: \n\n" + reason);
                            }
                        }

                        oProject.NameManager.RemoveAllOfType(NameType.LinkVariable);
                        foreach (var item in this.LinkVariables)
                        {
                            string reason;
                            if (!oProject.NameManager.TryAdd(item.Name, NameType.LinkVariable, out reason, false))
                            {
                                throw new Exception("The link variable name '" + item.Name + "' is invalid for the following reason: \n\n" + reason);
                            }
                        }
                    }
                    break;
                // In version 2 the identifier list and its print settings come before the
                // converted field names. There is no cookie restart flag, merged fields or link
                // variables to read, so those keep their current values.
                case 2:
                    {
                        this.AllowExternalRespondentIds = reader.ReadLineBoolean();
                        reader.ReadLineInt32(); // Login Datafile
                        this.RespondentIdentifiers.Load(reader, projectConversion, dependencies);
                        this.RespondentIdentifiersPS.Load(reader, projectConversion, dependencies);
                        this.ConvertedUserNameFieldName = reader.ReadLine();
                        this.ConvertedIdentifierFieldName = reader.ReadLine();

                        oProject.NameManager.RemoveAllOfType(NameType.RespondentIdentifier);
                        foreach (var item in this.RespondentIdentifiers)
                        {
                            string reason;
                            if (!oProject.NameManager.TryAdd(item.Name, NameType.RespondentIdentifier, out reason, false))
                            {
                                throw new Exception("The respondent identifier name '" + item.Name + "' is invalid for the following reason: \n\n" + reason);
                            }
                        }
                    }
                    break;
                case 1:
                    {
                        this.AllowExternalRespondentIds = reader.ReadLineBoolean();
                        reader.ReadLineInt32(); // Login Datafile
                        this.RespondentIdentifiers.Load(reader, projectConversion, dependencies);

                        // Version 1 has one more integer line between the identifier list and its
                        // print settings, which is read and discarded.
                        reader.ReadLineInt32(); // Password Uploader deleted in V2
                        this.RespondentIdentifiersPS.Load(reader, projectConversion, dependencies);
                        this.ConvertedUserNameFieldName = reader.ReadLine();
                        this.ConvertedIdentifierFieldName = reader.ReadLine();

                        oProject.NameManager.RemoveAllOfType(NameType.RespondentIdentifier);
                        foreach (var item in this.RespondentIdentifiers)
                        {
                            string reason;
                            if (!oProject.NameManager.TryAdd(item.Name, NameType.RespondentIdentifier, out reason, false))
                            {
                                throw new Exception("The respondent identifier name '" + item.Name + "' is invalid for the following reason: \n\n" + reason);
                            }
                        }
                    }
                    break;
                default:
                    // Any version other than 1–3 throws, reporting the reader's current line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        #endregion
        }

        /// <summary>
        /// Always writes the version 3 layout, whatever version was loaded, so saving converts
        /// older projects.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
        #region Code
            writer.WriteLine(SurveyAccessManager.CurrentFileVersion.ToString());
            writer.WriteLine(this.AllowExternalRespondentIds);
            // This constant keeps the line that Load reads and discards, so the line positions of
            // later fields stay the same.
            writer.WriteLine(1); // Login Datafile -- removed in Version 2 but left for data file format backwards compatibility
            writer.WriteLine(this.ConvertedUserNameFieldName);
            writer.WriteLine(this.ConvertedIdentifierFieldName);
            writer.WriteLine(this.AllowCookieRestart);

            this.RespondentIdentifiers.Save(writer, dependencies);
            this.RespondentIdentifiersPS.Save(writer, dependencies);
            this.MergedFields.Save(writer, dependencies);
            this.MergedFieldPS.Save(writer, dependencies);
            this.LinkVariables.Save(writer, dependencies);
            this.LinkVariablePS.Save(writer, dependencies);
        #endregion
        }
        #endregion // IPersistProjectData interface methods

        #region IStudyNode interface methods
        /// <summary>
        /// Gets the child study nodes associated with the current object.
        /// </summary>
        /// <returns>All nodes in the study which are associated as a child of the current instance.</returns>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
        #region Return
            // This node has no child study nodes.
            return Enumerable.Empty<IStudyNode>();
        #endregion
        }

        /// <summary>
        /// Allows for the double dispatch visitor pattern, visit the specific instance no matter the interface type.
        /// </summary>
        /// <param name="visitor">The concrete implementation of IVisitStudyNodes that is visiting each node.</param>
        public void AcceptVisitor(IStudyNodeVisitor visitor) { visitor.Visit(this); }
        #endregion

        #region ISupportSurveyPreviewMode Members

        /// <summary>
        /// The dependencies may be null or lack the key; either way the flag stays false. A value
        /// under "includeSurveyManager" that is not a bool makes the cast throw.
        /// </summary>
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
        #region Container Arguments
            // Mutually-exclusive collection of arguments supported by this method and the appropriate value type
            //
            // Key                          Value Type                          Purpose
            // includeSurveyManager         System.Boolean                      Will SurveyAccessManager related items be included in the preview (default is false.)
        #endregion

        #region Locals
            bool fIncludeSurveyManager = false;
        #endregion

        #region Set Argument Values
            if (dependencies != null)
            {
                if (dependencies.ContainsKey("includeSurveyManager"))
                {
                    fIncludeSurveyManager = (bool)dependencies["includeSurveyManager"];
                }
            }
        #endregion

        #region Prepare Properties
            // When the survey manager is not included, the three lists are cleared on this
            // instance itself. The flags, converted names and print settings are kept.
            if (!fIncludeSurveyManager)
            {
                this.RespondentIdentifiers.Clear();
                this.MergedFields.Clear();
                this.LinkVariables.Clear();
            }
        #endregion
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Determines if the field contains invalid characters
        /// </summary>
        /// <param name="field">The instance of the field.</param>
        /// <returns></returns>
        internal static bool HasInvalidChars(string field)
        {
        #region Code
            // Every character must be a letter, digit, symbol or punctuation mark, so spaces and
            // control characters make a value invalid. Example: "a b" returns true and "x-1"
            // returns false. An empty string returns false.
            return !field.All(c => char.IsLetterOrDigit(c) || char.IsSymbol(c) || char.IsPunctuation(c));
        #endregion
        }
        private string GetIdentifiersFile(ILighthouseProject lighthouseProject)
        {
            // The identifiers CSV sits in the project folder and is named after the project label.
            // StudyVerify reads and rewrites this path, and UploadIdentifiers reads it.
            return Path.Combine(lighthouseProject.GetProjectFolder(false), lighthouseProject.GetProjectLabel() + "_pwds.csv");
        }
        #endregion
    }
}
