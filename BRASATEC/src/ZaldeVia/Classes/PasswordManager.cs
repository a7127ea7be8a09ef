/*
 * Holds a study's password field definitions and its settings for respondent-defined passwords,
 * and connects them to saving and loading, verification, printing, questionnaire output and data
 * export. The text format is versioned: Save writes version 2 first, and Load reads that number to
 * pick a reader, converting version 1 only if the study file agrees. As an event listener it
 * handles two conversion messages, which build password fields from older conversion-cache entries
 * and move older password files into the study's _pwds.csv. StudyVerify and UploadPasswords both
 * read that CSV through PasswordFile, either checking its rows against DataDefinitions and the
 * merged fields or building the server-side _pwds.cgi from it. Most members delegate to
 * DataDefinitions, and its order also sets the column order that verification relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using Prism.Events;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

#pragma warning disable SYSLIB0051

namespace BRASATEC.ZaldeVia.Classes;

[Serializable]
public class PasswordManager : StorableModel<PasswordManager>, IEventListener, IManageExportSymbols, IPrintStudy, IDataOwner, IStudyNode
{
    /// <summary>
    /// Save writes this version number as the first line, and Load accepts only 1 and 2. Raising it
    /// needs a new case in Load and a matching reader.
    /// </summary>
    private const int CurrentVersion = 2;

    /// <summary>
    /// Filled in by reference when Register runs, and passed back to the event manager by
    /// Unregister. It is part of binary serialization but not of the Save/Load text format.
    /// </summary>
    private int m_lEventListenerId;

    /// <summary>
    /// Handles two study-conversion messages. In both, varArgs[0] must be the StudyFile being
    /// converted, because it is cast without a check.
    /// </summary>
    public void ActionMessage(EEventMessage.Enum enumMessage, object[] varArgs)
    {
        switch (enumMessage)
        {
            case EEventMessage.Enum.CONVERT_PWD_FIELDS_BEFORE_6_2_0:
                // The old study's choices are read from the conversion cache. A missing cache key
                // counts as false, so nothing is created for that field.
                StudyFile oStudyFile = (StudyFile)varArgs[0];

                string strError = "";
                string strNewName = "";
                FormattedText oText;

                bool bUserNamesConversionCacheExists = false;
                if (oStudyFile.GetConversionCacheExists(StudyConversionStrings.CCKeyUseUserNames))
                {
                    bUserNamesConversionCacheExists = Convert.ToBoolean(oStudyFile.GetConversionCacheItem(StudyConversionStrings.CCKeyUseUserNames));
                }
                if (bUserNamesConversionCacheExists)
                {
                    oText = oStudyFile.GetConversionCacheExists(StudyConversionStrings.CCKeyUserNameFormattedText) ?
                        (FormattedText)oStudyFile.GetConversionCacheItem(StudyConversionStrings.CCKeyUserNameFormattedText) : null;
                    var temp = GlobalVariablesSingleton.EventManager.GetListener("NameManager");
                    NameManager oNameMgr = (NameManager)temp;
                    // The "UserName" field must get a name through NameManager, which may change
                    // it to avoid clashes; strNewName receives the name actually used. If this
                    // fails, the user warning below is shown, strNewName stays empty, and the
                    // user-name column is left out of the password data conversion below.
                    if (oNameMgr.AddMangleIfVerified("UserName", ENameType.Enum.PASSWORD, ref strError, ref strNewName))
                    {
                        PasswordDefinition oDataDef = new()
                        {
                            DataType = EDataType.Enum.TEXT
                        };
                        if (oText != null)
                        {
                            oDataDef.Label = oText.Text;
                        }
                        // Converted user-name fields are shown unmasked. The password field below
                        // is masked, and its fixed name "Password" is not checked with
                        // NameManager.
                        oDataDef.Masked = false;
                        oDataDef.Name = strNewName;
                        // Recording the new name here lets GetSymbolData later map this field to
                        // the sys_UserName column of respondent records.
                        ConvertedUserNameFieldName = strNewName;
                        DataDefinitions.Add(oDataDef);
                        oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyUserNameName, strNewName);
                    }
                    else
                    {
                        MessageBox.Show(@"There was a problem with the new name for the ""UserName"" password field when converting it.  " + strError + @"  The ""UserName"" password field will not be converted.", @"Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                bool bPasswordsConversionCacheExists = false;
                if (oStudyFile.GetConversionCacheExists(StudyConversionStrings.CCKeyUsePasswords))
                {
                    bPasswordsConversionCacheExists = Convert.ToBoolean(oStudyFile.GetConversionCacheItem(StudyConversionStrings.CCKeyUsePasswords));
                }
                if (bPasswordsConversionCacheExists)
                {
                    oText = oStudyFile.GetConversionCacheExists(StudyConversionStrings.CCKeyPasswordFormattedText) ?
                        (FormattedText)oStudyFile.GetConversionCacheItem(StudyConversionStrings.CCKeyPasswordFormattedText) : null;
                    PasswordDefinition oDataDef = new()
                    {
                        DataType = EDataType.Enum.TEXT
                    };
                    if (oText != null)
                    {
                        oDataDef.Label = oText.Text;
                    }
                    oDataDef.Masked = true;
                    oDataDef.Name = "Password";
                    ConvertedPasswordFieldName = "Password";
                    DataDefinitions.Add(oDataDef);
                    oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyPasswordName, "Password");
                }

                if (bUserNamesConversionCacheExists || bPasswordsConversionCacheExists)
                {
                    oStudyFile.AddConversionCacheItem(30.ToString(), null);
                }

                // With neither field converted, a conversion note is added instead, and
                // ConvertPIdx returns without touching any files.
                if (!bUserNamesConversionCacheExists && !bPasswordsConversionCacheExists)
                {
                    oStudyFile.AddConversionNote(StudyConversionStrings.MaxRespsWithoutPasswordsNotSupported);
                }

                // User names go into the CSV only when a field name was actually obtained above.
                // For example, if the cache asks for user names but AddMangleIfVerified fails,
                // only the password column, if any, is written.
                ConvertPIdx(bUserNamesConversionCacheExists && strNewName != "", bPasswordsConversionCacheExists, strNewName, "Password", oStudyFile);
                break;

            case EEventMessage.Enum.CONVERT_PWD_FIELDS:
                oStudyFile = (StudyFile)varArgs[0];
                ConvertPwds(oStudyFile);
                break;
        }
    }

    /// <summary>
    /// Never sets bCancel or strError, so this listener never vetoes a queried action.
    /// </summary>
    public void QueryMessage(EEventMessage.Enum enumMessage, ref bool bCancel, ref string strError, object[] varArgs)
    {

    }

    public void Register()
    {
        GlobalVariablesSingleton.EventManager.RegisterAsListener(this, ref m_lEventListenerId);
    }

    public void Unregister()
    {
        GlobalVariablesSingleton.EventManager.UnregisterAsListener(ref m_lEventListenerId);
    }

    /// <summary>
    /// Adds the names of all password fields in DataDefinitions order. GetAllSymbolNames returns
    /// the same list.
    /// </summary>
    public void GetFriendlyItems(List<string> oItems)
    {
        oItems.AddRange(DataDefinitions.GetNames());
    }

    public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType)
    {
        DataDefinitions.LoadUploadSymbols(oSymbolTable, oCallback, enumType);
    }

    public void GetAllSymbolNames(List<string> oItems)
    {
        oItems.AddRange(DataDefinitions.GetNames());
    }

    /// <summary>
    /// Returns the export text and a flag telling the caller to hide the value. Fields created by
    /// conversion read from the sys_UserName or sys_Password column when that column exists and is
    /// not null. Otherwise the symbol's own column is used, and a null there gives an empty string
    /// with the flag set to true.
    /// </summary>
    public Tuple<string, bool> GetSymbolData(RespondentRecord oRespRec, string strSymbolName)
    {
        string strResponse = "";
        bool bDontShowInData = false;

        if (strSymbolName.Equals(ConvertedUserNameFieldName) && oRespRec.Schema.Columns.Contains("sys_UserName") && !oRespRec.IsNull("sys_UserName"))
        {
            strResponse = ExportHelpers.GetExportValue(oRespRec, "sys_UserName");
        }
        else if (strSymbolName.Equals(ConvertedPasswordFieldName) && oRespRec.Schema.Columns.Contains("sys_Password") && !oRespRec.IsNull("sys_Password"))
        {
            strResponse = ExportHelpers.GetExportValue(oRespRec, "sys_Password");
        }
        else if (!oRespRec.IsNull(strSymbolName))
        {
            strResponse = ExportHelpers.GetExportValue(oRespRec, strSymbolName);
        }
        else
        {
            bDontShowInData = true;
        }

        return Tuple.Create(strResponse, bDontShowInData);
    }

    /// <summary>
    /// Adds a print tree node only for text printing, and SetTreeViewNodes reads settings back only
    /// for that same method.
    /// </summary>
    public void GetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
    {
        if (enumMethod == EPrintMethod.Enum.TEXT)
        {
            CheckTreeViewNode node = PasswordsPS.GetCheckTreeViewNode();
            node.Name = "Password Fields";
            colTreeViewNodes.Add(node);
        }
    }

    /// <summary>
    /// Prints nothing unless the password section is checked in the print settings or bForce is
    /// set. Masked and Case Sensitive are printed only when true, and Label only when it is not
    /// empty.
    /// </summary>
    public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
    {
        if (!PasswordsPS.Checked && !bForce)
        {
            return;
        }

        oFile.Header1("Password Fields");

        foreach (PasswordDefinition oData in DataDefinitions)
        {
            oFile.Label1(oData.Name);

            oFile.Label2("Type");
            oFile.WriteLine(oData.DataType.ToDescription());

            if (oData.Masked)
            {
                oFile.Label2("Masked");
                oFile.WriteLine("YES");
            }

            if (oData.CaseSensitive)
            {
                oFile.Label2("Case Sensitive");
                oFile.WriteLine("YES");
            }

            if (oData.Label != "")
            {
                oFile.Label2("Label");
                oFile.WriteLine(oData.Label);
            }
        }
    }

    /// <summary>
    /// Takes the first node off the list and removes it, the one node GetTreeViewNodes added.
    /// Returns true only if PasswordsPS accepted a change from it. For other print methods the list
    /// is left alone and the result is false.
    /// </summary>
    public bool SetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
    {
        bool bResult = false;
        if (enumMethod == EPrintMethod.Enum.TEXT)
        {
            CheckTreeViewNode node = (CheckTreeViewNode)colTreeViewNodes[0];
            colTreeViewNodes.RemoveAt(0);
            if (PasswordsPS.SetCheckTreeViewNode(node))
            {
                bResult = true;
            }
        }
        return bResult;
    }

    /// <summary>
    /// Returns null when there are no password fields, so merged fields alone produce no
    /// questionnaire object. Otherwise it builds a "Passwords" object with the password keys and
    /// the merged-field data, and adds the minimum-length block only when respondents may define
    /// their own passwords.
    /// </summary>
    public IQstItem GetQstObject(MergedFieldManager oMergedMgr, SymbolTables oSymbolTables)
    {
        if (DataDefinitions.Count == 0)
        {
            return null;
        }
        var oFactory = new QstItemFactory();
        QstObject oPw = new()
        {
            QstType = "Passwords"
        };
        oPw.AddItem("password_keys", DataDefinitions.GetQstObject(oSymbolTables));
        oPw.AddItem("associated_data", oMergedMgr.GetQstObject(oSymbolTables));
        if (AllowRespDefinedPwds)
        {
            QstObject oRespPw = new()
            {
                QstType = "Respondents_Define"
            };
            oRespPw.AddItem("min", oFactory.GetNewLong(MinRespDefinedPwdLen));
            oPw.AddItem("respondents_define_passwords", oRespPw);
        }
        return oPw;
    }

    /// <summary>
    /// The version line must come first. Version 1 needs the study file's ShouldConvert consent,
    /// and declining throws StudyConversionCancelException so the whole load stops. Any other
    /// version throws, naming the stream line where it failed.
    /// </summary>
    public override void Load(StudyFile studyFile)
    {
        int iStudyFileVersion = studyFile.Stream.ReadLineInt32();

        Action<StudyFile> readStudyFile;
        bool convert = true;
        switch (iStudyFileVersion)
        {
            case 1:
                readStudyFile = ReadStudyFileVersion1;
                break;
            case 2:
                readStudyFile = ReadStudyFileCurrentVersion;
                convert = false;
                break;
            default:
                throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
        }

        if (convert && !studyFile.ShouldConvert())
        {
            throw new StudyConversionCancelException("The study load has been canceled.");
        }

        readStudyFile(studyFile);
    }

    /// <summary>
    /// The write order here must match ReadStudyFileCurrentVersion field for field, because the
    /// stream is read line by line with no keys.
    /// </summary>
    public override void Save(StudyFile studyFile)
    {
        studyFile.Stream.WriteLine(CurrentVersion.ToString());

        studyFile.Stream.WriteLine(AllowRespDefinedPwds);
        studyFile.Stream.WriteLine(MinRespDefinedPwdLen);
        DataDefinitions.Save(studyFile);

        PasswordsPS.Save(studyFile);

        studyFile.Stream.WriteLine(ConvertedUserNameFieldName);
        studyFile.Stream.WriteLine(ConvertedPasswordFieldName);
    }

    /// <summary>
    /// Reads the version 2 layout, then registers every password field name with NameManager
    /// without verifying it. If any registration fails, an exception with NameManager's reason ends
    /// the load.
    /// </summary>
    private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
    {
        string strError = "";

        AllowRespDefinedPwds = oStudyFile.Stream.ReadLineBoolean();
        MinRespDefinedPwdLen = oStudyFile.Stream.ReadLineInt32();
        DataDefinitions.Load(oStudyFile);

        PasswordsPS.Load(oStudyFile);

        ConvertedUserNameFieldName = oStudyFile.Stream.ReadLine();
        ConvertedPasswordFieldName = oStudyFile.Stream.ReadLine();

        NameManager oNameMgr = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
        foreach (IDataDef dataDef in DataDefinitions)
        {
            if (!oNameMgr.AddNameNoVerify(dataDef.Name, ENameType.Enum.PASSWORD, ref strError))
            {
                throw new Exception($"The password name '{dataDef.Name}' is invalid for the following reason: \n\n{strError}");
            }
        }
    }

    /// <summary>
    /// The version 1 layout matches version 2 except for one extra integer line after the data
    /// definitions, which is read and discarded so the lines that follow stay aligned.
    /// </summary>
    private void ReadStudyFileVersion1(StudyFile oStudyFile)
    {
        string strError = "";

        AllowRespDefinedPwds = oStudyFile.Stream.ReadLineBoolean();
        MinRespDefinedPwdLen = oStudyFile.Stream.ReadLineInt32();
        DataDefinitions.Load(oStudyFile);
        oStudyFile.Stream.ReadLineInt32();

        PasswordsPS.Load(oStudyFile);

        ConvertedUserNameFieldName = oStudyFile.Stream.ReadLine();
        ConvertedPasswordFieldName = oStudyFile.Stream.ReadLine();

        NameManager oNameMgr = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
        foreach (IDataDef dataDef in DataDefinitions)
        {
            if (!oNameMgr.AddNameNoVerify(dataDef.Name, ENameType.Enum.PASSWORD, ref strError))
            {
                throw new Exception($"The password name '{dataDef.Name}' is invalid for the following reason: \n\n{strError}");
            }
        }
    }

    /// <summary>
    /// Checks password field labels for script errors in all modes. In preview mode it stops there;
    /// otherwise it also checks field counts and then the _pwds.csv data row by row. Each row-level
    /// problem is reported once, however many rows have it.
    /// </summary>
    public void StudyVerify(Study oStudy, SymbolTables oSymbolTables, VerifyResultCollection oResults)
    {
        int lNumPwds = DataDefinitions.Count;
        int lNumMergedFields = oStudy.MergedFieldManager.DataDefinitions.Count;

        // With no password fields and no merged fields there is nothing to check, and the CSV is
        // never opened.
        if (lNumPwds == 0 && lNumMergedFields == 0)
        {
            return;
        }

        var lengths = new VerifyResultCollection[lNumPwds];
        // Each iteration writes only its own slot of lengths, so no shared collection is changed
        // by several threads at once. Merging the slots afterwards in index order keeps the
        // results in field order.
        Parallel.For(0, lNumPwds, i =>
        {
            PasswordDefinition oDef = (PasswordDefinition)DataDefinitions[i];
            lengths[i] = new VerifyResultCollection();
            ScriptMethods.VerifyScriptInText(oDef.Label, oSymbolTables, lengths[i], $"Questionnaire Access and Passwords - Password Fields tab - Field '{oDef.Name}' Label - ");
        });

        IEnumerable<VerifyResultCollection> items = lengths.Where(c => c.Count > 0);
        foreach (var item in items)
        {
            oResults.AddRange(item);
        }

        if (oStudy.StudyMode == EStudyMode.Enum.PREVIEW)
        {
            return;
        }

        // Merged fields are keyed by password records, so they cannot exist without at least one
        // password field.
        if (lNumPwds == 0 && lNumMergedFields > 0)
        {
            oResults.Add(new VerifyResult()
            {
                ErrorLevel = 2,
                ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - At least one password field must exist if merged fields exist."
            });
        }

        // The limit applies to the total. For example, 1000 password fields plus 801 merged fields
        // gives 1801, which is reported.
        if (lNumPwds + lNumMergedFields > 1800)
        {
            oResults.Add(new VerifyResult()
            {
                ErrorLevel = 2,
                ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - " + $"There are too many password and merged fields.  The number of password fields plus the number of merged fields may not be greater than {1800}."
            });
        }

        List<string> oPwdFields = DataDefinitions.GetNames();
        List<string> oMergedFields = oStudy.MergedFieldManager.DataDefinitions.GetNames();

        // Open the database and get its column names.
        PasswordFile oPwdDb = new();
        oPwdDb.OpenFile(GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + "_pwds.csv");

        // First add all the fields we expect the database to have...
        List<string> oFieldNames = new();
        oFieldNames.AddRange(oPwdFields);
        oFieldNames.AddRange(oMergedFields);
        // Column order is password fields, then merged fields, then the max-responses column. With
        // 2 password fields and 3 merged fields, indexes 0–1 are passwords, 2–4 are merged, and 5
        // is max responses. The row loop below depends on this order.
        oFieldNames.Add(oPwdDb.MaxRespsName);

        List<int> alFieldTypes = DataDefinitions.GetDataTypes();
        alFieldTypes.AddRange(oStudy.MergedFieldManager.DataDefinitions.GetDataTypes());
        // A 0 is added as the type of the max-responses column so alFieldTypes stays index-aligned
        // with oFieldNames.
        alFieldTypes.Add(0);

        bool emptyPassword = false;
        bool invalidPassword = false;

        bool maxResponsesWrong = false;
        bool dataTypeNumberInvalid = false;

        // Every expected column is added before Update. Update is the step that can fail with an
        // IOException when another process holds the CSV open.
        foreach (string strField in oFieldNames)
        {
            oPwdDb.AddColumn(strField);
        }

        try
        {
            oPwdDb.Update();
        }
        catch (System.IO.IOException e)
        {
            VerifyResult oResult = new() { ErrorLevel = 2 };
            // This regex picks the quoted file path out of the system's "being used by another
            // process" message to build a clearer message. Any other I/O message is reported
            // unchanged.
            var oMatches = Regex.Match(e.Message, "The process cannot access the file ('[^']*') because it is being used by another process\\.", RegexOptions.IgnoreCase);
            if (oMatches.Success)
            {
                oResult.ErrorMessage = "Lighthouse Studio cannot access the file " + oMatches.Groups[1].Value + " because it is being used by another program.  Please close the other program and try again.";
            }
            else
            {
                oResult.ErrorMessage = e.Message;
            }
            oResults.Add(oResult);
            // Return immediately if there is an I/O issue with the CSV because it will be locked anyway.
            return;
        }

        List<string> columnNames = oPwdDb.GetColumnNames();
        // Columns in the CSV that match no study field are compared without regard to case and
        // only produce level-1 results, for example "password" matching a field named "Password".
        var fieldsInDbNotInStudy = columnNames.Select(varCol => new { varCol, bFound = oFieldNames.Any(varField => varCol.Equals(varField, StringComparison.OrdinalIgnoreCase)) }).Where(a => !a.bFound);
        oResults.AddRange(fieldsInDbNotInStudy.Select(a => new VerifyResult()
        {
            ErrorLevel = 1,
            ErrorMessage = "Questionnaire Access and Passwords - The field '" + Convert.ToString(a.varCol) + "' in the password data does not exist in the study (for more details, go to the Questionnaire Access and Passwords dialog)."
        }));

        if (oPwdDb.DuplicatesExist(oPwdFields))
        {
            oResults.Add(new VerifyResult()
            {
                ErrorLevel = 2,
                ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - Duplicate password fields are not allowed. (For more details, please go to the Password Data dialog and click the red check button.)"
            });
        }

        // An empty password file is allowed only when respondents can define their own passwords.
        if (!AllowRespDefinedPwds && oPwdDb.GetNumRecords() == 0)
        {
            oResults.Add(new VerifyResult()
            {
                ErrorLevel = 2,
                ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - Password data does not exist."
            });
        }

        oResults.AddRange(oMergedFields.Where(varField => !oPwdDb.ColumnHasData(varField)).Select(varField => new VerifyResult()
        {
            ErrorLevel = 1,
            ErrorMessage = "Questionnaire Access and Passwords - Merged Fields tab - The field '" + varField + "' does not contain any data."
        }));

        oPwdDb.BeginRead();
        Dictionary<string, string> oFieldValues = new();
        while (oPwdDb.GetNextRecord(oFieldValues))
        {
            for (int varCol = 0; varCol < oFieldNames.Count; varCol++)
            {
                // A field missing from a record is treated as an empty string, so a missing
                // password value counts as an empty password.
                if (!oFieldValues.TryGetValue(oFieldNames[varCol], out string strValue))
                {
                    strValue = "";
                }

                if (varCol < lNumPwds)
                {
                    if (!emptyPassword && strValue == "")
                    {
                        emptyPassword = true;
                    }
                    if (!invalidPassword && HasInvalidChars(strValue))
                    {
                        invalidPassword = true;
                    }
                }
                else if (varCol == lNumPwds + lNumMergedFields && !maxResponsesWrong)
                {
                    // An empty max-responses value passes, and only a non-empty value that does
                    // not parse as an int sets the flag. For example, "" passes and "ten" fails.
                    bool bResult = int.TryParse(strValue, out _);
                    if (!bResult && strValue.Length > 0)
                    {
                        maxResponsesWrong = true;
                    }
                }

                if (!dataTypeNumberInvalid)
                {
                    // Number and integer columns reject values longer than 9 characters, values
                    // that are not numeric, and values with a leading zero. For example, "0"
                    // passes, "012" fails, and "1234567890" fails on length.
                    if (alFieldTypes[varCol] == (int)EDataType.Enum.NUMBER || alFieldTypes[varCol] == (int)EDataType.Enum.INTEGER)
                    {
                        if (strValue != "")
                        {
                            if (strValue.Length > 9)
                            {
                                dataTypeNumberInvalid = true;
                            }
                            else if (!NumericHelpers.IsDouble(strValue, false))
                            {
                                dataTypeNumberInvalid = true;
                            }
                            // This runs only for non-empty values, so strValue[0] is always a
                            // valid index here.
                            if (strValue[0] == '0' && strValue.Length > 1)
                            {
                                dataTypeNumberInvalid = true;
                            }
                        }
                    }
                }
            }
        }

        if (emptyPassword)
        {
            oResults.Add(new VerifyResult()
            {
                ErrorLevel = 2,
                ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - Empty password fields are not allowed. (For more details, please go to the Password Data dialog and click the red check button.)"
            });
        }
        if (invalidPassword)
        {
            oResults.Add(new VerifyResult()
            {
                ErrorLevel = 2,
                ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - Passwords cannot contain invalid characters. (For more details, please go to the Password Data dialog and click the red check button.)"
            });
        }
        if (maxResponsesWrong)
        {
            oResults.Add(new VerifyResult()
            {
                ErrorLevel = 2,
                ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - '" + oPwdDb.MaxRespsName + "' must be a number between 1 and " + 999999999 + ". (For more details, please go to the Password Data dialog and click the red check button.)"
            });
        }

        if (dataTypeNumberInvalid)
        {
            oResults.Add(new VerifyResult()
            {
                ErrorLevel = 2,
                ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - " + $"Numeric fields cannot contain non-numeric characters, start with 0 (zero), or be longer than {9} characters. (For more details, please go to the Password Data dialog and click the red check button.)"
            });
        }

        if (!oStudy.IsLicensed())
        {
            // An unlicensed study permits at most 10 passwords.
            int lDemoMaxResps = oPwdDb.GetTotalMaxResps();
            if (lDemoMaxResps > 10)
            {
                oResults.Add(new VerifyResult()
                {
                    ErrorLevel = 2,
                    ErrorMessage = "Questionnaire Access and Passwords - Password Fields tab - " + $"The number of passwords ({lDemoMaxResps}) is greater than a demo study permits (10)."
                });
            }
        }

        oPwdDb.CloseFile();
    }

    /// <summary>
    /// When true, GetQstObject adds a respondents_define_passwords block, and StudyVerify accepts a
    /// password file with no records.
    /// </summary>
    public bool AllowRespDefinedPwds { get; set; }
    /// <summary>
    /// Set to true by the constructor. It is copied by Clone and by binary serialization but is not
    /// written by Save.
    /// </summary>
    public bool CheckForIllegalChars { get; set; }
    /// <summary>
    /// Stays empty unless a study conversion set it. GetSymbolData compares symbol names against
    /// this and ConvertedPasswordFieldName to redirect them to the sys_ columns.
    /// </summary>
    public string ConvertedUserNameFieldName { get; set; }
    public string ConvertedPasswordFieldName { get; set; }
    /// <summary>
    /// Defaults to 6 and is written to the questionnaire as "min" only when AllowRespDefinedPwds is
    /// true.
    /// </summary>
    public int MinRespDefinedPwdLen { get; set; }
    public DataDefinitionArray DataDefinitions { get; set; }
    public PrintSettings PasswordsPS { get; set; }

    /// <summary>
    /// Clones the definitions and print settings instead of sharing them. The listener id is not
    /// copied, so the clone starts with the constructor's 0.
    /// </summary>
    public override PasswordManager Clone()
    {
        return new PasswordManager()
        {
            AllowRespDefinedPwds = AllowRespDefinedPwds,
            CheckForIllegalChars = CheckForIllegalChars,
            MinRespDefinedPwdLen = MinRespDefinedPwdLen,
            DataDefinitions = DataDefinitions.Clone(),
            PasswordsPS = PasswordsPS.Clone(),
            ConvertedUserNameFieldName = ConvertedUserNameFieldName,
            ConvertedPasswordFieldName = ConvertedPasswordFieldName,
        };
    }

    /// <summary>
    /// Any existing _pwds.cgi in strFolder is deleted first, so an old server database is not left
    /// behind when there are no fields or no CSV. In those cases the result is an empty string;
    /// otherwise it is the error text from CreateServerDatabase. File and Path here are the AlphaFS
    /// types.
    /// </summary>
    public string UploadPasswords(string strFolder)
    {
        string strError = "";
        string strPwdDbName = Path.Combine(strFolder, GlobalVariablesSingleton.Study.Name + "_pwds.cgi");
        if (File.Exists(strPwdDbName))
        {
            File.Delete(strPwdDbName);
        }

        if (DataDefinitions.Count == 0)
        {
            return strError;
        }

        string strPwdDbFile = GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + "_pwds.csv";
        if (File.Exists(strPwdDbFile))
        {
            PasswordFile oClientPwdDb = new();
            oClientPwdDb.OpenFile(strPwdDbFile);
            strError = oClientPwdDb.CreateServerDatabase(strPwdDbName, DataDefinitions.GetNames(), GlobalVariablesSingleton.Study.MergedFieldManager.DataDefinitions.GetNames());
            oClientPwdDb.CloseFile();
        }

        return strError;
    }

    /// <summary>
    /// DataDefinitions is stored under the key "DataDefs", and the serialization constructor must
    /// read the same keys.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        info.AddValue(nameof(AllowRespDefinedPwds), AllowRespDefinedPwds);
        info.AddValue(nameof(CheckForIllegalChars), CheckForIllegalChars);
        info.AddValue(nameof(m_lEventListenerId), m_lEventListenerId);
        info.AddValue(nameof(MinRespDefinedPwdLen), MinRespDefinedPwdLen);
        info.AddValue(nameof(PasswordsPS), PasswordsPS);
        info.AddValue("DataDefs", DataDefinitions);
        info.AddValue(nameof(ConvertedUserNameFieldName), ConvertedUserNameFieldName);
        info.AddValue(nameof(ConvertedPasswordFieldName), ConvertedPasswordFieldName);
    }

    public PasswordManager()
    {
        AllowRespDefinedPwds = false;
        CheckForIllegalChars = true;
        m_lEventListenerId = 0;
        MinRespDefinedPwdLen = 6;
        PasswordsPS = new PrintSettings();
        DataDefinitions = new DataDefinitionArray();
        ConvertedUserNameFieldName = "";
        ConvertedPasswordFieldName = "";
    }

    public PasswordManager(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
        AllowRespDefinedPwds = info.GetBoolean(nameof(AllowRespDefinedPwds));
        CheckForIllegalChars = info.GetBoolean(nameof(CheckForIllegalChars));
        m_lEventListenerId = info.GetInt32(nameof(m_lEventListenerId));
        MinRespDefinedPwdLen = info.GetInt32(nameof(MinRespDefinedPwdLen));
        PasswordsPS = (PrintSettings)info.GetValue(nameof(PasswordsPS), typeof(PrintSettings));
        DataDefinitions = (DataDefinitionArray)info.GetValue("DataDefs", typeof(DataDefinitionArray));
        ConvertedUserNameFieldName = info.GetString(nameof(ConvertedUserNameFieldName));
        ConvertedPasswordFieldName = info.GetString(nameof(ConvertedPasswordFieldName));
    }

    /// <summary>
    /// Moves old password index files into the CSV as one record per entry, with user name,
    /// password and max responses. The old files are deleted only after the CSV is written and
    /// closed. If anything throws first, they stay in place and a conversion note records the
    /// error. The case-sensitivity setting read from the old files is then applied to every
    /// password definition.
    /// </summary>
    private void ConvertPIdx(bool bUseUserNames, bool bUsePasswords, string strUserNameFieldName, string strPasswordFieldName, StudyFile oStudyFile)
    {
        PasswordFile oPwdDb = null;
        string strPwd = "";
        string strUserName = "";
        int lMaxResp = 0;
        if (!bUseUserNames && !bUsePasswords)
        {
            return;
        }
        try
        {
            PasswordFilesReader oPIdxReader = new();
            oPIdxReader.ReadFiles(GlobalVariablesSingleton.Study.Path, GlobalVariablesSingleton.Study.Name);
            oPwdDb = new PasswordFile();
            oPwdDb.OpenFile(GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + "_pwds.csv");
            if (bUseUserNames)
            {
                oPwdDb.AddColumn(strUserNameFieldName);
            }
            if (bUsePasswords)
            {
                oPwdDb.AddColumn(strPasswordFieldName);
            }
            oPwdDb.Update();
            string strMaxRespsName = oPwdDb.MaxRespsName;
            Dictionary<string, string> oRecord = new();
            oPwdDb.BeginWrite();
            // oRecord is reused and cleared for each entry, so values from a previous record never
            // carry over.
            while (oPIdxReader.GetNext(ref strUserName, ref strPwd, ref lMaxResp))
            {
                oRecord.Clear();
                if (bUseUserNames)
                {
                    oRecord.Add(strUserNameFieldName, strUserName);
                }
                if (bUsePasswords)
                {
                    oRecord.Add(strPasswordFieldName, strPwd);
                }
                oRecord.Add(strMaxRespsName, lMaxResp.ToString());
                oPwdDb.AddRecord(oRecord);
            }

            oPwdDb.EndWrite();
            oPwdDb.CloseFile();
            oPIdxReader.DeleteFiles(GlobalVariablesSingleton.Study.Path, GlobalVariablesSingleton.Study.Name);

            foreach (IDataDef oCurrDef in DataDefinitions)
            {
                ((PasswordDefinition)oCurrDef).CaseSensitive = oPIdxReader.CaseSensitive;
            }
        }
        catch (Exception e)
        {
            oStudyFile.AddConversionNote("The following error occurred while converting the password files: " + e.Message);
            oPwdDb?.CloseFile();
        }
    }

    /// <summary>
    /// Copies every column and record of the old .pwds file into _pwds.csv, turning each value into
    /// a string. It returns without doing anything when the .pwds file is absent, and it does not
    /// delete that file.
    /// </summary>
    private static void ConvertPwds(StudyFile oStudyFile)
    {
        PasswordFile oDatabase = null;
        PasswordDatabase oOldPwdDb = null;
        try
        {
            string strPwdDbFile = Path.Combine(GlobalVariablesSingleton.Study.Path, GlobalVariablesSingleton.Study.Name + ".pwds");
            if (!File.Exists(strPwdDbFile))
            {
                return;
            }
            oOldPwdDb = new PasswordDatabase();
            oOldPwdDb.OpenFile(strPwdDbFile);
            oOldPwdDb.BeginRead();
            oDatabase = new PasswordFile();
            oDatabase.OpenFile(GlobalVariablesSingleton.Study.Path + "\\" + GlobalVariablesSingleton.Study.Name + "_pwds.csv");
            Hashtable hFields = new();
            oDatabase.BeginWrite();
            foreach (string colName in oOldPwdDb.GetColumnNames())
            {
                oDatabase.AddColumn(colName);
            }
            while (oOldPwdDb.GetNextRecord(hFields))
            {
                Dictionary<string, string> entry = new(hFields.Count);
                foreach (string strKey in hFields.Keys)
                {
                    entry.Add(strKey, hFields[strKey].ToString());
                }
                oDatabase.AddRecord(entry);
                // hFields is reused for each record and must be emptied before the next
                // GetNextRecord call.
                hFields.Clear();
            }

            oDatabase.EndWrite();
            oDatabase.CloseFile();
            oOldPwdDb.EndRead();
            oOldPwdDb.CloseFile();
        }
        catch (Exception e)
        {
            oStudyFile.AddConversionNote("The following error occurred while converting the password files: " + e.Message);
            oOldPwdDb?.CloseFile();
            oDatabase?.CloseFile();
        }
    }

    /// <summary>
    /// Returns true for any character outside printable ASCII (codes 32 through 126). For example,
    /// "abc" passes, while a tab (code 9) or "é" (code 233) fails. An empty string returns false,
    /// because StudyVerify checks empty values separately.
    /// </summary>
    private static bool HasInvalidChars(string strField)
    {
        bool bResult = false;
        for (int varCol = 1; varCol <= strField.Length; varCol++)
        {
            int nChar = strField[varCol - 1];
            if (nChar < 32 || nChar > 126)
            {
                bResult = true;
                break;
            }
        }
        return bResult;
    }

    public EDataCategory.Enum Category => EDataCategory.Enum.PASSWORD_FIELD;

    public List<ExportSymbol.SValueLabel> GetValueLabels(string strExportName)
    {
        return DataDefinitions.GetValueLabels(strExportName);
    }

    public ExportSymbol GetExportSymbol(string strExportName, ICreateExportSymbols oProfile, RecodeMap oRecodeMap)
    {
        return DataDefinitions.GetExportSymbol(strExportName, oProfile, oRecodeMap);
    }

    /// <summary>
    /// Password fields are a leaf in the study tree, so there are never any child nodes to visit.
    /// </summary>
    public IEnumerable<IStudyNode> GetStudyNodeChildren()
    {
        return Enumerable.Empty<IStudyNode>();
    }

    public void AcceptVisitor(IStudyNodeVisitor visitor)
    {
        visitor.Visit(this);
    }
}
