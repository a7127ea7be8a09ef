/*
 * Builds a tree of RemoteStructureNode objects previewing the folders and files of a survey
 * upload, each tagged with Unix permissions, and renders that tree as indented text. Build stages
 * the project into a temporary directory, then BuildFromStagedFolder walks it recursively through
 * AddChildren. The staging directory is disposed only after the tree is complete, because the
 * using declaration ends when Build returns. Permission strings come from the profile's FTP
 * settings, and a built-in octal default is used wherever a setting is null or empty. ToText draws
 * the finished tree with box-drawing branches.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Alphaleonis.Win32.Filesystem;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.Ftp.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;
using Path = Alphaleonis.Win32.Filesystem.Path;

namespace BRASATEC.LighthouseStudio.Core.Classes.Publishing;

public static class RemoteStructurePreviewBuilder
{
	/// <summary>
	/// Throws ArgumentNullException for a null project or profile; the Progress instance has no
	/// handler, so any progress reports are discarded.
	/// </summary>
	public static RemoteStructureNode Build(ILighthouseProject project, BRASATEC.Desktop.Data.Lighthouse.Publishing.SelfHostedSurveyConnectionInfo profile, CancellationToken cancellationToken)
	{
		if (project == null) { throw new ArgumentNullException("project"); }
		if (profile == null) { throw new ArgumentNullException("profile"); }
		using BRASATEC.Extensions.File.Core.DisposableTemporaryDirectory stagingFolder = new("lhs_structure_preview");
		project.PrepareSurveyUploadFolder(stagingFolder.DirectoryName, BRASATEC.ZaldeVia.Modules.UploadType.RemoteWeb, profile, false, new Progress<ProgressUpdate>(), cancellationToken);
		return BuildFromStagedFolder(stagingFolder.DirectoryName, profile, cancellationToken);
	}

	/// <summary>
	/// The root node's label comes from the profile's remote folder settings rather than the local
	/// folder name, and it carries no override note.
	/// </summary>
	public static RemoteStructureNode BuildFromStagedFolder(string stagedFolderPath, BRASATEC.Desktop.Data.Lighthouse.Publishing.SelfHostedSurveyConnectionInfo profile, CancellationToken cancellationToken)
	{
		if (profile == null) { throw new ArgumentNullException("profile"); }
		DirectoryInfo rootDirectory = new(stagedFolderPath);
		RemoteStructureNode rootNode = new(ResolveRemoteRootLabel(profile), true, FolderPermissions(rootDirectory, profile.FtpConnectionInfo), null);
		AddChildren(rootNode, rootDirectory, profile, cancellationToken);
		return rootNode;
	}

	/// <summary>
	/// Lists subdirectories first, then files, each sorted by name ignoring case, and recurses
	/// depth-first; cancellation is checked before each item, so a cancelled walk throws
	/// OperationCanceledException instead of returning a partial tree.
	/// </summary>
	private static void AddChildren(RemoteStructureNode parentNode, DirectoryInfo directory, BRASATEC.Desktop.Data.Lighthouse.Publishing.SelfHostedSurveyConnectionInfo profile, CancellationToken cancellationToken)
	{
		// Recomputed at each level with the same result, so a folder named cgi-bin at any depth
		// gets the note.
		bool cgiBinSharedWithWebRoot = profile.CgiBinPath != null && profile.CgiBinPath.StartsWith("..", StringComparison.Ordinal);
		foreach (DirectoryInfo subDirectory in directory.EnumerateDirectories().OrderBy((DirectoryInfo x) => x.Name, StringComparer.OrdinalIgnoreCase))
		{
			cancellationToken.ThrowIfCancellationRequested();
			// When cgi-bin is shared at the web root, it is uploaded as its own root-level item outside the study folder
			string remoteBaseOverride = cgiBinSharedWithWebRoot && string.Equals(subDirectory.Name, "cgi-bin", StringComparison.OrdinalIgnoreCase)
				? "Uploaded to the shared cgi-bin at the web root, not under the study folder." : null;
			RemoteStructureNode childNode = new(subDirectory.Name, true, FolderPermissions(subDirectory, profile.FtpConnectionInfo), remoteBaseOverride);
			parentNode.Children.Add(childNode);
			AddChildren(childNode, subDirectory, profile, cancellationToken);
		}
		foreach (FileInfo file in directory.EnumerateFiles().OrderBy((FileInfo x) => x.Name, StringComparer.OrdinalIgnoreCase))
		{
			cancellationToken.ThrowIfCancellationRequested();
			parentNode.Children.Add(new RemoteStructureNode(file.Name, false, FilePermissions(file.Name, profile.FtpConnectionInfo), null));
		}
	}

	/// <summary>
	/// Checks run in order against the full path and the first match wins. EndsWith matches any
	/// suffix, so "superadmin" counts as admin. The graphics test matches anywhere in the path, so
	/// "graphics/icons" receives the graphics permissions.
	/// </summary>
	private static UnixFilePermissions FolderPermissions(DirectoryInfo directory, BRASATEC.Desktop.Data.Lighthouse.Publishing.IFtpConnectionInfo ftp)
	{
		string permissions = Fallback(ftp.SurveyFolderPermissions, "707");
		string folderPath = directory.FullName;
		if (folderPath.EndsWith("admin", StringComparison.OrdinalIgnoreCase)) { permissions = Fallback(ftp.AdminFolderPermissions, "703"); }
		else if (folderPath.EndsWith("cgi-bin", StringComparison.OrdinalIgnoreCase)) { permissions = Fallback(ftp.CgiBinFolderPermissions, "701"); }
		else if (folderPath.EndsWith("db_setup", StringComparison.OrdinalIgnoreCase)) { permissions = Fallback(ftp.DbSetupFolderPermissions, "703"); }
		else if (folderPath.IndexOf("graphics", StringComparison.OrdinalIgnoreCase) != -1) { permissions = Fallback(ftp.GraphicsFolderPermissions, "707"); }
		return new UnixFilePermissions(permissions);
	}

	/// <summary>
	/// Order matters: "ciwweb.pl" is tested by exact name before the generic .pl rule, so it gets
	/// PublicPerlFilePermissions (default "755"), while "data.pl" gets PerlFilePermissions (default
	/// "644").
	/// </summary>
	private static UnixFilePermissions FilePermissions(string fileName, BRASATEC.Desktop.Data.Lighthouse.Publishing.IFtpConnectionInfo ftp)
	{
		if (string.Equals(Path.GetExtension(fileName), ".cgi", StringComparison.OrdinalIgnoreCase)) { return new UnixFilePermissions(Fallback(ftp.CgiFilePermissions, "644")); }
		if ((string.Equals(fileName, "admin.pl", StringComparison.OrdinalIgnoreCase)) || (string.Equals(fileName, "ciwweb.pl", StringComparison.OrdinalIgnoreCase))) { return new UnixFilePermissions(Fallback(ftp.PublicPerlFilePermissions, "755")); }
		if (string.Equals(Path.GetExtension(fileName), ".pl", StringComparison.OrdinalIgnoreCase)) { return new UnixFilePermissions(Fallback(ftp.PerlFilePermissions, "644")); }
		return new UnixFilePermissions(Fallback(ftp.HtmlFilePermissions, "644"));
	}

	/// <summary>
	/// Only null or empty values fall back; a whitespace value is passed through unchanged.
	/// </summary>
	private static string Fallback(string value, string fallback)
	{
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	/// <summary>
	/// Example: "public_html/" and "\study1" combine into "public_html//\study1", become
	/// "public_html///study1", then "public_html/study1", which returns "public_html/study1/". If
	/// both are empty, "/" trims to "" and returns "(web root)".
	/// </summary>
	private static string ResolveRemoteRootLabel(BRASATEC.Desktop.Data.Lighthouse.Publishing.SelfHostedSurveyConnectionInfo profile)
	{
		string defaultRemoteFolder = profile.FtpConnectionInfo.DefaultRemoteFolder ?? string.Empty;
		string remoteSurveyPath = profile.RemoteSurveyPath ?? string.Empty;
		string combined = (defaultRemoteFolder + "/" + remoteSurveyPath).Replace("\\", "/");
		while (combined.Contains("//")) { combined = combined.Replace("//", "/"); }
		combined = combined.Trim('/');
		return combined.Length == 0 ? "(web root)" : combined + "/";
	}

	/// <summary>
	/// The root line gets no added slash because ResolveRemoteRootLabel already ends non-empty
	/// labels with "/".
	/// </summary>
	public static string ToText(RemoteStructureNode root)
	{
		StringBuilder builder = new StringBuilder();
		builder.AppendLine(root.Name + "  " + root.PermissionsDisplay);
		AppendChildren(builder, root, string.Empty);
		return builder.ToString();
	}

	/// <summary>
	/// A last child uses "└── " and passes blank padding to its descendants; any other child uses
	/// "├── " and passes "│   ", so the vertical line continues past its subtree to the next
	/// sibling. Directory names get a trailing "/".
	/// </summary>
	private static void AppendChildren(StringBuilder builder, RemoteStructureNode node, string indent)
	{
		for (int i = 0; i < node.Children.Count; i++)
		{
			RemoteStructureNode child = node.Children[i];
			bool isLast = (i == node.Children.Count - 1);
			string branch = isLast ? "└── " : "├── ";
			string childIndent = isLast ? "    " : "│   ";
			string name = child.IsDirectory ? child.Name + "/" : child.Name;
			builder.AppendLine(indent + branch + name + "  " + child.PermissionsDisplay);
			AppendChildren(builder, child, indent + childIndent);
		}
	}
}
