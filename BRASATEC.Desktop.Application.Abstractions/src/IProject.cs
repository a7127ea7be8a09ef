/*
 * Project contract with file path, notes and save operations; it inherits QueryErrors, and Save
 * returns a nullable bool.
 */
namespace BRASATEC.Desktop.Application.Abstractions;

public interface IProject : ISupportErrorQueries
{
    string GetProjectFileName();
    string GetProjectPath();
    string GetNotes();
    bool SetNotes(string strNotes);
    bool? Save(IUserInteraction request = null);
    bool SaveAs(string strNewProjectFile);
    string UILocation { get;set; }
}
