/*
 * Exception that carries only a message and adds no data of its own to Exception.
 */
using System;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcExportException : Exception
    {
        public CbcExportException(string message) : base(message)
        {

        }

    }
}
