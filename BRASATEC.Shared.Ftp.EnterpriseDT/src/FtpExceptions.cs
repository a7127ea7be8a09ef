/*
 * Exceptions for FTP failures; FtpException keeps the server's reply text apart from its message,
 * so a caller can read the reply without the prefix.
 */
using System;

namespace BRASATEC.Shared.Ftp.EnterpriseDT
{
  public class FtpException : Exception
  {
    public FtpException(string message, string replyText) : base(message)
    {
      ReplyText = replyText;
    }

    public string ReplyText { get; }
  }

  public class DirectoryDoesNotExistException : Exception
  {
    public DirectoryDoesNotExistException(string message) : base(message) { }
  }

  public class FileDoesNotExistException : Exception
  {
    public FileDoesNotExistException(string message) : base(message) { }
  }
}
