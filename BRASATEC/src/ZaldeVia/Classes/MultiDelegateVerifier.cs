using System;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Runs verifiers in order and stops at the first one that returns false. Each result is a
    /// message paired with a pass flag.
    /// </summary>
    internal class MultiDelegateVerifier
    {
        private int _currentVerifier;
        public Tuple<string, bool> LastResult { get; private set; }
        public Func<Tuple<string, bool>>[] Verifiers { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="verifiers">List of functions to verify payload integrity</param>
        public MultiDelegateVerifier(params Func<Tuple<string, bool>>[] verifiers)
        {
            Verifiers = verifiers;
            Reset();
        }

        /// <summary>
        /// Replaces current list of Verifier functions and resets the
        /// Verifier to allow it to use the newly provided list.
        /// </summary>
        public void SetNewVerifiers(params Func<Tuple<string, bool>>[] verifiers)
        {
            // Reset runs before the swap, so results from the old verifiers never carry over to
            // the new ones.
            Reset();
            Verifiers = verifiers;
        }

        /// <summary>
        /// Runs all verifier functions in the Verifiers Array
        /// </summary>
        /// <returns>True or False, const as defined by the <see cref="Tuple.Item2" /> passed by the first
        /// <see cref="Func{TResult}" /> that evaluates to false, or True if all evaluate to True</returns>
        public bool VerifyAll()
        {
            while (VerifyNext()) { }
            // An empty verifier array leaves LastResult null, so VerifyAll returns false.
            return LastResult != null && LastResult.Item2;
        }

        /// <summary>
        /// Runs the next verifier or the current verifier if the last one
        /// resulted in false.
        /// </summary>
        public bool VerifyNext()
        {
            if (_currentVerifier == Verifiers.Length)
            {
                return false;
            }
            // After a failure the index stays put. Repeated calls return the same failed result
            // without running anything again.
            if (LastResult == null || LastResult.Item2)
            {
                LastResult = Verifiers[_currentVerifier]();
                _currentVerifier++;
            }
            return LastResult.Item2;
        }

        /// <summary>
        /// Resets the Verifier to go through all functions in the Verifiers Array.
        /// </summary>
        public void Reset()
        {
            LastResult = null;
            _currentVerifier = 0;
        }
    }
}
