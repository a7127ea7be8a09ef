/*
 * Auto-upload action kinds, and how an upload treats a file.
 */
namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
	public enum AutoUploadActionType
	{
		Upload,

		DeleteFromServer
	}

	public enum UploadAction
	{
		Ignore = 0,
		Create = 1,
		Overwrite = 2
	}
}
