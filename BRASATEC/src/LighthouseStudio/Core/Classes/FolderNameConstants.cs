namespace LighthouseStudio.Core.Classes;

/// <summary>
/// Folder name text must match the names on disk, so changing it breaks paths to existing project
/// folders.
/// </summary>
public static class FolderNameConstants
{
    // A collection of all folder names we need to use a lot
    public const string AcbcTestDesignFolderName = "ACBC Test Design";
    public const string PaperAndPencilFolderName = "Paper-and-Pencil";
    public const string PrintStudyFolderName = "Print Study";
    public const string ServerFolderName = "Server";
    public const string GraphicsFolderName = "graphics";

    public const string SystemFolderName = "system";

    // A collection of all folder references (root and inner) we need
    //  frequent use of
    public const string RelativeGraphicsFolder = @".\" + GraphicsFolderName;
}
