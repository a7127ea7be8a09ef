namespace BRASATEC.ZaldeVia.Interfaces
{
    using System.Collections.Generic;
    using System.Linq;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Extensions;
    using System.Threading.Tasks;
    using BRASATEC.Shared.MessageEvents;
    using BRASATEC.ZaldeVia.Modules;
    using global::LighthouseStudio.Core.Classes;

    /// <summary>
    /// Manage a collection of <see cref="IExercise"/> objects.
    /// </summary>
    /// <typeparam name="TExercise">Type of the exercise</typeparam>
    public abstract class ExerciseManager<TExercise> : List<TExercise>, ISupportSurveyPreviewMode, IEventListener
        where TExercise : IExercise
    {
        /// <summary>
        /// Starts with default print settings so derived managers never see a null PrintSettings.
        /// </summary>
        public ExerciseManager()
        {
            this.PrintSettings = new PrintSettings();
        }

        protected PrintSettings PrintSettings { get; set; }

        /// <summary>
        /// Get the index of an exercise by ExerciseId
        /// </summary>
        /// <param name="exerciseId">exercise id</param>
        /// <returns>index</returns>
        public int IndexById(string exerciseId)
        {
            // Case-insensitive match; returns -1 when no exercise has this id, as List.IndexOf
            // does.
            return this.IndexOf(x => string.Compare(x.ExerciseId, exerciseId, true) == 0);
        }

        /// <summary>
        /// Get an exercise by its position in the manager.
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>the exercise</returns>
        public TExercise GetExercise(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Get an exercise by its id
        /// </summary>
        /// <param name="exerciseId">exercise id</param>
        /// <returns>the exercise</returns>
        public TExercise ExerciseById(string exerciseId)
            => this.SingleOrDefault(x => string.Compare(x.ExerciseId, exerciseId, true) == 0);

        /// <summary>
        /// Get an exercise by the exercise name (surpress the InputVariableName to get this working)
        /// </summary>
        /// <param name="exerciseName">exercise name</param>
        /// <returns>the exercise</returns>
        public TExercise ExerciseByName(string exerciseName)
            => this.SingleOrDefault(x => string.Compare(x.Name, exerciseName, true) == 0);

        /// <summary>
        /// Given a question name, parse the relevant exercise name and get that exercise
        /// </summary>
        /// <param name="questionName">question name</param>
        /// <returns>the exercise</returns>
        public TExercise ExerciseByQuestionName(string questionName)
            => this.SingleOrDefault(x => string.Compare(x.Name, questionName.ExerciseNameFromQuestionName(), true) == 0);

        /// <summary>
        /// Remove an object by its Id
        /// </summary>
        /// <param name="exerciseId"></param>
        public void RemoveById(string exerciseId)
        {
            // Ordinal, case-sensitive comparison, unlike the lookups above, so an id that differs
            // only in case is not removed.
            this.RemoveAll(x => x.ExerciseId == exerciseId);
        }

        public void RemoveByName(string exerciseName)
        {
            // Case-insensitive, and every exercise with a matching name is removed, not just the
            // first.
            this.RemoveAll(x => string.Compare(x.Name, exerciseName, true) == 0);
        }

        /// <inheritdoc />
        public void PrepareForPreview(IDictionary<string, object> dependencies)
        {
            // The cast throws InvalidCastException for any exercise that does not implement
            // ISupportSurveyPreviewMode, since TExercise is only constrained to IExercise.
            foreach (var preview in this)
            {
                ((ISupportSurveyPreviewMode)preview).PrepareForPreview(dependencies);
            }
        }

        /// <summary>
        /// Get an exercise by the integer id the analysis settings keep (an older exercise's id is that number as text).
        /// </summary>
        public TExercise ExerciseById(int exerciseId)
            => this.ExerciseById(exerciseId.ToString());

        private string _listenerId;

        /// <summary>
        /// Registers with the program's event manager, where forms look it up by name and its
        /// messages reach it.
        /// </summary>
        public void Register()
        {
            EventListenerMessages.Register(this, GlobalVariablesSingleton.EventManager, ref _listenerId);
        }

        public void Unregister()
        {
            EventListenerMessages.Unregister(GlobalVariablesSingleton.EventManager, ref _listenerId);
        }

        Task IEventListener.ActionMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return EventListenerMessages.ActionMessageAsync((IMessageEventListener)this, enumMessage, varArgs);
        }

        Task<QueryMessageResult> IEventListener.QueryMessageAsync(EEventMessage.Enum enumMessage, object[] varArgs)
        {
            return EventListenerMessages.QueryMessageAsync((IMessageEventListener)this, enumMessage, varArgs);
        }
    }
}
