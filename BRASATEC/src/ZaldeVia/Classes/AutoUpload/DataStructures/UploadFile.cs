/*
 * Describes one local file to upload: its file info, remote target path and planned action. It
 * also holds an optional callback that takes the FTP connection and this file, and a SHA-1 content
 * hash computed when the object is built.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading.Tasks;
using BRASATEC.Shared.Ftp.Abstractions;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures
{
    public class UploadFile
    {
        public FileInfo LocalFile { get; set; }
        public string Hash { get; set; }
        public string RemoteFilePath { get; set; }
        public UploadAction UploadAction { get; set; }
        public Func<IFtpConnection, UploadFile, Task> PostUploadAction { get; set; }

        public UploadFile(FileInfo localFile, string remoteFilePath)
        {
            LocalFile = localFile;
            RemoteFilePath = remoteFilePath;
            UploadAction = UploadAction.Create;

            // Construction reads the whole file, so it throws if the file cannot be opened. The
            // hash text is hyphen-separated uppercase hex pairs, 59 characters for SHA-1's 20
            // bytes.
            using (FileStream fileStream = localFile.OpenRead())
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(fileStream);
                Hash = BitConverter.ToString(hash);
            }
        }

        public override string ToString()
        {
            return $"{RemoteFilePath} => {Hash} => {UploadAction}";
        }
    }
}
