/*
 * An exception that carries the index of the tab whose verification failed, alongside the error
 * message.
 */
using System;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcTabVerificationException : Exception
    {
        public CbcTabVerificationException(int tabIndex, string errorMessage) : base(errorMessage)
        {
            TabIndex = tabIndex;
        }

        public int TabIndex { get; }
    }
}
