/*
 * Data contract for a console command: the script text and its protocol version, 1 by default.
 */
using System.Runtime.Serialization;

namespace AldeTix.Wcf.Interfaces
{
    [DataContract]
    public class CommandRequest
    {
        [DataMember]
        public bool IsFile { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public int Version { get; set; } = 1;
    }
}
