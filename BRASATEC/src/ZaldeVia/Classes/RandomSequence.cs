#region Using Directives

using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
#region Class

    /// <summary>
    /// RandomSequence
    /// </summary>
    public class RandomSequence : IMessageEventListener, IPersistProjectData
    {
        #region Fields

        private const int CurrentFileVersion = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RandomSequence()
        {
            // Empty rather than null, so IsEmpty and the name comparisons start from a known
            // state.
            PreviousQuestion1 = string.Empty;
            PreviousQuestion2 = string.Empty;
            Question1 = string.Empty;
            Question2 = string.Empty;
        }

        #endregion

        #region Methods

        #region Clone

        /// <summary>
        /// Clone this RandomSequence
        /// </summary>
        /// <returns>The clone.</returns>
        public RandomSequence Clone() => new()
        {
            PreviousQuestion1 = PreviousQuestion1,
            PreviousQuestion2 = PreviousQuestion2,
            Question1 = Question1,
            Question2 = Question2
        };

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the first question before it was deleted.
        /// </summary>
        public string PreviousQuestion1 { get; set; }

        /// <summary>
        /// Gets or sets the name of the second question before it was deleted.
        /// </summary>
        public string PreviousQuestion2 { get; set; }

        /// <summary>
        /// Gets or sets the name of the first question.
        /// </summary>
        public string Question1 { get; set; }

        /// <summary>
        /// Gets or sets the name of the second question.
        /// </summary>
        public string Question2 { get; set; }

        #endregion

        #region IsEmpty

        /// <summary>
        /// Determines if the sequence is empty.
        /// </summary>
        /// <returns>True if both questions are empty.</returns>
        public bool IsEmpty() => string.IsNullOrEmpty(Question1) && string.IsNullOrEmpty(Question2);

        #endregion

        #region Swap

        /// <summary>
        /// Swaps the order of the two questions.
        /// </summary>
        public void Swap()
        {
            (Question2, Question1) = (Question1, Question2);
            (PreviousQuestion2, PreviousQuestion1) = (PreviousQuestion1, PreviousQuestion2);
        }

        #endregion

        #endregion

        #region IMessageEventListerner interface members

        /// <summary>
        /// Message event processing
        /// </summary>
        string IMessageEventListener.Id => GetType().Name;

        /// <summary>
        /// Message event processing
        /// </summary>
        public MessageEventResponse ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
        {
            // QuestionRenamedEvent
            if (messageEvent is QuestionRenamedEvent e1)
            {
                // Rename matching ignores case, while deletion below matches exactly, so a name
                // differing only in case is renamed but not cleared.
                if (string.Compare(e1.OldName, Question1, StringComparison.OrdinalIgnoreCase) == 0)
                    Question1 = e1.NewName;
                // Not else-if: when both questions hold the same name, both are renamed.
                if (string.Compare(e1.OldName, Question2, StringComparison.OrdinalIgnoreCase) == 0)
                    Question2 = e1.NewName;
            }

            // QuestionsDeletedEvent
            else if (messageEvent is QuestionsDeletedEvent e2)
            {
                // Each deleted entry's name is in Item1; other fields of the entry are not used.
                foreach (var questionProperties in e2.Questions)
                {
                    var questionName = questionProperties.Item1;
                    if (questionName == Question1)
                    {
                        // The name is kept before clearing so it is still saved and available
                        // after the question is gone; the pair then reads as empty.
                        PreviousQuestion1 = Question1;
                        Question1 = string.Empty;
                    }

                    if (questionName == Question2)
                    {
                        PreviousQuestion2 = Question2;
                        Question2 = string.Empty;
                    }
                }
            }

            return new MessageEventResponse();
        }

        #endregion

        #region IPersistProjectData interface members

        /// <summary>
        /// Loads the data via a text stream reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="projectConversion">The project conversion.</param>
        /// <param name="dependencies">The dependencies.</param>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            //check if user needs to convert this project
            if (fileVersion != CurrentFileVersion && false == reader.ShouldConvert())
                throw new ProjectConversionCanceledException();

            Action loadVersion =
                fileVersion == 1
                    ? () =>
                   {
                       // Field order is Question1, Question2, PreviousQuestion1,
                       // PreviousQuestion2, matching Save; changing one without the other shifts
                       // every later field.
                       Question1 = reader.ReadLine();
                       Question2 = reader.ReadLine();
                       PreviousQuestion1 = reader.ReadLine();
                       PreviousQuestion2 = reader.ReadLine();
                   }
                    : (Action)(() => { throw new InvalidFileVersionException(reader.Line); });

            loadVersion();
        }

        /// <summary>
        /// Saves the data via a text stream writer.
        /// </summary>
        /// <param name="writer">The stream writer.</param>
        /// <param name="dependencies">The dependencies.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Four name lines follow the version; an empty name is written as an empty line.
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Question1);
            writer.WriteLine(Question2);
            writer.WriteLine(PreviousQuestion1);
            writer.WriteLine(PreviousQuestion2);
        }

        #endregion
    }

#endregion
}
