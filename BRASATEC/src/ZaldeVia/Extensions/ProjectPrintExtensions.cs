/*
 * Extension methods on ILighthouseProject that turn a study into printed output: a text file
 * written through an IQuickPrint callback, an HTML or PDF rendering of the whole survey,
 * paper-and-pencil interview files for each CBC, CVA and MaxDiff exercise, and a CSV header
 * template for accumulated paper data. The graphical and paper-and-pencil paths share one shape:
 * work on a cloned project, write a "_qst.cgi" questionnaire and place each exercise's design file
 * in a working folder, ask the local test server through PerlToolsApiProvider to render HTML, then
 * copy the result and the project's graphics folder to the destination. PDF output adds a step:
 * each rendered page is printed by a hidden WebView2 on its own STA thread, and PdfSharp merges
 * the pages. Most failures end in a DialogService message rather than an exception reaching the
 * caller.
 */
using LighthouseStudio.Core.Extensions;
using LighthouseStudio.Core.WPF.Views;
using Microsoft.Win32;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using BRASATEC.Design.MaxDiff.Abstractions;
using BRASATEC.Design.MaxDiff.Abstractions.Interfaces;
using BRASATEC.Design.MaxDiff.Core;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.LighthouseStudio;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.File.Core;
using BRASATEC.Files.MaxDiff.Design.Abstractions;
using BRASATEC.Files.Writers.MaxDiff.Design.Binary;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace BRASATEC.ZaldeVia.Extensions
{
	/// <summary>
	/// Holds only static extension methods and one private info class, so it keeps no state between
	/// calls; everything comes from the project passed in and LighthouseApplicationSingleton.
	/// </summary>
	public static class ProjectPrintExtensions
	{
		/// <summary>
		/// Asks for a target file, then lets quickPrint write into a PrintToTextFile between
		/// StartPrint and EndPrint. A cancelled dialog does nothing. Every exception, including the
		/// read-only one thrown below, is caught and shown as an error dialog, so the caller never
		/// sees a failure.
		/// </summary>
		public static void QuickPrint(this ILighthouseProject lighthouseProject, string title, IQuickPrint quickPrint, string dialogTitle = null, string fileName = null)
		{
			BRASATEC.ZaldeVia.Interfaces.IPrintToFile printToFile = new PrintToTextFile();

			var initialDirectory = lighthouseProject.PrintSettings.Path;
			if (!Directory.Exists(initialDirectory))
			{
				// Handle the folder being deleted.
				initialDirectory = lighthouseProject.GetProjectFolder();
			}

			// An explicit fileName wins over the remembered one. Only an empty string falls back
			// to "Print Study" plus the writer's extension; if both sources are null the dialog
			// simply gets a null name.
			var fileNameDefault = fileName ?? lighthouseProject.PrintSettings.TextFile;
			if (fileNameDefault == "")
			{
				fileNameDefault = "Print Study" + printToFile.Extension;
			}

			try
			{
				// A given dialogTitle replaces the default prefix, and title is always appended,
				// e.g. a null dialogTitle and title "Study1" give "Print Study to File - Study1".
				var saveFileDialog = new SaveFileDialog
				{
					FileName = fileNameDefault,
					InitialDirectory = initialDirectory,
					Title = (dialogTitle ?? "Print Study to File - ") + title,
					Filter = printToFile.Filter,
				};

				if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog) == true)
				{
					// The writer's extension is forced whatever the user typed, e.g. "notes.doc"
					// becomes "notes" plus Extension. The resulting path can name a different file
					// than the one the dialog checked, so an existing file is dealt with here.
					var path = Path.ChangeExtension(saveFileDialog.FileName, printToFile.Extension);
					if (File.Exists(path))
					{
						var fileInfo = new System.IO.FileInfo(path);
						// A read-only file is not removed; the exception ends in the catch below
						// with this text as the message. A writable file is deleted so printing
						// starts from nothing.
						if (fileInfo.IsReadOnly)
						{
							throw new Exception("The file '" + path + "' is currently a read-only file. Please delete the file manually or choose another file.");
						}
						fileInfo.Delete();
					}

					// Folder and file name are remembered before printing starts, so they persist
					// for the next call even if printing then fails.
					lighthouseProject.PrintSettings.Path = Path.GetDirectoryName(path);
					lighthouseProject.PrintSettings.TextFile = Path.GetFileName(path);

					// An empty option table is handed to the callback; nothing here reads it
					// afterwards.
					var printOptionInfo = new Hashtable();

					printToFile.ShowIndex = false;
					// Order matters: StartPrint opens the path with the project label, the
					// callback writes into the writer, and EndPrint finishes the file. If the
					// callback throws, EndPrint is not reached and control goes straight to the
					// catch.
					printToFile.StartPrint(path, lighthouseProject.GetProjectLabel());
					quickPrint.QuickPrint(printToFile, printOptionInfo);

					printToFile.EndPrint();

					// The open offer appears only when the file is actually on disk; Yes hands the
					// path to Process.Start.
					if (File.Exists(path) && LighthouseApplicationSingleton.Instance.DialogService.Present("The file saved successfully.  Would you like to open it?", "Save successful", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes)
					{
						Process.Start(path);
					}
				}
			}
			catch (Exception ex)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while printing: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
			}
		}
		
		/// <summary>
		/// Renders the study and returns the exported ".html" or ".pdf" path in exportPath. It
		/// returns null when the user declines to overwrite, no question is selected, verification
		/// finds errors, or an OperationCanceledException or IgnoredException occurs; other
		/// exceptions reach the caller. Text output is rejected with NotSupportedException.
		/// </summary>
		public static string PrintGraphical(this ILighthouseProject lighthouseProject, PrintSurveyMethod printMethod, string exportPath, IProgress<ProgressUpdate> progress)
		{
			// Blocks the caller until a hidden WebView2, hosted in an off-screen window on a
			// dedicated STA thread with its own dispatcher loop, has printed htmlPath to pdfPath.
			// Any worker failure is captured and rethrown here wrapped as "PDF generation failed".
			void ConvertHtmlToPdf(string htmlPath, string pdfPath)
			{
				// The "N" format gives 32 hex digits without hyphens, so every conversion gets a
				// fresh WebView2 profile folder, which is removed in the finally below.
				var userDataFolder = Path.Combine(Path.GetTempPath(), $"ZaldeViaView2UserData_{Guid.NewGuid():N}");
				// exception and doneEvent are shared with the worker thread; the caller reads
				// exception only after WaitOne returns, and doneEvent is the only synchronisation
				// between them.
				Exception exception = null;
				ManualResetEvent doneEvent = new(false);
				Thread thread = new(() =>
				{
					try
					{
						var webView = new Microsoft.Web.WebView2.Wpf.WebView2
						{
							Width = 800,
							Height = 600,
							Visibility = Visibility.Hidden,
							CreationProperties = new Microsoft.Web.WebView2.Wpf.CoreWebView2CreationProperties
							{
								UserDataFolder = userDataFolder
							}
						};
						// WebView2 needs a window and a dispatcher to come alive; this one is
						// hidden, minimised and placed far off-screen so nothing visible appears.
						// Loaded fires after Show below.
						var window = new Window
						{
							Width = 800,
							Height = 600,
							Left = -10000,
							Top = -10000,
							Visibility = Visibility.Hidden,
							ShowInTaskbar = false,
							ShowActivated = false,
							WindowState = WindowState.Minimized,
							WindowStyle = WindowStyle.None,
							Content = webView
						};

						window.Loaded += async (a, __) =>
						{
							try
							{
								// CoreWebView2 is null until this await completes, so the handler
								// is attached and navigation started only afterwards.
								await webView.EnsureCoreWebView2Async();

								// The handler is subscribed before Source is set below, so the
								// completion of that navigation cannot be missed.
								webView.NavigationCompleted += async (_, f) =>
								{
									try
									{
										var printSettings = webView.CoreWebView2.Environment.CreatePrintSettings();

										// CoreWebView2PrintSettings margins are in inches, giving
										// half-inch margins on each side.
										printSettings.MarginTop = 0.5d;
										printSettings.MarginBottom = 0.5d;
										printSettings.MarginLeft = 0.5d;
										printSettings.MarginRight = 0.5d;

										await webView.CoreWebView2.PrintToPdfAsync(pdfPath, printSettings);
									}
									catch (Exception p)
									{
										exception = p;
									}
									finally
									{
										// Runs on success and failure alike: tears down the
										// control and window, ends this thread's dispatcher so
										// Dispatcher.Run below returns and the thread exits, and
										// releases the waiting caller. Without Set the caller
										// would wait forever.
										webView.Dispose();
										window.Close();

										Dispatcher.CurrentDispatcher.InvokeShutdown();

										doneEvent.Set();
									}
								};

								// Setting Source starts navigation. new Uri needs an absolute
								// path; a relative one throws and is caught just below.
								webView.Source = new Uri(htmlPath);
							}
							catch (Exception ex)
							{
								// A failure before navigation completes takes the same teardown
								// path, so the thread still ends and the caller is released.
								exception = ex;

								webView.Dispose();
								window.Close();

								Dispatcher.CurrentDispatcher.InvokeShutdown();

								doneEvent.Set();
							}
						};

						window.Show();

						// Pumps this thread's messages until InvokeShutdown is called in a
						// handler; the async handlers above continue on this dispatcher.
						System.Windows.Threading.Dispatcher.Run();
					}
					catch (Exception ex)
					{
						// Catches failures raised while building the controls or escaping the
						// dispatcher loop, and still releases the caller.
						exception = ex;
						doneEvent.Set();
					}
				});

				// WebView2 and WPF controls need a single-threaded apartment, and the state must
				// be set before Start.
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();

				// Waits with no timeout; the worker's every exit path calls Set.
				doneEvent.WaitOne();

				try
				{
					if (exception != null)
					{
						throw new Exception("PDF generation failed", exception);
					}
				}
				finally
				{
					try
					{
						// A failed delete is only traced, so it neither hides a PDF error nor
						// fails a successful conversion.
						if (Directory.Exists(userDataFolder))
						{
							Directory.Delete(userDataFolder, recursive: true);
						}
					}
					catch (Exception ex)
					{
						Trace.WriteLine($"{DateTime.Now} Could not delete WebView2 user-data folder '{userDataFolder}': {ex.Message}");
					}
				}
			}

			// Appends every page of each input in array order into one new document, saved once at
			// the end. Import mode is what allows pages to be added to another document, and every
			// listed file must exist or PdfReader.Open throws.
			void MergePdfs(string[] pdfFiles, string outputPath)
			{
				using PdfDocument outputDocument = new();
				foreach (var file in pdfFiles)
				{
					using PdfDocument input = PdfReader.Open(file, PdfDocumentOpenMode.Import);
					foreach (PdfPage page in input.Pages)
					{
						outputDocument.AddPage(page);
					}
				}
				outputDocument.Save(outputPath);
			}

			// This is the first statement actually executed; the local functions above and below
			// are only declarations.
			if (printMethod == PrintSurveyMethod.Text)
			{
				throw new NotSupportedException("PrintGraphicalStudy does not support text.");
			}

			// Writes "<label>_qst.cgi" into path and places each exercise's design file beside it:
			// an existing design is copied over any earlier copy, a missing one is generated as a
			// preview design straight into path.
			void PrepareFiles(ILighthouseProject p, string path, PreviewType previewType)
			{
				Directory.CreateDirectory(path);

				using (QstWriter qstWriter = new QstWriter(true))
				{
					var qstFilename = path + "\\" + p.GetProjectLabel() + "_qst.cgi";
					qstWriter.WriteQst(p, qstFilename, "", "", true);
				}

				if (p.CbcManager.Count > 0)
				{
					for (int i = 0; i < p.CbcManager.Count; i++)
					{
						var exercise = p.CbcManager[i];
						var prefix = QuestionType.CbcRandom.GetQuestionPrefix(exercise.Name);

						// CBC exercises with no random-task question have nothing to print, so no
						// design file is placed for them.
						if (p.QuestionManager.GetFirstIdxWithPrefix(prefix) < 0)
						{
							continue;//no tasks in this exercise
						}

						var origLocation = exercise.GetDesignFilePath();
						var destLocation = Path.Combine(path, Path.GetFileName(origLocation));
						if (!File.Exists(origLocation))
						{
							//if the design file is not present need to generate
							var maxQuestionNum = p.QuestionManager.GetMaxQuestionNumWithPrefix(prefix);
							var cbcWriter = new CbcDesignFile(p);
							cbcWriter.WritePreviewDesignFile(destLocation, exercise, maxQuestionNum);
						}
						else
						{
							File.Copy(origLocation, destLocation, true);
						}
					}
				}

				if (p.CvaManager.Count > 0)
				{
					for (int i = 0; i < p.CvaManager.Count; i++)
					{
						var exercise = p.CvaManager[i];

						// CVA exercises are not skipped when they have no questions; their
						// question prefix is the exercise name plus "_".
						var origLocation = p.CvaManager[i].GetDesignFilePath();
						var destLocation = Path.Combine(path, Path.GetFileName(origLocation));
						if (!File.Exists(origLocation))
						{
							var cvaWriter = new CvaDesignFile();
							cvaWriter.WritePreviewDesignFile(destLocation, exercise, p.QuestionManager.GetMaxQuestionNumWithPrefix(exercise.Name + "_"));
						}
						else
						{
							File.Copy(origLocation, destLocation, true);
						}
					}
				}

				if (p.MaxDiffManager.Count > 0)
				{
					for (var i = 0; i < p.MaxDiffManager.Count; i++)
					{
						var maxDiffExercise = p.MaxDiffManager[i];

						var origLocation = maxDiffExercise.GetDesignFilePath();
						var destLocation = Path.Combine(path, Path.GetFileName(origLocation));
						if (!File.Exists(origLocation))
						{
							// Item list, set count and items per set come from the exercise's
							// list, question and CalvaVelManager data, and the same info is
							// written into the binary design.
							var designFileInfo = maxDiffExercise.GetDesignFileInfo(
									p.ListManager,
									p.QuestionManager,
									p.CalvaVelManager);
#pragma warning disable CA1303
							IMaxDiffDesigner designer = new MaxDiffDesigner(logger: null, maxDiffDesignerTimeOut: null);
							var designResult = designer.CreatePreviewDesign(designFileInfo.IncludedItems, designFileInfo.SetCount, designFileInfo.ItemsPerSet, default);
#pragma warning restore CA1303

							// The generated preview design is written as a single version.
							MaxDiffDesignBinaryFileWriter.WriteDesign(destLocation, designResult.Value.Design, designFileInfo, new MaxDiffGenerationSettings { VersionCount = 1 });
						}
						else
						{
							File.Copy(origLocation, destLocation, true);
						}
					}
				}
			}

			// Prepares the working folder, then asks the local test server to render the study as
			// HTML into previewPath, blocking until it finishes. GetAwaiter().GetResult() rethrows
			// the original exception rather than an AggregateException.
			void PrintHTML(ILighthouseProject lighthouseProject, PrintSurveyMethod printMethod, string previewPath, string graphicsFolderName)
			{
				PrepareFiles(lighthouseProject, previewPath, PreviewType.Project);

				var showQuestionNames = lighthouseProject.QuestionManager.ShowQuestionNamesGPS.Checked;
				var showVariableNames = lighthouseProject.QuestionManager.ShowVariableNamesGPS.Checked;
				// htmlFlag is true only for the Html method, so PDF printing renders with it
				// switched off.
				var showBackgroundColors = printMethod == PrintSurveyMethod.Html;

				var localServerApiProvider = new PerlToolsApiProvider(restHandler: new RestHandler());
				var study2Html = localServerApiProvider.StudyToHtml(
					portNumber: LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber,
					studyName: lighthouseProject.GetProjectLabel(),
					destinationFolder: previewPath + "\\",
					showQuestionNames: showQuestionNames,
					showVariableNames: showVariableNames,
					htmlFlag: showBackgroundColors,
					graphicsFolderName: graphicsFolderName + "\\",
					studyId: lighthouseProject.ProjectId)
					.GetAwaiter().GetResult();
			}

			// Expects pages named "<project>_1.html" to "<project>_N.html" in previewPath. Each is
			// converted in order and its HTML deleted, then all page PDFs are merged into
			// "<project>.pdf" and deleted. With pageCount 3, progress reports pages 1/3, 2/3 and
			// 3/3, then a final 1.0.
			void ConvertToPdf(string previewPath, string projectName, int pageCount, IProgress<ProgressUpdate> progress)
			{
				string[] pdfFiles = new string[pageCount];
				for (int i = 0; i < pageCount; i++)
				{
					progress?.Report(i, 0, pageCount, $"Printing page {i + 1}/{pageCount}, please wait...");

					var htmlFile = Path.Combine(previewPath, $"{projectName}_{i + 1}.html");
					var pdfFile = Path.Combine(previewPath, $"{projectName}_{i + 1}.pdf");

					ConvertHtmlToPdf(htmlFile, pdfFile);

					pdfFiles[i] = pdfFile;

					if (File.Exists(htmlFile))
					{
						File.Delete(htmlFile);
					}
				}

				var outputFile = Path.Combine(previewPath, $"{projectName}.pdf");
				MergePdfs(pdfFiles, outputFile);

				foreach (var file in pdfFiles)
				{
					if (File.Exists(file))
					{
						File.Delete(file);
					}
				}

				progress?.Report(new ProgressUpdate(1d));
			}

			// Output is assembled in this local test folder and copied to exportPath only at the
			// end.
			var tempFolder = lighthouseProject.EnsureLocalTestDestinationFolderExists("Print Study", true);
			var path = Path.Combine(exportPath, lighthouseProject.GetProjectLabel());
			var extension = printMethod == PrintSurveyMethod.Html ? ".html" : ".pdf";
			// e.g. label "Study1" with Pdf gives exportPath plus "Study1.pdf"; this is the path
			// returned, so the rendered output is expected under that name.
			var newPath = path + extension;
			// This check runs before the try, so a failed delete reaches the caller. For HTML the
			// old graphics folder is removed too, since the new HTML references a fresh copy.
			if (File.Exists(newPath))
			{
				var messageBoxText = "The file '" + newPath + "' already exists. Would you like to overwrite it?";
				if (LighthouseApplicationSingleton.Instance.DialogService.Present(messageBoxText, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
				{
					return null;
				}
				File.Delete(newPath);
				if (printMethod == PrintSurveyMethod.Html)
				{
					var existingGraphicsFolder = Path.Combine(exportPath, "graphics");
					if (Directory.Exists(existingGraphicsFolder))
					{
						Directory.Delete(existingGraphicsFolder, true);
					}
				}
			}

			try
			{
				//clone the project to not interfere with the log file or validate the user's project.
				var clonedProject = lighthouseProject.Clone();
				// The printed questions are taken before the clear; they are added back only when
				// both print settings are checked, otherwise the count below is zero and the user
				// is told to select questions.
				var printedQuestions = clonedProject.QuestionManager.GetPrintedQuestions(printMethod);
				clonedProject.QuestionManager.Clear();
				if (clonedProject.QuestionManager.QuestionListPS.Checked && clonedProject.QuestionManager.QuestionsPS.Checked)
				{
					foreach (var question in printedQuestions)
					{
						clonedProject.QuestionManager.Add(question);
					}
				}
				if (clonedProject.QuestionManager.Count == 0)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present("No questions were selected to be printed to file.  Please select at least one question and then try to print to file again.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
					return null;
				}
				// Preview preparation precedes verification, so StudyVerify checks the project in
				// the form that will be rendered.
				clonedProject.PrepareForPreview(null);

				// Only errors stop printing here; warnings are ignored. The error window is
				// created and shown through the application's UI dispatcher, and its second
				// argument is always false on this path.
				var errorQueryList = clonedProject.StudyVerify();
				if (errorQueryList.GetErrorCount() > 0)
				{
					System.Windows.Application.Current.Dispatcher.Invoke(() =>
					{
						var errorListWindow = new ErrorListWindow();
						errorListWindow.Initialize(errorQueryList, errorQueryList.GetErrorCount() == 0);
						LighthouseApplicationSingleton.Instance.DialogService.Show(errorListWindow);
					});
					return null;
				}


				// The graphics folder name is relative, so the HTML points to a "graphics" folder
				// beside itself; the project's graphics are copied there next.
				PrintHTML(clonedProject, printMethod, tempFolder, ".\\graphics");

				string graphicsFolder = Path.Combine(lighthouseProject.GetProjectFolder(), "graphics");

				string tempPrintFolder = Path.Combine(tempFolder, "graphics");

				PathHelpers.CopyFolder(graphicsFolder, tempPrintFolder, true);

				if (printMethod == PrintSurveyMethod.Pdf)
				{
					// The page count comes from the cloned, filtered question manager, which must
					// match the number of HTML pages the server produced.
					ConvertToPdf(tempFolder, lighthouseProject.GetProjectLabel(), clonedProject.QuestionManager.GetPageCount(), progress);

					// Now that we have our PDF, we don't need the graphics folder anymore
					Directory.Delete(tempPrintFolder, true);
				}

				// Only after a full success does the working folder reach exportPath; for PDF the
				// graphics were already removed, so only HTML exports carry a graphics folder.
				PathHelpers.CopyFolder(tempFolder, exportPath, true);
				return newPath;

			}
			catch (OperationCanceledException) { }

			// If the exception gets here, then the user has already been notified and we should just eat it.
			catch (IgnoredException) { }

			return null;
		}

		/// <summary>
		/// True only when the exercise's folder exists and holds at least one file or subfolder; a
		/// missing or empty folder counts as no files.
		/// </summary>
		public static bool PaperAndPencilFilesExist(this ILighthouseProject lighthouseProject, string exerciseName)
		{
			var paperAndPencilFolder = GetPaperAndPencilFolderForExercise(lighthouseProject, exerciseName);

			var directoryInfo = new DirectoryInfo(paperAndPencilFolder);
			return directoryInfo.Exists && directoryInfo.GetFileSystemInfos().Length > 0;
		}

		/// <summary>
		/// Resolves to project folder, then the PaperAndPencil preview folder name, then the
		/// exercise name.
		/// </summary>
		private static string GetPaperAndPencilFolderForExercise(ILighthouseProject lighthouseProject, string exerciseName)
		{
			var projectFolder = lighthouseProject.GetProjectFolder();
			return Path.Combine(projectFolder, PreviewType.PaperAndPencil.PreviewTypeToFolderName(), exerciseName);
		}

		/// <summary>
		/// Used before regenerating an exercise's files so old output does not mix with new.
		/// </summary>
		public static void DeletePaperAndPencilFiles(this ILighthouseProject lighthouseProject, string exerciseName)
		{
			var paperAndPencilFolder = GetPaperAndPencilFolderForExercise(lighthouseProject, exerciseName);
			PathHelpers.EmptyFolderContents(paperAndPencilFolder);
		}

		/// <summary>
		/// Carries what the per-exercise dialog and generation step need: a clone holding only that
		/// exercise, its design seed and version count, and a help id. Built by the
		/// Create*PaperAndPencil functions and consumed in the loop at the end of
		/// CreatePaperAndPencilInterviews.
		/// </summary>
		class PaperAndPencilProjectInfo
		{
			public ILighthouseProject Project
			{
				get;
				set;
			}

			public IExercise Exercise
			{
				get;
				set;
			}

			public string ExerciseName
			{
				get;
				set;
			}

			public string HelpContextId
			{
				get;
				set;
			}

			public int DesignSeed
			{
				get;
				set;
			}

			public int NumberOfVersions
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Runs in two phases: first every exercise is checked and, if acceptable, turned into a
		/// prepared single-exercise clone; then each clone is verified, its settings dialog is
		/// shown, and files are generated when the user confirms. Exercises rejected in the first
		/// phase have already shown their reason.
		/// </summary>
		public static void CreatePaperAndPencilInterviews(this ILighthouseProject lighthouseProject)
		{
			PaperAndPencilProjectInfo CreateCbcPaperAndPencil(CbcExercise exercise)
			{
				// A design file is required only when the exercise has random tasks; an exercise
				// without them passes this check.
				if (exercise.GetTaskCount(QuestionType.CbcRandom) > 0)
				{
					if (!System.IO.File.Exists(exercise.GetDesignFilePath(true)))
					{
						var message = "Paper-and-Pencil interviews cannot be created for exercise '" + exercise.Name + "' until a design file has been created for the exercise.\n\nPlease generate a design for exercise '" + exercise.Name + "' and try again.";
						LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
						return null;
					}
				}

				// Concept sorting only produces a notice; the exercise still goes ahead.
				if (exercise.ConceptSort != CbcConceptSortingMethod.SORT_NONE)
				{
					string title = "Lighthouse Studio";
					string message = "The CBC Settings for exercise '" + exercise.Name + "' indicate that concept sorting is turned on.  Paper-and-Pencil interviews WILL NOT use concept sorting.\n\nThis will not impact surveys running on a server or using Offline Surveys, which will continue to use concept sorting.";

					LighthouseApplicationSingleton.Instance.DialogService.Present(message, title, UserInteractionOption.OK, UserInteractionIcon.Information);
				}

				var clone = lighthouseProject.GetCloneWithOnlyExercise(exercise);
				clone.PrepareForPreview(null);

				return new PaperAndPencilProjectInfo
				{
					Project = clone,
					Exercise = exercise,
					ExerciseName = exercise.Name,
					DesignSeed = exercise.DesignSeed,
					NumberOfVersions = exercise.NumDesigns,
					HelpContextId = "cbc-paper-and-pencil"
				};
			}

			PaperAndPencilProjectInfo CreateCvaPaperAndPencil(CvaExercise exercise)
			{
				if (lighthouseProject.QuestionManager.CountQuestionsWithPrefix(exercise.Name + "_") > 0)
				{
					if (!System.IO.File.Exists(exercise.GetDesignFilePath(true)))
					{
						var message = "Paper-and-Pencil interviews cannot be created for exercise '" + exercise.Name + "' until a design file has been created for the exercise.\n\nPlease generate a design for exercise '" + exercise.Name + "' and try again.";
						LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
						return null;
					}
				}

				var clone = lighthouseProject.GetCloneWithOnlyExercise(exercise);
				clone.PrepareForPreview(null);

				return new PaperAndPencilProjectInfo
				{
					Project = clone,
					Exercise = exercise,
					ExerciseName = exercise.Name,
					DesignSeed = exercise.DesignParams.DesignSeed,
					NumberOfVersions = exercise.DesignParams.VersionCount,
					HelpContextId = "cva-paper-and-pencil-studies"
				};
			}

			PaperAndPencilProjectInfo CreateMaxDiffPaperAndPencil(MaxDiffExercise exercise)
			{
				// Pregenerated designs need their file on disk and on-the-fly designs are
				// rejected; any other generation type, or an exercise with no questions, passes
				// unchecked.
				if (lighthouseProject.QuestionManager.CountQuestionsWithPrefix(exercise.Name + "_") > 0)
				{
					// check if disk design
					if (exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.Pregenerated)
					{
						if (!System.IO.File.Exists(exercise.GetDesignFilePath(true)))
						{
							var message = "Paper-and-Pencil interviews cannot be created for exercise '" + exercise.Name + "' until a design file has been created for the exercise.\n\nPlease generate a design for exercise '" + exercise.Name + "' and try again.";
							LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
							return null;
						}
					}
					else if (exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.OnTheFly)
					{
						LighthouseApplicationSingleton.Instance.DialogService.Present("Paper-and-Pencil interviews are not supported for on-the-fly designs.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.None);
						return null;
					}
				}

				var clone = lighthouseProject.GetCloneWithOnlyExercise(exercise);
				clone.PrepareForPreview(null);

				return new PaperAndPencilProjectInfo
				{
					Project = clone,
					Exercise = exercise,
					ExerciseName = exercise.Name,
					DesignSeed = exercise.DesignParams.DesignSeed,
					NumberOfVersions = exercise.DesignParams.NumVersions,
					HelpContextId = "create-paper-pencil-interview"
				};
			}

			// True only when the user answers Yes.
			bool ContinuePnp()
			{
				var message =
					"The previous exercise was not successfully created.\n\nWould you like to continue creating paper-and-pencil interviews for the remaining exercises?";
				return LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Create Paper-and-Pencil",
					UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.Yes;
			}

			// Builds a working folder named after the exercise under the local PaperAndPencil
			// preview folder, writes the questionnaire there and copies the design file in. CBC
			// copies only when a random-task question exists; CVA and MaxDiff always copy, so a
			// missing file makes File.Copy throw. Returns the folder.
			string PrepareFiles(ILighthouseProject project, IExercise exercise)
			{
				var rootFolder = Path.Combine(project.GetLocalTestFolder(UploadType.LocalPreview, PreviewType.PaperAndPencil), exercise.Name);
				Directory.CreateDirectory(rootFolder);

				string destLocation;

				using (var qstWriter = new QstWriter(true))
				{
					destLocation = Path.Combine(rootFolder, project.GetProjectLabel() + "_qst.cgi");
					qstWriter.WriteQst(project, destLocation, "", "", true);
				}

				string originalLocation = null;

				if (exercise is CbcExercise cbcExercise)
				{
					var prefix = QuestionType.CbcRandom.GetQuestionPrefix(cbcExercise.Name);
					if (project.QuestionManager.GetFirstIdxWithPrefix(prefix) >= 0)
					{
						originalLocation = cbcExercise.GetDesignFilePath();
					}
				}
				else if (exercise is CvaExercise cvaExercise)
				{
					originalLocation = cvaExercise.GetDesignFilePath();
				}
				else if (exercise is MaxDiffExercise maxDiffExercise)
				{
					originalLocation = maxDiffExercise.GetDesignFilePath();
				}
				else
				{
					// Raised after the questionnaire is written; the caller's catch turns it into
					// an error dialog.
					throw new InvalidOperationException("The selected exercise does not support paper and pencil.");
				}

				if (!string.IsNullOrEmpty(originalLocation))
				{
					var exerciseDesignDestinationLocation = Path.Combine(rootFolder, Path.GetFileName(originalLocation));
					File.Copy(originalLocation, exerciseDesignDestinationLocation, true);
				}

				return rootFolder;
			}

			// Generates one exercise's files into its project paper-and-pencil folder. Every
			// failure is shown in a dialog and not rethrown, so the calling loop continues with
			// the next exercise.
			void CreatePaperAndPencilHtml(ILighthouseProject project, IExercise exercise)
			{
				var exerciseName = exercise.Name;

				try
				{
					var paperAndPencilFolder = GetPaperAndPencilFolderForExercise(project, exerciseName);
					Directory.CreateDirectory(paperAndPencilFolder);

					// The folder was just created, so only existing contents trigger the prompt;
					// No returns with nothing changed.
					if (PaperAndPencilFilesExist(project, exerciseName))
					{
						var messageBoxText = "Some previous paper-and-pencil files exist for the exercise '" + exerciseName + "'. Would you like to continue and overwrite the existing files?";
						if (LighthouseApplicationSingleton.Instance.DialogService.Present(messageBoxText, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
						{
							return;
						}
						project.DeletePaperAndPencilFiles(exerciseName);
					}

					var rootFolder = PrepareFiles(project, exercise);
					// Both folders are passed to the server as strings, so a trailing backslash is
					// added when missing, e.g. "C:\x" becomes "C:\x\".
					if (!rootFolder.EndsWith("\\", StringComparison.Ordinal))
					{
						rootFolder += "\\";
					}

					// Here the graphics path is absolute, unlike the relative ".\\graphics" used
					// for graphical printing.
					var graphicsFolderName = Path.Combine(project.GetProjectFolder(), "graphics");
					if (!graphicsFolderName.EndsWith("\\", StringComparison.Ordinal))
					{
						graphicsFolderName += "\\";
					}
					var localServerApiProvider = new PerlToolsApiProvider(restHandler: new RestHandler());
					var createPno = localServerApiProvider.PaperAndPencilPreview(
						portNumber: LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber,
						studyName: project.GetProjectLabel(),
						destinationFolder: rootFolder,
						graphicsFolder: graphicsFolderName)
						.GetAwaiter().GetResult();

					// Graphics are copied first, then the rendered working folder; the working
					// folder is removed only after the success message, so a failure leaves it in
					// place.
					PathHelpers.CopyFolder(graphicsFolderName, Path.Combine(paperAndPencilFolder, "graphics"), true);
					PathHelpers.CopyFolder(rootFolder, paperAndPencilFolder, true);

					LighthouseApplicationSingleton.Instance.DialogService.Present("Successfully created the Paper-and-Pencil files for exercise '" + exerciseName + "'.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information);

					Directory.Delete(rootFolder, true);
				}
				catch (Exception ex)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while creating the Paper-and-Pencil files for exercise '" + exerciseName + "': " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				}
			}

			// Counts every exercise, including ones rejected below, and serves as the total in the
			// dialog's position, e.g. two CBC and one MaxDiff give 3.
			var totalCount = lighthouseProject.CbcManager.Count + lighthouseProject.CvaManager.Count + lighthouseProject.MaxDiffManager.Count;

			// Infos keep the order CBC, then CVA, then MaxDiff.
			List<PaperAndPencilProjectInfo> paperAndPencilProjectInfos = new();
			foreach (var exercise in lighthouseProject.CbcManager)
			{
				var paperAndPencilProjectInfo = CreateCbcPaperAndPencil(exercise);
				if (paperAndPencilProjectInfo != null)
				{
					paperAndPencilProjectInfos.Add(paperAndPencilProjectInfo);
				}
			}
			foreach (var exercise in lighthouseProject.CvaManager)
			{
				var paperAndPencilProjectInfo = CreateCvaPaperAndPencil(exercise);
				if (paperAndPencilProjectInfo != null)
				{
					paperAndPencilProjectInfos.Add(paperAndPencilProjectInfo);
				}
			}
			foreach (var exercise in lighthouseProject.MaxDiffManager)
			{
				var paperAndPencilProjectInfo = CreateMaxDiffPaperAndPencil(exercise);
				if (paperAndPencilProjectInfo != null)
				{
					paperAndPencilProjectInfos.Add(paperAndPencilProjectInfo);
				}
			}

			for (int i = 0; i < paperAndPencilProjectInfos.Count; ++i)
			{
				var paperAndPencilProjectInfo = paperAndPencilProjectInfos[i];

				var project = paperAndPencilProjectInfo.Project;
				var errorQueryList = project.StudyVerify();
				// Warnings alone also open the window; Initialize receives true in that case. When
				// the window returns false, a single exercise simply ends the loop, otherwise the
				// user chooses between skipping this exercise and stopping altogether.
				if (errorQueryList.GetErrorCount() > 0 || errorQueryList.GetWarningCount() > 0)
				{
					var errorListWindow = new ErrorListWindow();
					errorListWindow.Initialize(errorQueryList, errorQueryList.GetErrorCount() == 0);
					if (LighthouseApplicationSingleton.Instance.DialogService.Show(errorListWindow) == false)
					{
						if (paperAndPencilProjectInfos.Count == 1)
						{
							break;
						}

						if (ContinuePnp())
						{
							continue;
						}

						return;
					}
				}

				// The output folder is taken from the original project, not the clone, so files
				// land in the user's project; only a true dialog result generates files.
				var createPnpDialog = new CreatePaperAndPencilInterviewsForm();
				createPnpDialog.Initialize(project, paperAndPencilProjectInfo.Exercise, i + 1, totalCount,
					paperAndPencilProjectInfo.DesignSeed, paperAndPencilProjectInfo.NumberOfVersions,
					GetPaperAndPencilFolderForExercise(lighthouseProject,
						paperAndPencilProjectInfo.ExerciseName), paperAndPencilProjectInfo.HelpContextId);

				var success =
					LighthouseApplicationSingleton.Instance.DialogService.Show(createPnpDialog) == true;
				if (success)
				{
					CreatePaperAndPencilHtml(project, paperAndPencilProjectInfo.Exercise);
				}
			}
		}

		/// <summary>
		/// Writes a CSV holding only a header line: "sys_RespNum" followed by every column name
		/// from each exercise's accumulate helper, CBC then CVA then MaxDiff. With one CBC exercise
		/// naming A and B the line is "sys_RespNum,A,B". Every failure ends in an error dialog.
		/// </summary>
		public static void CreateAccumulatedDataTemplateFile(this ILighthouseProject lighthouseProject)
		{
			try
			{
				var initialDirectory = Path.Combine(lighthouseProject.GetProjectFolder(), "Paper-and-Pencil");
				if (!Directory.Exists(initialDirectory))
				{
					initialDirectory = lighthouseProject.GetProjectFolder();
				}
				// The dialog's own overwrite prompt is off because the code asks itself just
				// below.
				var saveFileDialog = new SaveFileDialog
				{
					FileName = "Accumulated Data.csv",
					InitialDirectory = initialDirectory,
					Title = "Create Accumulated Data Template File",
					Filter = "Comma-separated values (*.csv)|*.csv",
					OverwritePrompt = false
				};

				if (LighthouseApplicationSingleton.Instance.DialogService.Show(saveFileDialog) != true)
				{
					return;
				}

				if (File.Exists(saveFileDialog.FileName))
				{
					var messageBoxText = "The following file already exists on your computer:\n\n" + saveFileDialog.FileName + "\n\nWould you like to overwrite this file?";
					if (LighthouseApplicationSingleton.Instance.DialogService.Present(messageBoxText, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning) == UserInteractionResult.No)
					{
						return;
					}
					var fileInfo = new System.IO.FileInfo(saveFileDialog.FileName);
					// The read-only check comes after the user agreed to overwrite; the exception
					// ends in the catch at the end as an error dialog.
					if (fileInfo.IsReadOnly)
					{
						throw new Exception("The following file is currently a read-only file:\n\n" + saveFileDialog.FileName + "\n\nPlease make the file writable, or choose another file.");
					}
					fileInfo.Delete();
				}

				using (var streamWriter = new StreamWriter(saveFileDialog.FileName, false))
				{
					streamWriter.Write("sys_RespNum");
					for (int i = 0; i < lighthouseProject.CbcManager.Count; i++)
					{
						// A fresh helper per exercise, with Exercise set before
						// NamesInAccumulateFile is called.
						var accumulateCbcPaperAndPencilData = new AccumulateCbcPaperAndPencilData(lighthouseProject);
						accumulateCbcPaperAndPencilData.Exercise = lighthouseProject.CbcManager[i];
						foreach (var name in accumulateCbcPaperAndPencilData.NamesInAccumulateFile())
						{
							streamWriter.Write("," + name);
						}
					}
					for (int i = 0; i < lighthouseProject.CvaManager.Count; i++)
					{
						var accumulateCvaPaperAndPencilData = new AccumulateCvaPaperAndPencilData(lighthouseProject);
						accumulateCvaPaperAndPencilData.Exercise = lighthouseProject.CvaManager[i];
						foreach (var name in accumulateCvaPaperAndPencilData.NamesInAccumulateFile())
						{
							streamWriter.Write("," + name);
						}
					}
					for (int i = 0; i < lighthouseProject.MaxDiffManager.Count; i++)
					{
						var accumulateMaxDiffPaperAndPencilData = new AccumulateMaxDiffPaperAndPencilData(lighthouseProject);
						accumulateMaxDiffPaperAndPencilData.Exercise = lighthouseProject.MaxDiffManager[i];
						foreach (var name in accumulateMaxDiffPaperAndPencilData.NamesInAccumulateFile())
						{
							streamWriter.Write("," + name);
						}
					}
					// A single line break ends the header; no data rows are written.
					streamWriter.WriteLine();
				}

				var messageBoxText2 = "The accumulated data template file was successfully created in the following location:\n\n" + saveFileDialog.FileName + "\n\nWould you like to open the file now?";
				if (LighthouseApplicationSingleton.Instance.DialogService.Present(messageBoxText2, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.None) == UserInteractionResult.Yes)
				{
					// Opens the file through the OpenFile extension on its path string.
					saveFileDialog.FileName.OpenFile();
				}
			}
			catch (Exception ex)
			{
				LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while creating the accumulated data template file: " + ex.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
			}
		}
	}
}
