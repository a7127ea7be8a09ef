/*
 * Exercises export writers, open-end export, remote account storage, respondent identifiers,
 * upload preparation, FTP chmod handling and MaxDiff upload symbols. Each test gets its own
 * temporary folder, which the constructor creates and Dispose deletes with everything in it. Tests
 * that change the current culture restore it in a finally block, so a failed assertion cannot leak
 * a culture into later tests. Some objects are built without their constructors, or have a
 * property set through reflection, so that only the members a test needs are filled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper.Abstractions;
using BRASATEC.Shared.OperationResult;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using Xunit;

namespace Studio.Tests
{
    public class ExportAndUploadTests : IDisposable
    {
        /// <summary>
        /// The name holds a new GUID, and xUnit makes a new instance for each test, so tests never
        /// share a folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "studio-" + Guid.NewGuid().ToString("N"));

        public ExportAndUploadTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        [Fact]
        public void RespondentRecordsAreExportedToACsvFileUnderTheirFieldNames()
        {
            var study = new Study { ExportManager = new ExportManager() };
            var symbols = new List<ExportSymbol>
            {
                new ExportSymbol { Name = "sys_RespNum", ExportType = ExportFieldType.Numeric },
                new ExportSymbol { Name = "Q1", ExportType = ExportFieldType.Numeric, NumDecimalPlaces = 1 },
                new ExportSymbol { Name = "Comment", ExportType = ExportFieldType.String },
            };
            using (var export = new CsvExportFile(study))
            {
                // The writer is given a .txt path but writes a .csv file, which is the file the
                // assertion reads.
                export.OpenFile(Path.Combine(_folder, "ExportAll.txt"));
                export.PrepForExport(symbols, null);
                symbols[0].Data = "7";
                symbols[1].Data = "2.25";
                symbols[2].Data = "good, fast";
                export.WriteRecord(symbols);
                symbols[1].MissingData = true;
                export.WriteRecord(symbols);
            }

            // Q1 is rounded to its one decimal place, so 2.25 becomes 2.3. A value with missing
            // data leaves an empty field. The comment holds the separator, so it is quoted.
            Assert.Equal(new[] { "sys_RespNum,Q1,Comment", "7,2.3,\"good, fast\"", "7,,\"good, fast\"" },
                File.ReadAllLines(Path.Combine(_folder, "ExportAll.csv")));
        }

        [Fact]
        public void ANumericAnswerKeepsItsValueWhenTheCultureUsesADecimalComma()
        {
            var culture = CultureInfo.CurrentCulture;
            // A German culture writes the decimal separator as a comma, which is also the CSV
            // field separator.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var symbols = new List<ExportSymbol> { new ExportSymbol { Name = "Q1", ExportType = ExportFieldType.Numeric, NumDecimalPlaces = 1 } };
                using (var export = new CsvExportFile(new Study { ExportManager = new ExportManager() }))
                {
                    export.OpenFile(Path.Combine(_folder, "ExportAll.txt"));
                    export.PrepForExport(symbols, null);
                    symbols[0].Data = "3.5";
                    export.WriteRecord(symbols);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // 3.5 becomes 3,5 under the culture, and the comma forces quotes around the field.
            Assert.Equal(new[] { "Q1", "\"3,5\"" }, File.ReadAllLines(Path.Combine(_folder, "ExportAll.csv")));
        }

        [Fact]
        public void ADateAnsweredKeepsItsMonthAndYearInATabExport()
        {
            var culture = CultureInfo.CurrentCulture;
            // The invariant culture fixes the date pattern the assertion compares against.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var symbols = new List<ExportSymbol> { new ExportSymbol { Name = "sys_StartTime", ExportType = ExportFieldType.DateTime, Width = 20 } };
                using (var export = new TabExportFile(new Study { ExportManager = new ExportManager() }))
                {
                    export.OpenFile(Path.Combine(_folder, "ExportAll.txt"));
                    export.PrepForExport(symbols, null);
                    symbols[0].Data = "1709649000";
                    export.WriteRecord(symbols);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // The date and time take 16 characters and are padded with four spaces to the symbol's
            // width of 20. No header line is written to the tab file.
            Assert.Equal(new[] { "03/05/2024 14:30    " }, File.ReadAllLines(Path.Combine(_folder, "ExportAll.tab")));
        }

        [Fact]
        public void AnExportDoesNotOverwriteAReadOnlyFile()
        {
            var target = Path.Combine(_folder, "ExportAll.csv");
            File.WriteAllText(target, "old");
            // Marking the file read-only means an open that overwrote it would have to fail.
            File.SetAttributes(target, FileAttributes.ReadOnly);

            using (var export = new CsvExportFile(new Study { ExportManager = new ExportManager() }))
            {
                Assert.Throws<Exception>(() => export.OpenFile(target));
            }

            // The attribute is cleared before the checks end, because Dispose's recursive delete
            // fails on a read-only file under Windows.
            File.SetAttributes(target, FileAttributes.Normal);
            Assert.Equal("old", File.ReadAllText(target));
        }

        [Fact]
        public void AnOpenEndExportWhoseFileCannotBeOpenedEndsCancelled()
        {
            var study = new Study { ExportManager = new ExportManager() };
            typeof(Study).GetProperty(nameof(Study.ProjectFilePath)).SetValue(study, Path.Combine(_folder, "Study1.brasatec"));
            Directory.CreateDirectory(Path.Combine(_folder, "Job1", "OpenEnds", "OpenEnds.txt"));

            // .Result blocks until the asynchronous export ends and yields its operation result.
            var result = new ExportOpenEnd { ExportName = "OpenEnds" }.DoExportAsync(study, new ExportJob { JobName = "Job1" }, null).Result;

            Assert.Equal(OperationResultStatus.Cancelled, result.Status);
        }

        [Fact]
        public void AnAccountWithLoadBalancingKeepsItWhenSavedAndLoadedAgain()
        {
            var account = new RemoteAccount { Name = "Main", IsLoadBalanced = true };

            // GetElement and the element constructor are a save and load round trip, so the flag
            // must survive both.
            Assert.True(new RemoteAccount(account.GetElement()).IsLoadBalanced);
        }

        [Fact]
        public void RespondentIdentifiersOfAStudyWithoutAFileYetAddUpTheirMaxRespondents()
        {
            var identifiers = new RespondentIdentifierDataManager();
            // identifiers.csv is never created, so the manager starts from a study without an
            // identifier file.
            identifiers.ReadFromFile(Path.Combine(_folder, "identifiers.csv"), CancellationToken.None);
            identifiers.AddColumn("Password");
            identifiers.AddRecord(new Dictionary<string, string> { { "Password", "abc" }, { RespondentIdentifierDataManager.MaxRespondentsColumnName, "3" } });

            // The only record allows 3 respondents, so the total is 3.
            Assert.Equal(3, identifiers.TotalMaxResps);
        }

        [Fact]
        public void AWebUploadFolderIsNotPreparedWithoutAConnectionProfile()
        {
            var study = new Study();

            // A new study has no connection profile, and preparing a remote web upload refuses it
            // with an ArgumentException.
            Assert.Throws<ArgumentException>(() => study.PrepareSurveyUploadFolder(_folder, UploadType.RemoteWeb));
        }

        // A chmod the server refuses is ignored, also when the refusal comes back through the returned task.
        [Fact]
        public async Task ARefusedChangeModeIsIgnored()
        {
            // The transparent proxy implements IFtpConnection and routes every call to
            // RefusingConnection.Invoke.
            var connection = (IFtpConnection)new RefusingConnection().GetTransparentProxy();

            // The test passes only if awaiting the call completes without an exception.
            await connection.ChangeModeIgnoreErrorAsync("755", "cgi-bin/admin.pl");
        }

        // Answers every call with a task that faults, as a server refusing the command does.
        private class RefusingConnection : RealProxy
        {
            public RefusingConnection() : base(typeof(IFtpConnection)) { }

            public override IMessage Invoke(IMessage message)
            {
                // A faulted Task<int> is also a Task, so the one result fits methods returning
                // either.
                var refused = new TaskCompletionSource<int>();
                refused.SetException(new IOException("550 Permission denied"));
                // The faulted task is the call's return value, with no out arguments, so the
                // failure shows only when the task is awaited.
                return new ReturnMessage(refused.Task, null, 0, null, (IMethodCallMessage)message);
            }
        }

        // The exercise is made without its constructor, whose texts hold a WPF colour that Mono cannot load.
        [Fact]
        public void AMaxDiffBestAnswerMayBeAnyItemOfTheList()
        {
            var list = new PredefinedList("Items");
            for (var i = 0; i < 8; i++)
            {
                list.Add(new ListItem());
            }
            // GetUninitializedObject skips the constructor and leaves every field at its default,
            // so only the members set below have values.
            var exercise = (MaxDiffExercise)FormatterServices.GetUninitializedObject(typeof(MaxDiffExercise));
            exercise.Name = "MXD";
            exercise.ListName = "Items";
            exercise.MaxDiffResponseType = MaxDiffIncludedResponses.BestOnly;
            exercise.DesignParams = new MaxDiffDesignParams { NumItemsPerSet = 4 };
            // The question finds exercise MXD and list Items through these managers, so both must
            // be registered on the study.
            var study = new Study { ListManager = new ListManager(), MaxDiffManager = new MaxDiffManager() };
            ((ListManager)study.ListManager).Add(list);
            ((MaxDiffManager)study.MaxDiffManager).Add(exercise);
            var symbols = new List<UploadSymbol>();

            new MaxDiffQuestion { Name = "MXD_1" }.LoadUploadSymbols(study, symbols, SymbolUsageContext.Upload, null);

            // Single requires exactly one symbol. 7 exceeds the 4 items per set but lies within
            // the list's 8 items, so it passes only if the range follows the list.
            Assert.True(symbols.Single().Verifier.Verify(7));
        }
    }
}
