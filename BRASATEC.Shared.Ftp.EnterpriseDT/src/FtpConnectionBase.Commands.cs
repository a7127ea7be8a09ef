using System;
using System.Threading.Tasks;
using EnterpriseDT.Net.Ftp;

namespace BRASATEC.Shared.Ftp.EnterpriseDT;

/// <summary>
/// The existence checks and single commands the operations in FtpConnectionBase are built on.
/// </summary>
internal abstract partial class FtpConnectionBase
{
    protected string Username => Connection.UserName;

    protected string Password => Connection.Password;

    public async Task<string> GetCurrentWorkingDirectoryAsync()
    {
        await ConnectAsync().ConfigureAwait(false);
        return Connection.ServerDirectory;
    }

    /// <summary>
    /// Probes by changing into the directory and back, so the working directory is left as it was.
    /// </summary>
    public async Task<bool> DirectoryExistsAsync(string remoteDirectoryPath)
    {
        await ConnectAsync().ConfigureAwait(false);
        var originalWorkingDirectory = Connection.ServerDirectory;
        try
        {
            await Connection.ChangeWorkingDirectoryAsync(InternalConstants.GetPathAdjustedForFtpServer(this, remoteDirectoryPath)).ConfigureAwait(false);
        }
        catch (FTPException)
        {
            return false;
        }
        await Connection.ChangeWorkingDirectoryAsync(originalWorkingDirectory).ConfigureAwait(false);
        return true;
    }

    public bool DirectoryExists(string remoteDirectoryPath)
    {
        return DirectoryExistsAsync(remoteDirectoryPath).GetAwaiter().GetResult();
    }

    /// <summary>
    /// A file exists when the server reports its size; a directory has no size and so is no file.
    /// </summary>
    public async Task<bool> FileExistsAsync(string remoteFilePath)
    {
        await ConnectAsync().ConfigureAwait(false);
        var reply = await Connection.IssueCommandAsync("SIZE " + InternalConstants.GetPathAdjustedForFtpServer(this, remoteFilePath)).ConfigureAwait(false);
        return reply.ReplyCode == 213;
    }

    protected async Task MakeDirectoryAsync(string remoteDirectoryPath)
    {
        var reply = await Connection.IssueCommandAsync("MKD " + InternalConstants.GetPathAdjustedForFtpServer(this, remoteDirectoryPath)).ConfigureAwait(false);
        if (!reply.IsPositiveCompletion)
        {
            throw new FTPException(reply);
        }
    }

    protected async Task RemoveDirectoryAsync(string remoteDirectoryPath)
    {
        var reply = await Connection.IssueCommandAsync("RMD " + InternalConstants.GetPathAdjustedForFtpServer(this, remoteDirectoryPath)).ConfigureAwait(false);
        if (!reply.IsPositiveCompletion)
        {
            throw new FtpException(
                "FTP Server Responded with an Error: " + reply.ReplyText,
                reply.ReplyText
            );
        }
    }

    public void ChangeMode(string remoteFilePath, string permissions)
    {
        ChangeModeAsync(remoteFilePath, permissions).GetAwaiter().GetResult();
    }
}
