#region Using Directives

using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;

#endregion

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// RandomSequenceList
    /// </summary>
    public class RandomSequenceList : List<RandomSequence>, IMessageEventListener, IPersistProjectData
    {
        #region Fields

        private const int CurrentFileVersion = 1;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public RandomSequenceList()
        {
            // On by default, so pairs whose questions were both deleted disappear unless a caller
            // turns this off.
            this.RemoveEmptyOnDeleteQuestions = true;
        }

        #endregion

        #region Methods

        #region Clone

        /// <summary>
        /// Clone this RandomSequenceList.
        /// </summary>
        /// <returns>The clone.</returns>
        public RandomSequenceList Clone()
        {
            var clone = new RandomSequenceList();
            clone.AddRange(this.Select(x => x.Clone()));
            // The flag is copied too, so a clone prunes the same way as the original.
            clone.RemoveEmptyOnDeleteQuestions = this.RemoveEmptyOnDeleteQuestions;
            return clone;
        }

        #endregion

        #region Removing empty

        /// <summary>
        /// Gets or sets a value indicating whether empty sequences are removed when questions are deleted.
        /// </summary>
        public bool RemoveEmptyOnDeleteQuestions { get; set; }

        /// <summary>
        /// Remove the empty sequences.
        /// </summary>
        public void RemoveEmpty()
        {
            this.RemoveAll(x => x.IsEmpty());
        }

        #endregion

        #region SetSize

        /// <summary>
        /// Sets the size. If the new size is zero, the list is cleared, and if
        /// the new size is greater, random sequences are added to it.
        /// </summary>
        /// <param name="size">The new size of the list.</param>
        /// <param name="allocate">If true, new elements are created to fill the size.</param>
        [System.Obsolete("Refactor out calls to this and use regular list operations")]
        public void SetSize(int size, bool allocate)
        {
            // Zero clears the list. A smaller non-zero size never shrinks it, and with allocate
            // false nothing changes.
            if (size == 0)
                this.Clear();
            else
            {
                if (allocate)
                {
                    // Starts from the current Count, so only the missing entries are added;
                    // existing pairs are kept.
                    for (var i = Count; i < size; i++)
                        this.Add(new RandomSequence());
                }
            }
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
            // Each pair updates its names first; only then can the pairs emptied by the deletion
            // be found and removed.
            foreach (var randomSequence in this)
            {
                var response = randomSequence.ProcessMessage(messageEvent, dependencies);
                if (!response.Success)
                    return response;
            }

            // Only pairs with both questions empty are removed; a pair that lost one question
            // stays, holding the other and the deleted name.
            if ((messageEvent is QuestionsDeletedEvent) && (this.RemoveEmptyOnDeleteQuestions))
                this.RemoveEmpty();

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

            System.Action loadVersion =
                fileVersion == 1
                    ? () =>
                      {
                          // Clear first so a load replaces any existing pairs.
                          Clear();

                          var nRandSets = reader.ReadLineInt32();
                          for (var iRandSet = 0; iRandSet < nRandSets; iRandSet++)
                          {
                              var randomSequence = new RandomSequence();
                              randomSequence.Load(reader, projectConversion, dependencies);
                              this.Add(randomSequence);
                          }
                      }
                    : (System.Action) (() => { throw new InvalidFileVersionException(reader.Line); });


            loadVersion();
        }

        /// <summary>
        /// Saves the data via a text stream writer.
        /// </summary>
        /// <param name="writer">The stream writer.</param>
        /// <param name="dependencies">The dependencies.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            // Count line precedes the pairs so Load knows how many records to read.
            writer.WriteLine(this.Count);
            foreach (var randomSequence in this)
                randomSequence.Save(writer, dependencies);
        }

        #endregion
    }
}
