/*
 * Generic contract for an exercise collection: lookup by index, name, id or question name; removal
 * by id or name; id allocation; and question-count changes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IExerciseManager<TExercise> where TExercise : IExercise
    {
        int Count { get; }

        IEnumerable<string> GetExerciseNames();

        TExercise GetExercise(int exerciseIndex);

        TExercise ExerciseByName(string exerciseName);

        /// <summary>
        /// Write-only setter paired with GetNextExerciseId.
        /// </summary>
        int NextExerciseId { set; }

        int GetNextExerciseId();

        TExercise ExerciseById(int exerciseId);

        TExercise ExerciseByQName(string questionName);

        void RemoveByExerciseId(int exerciseId);
        void RemoveByName(string exerciseName);

        /// <summary>
        /// Returns a bool for the proposed question count.
        /// </summary>
        bool AllowSetNumQuestions(TExercise exercise, int newNumQuestions);

        Task SetQuestionsAsync(string exerciseName, int numQuestions, int preferredIdx);
    }
}
