/*
 * Names the two things an auto upload can do to a file: upload it or delete it from the server.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.AutoUpload
{
    public enum AutoUploadActionType
    {
        Upload,
        DeleteFromServer,
    }
}
