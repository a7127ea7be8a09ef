/*
 * View model for a dialog in which the user picks one name from ExerciseNames into
 * SelectedExerciseName. Both commands expect the dialog's Window as their parameter and close it.
 * They first set ShouldProceed, true for save and false for cancel, which tells the caller which
 * way the dialog ended.
 */
namespace BRASATEC.ZaldeVia.ViewModels;

using System.Collections.Generic;
using System.Windows;
using BRASATEC.Desktop.Wpf.Application;

public class ExerciseChooserViewModel : ViewModelBase {
    public List<string> ExerciseNames { get; set; }
    public string SelectedExerciseName { get; set; }

    public string WindowTitle { get; set; }

    public BasicCommand CloseWindowSaveCommand { get; set; }

    public BasicCommand CloseWindowCancelCommand { get; set; }

    public bool ShouldProceed { get; set; }

    public ExerciseChooserViewModel() {
        CloseWindowSaveCommand = new BasicCommand(this.CloseWindowSave);
        CloseWindowCancelCommand = new BasicCommand(this.CloseWindowCancel);
        WindowTitle = "Lighthouse Studio";
    }

    private void CloseWindowCancel(object o) {
        ShouldProceed = false;
        CloseWindow(o);
    }

    private static void CloseWindow(object o) {
        // The parameter must be a Window. Any other type makes the cast throw, and a null makes
        // the Close call throw.
        var window = (Window)o;
        window.Close();
    }

    private void CloseWindowSave(object o) {
        ShouldProceed = true;
        CloseWindow(o);
    }
}
