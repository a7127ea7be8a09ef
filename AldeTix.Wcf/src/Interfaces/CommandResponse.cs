/*
 * Data contract for a command result: output or error text, with success and version 1 as
 * defaults.
 */
using System.Runtime.Serialization;

namespace AldeTix.Wcf.Interfaces
{
    [DataContract]
    public class CommandResponse
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public int Version { get; set; } = 1;

        [DataMember]
        public bool Success { get; set; } = true;
    }
}
