/*
 * Checks EncryptionHelpers on files in a folder made fresh for each test instance. A study text is
 * encrypted, must no longer show its name when the output is read as UTF-8, and must decrypt back
 * to the same text. A missing input must raise a plain Exception that names the path. The
 * constructor creates the folder and Dispose deletes it with its contents.
 */
using System;
using System.IO;
using System.Text;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using Xunit;

namespace ProjectData.Tests
{
    public class EncryptionTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "encryption-" + Guid.NewGuid().ToString("N"));

        public EncryptionTests() => Directory.CreateDirectory(_dir);

        public void Dispose() => Directory.Delete(_dir, true);

        [Fact]
        public void AStudyFileEncryptedForUploadDecryptsBackToTheSameBytes()
        {
            var study = Path.Combine(_dir, "Study1.brasatec");
            var upload = Path.Combine(_dir, "Study1_brasatec.cgi");
            var restored = Path.Combine(_dir, "restored.brasatec");
            var text = "[Study]\r\nName=Study1\r\n" + new string('x', 5000);
            File.WriteAllText(study, text);

            EncryptionHelpers.EncryptFile(study, upload);
            Assert.DoesNotContain("Study1", Encoding.UTF8.GetString(File.ReadAllBytes(upload)));

            EncryptionHelpers.DecryptFile(upload, restored);
            Assert.Equal(text, File.ReadAllText(restored));
        }

        [Fact]
        public void AMissingStudyFileIsReported()
        {
            var missing = Path.Combine(_dir, "missing.brasatec");
            // Assert.Throws matches the exact type, so a subclass of Exception thrown here would
            // fail the test.
            var ex = Assert.Throws<Exception>(() => EncryptionHelpers.EncryptFile(missing, Path.Combine(_dir, "out.cgi")));
            Assert.Equal(missing + " does not exist.", ex.Message);
        }
    }
}
