/*
 * Holds an ordered list of RandomSequence items and lets callers edit, reorder and clone it. It
 * saves the list as a version line, a count line and then each sequence in turn, and loads that
 * same layout back. Question-deletion messages go to every sequence. When
 * RemoveEmptyOnDeleteQuestions is set, any sequence that reports IsEmpty afterwards is dropped.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class RandomSequenceArray : IPersistProjectData
    {
        private readonly List<RandomSequence> _randomSequences;

        private const int CurrentVersion = 1;

        public RandomSequenceArray()
        {
            // New arrays drop empty sequences after DELETE_QUESTIONS by default, and Clone carries
            // over whatever value the source holds.
            RemoveEmptyOnDeleteQuestions = true;
            _randomSequences = new List<RandomSequence>();
        }

        public RandomSequenceArray Clone()
        {
            var randomSequenceArray = new RandomSequenceArray();
            for (int index = 0; index < Count; index++)
            {
                // The copy holds each sequence's own Clone result rather than the source's items.
                randomSequenceArray.Add(_randomSequences[index].Clone());
            }
            randomSequenceArray.RemoveEmptyOnDeleteQuestions = RemoveEmptyOnDeleteQuestions;
            return randomSequenceArray;
        }

        public RandomSequence this[int index]
        {
            get { return _randomSequences[index]; }

            set { _randomSequences[index] = value; }
        }

        public int Count
        {
            get { return _randomSequences.Count; }
        }

        public bool RemoveEmptyOnDeleteQuestions { get; set; }

        public void Add(RandomSequence randomSequence)
        {
            _randomSequences.Add(randomSequence);
        }

        public void Append(RandomSequenceArray randomSequenceArray)
        {
            // Items from the other array are added as they are, not cloned, after the existing
            // ones and in their order.
            _randomSequences.AddRange(randomSequenceArray._randomSequences);
        }

        public void HandleActionMessage(EEventMessage.Enum message, object[] messageArguments)
        {
            // Walks backwards so that Remove(i) only shifts items already visited; walking forward
            // would skip the item that follows each removal.
            for (int i = Count - 1; i >= 0; i--)
            {
                _randomSequences[i].HandleActionMessage(message, messageArguments);

                // Removal happens only for DELETE_QUESTIONS, only after the sequence has handled
                // the message, and only while the flag is set.
                if (message == EEventMessage.Enum.DELETE_QUESTIONS && RemoveEmptyOnDeleteQuestions && _randomSequences[i].IsEmpty())
                {
                    Remove(i);
                }
            }
        }

        public void Insert(RandomSequence randomSequence, int index)
        {
            _randomSequences.Insert(index, randomSequence);
        }

        public void MoveDown(int index)
        {
            _randomSequences.MoveDown(index);
        }

        public void MoveUp(int index)
        {
            _randomSequences.MoveUp(index);
        }

        public void Remove(int index)
        {
            _randomSequences.RemoveAt(index);
        }

        public void RemoveAll()
        {
            _randomSequences.Clear();
        }

        public void RemoveEmpty()
        {
            // This uses its own test, not IsEmpty: a sequence goes when Question1 and Question2
            // are both null or empty, whatever the flag says.
            _randomSequences.RemoveAll(x => string.IsNullOrEmpty(x.Question1) && string.IsNullOrEmpty(x.Question2));
        }

        public void SetSize(int size, bool allocate)
        {
            // Size 0 clears the list. Otherwise, with allocate set, new sequences are appended
            // until Count reaches size, and a list already at or over size is left as is. With
            // allocate unset and a nonzero size nothing changes.
            if (size == 0)
            {
                RemoveAll();
            }
            else if (allocate)
            {
                for (int i = Count; i < size; i++)
                {
                    _randomSequences.Add(new RandomSequence());
                }
                return;
            }
        }

        public void Load(StudyFile studyFile, IProjectConversion projectConversion, params object[] a)
        {
            int version = studyFile.Stream.ReadLineInt32();

            // A version other than CurrentVersion first asks whether to convert, and declining
            // cancels the load. Accepting reaches the Exception below, as only version 1 has a
            // reader.
            if (version != CurrentVersion && !studyFile.ShouldConvert(projectConversion))
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }

            Action<StudyFile, IProjectConversion> readFunction;
            if (version == CurrentVersion)
            {
                readFunction = ReadStudyFileCurrentVersion;
            }
            else
            {
                throw new Exception($"Invalid study file version on line {studyFile.Stream.Line}.");
            }

            readFunction.Invoke(studyFile, projectConversion);
        }

        public void Save(StudyFile studyFile, params object[] a)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteLine(_randomSequences.Count);

            foreach (RandomSequence sequence in _randomSequences)
            {
                sequence.Save(studyFile);
            }
        }

        private void ReadStudyFileCurrentVersion(StudyFile studyFile, IProjectConversion projectConversion)
        {
            // Clearing first makes Load replace the contents. It then reads the count that Save
            // wrote and builds and loads that many sequences in file order.
            _randomSequences.Clear();
            int count = studyFile.Stream.ReadLineInt32();
            for (int index = 0; index < count; ++index)
            {
                RandomSequence sequence = new RandomSequence();
                sequence.Load(studyFile, projectConversion);
                _randomSequences.Add(sequence);
            }
        }
    }
}
