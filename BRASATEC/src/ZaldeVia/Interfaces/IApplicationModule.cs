/*
 * Declares contracts only: data definitions that load and save against a study file, exercise
 * lookup, token parsing into expressions, a local web server factory, symbols, and readers and
 * writers for delimited text and Unicode files.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Declares Load and Save with the same signatures as IPersistant but does not inherit it, so
    /// an IDataDef is not accepted where IPersistant is required unless the implementer also
    /// declares that interface.
    /// </summary>
    public interface IDataDef : IDataOwner
    {
        Modules.EDataDefType.Enum DataDefType { get; set; }
        Modules.EDataType.Enum DataType { get; set; }
        string Name { get; set; }
        IDataDef Clone();
        IQstItem GetQstObject(Classes.SymbolTables oSymbolTables);
        void LoadUploadSymbols(IList<Classes.UploadSymbol> oSymbolTable, IReportProgress oCallback, Modules.ESymbolUse.Enum enumType);
        void Load(Classes.StudyFile studyFile);
        void Save(Classes.StudyFile studyFile);
    }

    public interface IExerciseManager
    {
        int Count { get; }
        IExercise GetExercise(int lIndex);
        IExercise ExerciseByName(string strExerciseName);
        IEnumerable<string> GetExerciseNames();
    }


    public interface IIL
    {
        /// <summary>
        /// lCol is passed by ref, so an implementation can move the caller's column position as it
        /// consumes tokens.
        /// </summary>
        Classes.ParseResult Parse(System.Collections.ArrayList oTokens, int lLine, ref int lCol);
    }

    public interface IILExpression
    {
        Classes.Token Token { get; }
        Modules.EIlType.Enum ILType { get; set; }
        Modules.EExpressionBuilderPrecedence.Enum Precedence { get; }
        Classes.ParseResult BuildExpression(Classes.ILWorkingExpression oWorkingExpression);
    }

    public interface ILocalWebServerFactory
    {
        /// <summary>
        /// The server is returned only as an IDisposable, and the caller holds it and is
        /// responsible for disposing it.
        /// </summary>
        IDisposable Create(string documentroot, string staticFilesDirectory, string perldirectory);
    }

    public interface IPersistant
    {
        void Load(Classes.StudyFile studyFile);
        void Save(Classes.StudyFile studyFile);
    }

    public interface ISymbol
    {
        string Name { get; }
        Modules.EIlType.Enum ILType { get; }
    }

    public interface ITextFileReader
    {
        /// <summary>
        /// These settings are write-only, so a caller cannot read back what it configured;
        /// NumRecordsRead is the only readable state on the reader.
        /// </summary>
        string FieldDelimiter { set; }
        string MissingValue { set; }
        bool OneLinePerRespondent { set; }
        int NumFieldsPerRespondent { set; }
        int NumRecordsRead { get; }
        Modules.ETextFieldDelimiter.Enum TextFieldDelimiter { set; }
        void CloseFile();
        System.Collections.Hashtable GetNextRecord();
        void OpenFile(string strFileName);
    }

    public interface IUnicodeStream
    {
        bool AtEndOfLine { get; }
        bool AtEndOfStream { get; }
        int Line { get; }
        void CloseFile();
        void CreateFile(string strFileName);
        void OpenFileForRead(string strFileName);
        string Read(int lNumCharacters);
        string ReadLine();
        void WriteBlankLines(int lNumBlankLines);
        void WriteLine(string strText);
        void WriteText(string strText);
    }
}
