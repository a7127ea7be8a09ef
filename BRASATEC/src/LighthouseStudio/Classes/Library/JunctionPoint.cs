using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace BRASATEC.LighthouseStudio.Classes.Library
{
    /// <summary>
    /// NTFS directory junctions: a folder that points at another folder, made without copying and
    /// without the privilege symbolic links need.
    /// </summary>
    public static class JunctionPoint
    {
        private const uint GenericWrite = 0x40000000;
        private const uint FileShareReadWriteDelete = 0x00000007;
        private const uint OpenExisting = 3;
        private const uint FileFlagBackupSemantics = 0x02000000;
        private const uint FileFlagOpenReparsePoint = 0x00200000;
        private const uint FsctlSetReparsePoint = 0x000900A4;
        private const uint IoReparseTagMountPoint = 0xA0000003;

        /// <summary>
        /// The NT path prefix of the junction's target, e.g. \??\C:\Program Files\graphics.
        /// </summary>
        private const string NonInterpretedPathPrefix = @"\??\";

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint desiredAccess, uint shareMode,
            IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(SafeFileHandle device, uint ioControlCode, byte[] inBuffer,
            int inBufferSize, IntPtr outBuffer, int outBufferSize, out int bytesReturned, IntPtr overlapped);

        /// <summary>
        /// Makes junctionPoint a junction to targetDir. An existing junction or empty folder there is
        /// replaced only when overwrite is true.
        /// </summary>
        public static void Create(string junctionPoint, string targetDir, bool overwrite)
        {
            targetDir = Path.GetFullPath(targetDir);
            if (!Directory.Exists(targetDir))
            {
                throw new IOException("The junction target does not exist: " + targetDir);
            }

            if (Directory.Exists(junctionPoint))
            {
                if (!overwrite)
                {
                    throw new IOException("A folder already exists at " + junctionPoint);
                }
                // Removes only the junction or the empty folder, never the target's contents.
                Directory.Delete(junctionPoint);
            }
            Directory.CreateDirectory(junctionPoint);

            byte[] substituteName = Encoding.Unicode.GetBytes(NonInterpretedPathPrefix + targetDir);
            byte[] printName = Encoding.Unicode.GetBytes(targetDir);
            // The mount-point buffer: tag, data length, reserved, then the offsets and lengths of the
            // two names, which follow one after the other, each ending in a null character.
            int pathBufferLength = substituteName.Length + 2 + printName.Length + 2;
            int dataLength = 8 + pathBufferLength;
            byte[] buffer = new byte[8 + dataLength];
            using (var writer = new BinaryWriter(new MemoryStream(buffer)))
            {
                writer.Write(IoReparseTagMountPoint);
                writer.Write((ushort)dataLength);
                writer.Write((ushort)0);
                writer.Write((ushort)0);
                writer.Write((ushort)substituteName.Length);
                writer.Write((ushort)(substituteName.Length + 2));
                writer.Write((ushort)printName.Length);
                writer.Write(substituteName);
                writer.Write((ushort)0);
                writer.Write(printName);
                writer.Write((ushort)0);
            }

            using (SafeFileHandle handle = CreateFile(junctionPoint, GenericWrite, FileShareReadWriteDelete, IntPtr.Zero,
                       OpenExisting, FileFlagBackupSemantics | FileFlagOpenReparsePoint, IntPtr.Zero))
            {
                if (handle.IsInvalid ||
                    !DeviceIoControl(handle, FsctlSetReparsePoint, buffer, buffer.Length, IntPtr.Zero, 0, out _, IntPtr.Zero))
                {
                    int error = Marshal.GetLastWin32Error();
                    handle.Dispose();
                    // The empty folder made above is not left behind.
                    Directory.Delete(junctionPoint);
                    throw new IOException("Unable to create the junction " + junctionPoint, new Win32Exception(error));
                }
            }
        }

        /// <summary>
        /// True when path is a folder that is a reparse point (a junction or another link).
        /// </summary>
        public static bool Exists(string path)
        {
            return Directory.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReparsePoint) != 0;
        }

        /// <summary>
        /// Removes the junction itself; the folder it points at is left as it is.
        /// </summary>
        public static void Delete(string path)
        {
            if (Exists(path))
            {
                Directory.Delete(path);
            }
        }
    }
}
