using System.Collections.Generic;
using System.Drawing;

namespace BRASATEC.Application
{
    /// <summary>
    /// Names, files and splash content of one application.
    /// </summary>
    public interface IApplicationInfo
    {
        string Name { get; }

        string ShortName { get; }

        string AppID { get; }

        string HelpFile { get; }

        string ManualFile { get; }

        /// <summary>
        /// Null gives the plain splash background.
        /// </summary>
        Image SplashBackground { get; }

        IEnumerable<SplashInfoItem> SplashInfo { get; }
    }

    /// <summary>
    /// Settings of one application, loaded at start and saved at exit.
    /// </summary>
    public interface IApplicationSettings
    {
        System.Globalization.CultureInfo CurrentCulture { get; set; }

        WebUpdateCheckOptions UpdateCheckOption { get; set; }

        bool Load();

        bool Save();
    }

    /// <summary>
    /// Takes the application settings it depends on.
    /// </summary>
    public interface IRequireApplicationSettings
    {
        IApplicationSettings ApplicationSettings { set; }
    }

    /// <summary>
    /// Lists the errors, warnings and messages of its setup; obj gives what the check needs.
    /// </summary>
    public interface ISupportErrorQueries
    {
        IEnumerable<ErrorQueryInfo> QueryErrors(object obj);
    }

    /// <summary>
    /// Which updates the start-up check offers.
    /// </summary>
    public enum WebUpdateCheckOptions
    {
        NeverCheck,
        MustUpdateOnly,
        MustAndSuggestedUpdate
    }

    public delegate void FileOperationHandler(string strFileName);

    public delegate void RollbackEventHandler(RollbackEventArgs e);

    public interface IRollbackManager
    {
        event RollbackEventHandler CommandUndone;

        event RollbackEventHandler CommandRedone;

        void AddCommand(string strFunction, object objOldValue, object objNewValue, string strDescription);
    }

    public interface IFormStateManager
    {
        void Attach(System.Windows.Forms.Form frm);

        void Save(System.Windows.Forms.Form frm);

        bool Restore(System.Windows.Forms.Form frm);
    }

    /// <summary>
    /// Asks the user a question and returns the answer.
    /// </summary>
    public interface IUserInteraction
    {
        UserInteractionResult Request(string strText, string strCaption, UserInteractionOptions options, UserInteractionImage image, object ownerwindow = null);

        UserInteractionResult Request(string strType, object objData, UserInteractionOptions options, UserInteractionImage image, object ownerwindow = null);

        int Request(string strText, string strCaption, object ownerwindow = null, params string[] astrChoiceOptions);
    }

    /// <summary>
    /// The icon of a question; No shows none.
    /// </summary>
    public enum UserInteractionImage
    {
        No,
        Question,
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// A status whose error-check part shows the result of an error query.
    /// </summary>
    public interface IAdvancedStatus : IStatus, BRASATEC.Desktop.Legacy.Progress.ISupportCancelationEvents
    {
        ErrorDisplayStatus ShowErrorInfo { get; }

        void SetShowErrors(ErrorDisplayStatus enumShowErrorInfo, IEnumerable<ErrorQueryInfo> colErrors = null);
    }
}
