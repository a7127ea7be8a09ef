/*
 * Export entry point taking the exercise, its analysis settings, a target folder, a data table and
 * a progress callback.
 */
using System.Data;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IExerciseExporter
    {
        void ExportClicked(IExercise oExercise, IExerciseAna oExerciseAna, string strExportFolder, DataTable oData, IReportProgress oCallback);
    }
}
