using Alphaleonis.Win32.Filesystem;
using Newtonsoft.Json;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A single definition for a password data field
    /// </summary>
    [Serializable]
    public class PasswordDefinition : StorableModel<PasswordDefinition>, IDataDef, IDataOwner
    {
        /// <summary>
        /// The current version of this class
        /// </summary>
        private const Int32 CurrentVersion = 2;

        #region Properties

        /// <summary>
        /// True if we should be case sensitive when comparing against the database
        /// </summary>
        public Boolean CaseSensitive
        {
            get;
            set;
        }

        /// <summary>
        /// The data type for this data def
        /// </summary>
        public EDataType.Enum DataType
        {
            get;
            set;
        }

        /// <summary>
        /// The label for this variable
        /// </summary>
        public String Label
        {
            get;
            set;
        }

        /// <summary>
        /// True if the data value should be masked
        /// </summary>
        public Boolean Masked
        {
            get;
            set;
        }

        /// <summary>
        /// The name for this variable
        /// </summary>
        public String Name
        {
            get;
            set;
        }


        /// <summary>
        /// Get the data def type
        /// </summary>
        public EDataDefType.Enum DataDefType
        {
            // The setter ignores the value, so the type always reads as PASSWORD, even after
            // deserialization.
            get { return EDataDefType.Enum.PASSWORD; }
            set { }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Write the value of this definition to binary
        /// </summary>
        /// <param name="info">Serialization info to work with</param>
        /// <param name="context">Streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These keys must match the ones read by the serialization constructor; renaming one
            // on either side breaks loading of existing serialized data.
            info.AddValue("Masked", this.Masked);
            info.AddValue("CaseSensitive", this.CaseSensitive);
            info.AddValue("DataType", this.DataType);
            info.AddValue("Label", this.Label);
            info.AddValue("Name", this.Name);
        }

        /// <summary>
        /// Clone this definition
        /// </summary>
        /// <returns>The clone</returns>
        IDataDef IDataDef.Clone()
        {
            return (this.Clone());
        }

        /// <summary>
        /// Convert this definition into a qst snippet
        /// </summary>
        /// <param name="oSymbolTables">Symbol tables to work with</param>
        /// <returns>The newly formed snippet</returns>
        public IQstItem GetQstObject(SymbolTables oSymbolTables)
        {
            string strType = "";
            QstObject oObject = new QstObject();
            QstItemFactory oFactory = new QstItemFactory();

            oObject.QstType = "Password";
            oObject.AddItem("name", oFactory.GetNewString(this.Name));

            // INTEGER and NUMERIC both come out as "numeric" in the script. Any other data type
            // leaves the type as an empty string.
            switch (this.DataType)
            {
                case EDataType.Enum.NUMERIC:
                    strType = "numeric";
                    break;
                case EDataType.Enum.TEXT:
                    strType = "text";
                    break;
                case EDataType.Enum.INTEGER:
                    strType = "numeric";
                    break;
            }
            oObject.AddItem("type", oFactory.GetNewString(strType));

            // Label must not be null here, since Trim is called on it; the constructors and
            // loaders set it to a string.
            if (this.Label.Trim() != "")
                { oObject.AddItem("label", oFactory.GetNewString(ScriptMethods.ESTEP(this.Label, oSymbolTables))); }
            if (this.Masked == true)
                { oObject.AddItem("masked", oFactory.GetNewLong(1)); }
            if (this.CaseSensitive == true)
                { oObject.AddItem("case_sensitive", oFactory.GetNewLong(1)); }

            return (oObject);
        }

        /// <summary>
        /// Load upload symbols from the immediate owner
        /// </summary>
        /// <param name="oSymbolTable">Symbol table to add to</param>
        /// <param name="oCallback">Module managing callback for feedback</param>
        /// <param name="enumType">The type of symbol table</param>
        public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType)
        {
            UploadSymbol oSymbol = new UploadSymbol()
            {
                SymbolUse = enumType,
                Name = this.Name,
                Owner = this,
                IsGeneratable = true
            };

            // A data type outside these three adds the symbol with no upload type, verifier or
            // export builder.
            switch (this.DataType)
            {
                case EDataType.Enum.NUMERIC:
                    oSymbol.UploadType = "double";
                    oSymbol.Verifier = new EmptyVerifier()
                    {
                        FieldType = "Password " + this.DataType.ToDescription()
                    };
                    // Each export builder reads the job's settings when called, not when the
                    // symbol is made, so one symbol works for jobs with different width and label
                    // options.
                    oSymbol.ToExportSymbol = (oJob, oRecodeMap, oValues) =>
                    {
                        ExportSymbol oSymbol2 = new ExportSymbol()
                        {
                            Name = this.Name,
                            ExportType = EExportType.Enum.NUMERIC,
                            NumDecimalPlaces = 15
                        };

                        if (oJob.FixedWidths == true)
                            { oSymbol2.Width = 25; }

                        oSymbol2.VariableLabel = (oJob.StripHtmlFromLabels == true ? StringHelpers.StripHtml(this.Label) : this.Label);
                        // The callback looks up the password manager listener on every call, so
                        // the listener must be registered by export time or the cast and lookup
                        // fail.
                        oSymbol2.DataCallback = (oRespRec) => ((PasswordManager)GlobalVariablesSingleton.EventManager.GetListener("PasswordManager")).GetSymbolData(oRespRec, this.Name);
                        oSymbol2.DataTags.Add(this.Name);
                        return (new ExportSymbol[] { oSymbol2 }.ToList());
                    };
                    break;
                case EDataType.Enum.INTEGER:
                    oSymbol.UploadType = "int";
                    oSymbol.Verifier = new EmptyVerifier()
                    {
                        FieldType = "Password " + this.DataType.ToDescription()
                    };
                    oSymbol.ToExportSymbol = (oJob, oRecodeMap, oValues) =>
                    {
                        ExportSymbol oSymbol2 = new ExportSymbol()
                        {
                            Name = this.Name,
                            ExportType = EExportType.Enum.NUMERIC
                        };

                        // Integers always get a width: 25 for fixed widths, otherwise 16.
                        if (oJob.FixedWidths == true)
                            { oSymbol2.Width = 25; }
                        else
                            { oSymbol2.Width = 16; }

                        oSymbol2.VariableLabel = (oJob.StripHtmlFromLabels == true ? StringHelpers.StripHtml(this.Label) : this.Label);
                        oSymbol2.DataCallback = (oRespRec) => ((PasswordManager)GlobalVariablesSingleton.EventManager.GetListener("PasswordManager")).GetSymbolData(oRespRec, this.Name);
                        oSymbol2.DataTags.Add(this.Name);
                        return (new ExportSymbol[] { oSymbol2 }.ToList());
                    };
                    break;
                case EDataType.Enum.TEXT:
                    oSymbol.UploadType = "text";
                    oSymbol.Verifier = new EmptyVerifier()
                    {
                        FieldType = "Password " + this.DataType.ToDescription()
                    };
                    oSymbol.ToExportSymbol = (oJob, oRecodeMap, oValues) =>
                    {
                        ExportSymbol oSymbol2 = new ExportSymbol()
                        {
                            Name = this.Name,
                            ExportType = EExportType.Enum.STRING
                        };

                        // Text gets a width of 255 only for fixed widths; otherwise no width is
                        // set.
                        if (oJob.FixedWidths == true)
                            { oSymbol2.Width = 255; }

                        oSymbol2.VariableLabel = (oJob.StripHtmlFromLabels == true ? StringHelpers.StripHtml(this.Label) : this.Label);
                        oSymbol2.DataCallback = (oRespRec) => ((PasswordManager)GlobalVariablesSingleton.EventManager.GetListener("PasswordManager")).GetSymbolData(oRespRec, this.Name);
                        oSymbol2.DataTags.Add(this.Name);
                        return (new ExportSymbol[] { oSymbol2 }.ToList());
                    };
                    break;
            }

            oSymbolTable.Add(oSymbol);
        }

        /// <summary>
        /// Read the value of this definition from a study file
        /// </summary>
        /// <param name="studyFile">Study file with loading information</param>
        public override void Load(StudyFile studyFile)
        {
            // The first line is the version written by Save; the rest of the layout depends on it.
            Int32 lVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> asyncMethod;
            Boolean bRequireConvert = true;

            switch (lVersion)
            {
                case 1:
                {
                    asyncMethod = ReadStudyFileVersion1;
                }
                break;
                case 2:
                {
                    asyncMethod = ReadStudyFileCurrentVersion;
                    bRequireConvert = false;
                }
                break;
                default:
                { 
                    throw new Exception(String.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
                }
            }

            // Version 1 data is converted, so the user is asked first; declining cancels the whole
            // study load by throwing.
            if ((bRequireConvert == true) && (studyFile.ShouldConvert() == false))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            asyncMethod(studyFile);
        }

        /// <summary>
        /// Write the value of this definition to a study file
        /// </summary>
        /// <param name="studyFile">Study file with saving information</param>
        public override void Save(StudyFile studyFile)
        {
            // The field order here must match ReadStudyFileCurrentVersion exactly. Changing it
            // means raising CurrentVersion and adding a reader for the old layout in Load.
            studyFile.Stream.WriteLine(CurrentVersion);

            studyFile.Stream.WriteLine(this.Name);
            // The enum is written as its integer value, so the number of each EDataType member
            // must stay fixed for saved studies to load.
            studyFile.Stream.WriteLine((Int32)this.DataType);
            studyFile.Stream.WriteTextBlock(this.Label);
            studyFile.Stream.WriteLine(this.CaseSensitive);
            studyFile.Stream.WriteLine(this.Masked);
        }

        /// <summary>
        /// Parse this single data def from studyfile using the current version object notation
        /// </summary>
        /// <param name="oStudyFile">The study file to read</param>
        private void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            this.Name = oStudyFile.Stream.ReadLine();
            this.DataType = (EDataType.Enum)oStudyFile.Stream.ReadLineInt32();
            this.Label = oStudyFile.Stream.ReadTextBlock();
            this.CaseSensitive = oStudyFile.Stream.ReadLineBoolean();
            this.Masked = oStudyFile.Stream.ReadLineBoolean();
        }

        /// <summary>
        /// Parse this single data def from studyfile using the old version 1 notation
        /// </summary>
        /// <param name="oStudyFile">The study file to read</param>
        private void ReadStudyFileVersion1(StudyFile oStudyFile)
        {
            Int64 lValue;

            this.Name = oStudyFile.Stream.ReadLine();

            // Version 1 used its own type codes: 1 is text and 2 is numeric. Any other code falls
            // back to text.
            lValue = oStudyFile.Stream.ReadLineInt32();
            switch (lValue)
            {
                case 1:
                {
                    this.DataType = EDataType.Enum.TEXT;
                }
                break;
                case 2:
                {
                    this.DataType = EDataType.Enum.NUMERIC;
                }
                break;
                default:
                {
                    this.DataType = EDataType.Enum.TEXT;
                }
                break;
            }

            this.Label = oStudyFile.Stream.ReadTextBlock();
            this.CaseSensitive = oStudyFile.Stream.ReadLineBoolean();
            this.Masked = oStudyFile.Stream.ReadLineBoolean();
        }

        /// <summary>
        /// Load this objects language items to/from file
        /// </summary>
        /// <param name="oLangFile">Translation file to read/write</param>
        /// <param name="dictUnusedTransIds">
        /// Optional dictionary of unused translation ids and their associate translations.  
        /// This is used to allow users to bring back phrases that previously where not used
        /// </param>
        /// <param name="oCallback">Module updating with progress</param>
        /// <param name="strPrefix">The prefix to use for any translation units created within</param>
        /// <param name="strHrPrefix">The prefix to use for any translation units created within</param>
        public void LoadFromLangFile(ILanguageFile oLangFile, Dictionary<String, String> dictUnusedTransIds, IReportProgress oCallback, String strPrefix, String strHrPrefix)
        {
            String strId;
            String strText;

            // The id is built from the name, so renaming a field breaks its link to existing
            // translations. SaveToLangFile builds the same id.
            strId = strPrefix + this.Name + "_Label";
            // This only builds the readable description for the translation unit; the caller's
            // prefix string is not changed.
            strHrPrefix = strHrPrefix + "Password Label '" + this.Name + "'";
            strText = this.Label;
            this.Label = TranslationHelpers.ImportLanguage(strId, strText, strHrPrefix, oLangFile, dictUnusedTransIds, oCallback);
        }

        /// <summary>                          
        /// Save this objects language items to file
        /// </summary>
        /// <param name="oLangFile">Translation file to add to</param>
        /// <param name="oCallback">Module that is updating progress</param>
        /// <param name="strPrefix">The prefix to use for any translation units created within</param>
        public void SaveToLangFile(ILanguageFile oLangFile, IReportProgress oCallback, String strPrefix)
        {
            String strId;

            // This must match the id built in LoadFromLangFile, or translated labels will not be
            // found when loaded back.
            strId = strPrefix + this.Name + "_Label";
            oCallback.SendMessage("Exporting " + Name + " PASSWORD text");
            oLangFile.AddTranslationUnit(strId, this.Label);
        }

        /// <summary>
        /// Clone this definition
        /// </summary>
        /// <returns>The clone</returns>
        public override PasswordDefinition Clone()
        {
            // All five stored properties are copied; a new property must be added here as well as
            // to Save, the loaders and serialization.
            return (new PasswordDefinition()
            {
                Name = this.Name,
                DataType = this.DataType,
                Label = this.Label,
                Masked = this.Masked,
                CaseSensitive = this.CaseSensitive,
            });
        }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordDefinition"/> class.
        /// 
        /// Used only for cloning purposes
        /// </summary>
        public PasswordDefinition()
        {
            this.Masked = false;
            this.CaseSensitive = false;
            this.DataType = EDataType.Enum.TEXT;
            this.Label = "";
            this.Name = "";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordDefinition"/> class.
        /// 
        /// Used only for serialization
        /// </summary>
        /// <param name="info">Serialization info</param>
        /// <param name="context">Context info</param>
        public PasswordDefinition(SerializationInfo info, StreamingContext context)
        {
            this.Masked = info.GetBoolean("Masked");
            this.CaseSensitive = info.GetBoolean("CaseSensitive");
            this.DataType = (EDataType.Enum) info.GetValue("DataType", typeof (EDataType.Enum));
            this.Label = info.GetString("Label");
            this.Name = info.GetString("Name");
        }

        /// <summary>
        /// Gets the category of data def to help with export ordering
        /// </summary>
        public EDataCategory.Enum Category
        {
            get { return EDataCategory.Enum.PASSWORD_FIELD; }
        }

        /// <summary>
        /// Gets the value labels for data def to help with export ordering
        /// </summary>
        /// <param name="strExportName">The name of the dataset being exported</param>
        /// <returns>Null</returns>
        public List<ExportSymbol.SValueLabel> GetValueLabels(string strExportName)
        {
            // Password fields have no value labels, so null is returned rather than an empty list;
            // callers must allow for null.
            return null;
        }
        #endregion
    }
}
