using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BRASATEC.Shared.UniqueLabelManager
{
    /// <summary>
    /// Keeps a set of labels (compared without regard to case) and makes new labels unique
    /// against it by numbering them, e.g. "My Scenario" becomes "My Scenario 2" and "Analysis run
    /// 1" becomes "Analysis run 2".
    /// </summary>
    public class UniqueLabelManager
    {
        private const string DefaultSuffixFormat = " {0}";
        private static readonly char[] Delimiters = { ' ', '_', '-', '.' };

        private readonly HashSet<string> _labels = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The highest number seen per base label for labels added with trackOriginal.
        /// </summary>
        private readonly Dictionary<string, int> _highestTrackedNumbers = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly bool _allowBlanks;
        private readonly bool _moveLeftWhenSplittingOnDelimiters;
        private readonly string _suffixFormat;
        private readonly bool _checkWorkingDirectory;
        private readonly bool _checkSnapshot;
        private readonly string? _workingDirectory;

        /// <param name="labels">Labels already taken.</param>
        /// <param name="allowBlanks">Blank labels are accepted and left as they are; otherwise they throw.</param>
        /// <param name="moveLeftWhenSplittingOnDelimiters">A trailing number after a delimiter is split off
        /// and counted on, so "Run 2" becomes "Run 3"; otherwise the suffix is added to the whole label.</param>
        /// <param name="suffixFormat">Format of the number added to a label, " {0}" when null.</param>
        public UniqueLabelManager(IEnumerable<string>? labels = null, bool allowBlanks = false, bool moveLeftWhenSplittingOnDelimiters = true, string? suffixFormat = null)
        {
            _allowBlanks = allowBlanks;
            _moveLeftWhenSplittingOnDelimiters = moveLeftWhenSplittingOnDelimiters;
            _suffixFormat = suffixFormat ?? DefaultSuffixFormat;
            if (labels != null)
            {
                AddRange(labels);
            }
        }

        /// <param name="checkSnapshot">Also treats a label as taken when a file of that name, with any
        /// extension, exists in the working directory.</param>
        /// <param name="checkWorkingDirectory">Also treats a label as taken when a file or folder of that
        /// name exists in the working directory.</param>
        public UniqueLabelManager(bool checkSnapshot, bool checkWorkingDirectory, string? workingDirectory)
            : this()
        {
            _checkSnapshot = checkSnapshot;
            _checkWorkingDirectory = checkWorkingDirectory;
            _workingDirectory = workingDirectory;
        }

        /// <summary>
        /// Adds a label; a label that is already there throws. With trackOriginal the label's
        /// trailing number is remembered, so Uniqueify numbers past the highest one even where
        /// lower numbers are free.
        /// </summary>
        public void Add(string label, bool trackOriginal = false)
        {
            if (string.IsNullOrWhiteSpace(label))
            {
                if (_allowBlanks) return;
                throw new ArgumentException("A label may not be blank.", nameof(label));
            }

            if (!_labels.Add(label))
            {
                throw new InvalidOperationException($"This label already exists: {label}");
            }

            if (trackOriginal)
            {
                var (baseLabel, number) = Split(label);
                _highestTrackedNumbers.TryGetValue(baseLabel, out var highest);
                _highestTrackedNumbers[baseLabel] = Math.Max(highest, number ?? 1);
            }
        }

        public void AddRange(IEnumerable<string> labels, bool trackOriginal = false)
        {
            foreach (var label in labels)
            {
                Add(label, trackOriginal);
            }
        }

        /// <summary>
        /// Returns the label itself when it is free, otherwise the base label with the first free
        /// number from 2 on (or past the highest tracked number). With add the result is taken.
        /// </summary>
        public string Uniqueify(string label, bool add = true)
        {
            if (string.IsNullOrWhiteSpace(label))
            {
                if (_allowBlanks) return label;
                throw new ArgumentException("A label may not be blank.", nameof(label));
            }

            var result = label;
            if (IsTaken(label))
            {
                var (baseLabel, number) = Split(label);
                _highestTrackedNumbers.TryGetValue(baseLabel, out var highestTracked);
                var next = Math.Max(Math.Max(number ?? 1, highestTracked) + 1, 2);
                do
                {
                    result = baseLabel + string.Format(CultureInfo.InvariantCulture, _suffixFormat, next++);
                } while (IsTaken(result));
            }

            if (add)
            {
                Add(result);
            }
            return result;
        }

        private bool IsTaken(string label)
        {
            if (_labels.Contains(label)) return true;
            if (string.IsNullOrEmpty(_workingDirectory)) return false;

            if (_checkWorkingDirectory)
            {
                var path = Path.Combine(_workingDirectory, label);
                if (File.Exists(path) || Directory.Exists(path)) return true;
            }
            if (_checkSnapshot && Directory.Exists(_workingDirectory))
            {
                if (Directory.EnumerateFiles(_workingDirectory, label + ".*").Any()) return true;
            }
            return false;
        }

        /// <summary>
        /// Splits "Run 2" into ("Run", 2) for the default suffix format. A label without such a
        /// number, or any label when splitting is off, is its own base with no number.
        /// </summary>
        private (string baseLabel, int? number) Split(string label)
        {
            if (!_moveLeftWhenSplittingOnDelimiters) return (label, null);

            var digitsStart = label.Length;
            while (digitsStart > 0 && char.IsDigit(label[digitsStart - 1]))
            {
                digitsStart--;
            }
            if (digitsStart == label.Length || digitsStart == 0) return (label, null);

            var prefix = string.Format(CultureInfo.InvariantCulture, _suffixFormat, string.Empty);
            var baseEnd = digitsStart;
            if (prefix.Length > 0)
            {
                // The number counts only when it follows the suffix format's own delimiter.
                if (!label.Substring(0, digitsStart).EndsWith(prefix, StringComparison.Ordinal) || prefix.Trim(Delimiters).Length > 0) return (label, null);
                baseEnd -= prefix.Length;
            }
            if (baseEnd <= 0 || !int.TryParse(label.Substring(digitsStart), NumberStyles.None, CultureInfo.InvariantCulture, out var number)) return (label, null);

            return (label.Substring(0, baseEnd), number);
        }
    }
}
