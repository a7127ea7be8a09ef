/*
 * Defines the contract for a CBC data source. It covers the file layout and its open-file filter,
 * the data and respondent file paths, the response type and the none option. It also offers a text
 * summary, the task list and respondent-by-respondent reading. Most settings come as a getter and
 * setter pair, and each setter returns a bool.
 */
using System;
using System.Threading;

using BRASATEC.Data.Cbc.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
    /// <summary>
    /// The three layouts a data source can take. The trailing comments give each one's display
    /// wording.
    /// </summary>
    public enum DataFileTypes
    {
        LegacyChoice,                               // "Legacy Choice File"
        SingleCSV,                                  // "Single CSV Data File"
        DualCSV                                     // "Dual CSV Data File"
    }

    public interface ICBCData
    {
        #region public event EventHandler DataFileChanged

        /// <summary>
        /// Lets callers react when the data file changes. When it is raised is up to the
        /// implementation.
        /// </summary>
        event EventHandler DataFileChanged;

        #endregion

        #region public string GetFileFilter( DataFileTypes enumType )

        /// <summary>
        /// Returns the file dialog filter text for the given layout, which need not be the current
        /// one.
        /// </summary>
        string GetFileFilter( DataFileTypes enumType );

        #endregion

        #region public DataFileTypes GetFileType()

        DataFileTypes GetFileType();

        #endregion

        #region public bool SetFileType( DataFileTypes enumType )

        bool SetFileType( DataFileTypes enumType );

        #endregion

        #region public string GetDataFile()

        string GetDataFile();

        #endregion

        #region public bool SetDataFile( string strDataFile )

        bool SetDataFile( string strDataFile );

        #endregion

        #region public string GetRespondentFile()

        string GetRespondentFile();

        #endregion

        #region public bool SetRespondentFile( string strRespFile )

        bool SetRespondentFile( string strRespFile );

        #endregion

        #region public CbcChoiceTaskResponseType GetResponseType()

        CbcChoiceTaskResponseType GetResponseType();

        #endregion

        #region public bool SetResponseType( CbcChoiceTaskResponseType enumType )

        bool SetResponseType( CbcChoiceTaskResponseType enumType );

        #endregion

        #region public CbcChoiceTaskNoneOption GetNoneOption()

        CbcChoiceTaskNoneOption GetNoneOption();

        #endregion

        #region public bool SetNoneOption( CbcChoiceTaskNoneOption enumNone )

        bool SetNoneOption( CbcChoiceTaskNoneOption enumNone );

        #endregion

        #region public string GetSummary( CancellationToken cancellationToken )

        /// <summary>
        /// The token lets a long summary pass over the data be cancelled.
        /// </summary>
        string GetSummary( CancellationToken cancellationToken );

        #endregion

        #region public string GetDataFileString()

        string GetDataFileString();

        #endregion

        #region public ICbcChoiceTaskListItemList TaskListInfo { set; get; }

        /// <summary>
        /// The task list description as CBC choice task list items. LegacyAttributeFileExtensions
        /// builds these from legacy attribute files.
        /// </summary>
        ICbcChoiceTaskListItemList TaskListInfo { set; get; }

        #endregion

        #region public void OpenDataFile()

        /// <summary>
        /// OpenDataFile, ReadNextRespondent and CloseDataFile together give sequential access to
        /// the respondents, one CbcRespondent per call.
        /// </summary>
        void OpenDataFile();

        #endregion

        #region public void CloseDataFile()

        void CloseDataFile();

        #endregion

        #region public CbcRespondent ReadNextRespondent();

        CbcRespondent ReadNextRespondent();

        #endregion
    }
}
