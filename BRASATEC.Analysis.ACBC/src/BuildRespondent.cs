using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;
using BRASATEC.Analysis.Build.Acbc.Legacy;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// A coded respondent as the ACBC engines estimate it. It is the build-file respondent of the
    /// ACBC build library, and it also keeps itself in a respondent list, ID included.
    /// </summary>
    public class BuildRespondent : AcbcBuildRespondent, IMemoryMappedFileSerialization
    {
        /// <summary>
        /// Deep copy, like the build-file respondent's own Clone.
        /// </summary>
        public new BuildRespondent Clone()
        {
            return From(base.Clone());
        }

        /// <summary>
        /// Takes over the fields of a respondent read from a build file.
        /// </summary>
        public static BuildRespondent From(AcbcBuildRespondent resp)
        {
            return new BuildRespondent
            {
                ID = resp.ID,
                Weight = resp.Weight,
                Demographics = resp.Demographics,
                IncludedLevels = resp.IncludedLevels,
                Constraints = resp.Constraints,
                Tasks = resp.Tasks
            };
        }

        #region IMemoryMappedFileSerialization Members

        // Layout: a 4-byte version, the build-file record, then the ID (length and UTF-8 bytes)
        // when it is included.

        public int GetSerializedSize(bool includeid)
        {
            return GetBody(includeid).Length;
        }

        public void Serialize(MemoryMappedViewAccessor va, bool includeid)
        {
            byte[] body = GetBody(includeid);
            va.WriteArray(0, body, 0, body.Length);
        }

        public long Deserialize(MemoryMappedViewAccessor va, bool includeid)
        {
            long pos = Deserialize(va);
            if (includeid)
            {
                int len = va.ReadInt32(pos);
                pos += 4;
                byte[] idbytes = new byte[len];
                va.ReadArray(pos, idbytes, 0, len);
                pos += len;
                ID = Encoding.UTF8.GetString(idbytes);
            }
            return pos;
        }

        #endregion

        private byte[] GetBody(bool includeid)
        {
            using (var ms = new MemoryStream())
            using (var writer = new BinaryWriter(ms))
            {
                writer.Write(0);
                Serialize(writer);
                if (includeid)
                {
                    byte[] idbytes = Encoding.UTF8.GetBytes(ID ?? string.Empty);
                    writer.Write(idbytes.Length);
                    writer.Write(idbytes);
                }
                writer.Flush();
                return ms.ToArray();
            }
        }
    }
}
