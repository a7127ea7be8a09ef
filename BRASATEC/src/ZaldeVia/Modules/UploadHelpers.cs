/*
 * Builds the folder of files a study needs to run on a local or remote web server, and can open
 * the study's admin module in a browser with stored admin credentials. UploadStudy drives the
 * upload. It creates admin and admin\db_setup, then writes the identifier, layout and
 * questionnaire files. The layout file's hash header is written before the questionnaire, because
 * the questionnaire writer receives that header. Next come the config, access and path files, the
 * CBC, CVA and MaxDiff design files, the Perl scripts in cgi-bin, the graphics folder and the
 * redirect pages. AutoOpenAdminModule reads the admin redirect page back from the server and posts
 * a login form from a temporary HTML file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Data;
using System.Windows.Forms;
using Alphaleonis.Win32.Filesystem;
using HtmlAgilityPack;
using BRASATEC.Shared.CalvaVel.PerlWriter;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.Logit.Project;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Interfaces;
using Web.Shared.Validation.Models;
using LighthouseStudio.Core.Classes.Upload;
using LighthouseStudio.Core.Classes;
using LighthouseStudio.Core;
using LighthouseStudio.Core.Extensions;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions.Interfaces;
using BRASATEC.Design.MaxDiff.Core;
using BRASATEC.Files.Design.Binary;
using BRASATEC.Files.Design.Binary.MaxDiff.Writer;
using File = Alphaleonis.Win32.Filesystem.File;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using Path = Alphaleonis.Win32.Filesystem.Path;
using DirectoryInfo = Alphaleonis.Win32.Filesystem.DirectoryInfo;
using FileInfo = Alphaleonis.Win32.Filesystem.FileInfo;

namespace BRASATEC.ZaldeVia.Modules
{
	/// <summary>
	/// Static helpers only; nothing is shared between calls except the GlobalVariablesSingleton
	/// study name, which the config and HTML writers read instead of the project argument.
	/// </summary>
	public static class UploadHelpers
	{
		/// <param name="strDestinationPath">the file syste location to upload to </param>
		/// <param name="enumUploadMode">the destination location that the admin module will be used in </param>
		public static void UploadStudy(ILighthouseProject lighthouseProject, UploadMode uploadMode, string strDestinationPath, EUploadMode.Enum enumUploadMode, bool bIncludeAdmin, bool bIncludeLogin, IReporter oCallback, RemoteAccount oAccount, ILicenseManager licenseManager, CancellationToken cancellationToken, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration, DataManager dataManager, IEventManager eventManager, IDialogService dialogService, bool obfuscateQst = false)
		{
			// Cancellation takes two forms here: the token throws, while oCallback.CheckForCancel
			// makes the method return quietly, leaving whatever files were already written.
			cancellationToken.ThrowIfCancellationRequested();

			//set cursor to wait so file can upload
			var oldCursor = Cursor.Current;
			// The finally block restores the cursor on every exit path, including the early
			// returns on cancel and any exception thrown while writing files.
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// Preview uploads skip the design-file check, so a preview can run with missing
				// designs; those are generated further down.
				if (uploadMode != UploadMode.Preview)
				{
					//for a live upload to the web we will only allow it to succeed
					//if there are no problem with the design file

					var queries = new ErrorQueryList();
					DesignFileHelpers.CheckDesignFileExists(eventManager, ref queries);

					// Only entries of type Error stop the upload; other query types are ignored,
					// and the message of the first error is the exception text.
					if ( queries.Any(x => x.Type == ErrorQueryType.Error))
					{
						throw new Exception(queries.First(x => x.Type == ErrorQueryType.Error).Text);
					}
				}

				var cbcManager = lighthouseProject.CbcManager;
				var cvaManager = lighthouseProject.CvaManager;
				var maxDiffManager = lighthouseProject.MaxDiffManager;
				// Directories are created one level at a time: destination, then admin, then
				// admin\db_setup, which becomes strCGIPath for the identifier, layout and
				// questionnaire files.
				if (!Directory.Exists(strDestinationPath))
				{
					Directory.CreateDirectory(strDestinationPath);
				}

				string strCGIPath = strDestinationPath + @"\admin";
				if (!Directory.Exists(strCGIPath))
				{
					Directory.CreateDirectory(strCGIPath);
				}
				strCGIPath = strCGIPath + @"\db_setup";
				if (!Directory.Exists(strCGIPath))
				{
					Directory.CreateDirectory(strCGIPath);
				}

				string strIdentifierHeader = "";
				string strSymbolHeader = "";
				string strFileName = "";

				//////
				// Write Identifier File
				//////
				oCallback.SendMessage("Preparing identifiers file");
				// The returned identifier header is later passed to WriteQst alongside the symbol
				// header.
				strIdentifierHeader = lighthouseProject.SurveyAccessManager.UploadIdentifiers(strCGIPath, lighthouseProject, cancellationToken);


				//////
				// Write Symbol File
				//////
				oCallback.SendMessage("Preparing layout file");

				// Any old layout file is deleted first, so File.Create below always starts from an
				// empty file.
				strFileName = Path.Combine(strCGIPath, lighthouseProject.Name + "_layout.cgi");
				if (File.Exists(strFileName))
				{
					File.Delete(strFileName);
				}

				//get questions to upload
				ExportSymbolManager exportSymbolManager = new ExportSymbolManager(lighthouseProject);
				IEnumerable<UploadSymbol> uploadSymbols = exportSymbolManager.LoadUploadSymbols(SymbolUsageContext.Upload, oCallback, cancellationToken);
				// Loading symbols can be cancelled through the callback; returning here leaves the
				// admin folders in place but writes no layout file.
				if (oCallback.CheckForCancel())
				{
					return;
				}
				//format text for file and generate hash
				using (MemoryStream memoryStream = new MemoryStream())
				{
					// The writer must be disposed before hashing so its buffered text is flushed
					// into memoryStream; ToArray still works after the writer closes the stream.
					using (StreamWriter writer = new StreamWriter(memoryStream))
					{
						foreach (UploadSymbol uploadSymbol in uploadSymbols)
						{
							cancellationToken.ThrowIfCancellationRequested();

							// Symbols with no UploadType are left out of both the body and its
							// hash.
							if (uploadSymbol.UploadType == null)
							{
								continue;
							}
							// Each kept symbol becomes one "name,type" line ending in a bare \n,
							// e.g. name Q1 with type T gives "Q1,T\n".
							writer.Write(uploadSymbol.Name);
							writer.Write(",");
							writer.Write(uploadSymbol.UploadType);
							writer.Write("\n");
						}
					}

					// The hash covers only the body, so it changes whenever any written symbol
					// name or type changes.
					strSymbolHeader = EncryptionHelpers.SHA256Hash(memoryStream.ToArray());
					// File layout: the hash as UTF-8, a newline byte, then the body bytes exactly
					// as hashed.
					using (FileStream fileStream = File.Create(strFileName))
					{
						byte[] hashBytes = System.Text.Encoding.UTF8.GetBytes(strSymbolHeader);
						fileStream.Write(hashBytes, 0, hashBytes.Length);
						fileStream.WriteByte((byte)'\n');
						fileStream.Write(memoryStream.ToArray(), 0, memoryStream.ToArray().Length);
					}
				}

				//////
				// Write Qst File
				//////
				if (oCallback.CheckForCancel())
				{
					return;
				}
				using (QstWriter oQstWriter = new QstWriter(obfuscateQst))
				{
					oCallback.SendMessage("Preparing qst file");
					strFileName = Path.Combine(strCGIPath, lighthouseProject.Name + "_questionnaire.cgi");
					// The last argument marks preview uploads; the layout hash and identifier
					// header tie the questionnaire to the two files written before it.
					oQstWriter.WriteQst(lighthouseProject, strFileName, strSymbolHeader, strIdentifierHeader, uploadMode == UploadMode.Preview);
				}

				//////
				// Write Other Files
				//////
				if (oCallback.CheckForCancel())
				{
					return;
				}
				// Config and access files go straight into admin, not admin\db_setup, because they
				// are built from strDestinationPath rather than strCGIPath.
				WriteConfigFile(
					Path.Combine(strDestinationPath, "admin", lighthouseProject.Name + "_config.cgi"),
					lighthouseProject.ServerSettings, enumUploadMode, oAccount, dialogService);


				WriteUserAccessFile(Path.Combine(strDestinationPath, "admin", lighthouseProject.Name + "_access.cgi"), lighthouseProject.ServerSettings.Users);


				//////
				// Write Path File
				//////
				if (oCallback.CheckForCancel())
				{
					return;
				}
				oCallback.SendMessage("Preparing path file");

				strFileName = Path.Combine(strDestinationPath, "admin",
					lighthouseProject.Name + "_path.cgi");
				// The first argument is true for every mode except Web; the third is true only for
				// FOR_LOCAL_WEB, which selects fixed relative paths over the remote account's
				// paths.
				WritePathFile(
					!(uploadMode == UploadMode.Web),
					strFileName,
					enumUploadMode == EUploadMode.Enum.FOR_LOCAL_WEB, oAccount, symbolTable, configuration);


				//////
				// Write Conjoint Design File
				//////
				if (oCallback.CheckForCancel())
				{
					return;
				}
				oCallback.SendMessage("Preparing conjoint files");

				/// Copy over cbc designfiles that are changed
				for (int i = 0; i < cbcManager.Count; i++)
				{
					cancellationToken.ThrowIfCancellationRequested();


					// Source and target names differ only in folder: both are project name plus
					// the exercise's DesignFileNameSuffix, so an existing target is overwritten.
					CbcExercise oExercise = cbcManager.GetExercise(i);
					// When a design file exists in the study folder it is copied over the target.
					// Otherwise a preview-only design is generated, and only for Preview. For
					// CBC this also requires that a random-task question with the exercise's
					// prefix exists.
					strFileName = lighthouseProject.StudyFolder + @"\" + lighthouseProject.Name +  oExercise.DesignFileNameSuffix;
					if (File.Exists(strFileName))
					{
						File.Copy(strFileName,
							strDestinationPath + @"\admin\" + lighthouseProject.Name + oExercise.DesignFileNameSuffix,true);
					}
					else if (uploadMode == UploadMode.Preview)
					{
						// The prefix is looked up for random-task questions, and a negative first
						// index means no such question exists, so no preview design is written.
						var fileQuestionPrefix = oExercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK);
						if (lighthouseProject.QuestionManager.GetFirstIdxOfPrefix(fileQuestionPrefix) >= 0)
						{
							var strTempDesignFile = strDestinationPath + @"\admin\" +
													lighthouseProject.Name + oExercise.DesignFileNameSuffix;
							// The highest question number under the prefix sets how many tasks the
							// preview design holds.
							int lNumTasks = lighthouseProject.QuestionManager.GetMaxQuestionNumFromPrefix(fileQuestionPrefix);
							// Invoke runs the design writer on the application's dispatcher thread
							// and blocks until it finishes, so the file exists before the loop
							// moves on.
							System.Windows.Application.Current.Dispatcher.Invoke(() =>
							{
								CbcDesignFile oDesignFile =
									new CbcDesignFile(lighthouseProject);
								oDesignFile.WritePreviewDesignFile(strTempDesignFile, oExercise, lNumTasks);
							});
						}
					}
				}

				/// Copy over cva designfiles that are changed
				for (int i = 0; i < cvaManager.Count; i++)
				{
					cancellationToken.ThrowIfCancellationRequested();


					CvaExercise oExercise = cvaManager.GetExercise(i);
					strFileName = lighthouseProject.StudyFolder + @"\" + lighthouseProject.Name + oExercise.DesignFileNameSuffix;
					if (File.Exists(strFileName))
					{
						File.Copy(strFileName,
							strDestinationPath + @"\admin\" + lighthouseProject.Name + oExercise.DesignFileNameSuffix,true);
					}
					else if (uploadMode == UploadMode.Preview)
					{
						// Unlike CBC, CVA preview designs are always generated, with the task
						// count taken from questions prefixed by the exercise name plus an
						// underscore.
						var strTempDesignFile = strDestinationPath + @"\admin\" + lighthouseProject.Name + oExercise.DesignFileNameSuffix;
						System.Windows.Application.Current.Dispatcher.Invoke(() =>
						{
							CvaDesignFile oDesignFile = new CvaDesignFile();
							oDesignFile.WritePreviewDesignFile(strTempDesignFile, oExercise,
								lighthouseProject.QuestionManager.GetMaxQuestionNumFromPrefix(oExercise.Name + "_"));
						});
					}
				}

				for (int i = 0; i < maxDiffManager.Count; i++)
				{
					cancellationToken.ThrowIfCancellationRequested();

					var maxDiffExercise = maxDiffManager.GetExercise(i);
					var maxDiffDesignFileName = lighthouseProject.StudyFolder + @"\" + lighthouseProject.Name + maxDiffExercise.DesignFileNameSuffix;
					var maxDiffDesignDestination = strDestinationPath + @"\admin\" + lighthouseProject.Name + maxDiffExercise.DesignFileNameSuffix;
					if (File.Exists(maxDiffDesignFileName))
					{
						File.Copy(
							maxDiffDesignFileName,
							maxDiffDesignDestination,
							true);
					}
					else if (uploadMode == UploadMode.Preview)
					{
						var strTempDesignFile = maxDiffDesignDestination;
						System.Windows.Application.Current.Dispatcher.Invoke(() =>
						{
							// Design dimensions (included items, set count, items per set) come
							// from the exercise combined with the project's list, question and
							// CalvaVel managers.
							var designFileInfo = 
								maxDiffExercise.GetDesignFileInfo(
									lighthouseProject.ListManager, 
									lighthouseProject.QuestionManager, 
									lighthouseProject.CalvaVelManager

								);
							// The designer is built with null arguments and used only to create a
							// preview design; its result is read through Value without a check.
							var designer = new MaxDiffDesigner(null, null) as IMaxDiffDesigner;
							var designResult = designer.CreatePreviewDesign(designFileInfo.IncludedItems, designFileInfo.SetCount, designFileInfo.ItemsPerSet);

							// The preview is written as a single-version binary design
							// (VersionCount = 1) to the same destination a real design would be
							// copied to.
							BRASATEC.Files.Writers.MaxDiff.Design.Binary.MaxDiffDesignBinaryFileWriter.WriteDesign(
								strTempDesignFile, 
								designResult.Value.Design, 
								designFileInfo, 
								new MaxDiffGenerationSettings{VersionCount = 1}
							);
						});
					}
					
				}

				//////
				// Copy over cgi-bin
				//////
				if (oCallback.CheckForCancel())
				{
					return;
				}
				oCallback.SendMessage("Preparing cgi-bin folder");

				strCGIPath = Path.Combine(strDestinationPath, "cgi-bin");
				if (!Directory.Exists(strCGIPath))
				{
					Directory.CreateDirectory(strCGIPath);
				}

				// Scripts come from the Server\cgi-bin folder under the application path; only
				// files whose extension is exactly ".pl" are copied, excluding the two listed
				// names.
				var directory = new DirectoryInfo(Path.Combine(GlobalVariablesSingleton.ApplicationPath, "Server", "cgi-bin"));
				var filesToSkip = new[] { "perltools.pl", "stringrandom.pl" };
				var files = directory.GetFiles().Where(f => f.Extension == ".pl" && !filesToSkip.Contains(f.Name));
				foreach (var file in files)
				{
					string strTargetPath = Path.Combine(strCGIPath, file.Name);
					// Copies overwrite existing scripts, so each upload refreshes cgi-bin.
					file.CopyTo(strTargetPath, true);
				}

				// If we are using relative pathing
				if (uploadMode == UploadMode.Web)
				{
					//////
					// Copy over graphics
					//////
					oCallback.SendMessage("Preparing graphics folder");

					strFileName = lighthouseProject.StudyFolder + @"\graphics";
					if (Directory.Exists(strFileName))
					{
						// The study's graphics folder is copied whole; when it is missing an empty
						// graphics folder is created, so the target always has one.
						FolderHelpers.CopyFolder(strFileName, Path.Combine(new string[] {strDestinationPath, "graphics" }), true);
					}

					///// if not use empty folder instead
					else
					{
						strCGIPath = Path.Combine(strDestinationPath, "graphics");
						if (!Directory.Exists(strCGIPath))
						{
							Directory.CreateDirectory(strCGIPath);
						}

					}
				}

				//////
				// Make html files for login and admin
				//////
				oCallback.SendMessage("Preparing html files");

				// Both login.html and admin.html are always written; admin.html is then removed
				// below when the admin page is not wanted.
				PrintLoginAdminPage(
					strDestinationPath,
					enumUploadMode,
					oAccount);

				//clean up and get rid of unused files
				if (!bIncludeAdmin)
				{
					// This is the "admin.html" file written by PrintLoginAdminPage.
					strFileName = Path.Combine(strDestinationPath, "admin.html");
					if (File.Exists(strFileName))
					{
						File.Delete(strFileName);
					}
				}
				
				// A temp folder left under admin is deleted as the final step of a finished
				// upload.
				strFileName = strDestinationPath + @"\admin\temp";
				if (Directory.Exists(strFileName))
				{
					FolderHelpers.SynchronouslyDeleteDirectory(strFileName, true);
				}
			}
			finally
			{
				//restore cursor
				Cursor.Current = oldCursor;
			}
		}//UploadStudy()

		#region private helper functions

		/// <summary>
		/// Writes "key:value" lines. FOR_LOCAL_WEB gives an SQLite database named after the current
		/// study at localhost, with empty port, user, password and driver. FOR_REMOTE_WEB copies
		/// the remote account's database settings, or, when the account says environment variables
		/// hold them, writes no database lines and only shows a notice. Any other mode also writes
		/// no database lines.
		/// </summary>
		public static void WriteConfigFile(string fileName, ServerSettings serverSettings,
			EUploadMode.Enum uploadLocation, RemoteAccount remoteAccount, IDialogService dialogService)
		{
			var sb = new System.Text.StringBuilder();

			switch (uploadLocation)
			{
				case EUploadMode.Enum.FOR_LOCAL_WEB:
					sb.AppendLine("database_type:SQLite");
					sb.AppendLine("database_name:" + GlobalVariablesSingleton.Study.Name);
					sb.AppendLine("database_address:localhost");
					sb.AppendLine("database_port:");
					sb.AppendLine("database_username:");
					sb.AppendLine("database_password:");
					sb.AppendLine("database_driver:");
					break;
				case EUploadMode.Enum.FOR_REMOTE_WEB:
					if (!remoteAccount.Database.UseEnvironmentVariables)
					{
						sb.AppendLine("database_type:" +
						              global::LighthouseStudio.Core.Abstractions.DatabaseServerTypeExtensions.ToPerlDriver(remoteAccount.Database.Server));
						sb.AppendLine("database_name:" + remoteAccount.Database.Name);
						sb.AppendLine("database_address:" + remoteAccount.Database.HostName);
						sb.AppendLine("database_port:" + remoteAccount.Database.Port);
						sb.AppendLine("database_username:" + remoteAccount.Database.UserName);
						sb.AppendLine("database_password:" + remoteAccount.Database.Password);
						sb.AppendLine("database_driver:" + remoteAccount.Database.CustomDriver);
					}
					else
					{
						string message =
							"The remote account specifies that the server will use environment variables to store database information. " +
							"The survey will not work correctly if these have not been configured. Please see Appendix F the documentation for more information.";
						dialogService.Present(message, "Upload");
					}

					break;
			}

			// Zero or negative MaxDatabaseFields leaves the limit out, e.g. 0 writes nothing while
			// 500 writes "database_max_fields_table:500".
			if (serverSettings.MaxDatabaseFields > 0)
			{
				sb.AppendLine("database_max_fields_table:" + serverSettings.MaxDatabaseFields);
			}

			if (!string.IsNullOrWhiteSpace(serverSettings.RespNumStart))
			{
				sb.AppendLine("respnum_start:" + serverSettings.RespNumStart);
			}

			// UTF8Encoding(false) writes no byte-order mark, so the first key starts at byte zero
			// for the Perl reader.
			File.WriteAllText(fileName, sb.ToString(), new System.Text.UTF8Encoding(false));
		}

		public static void WriteUserAccessFile(string fileName, AdminModuleCredentials[] users)
		{
			// The users array is written as one serialized Perl object, again in UTF-8 without a
			// byte-order mark.
			File.WriteAllText(fileName, users.ToSerializedPerlObject(), new System.Text.UTF8Encoding(false));
		}


		/// <summary>
		/// Writes two lines: the admin path, then the graphics path. With defaults they are
		/// "../admin/" and either "../graphics/" (Web) or "@../../graphics/" (other modes).
		/// Otherwise both come from the remote account, with embedded script converted to embedded
		/// Perl.
		/// </summary>
		private static void WritePathFile(bool bUseStudyGraphicsFolder, string strFilename, bool bUseDefaults,	RemoteAccount oRemoteAccount, ICalvaVelSymbolTable symbolTable, ICalvaVelConfiguration configuration)
		{
			var sb = new System.Text.StringBuilder();

			if (bUseDefaults)
			{
				sb.AppendLine("../admin/");
				sb.AppendLine((bUseStudyGraphicsFolder ? "@../" : "") + "../graphics/");
			}
			else
			{
				sb.AppendLine(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oRemoteAccount.AdminPath, symbolTable, configuration));
				sb.AppendLine(ScriptMethods.EmbeddedScriptToEmbeddedPerl(oRemoteAccount.GraphicsPath, symbolTable, configuration));
			}
			File.WriteAllText(strFilename, sb.ToString(), new System.Text.UTF8Encoding(false));
		}
		/// <summary>
		/// Writes login.html and admin.html as pages that redirect at once to a script. Index i
		/// pairs each page with its script base name, so login.html goes to ciwweb and admin.html
		/// goes to admin.
		/// </summary>
		private static void PrintLoginAdminPage(string strDestinationPath, EUploadMode.Enum enumUploadMode, RemoteAccount oRemoteAccount)
		{
			//write out new login and pass pages
			var strFileName = new[] { "login.html", "admin.html" };
			var strSubFileName = new[] { "ciwweb", "admin" };
			string strExe = "";
			string strOutPath = "";

			// Both known modes use ".pl". Local uses the relative "cgi-bin/" and remote uses the
			// account's CgiBinPath. Any other mode leaves both empty, giving a bare
			// "admin?hid_studyname=…" target.
			switch (enumUploadMode)
			{
				case EUploadMode.Enum.FOR_LOCAL_WEB:
					strExe = ".pl";
					strOutPath = @"cgi-bin/";
					break;
				case EUploadMode.Enum.FOR_REMOTE_WEB:
					strExe = ".pl";
					strOutPath = oRemoteAccount.CgiBinPath;
					break;
				default:
					break;
			}

			for (var i = 0; i < strFileName.Length; i++)
			{
				var strFileNameAndPath = Path.Combine(strDestinationPath, strFileName[i]);
				var file = new FileInfo(strFileNameAndPath);
				// A read-only existing page stops the whole upload with an exception rather than
				// being overwritten.
				if (file.Exists)
				{
					if (file.IsReadOnly)
					{
						throw new Exception("Cannot delete " + strFileNameAndPath + ".");
					}
					file.Delete();
				}

				using (StreamWriter oWrite = new StreamWriter(strFileNameAndPath))
				{
					//write file
					oWrite.WriteLine("<!DOCTYPE html>");
					oWrite.WriteLine("<html>");
					oWrite.WriteLine("<head>");
					oWrite.WriteLine("<!-- Northwind Research Web Interviewing System - Lighthouse Studio  -->");
					oWrite.WriteLine("<!-- Copyright Northwind Research, Inc. 1998-" + DateTime.Now.ToString("yyyy") +
														" - www.northwind-research.example - USA - (555) 010-0100 -->");
					oWrite.WriteLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\">");
					oWrite.WriteLine("<meta name=\"robots\" content=\"noindex, nofollow\">");
					oWrite.WriteLine("<meta http-equiv=\"pragma\" content=\"no-cache\">");
					// The refresh URL is path + script + extension + study name, e.g. local gives
					// "cgi-bin/admin.pl?hid_studyname=Name"; AutoOpenAdminModule later parses
					// exactly this attribute back out.
					oWrite.Write("<meta http-equiv=\"refresh\" content=\"0;URL=" + strOutPath + strSubFileName[i] +
					             strExe + "?hid_studyname=" + GlobalVariablesSingleton.Study.Name);
					oWrite.WriteLine("\">");
					oWrite.WriteLine("</head>");
					oWrite.WriteLine("<body></body>");
					oWrite.WriteLine("</html>");
				}
			}
		}//PrintLoginAdminPage()
		#endregion



		/// <summary>
		/// Downloads the page at strAdminLink, expected to be the admin.html redirect written
		/// above, and takes its script path and study name. It then writes a temporary page whose
		/// form posts the admin user's encoded credentials to that script and submits itself, and
		/// opens that page. Errors are shown as dialogs, not thrown.
		/// </summary>
		public static void AutoOpenAdminModule(
			ILighthouseProject lighthouseProject,
			string strAdminLink,
			IDialogService dialogService)
		{
			try
			{
				string strUrl = "";
				string strHtml = "";
				string strError = "";

				// Group 1 is the refresh target up to the '?', group 2 the study name; matching
				// ignores case and lets ".*?" span line breaks.
				Regex cgiBinRegex = new Regex(@"http-equiv=""refresh"" content=""0;url=([^?]+).*?hid_studyname=([^&\""]+).*?""", RegexOptions.IgnoreCase | RegexOptions.Singleline);

				//Removes the filename at the end of the url and replaces it with the cgi-bin value extracted from the admin module default file
				Regex replaceServerUrlRegex = new Regex("(.*)/.*$", RegexOptions.Compiled);
				// A failed fetch ends in the general catch below, which shows the error text from
				// GetWebPage.
				if (!TestManager.GetWebPage(lighthouseProject, strAdminLink, ref strHtml, ref strError, ref strUrl, new DummyReporter())) 
				{
					throw new Exception(strError);
				}
				Match cgiBinMatch = cgiBinRegex.Match(strHtml);
				if (!cgiBinMatch.Success)
				{
					throw new Exception("Unable to find cgi-bin path for admin module");
				}
				// The greedy group keeps everything before the last '/', so a link
				// "a/b/admin.html" with target "cgi-bin/admin.pl" gives "a/b/cgi-bin/admin.pl"; a
				// bad result raises UriFormatException.
				Uri urlUri = new Uri(replaceServerUrlRegex.Match(strAdminLink).Groups[1].Value + "/" + cgiBinMatch.Groups[1].Value);

				AdminModuleCredentials administratorCredentials = lighthouseProject.ServerSettings.AdminUser;
				string decryptString = "username=" + administratorCredentials.UserName + "&password=" + 
					administratorCredentials.Password;

				// Some hosts will mangle the POST fields of the admin during its redirect if it looks like an 
				// encrypted password. To prevent this, we encrypt the crediental data with a dead simple algorithm
				// to prevent post mangling.
				decryptString = System.Text.Encoding.UTF8.GetBytes(decryptString)
					.Select(b => (b - 30).ToString("00"))
					.Aggregate((x,y) => x + y);

				// A new unique temp folder is asked for each time; it is created if missing, and
				// an old autoadmin.html is removed so the writer starts fresh.
				DirectoryInfo oTempDir = new DirectoryInfo(StudyHelpers.GetUniqueTempFolder());
				string tempFile = Path.Combine(oTempDir.FullName, "autoadmin.html");
				if (!oTempDir.Exists)
				{
					oTempDir.Create();
				}

				if (File.Exists(tempFile))
				{
					File.Delete(tempFile);
				}

				//build new login page
				using (StreamWriter write = new StreamWriter(tempFile))
				{
					write.WriteLine("<!DOCTYPE html>");
					write.WriteLine("<html>");
					write.WriteLine("<head>");
					write.WriteLine();
					write.WriteLine("<!-- Northwind Research Web Interviewing System - Lighthouse Studio " + ZaldeViaConstants.FullVersionUnderscores + " -->");
					write.WriteLine("<!-- Copyright Northwind Research, Inc. 1998-" + DateTime.Now.ToString("yyyy") +
														" - www.northwind-research.example - USA - (555) 010-0100 -->");
					write.WriteLine();
					write.WriteLine("</head>");
					write.WriteLine("<body>");
					write.WriteLine();
					// The form posts to the escaped script URL with fixed hidden fields selecting
					// the study summary page, plus the encoded credentials in field "s".
					write.WriteLine("<form name=\"mainform\" method=\"post\" action=\"" + Uri.EscapeUriString(urlUri.ToString()) + "\">");
					write.WriteLine();
					write.WriteLine( "<input type=\"hidden\" name=\"hid_studyname\" value=\"" + GlobalVariablesSingleton.Study.Name + "\">");
					write.WriteLine( "<input type=\"hidden\" name=\"hid_page\" value=\"study_summary\">");
					write.WriteLine( "<input type=\"hidden\" name=\"hid_javascript\" value=\"1\">");
					write.WriteLine("<input type=\"hidden\" name=\"s\" value=\"" + decryptString + "\">");
					write.WriteLine();
					write.WriteLine("<script type=\"text/javascript\">");
					write.WriteLine("<!--");
					write.WriteLine();
					// The inline script submits the form as soon as the page loads, so opening the
					// file logs straight into the admin module.
					write.WriteLine("document.mainform.submit();");
					write.WriteLine();
					write.WriteLine("//-->");
					write.WriteLine("</script>");
					write.WriteLine("</form>");
					write.WriteLine("</body>");
					write.WriteLine("</html>");
				}

				SystemHelpers.OpenUrl(tempFile, dialogService);
			}
			catch (System.UriFormatException)
			{
				// UriFormatException is caught before the general handler so an unusable link gets
				// its own message naming the link.
				dialogService.Present(strAdminLink + " is not a valid url.", "Lighthouse Studio");
			}
			catch (Exception e)
			{
				// Any other failure, including the fetch and regex errors thrown above, is
				// reported by its message with an error icon.
				dialogService.Present(e.Message, "Lighthouse Studio", icon: UserInteractionIcon.Error);
			}
		}


	}
}
