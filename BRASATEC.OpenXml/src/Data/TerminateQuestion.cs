/*
 * Terminating question; HasUrl is false for a null or empty Url.
 */
using System;

namespace BRASATEC.OpenXml.Data
{
    public class TerminateQuestion : Question
    {
        public bool? Qualified { get; set; }

        public bool HasUrl => !String.IsNullOrEmpty(Url);

        public string Url { get; set; }
    }
}
