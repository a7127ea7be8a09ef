/*
 * Reads, writes, imports and exports binary CVA design files, each holding a header and a grid of
 * attribute levels for every version, task and concept. WriteDesignFile, WritePreviewDesignFile
 * and ImportDesignFile each build an in-memory [version, value] array from a different source and
 * pass it to the private WriteFile, which always writes format 2. ReadDesignFile parses format 1
 * or 2 into the public properties and the shared _design array. GetVersion, GetAllVersions and the
 * export loop then read that state, so ReadDesignFile must run before them. The small header
 * readers parse only as far as the origin or designer-version field they need.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Design.Cva.Designer.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    internal class CvaDesignFile
    {
        /// <summary>
        /// WriteFile stores these numbers as an int32 and the readers cast them back, so
        /// renumbering them would change how existing files are classified.
        /// </summary>
        public enum DesignOrigin
        {
            Generated = 1,
            Imported = 2,
            DemoPreview = 3
        }

        private const int CurrentFileVersion = 2;
        /// <summary>
        /// In-memory marker for a hidden cell. WriteFile maps it to HiddenValueInFile and
        /// ReadDesignFile maps that byte back, so a real level of 255 would come back as -1.
        /// </summary>
        private const int HiddenValue = -1;
        private const byte HiddenValueInFile = 255;
        /// <summary>
        /// Written as the designer-version byte for imported and demo/preview files, which no
        /// designer produced.
        /// </summary>
        private const byte DesignerVersionNotApplicable = 0;
        /// <summary>
        /// One row per version. Within a row, the value for task t, concept p and attribute a sits
        /// at (t * conceptsPerTask + p) * AttributeCount + a. For example, with 2 concepts and 4
        /// attributes, zero-based task 1, concept 1, attribute 2 is at (2 + 1) * 4 + 2 = 14. Only
        /// ReadDesignFile assigns it.
        /// </summary>
        private int[,] _design;

        public CvaDesignFile()
        {
        }

        /// <summary>
        /// These header properties are set only by ReadDesignFile; until it runs they hold their
        /// defaults.
        /// </summary>
        public string ExerciseId { get; private set; }
        public int DesignId { get; private set; }
        public DesignOrigin Origin { get; private set; }
        public int DesignerVersion { get; private set; }
        public int VersionCount { get; private set; }
        public int TaskCount { get; private set; }
        public CvaTaskType TaskType { get; private set; }
        public int AttributeCount { get; private set; }

        /// <summary>
        /// Each of these checks reopens the file and reads only its header, so it does not need
        /// ReadDesignFile to have run first.
        /// </summary>
        public bool IsImportedDesignFile(string designFilePath)
        {
            return ReadDesignOrigin(designFilePath) == DesignOrigin.Imported;
        }

        public bool IsDemoPreviewDesignFile(string designFilePath)
        {
            return ReadDesignOrigin(designFilePath) == DesignOrigin.DemoPreview;
        }

        /// <summary>
        /// Skips the exercise id, design id and origin to reach the single designer-version byte,
        /// which is returned widened to an int (0 to 255). The skip differs by format only in the
        /// exercise id: format 1 has an int32 there, while format 2 has a string read with
        /// ReadFixedLengthString.
        /// </summary>
        public int ReadDesignerVersionOfDesignFile(string designFilePath)
        {
            using (var reader = new BinaryReader(File.Open(designFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                try
                {
                    int designerVersion;

                    // read the version number of the file
                    int fileVersion = reader.ReadInt32();
                    if (fileVersion == 2)
                    {
                        reader.ReadFixedLengthString(Encoding.ASCII);   // exercise id
                        reader.ReadInt32();                             // design id
                        reader.ReadInt32();                             // origin
                        designerVersion = reader.ReadByte();            // designer version
                    }
                    else if (fileVersion == 1)
                    {
                        reader.ReadInt32();                             // exercise id
                        reader.ReadInt32();                             // design id
                        reader.ReadInt32();                             // origin
                        designerVersion = reader.ReadByte();            // designer version
                    }
                    else
                    {
                        throw new NotSupportedException("Invalid CVA design file version.");
                    }

                    return designerVersion;
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Parses the header into the properties, then fills _design one byte per cell in version,
        /// task, concept, attribute order, mapping a stored 255 back to -1. Format 1 differs only
        /// in its int32 exercise id. If any of the four counts is zero, the loops are skipped and
        /// _design keeps whatever it held before, which is null on a new instance.
        /// </summary>
        public void ReadDesignFile(string designFilePath)
        {
            using (var reader = new BinaryReader(File.Open(designFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                try
                {
                    // read the version number of the file
                    int fileVersion = reader.ReadInt32();
                    if (fileVersion == 2)
                    {
                        ExerciseId = reader.ReadFixedLengthString(Encoding.ASCII);
                        DesignId = reader.ReadInt32();
                        Origin = (DesignOrigin) reader.ReadInt32();
                        DesignerVersion = reader.ReadByte();
                        VersionCount = reader.ReadInt16();
                        TaskCount = reader.ReadInt16();
                        // The third count is the concepts per task that WriteFile stored. A value
                        // of 1 maps to SingleConcept and any other value to PairwiseComparison,
                        // but the loops below use the stored count itself.
                        int timesPerTask = reader.ReadInt16();
                        TaskType = timesPerTask == 1 ? CvaTaskType.SingleConcept : CvaTaskType.PairwiseComparison;
                        AttributeCount = reader.ReadInt16();

                        // read all the versions
                        if (VersionCount != 0 && TaskCount != 0 && timesPerTask != 0 && AttributeCount != 0)
                        {
                            // Example: 10 versions of 12 tasks with 2 concepts and 5 attributes
                            // gives a 10 by 120 array and reads 1,200 bytes.
                            _design = new int[VersionCount, TaskCount * timesPerTask * AttributeCount];
                            for (int v = 0; v < VersionCount; v++)
                            {
                                // The index restarts at 0 for every version because each version
                                // is its own row.
                                int index = 0;
                                for (int t = 0; t < TaskCount; t++)
                                {
                                    for (int p = 0; p < timesPerTask; p++)
                                    {
                                        for (int a = 0; a < AttributeCount; a++)
                                        {
                                            byte designValue = reader.ReadByte();
                                            if (designValue == HiddenValueInFile)
                                            {
                                                _design[v, index] = HiddenValue;
                                            }
                                            else
                                            {
                                                _design[v, index] = designValue;
                                            }

                                            index++;
                                        }
                                    }
                                }
                            }
                            // Returning here leaves the trailing metadata text unread; this reader
                            // never parses it.
                            return;
                        }
                    }
                    else if (fileVersion == 1)
                    {
                        // Format 1 stored a numeric exercise id, so its decimal string is used to
                        // fill the string property.
                        ExerciseId = reader.ReadInt32().ToString();
                        DesignId = reader.ReadInt32();
                        Origin = (DesignOrigin) reader.ReadInt32();
                        DesignerVersion = reader.ReadByte();
                        VersionCount = reader.ReadInt16();
                        TaskCount = reader.ReadInt16();
                        int timesPerTask = reader.ReadInt16();
                        TaskType = timesPerTask == 1 ? CvaTaskType.SingleConcept : CvaTaskType.PairwiseComparison;
                        AttributeCount = reader.ReadInt16();

                        // read all the versions
                        if (VersionCount != 0 && TaskCount != 0 && timesPerTask != 0 && AttributeCount != 0)
                        {
                            _design = new int[VersionCount,TaskCount*timesPerTask*AttributeCount];
                            for (int v = 0; v < VersionCount; v++)
                            {
                                int index = 0;
                                for (int t = 0; t < TaskCount; t++)
                                {
                                    for (int p = 0; p < timesPerTask; p++)
                                    {
                                        for (int a = 0; a < AttributeCount; a++)
                                        {
                                            byte designValue = reader.ReadByte();
                                            if (designValue == HiddenValueInFile)
                                            {
                                                _design[v, index] = HiddenValue;
                                            }
                                            else
                                            {
                                                _design[v, index] = designValue;
                                            }

                                            index++;
                                        }
                                    }
                                }
                            }
                            return;
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid CVA design file version.");
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Copies one zero-based version row of _design into a new array whose size comes from
        /// TaskCount, the concepts per task of TaskType and AttributeCount. ReadDesignFile must
        /// have run first, and index must be below VersionCount or the array access throws.
        /// </summary>
        public void GetVersion(int index, out int[] version)
        {
            int size = TaskCount*CvaTaskTypeExtensions.ToConceptsPerTask(TaskType)*AttributeCount;

            version = new int[size];
            for (int i = 0; i < size; i++)
            {
                version[i] = _design[index, i];
            }
        }

        /// <summary>
        /// Regroups each flat row of _design into ConjointTask objects of concepts by attributes,
        /// walking the same index order WriteFile used. The returned versions are numbered from 1,
        /// while the rows they come from are numbered from 0.
        /// </summary>
        public IList<CvaDesignVersion> GetAllVersions()
        {
            List<CvaDesignVersion> allVersions = new List<CvaDesignVersion>();

            int profilesPerTask = CvaTaskTypeExtensions.ToConceptsPerTask(TaskType);

            for (int v = 0; v < VersionCount; v++)
            {
                CvaDesignVersion version = new CvaDesignVersion {Version = v + 1};

                int index = 0;
                for (int t = 0; t < TaskCount; t++)
                {
                    var task = new BRASATEC.Data.Conjoint.Design.ConjointTask(profilesPerTask, AttributeCount);
                    for (int p = 0; p < profilesPerTask; p++)
                    {
                        for (int a = 0; a < AttributeCount; a++)
                        {
                            task[p][a] = _design[v, index];
                            index++;
                        }
                    }
                    version.Add(task);
                }
                allVersions.Add(version);
            }

            return allVersions;
        }

        /// <summary>
        /// Produces a Generated design file. It asks the designer for each version's flat array,
        /// copies it into a [version, value] grid and composes a readable summary of the
        /// parameters, prohibitions and null levels. Both go to WriteFile along with the designer's
        /// own version byte.
        /// </summary>
        public void WriteDesignFile(string designFilePath, CvaDesignerAdapter cvaDesigner, CvaExercise cvaExercise)
        {
            int versionCount = cvaExercise.DesignParams.VersionCount;
            int taskCount = cvaExercise.DesignParams.TaskCount;
            int profilesPerTask = cvaExercise.DesignParams.TaskType.ToConceptsPerTask();
            int attributeCount = cvaExercise.AttManager.Count;

            // copy the array of versions
            var versions = new int[versionCount, taskCount*profilesPerTask*attributeCount];
            for (int v = 0; v < versionCount; v++)
            {
                int[] versionData;
                cvaDesigner.GetVersion(v, out versionData);
                // Copies only as many values as the designer returned. A shorter array leaves the
                // rest of the row at 0; a longer one overruns the row and throws.
                for (int i = 0; i < versionData.Length; i++)
                {
                    versions[v, i] = versionData[i];
                }
            }

            StringBuilder metaData = new StringBuilder();
            metaData.AppendLine(string.Format("Number of Tasks: {0}", taskCount));
            // This prints the concepts per task, so a pairwise design shows 2.
            metaData.AppendLine(string.Format("Task Type (1=Single, 2=Pairwise): {0}", profilesPerTask));
            metaData.AppendLine(string.Format("Number of Versions: {0}", versionCount));
            metaData.AppendLine(string.Format("Design Seed: {0}", cvaExercise.DesignParams.DesignSeed));
            metaData.AppendLine("Throw Out Obvious Tasks: " + (cvaExercise.DesignParams.ThrowOutObviousTasks ? "Yes" : "No"));
            metaData.AppendLine(string.Format("Task Pool Multiplier: {0}", cvaExercise.DesignParams.TaskPoolMultiplier));
            metaData.AppendLine(string.Format("Version Pool Multiplier: {0}", cvaExercise.DesignParams.VersionPoolMultiplier));
            metaData.AppendLine(string.Format("Number of Attributes: {0}", attributeCount));
            metaData.Append(string.Format("Number of Levels per Attribute: "));
            for (int a = 0; a < attributeCount; a++)
            {
                metaData.Append(string.Format("{0} ", cvaExercise.AttManager[a].Count));
            }
            metaData.AppendLine();

            if (cvaExercise.AttManager.ProhibitionManager.Count == 0)
            {
                metaData.AppendLine();
                metaData.AppendLine("Prohibitions: None");
            }
            else
            {
                metaData.AppendLine();
                metaData.AppendLine("Prohibitions:");
                foreach (Prohibition prohibition in cvaExercise.AttManager.ProhibitionManager)
                {
                    metaData.Append("\t");
                    for (int i = 0; i < prohibition.Count; i++)
                    {
                        int attIndex, lvlIndex;
                        prohibition.GetAttributeLevelPair(i, out attIndex, out lvlIndex);
                        // Prohibition indexes are zero-based, so they are shown one-based; for
                        // example, attribute 0 level 2 is written as A1 L3.
                        metaData.Append(string.Format("A{0} L{1} ", attIndex + 1, lvlIndex + 1));
                    }
                    metaData.AppendLine();
                }
            }

            if (cvaExercise.AttManager.ProhibitionManager.UseNullLevels)
            {
                metaData.AppendLine();
                metaData.AppendLine(string.Format("Minimum Null Levels Per Concept: {0}", cvaExercise.AttManager.ProhibitionManager.MinNullLevels));
                metaData.AppendLine(string.Format("Maximum Null Levels Per Concept: {0}", cvaExercise.AttManager.ProhibitionManager.MaxNullLevels));
                metaData.AppendLine("Null Levels:");
                for (int a = 0; a < attributeCount; a++)
                {
                    if (cvaExercise.AttManager[a].HasNullLevel())
                    {
                        int lvl = cvaExercise.AttManager[a].GetNullLevel();
                        metaData.AppendLine(string.Format("\tA{0} L{1}", a + 1, lvl + 1));
                    }
                }
            }

            // Convert.ToInt32 throws OverflowException if the design id does not fit in an int.
            WriteFile(designFilePath, cvaExercise.ExerciseId, Convert.ToInt32(cvaExercise.DesignParams.DesignId),
                DesignOrigin.Generated, (byte)cvaDesigner.DesignerVersion, versionCount,
                taskCount, profilesPerTask, attributeCount, versions, metaData.ToString());
        }

        /// <summary>
        /// Builds a single-version demo/preview design. A preview designer gets the exercise's
        /// attribute table, every prohibition and, when enabled, the null-level limits, and is then
        /// asked for taskCount tasks one at a time. Each task's concept-by-attribute values are
        /// appended in order to row 0, which is written with origin DemoPreview and designer
        /// version 0.
        /// </summary>
        public void WritePreviewDesignFile(string designFilePath, CvaExercise cvaExercise, int taskCount)
        {
            var previewDesigner = new CvaPreviewDesignerAdapter(cvaExercise.AttManager.ToAttributeTable());
            var attribs = cvaExercise.AttManager;
            foreach (Prohibition prohibition in attribs.ProhibitionManager)
            {
                var attCount = prohibition.AttributeCount;
                var conceptLevelCount = prohibition.ConceptCount;
                var prohibitions = prohibition.ToFlatArray();
                previewDesigner.AddProhibition(attCount, conceptLevelCount, prohibitions);
            }

            if (attribs.ProhibitionManager.UseNullLevels)
            {
                var minNullLevels = attribs.ProhibitionManager.MinNullLevels;
                var maxNullLevels = attribs.ProhibitionManager.MaxNullLevels;
                var attributeNullLevelPairs = attribs.GetAttributeNullLevelPairs();
                previewDesigner.AddNullLevelProhibitions(minNullLevels, maxNullLevels, attributeNullLevelPairs);
            }

            int profilesPerTask = cvaExercise.DesignParams.TaskType.ToConceptsPerTask();
            int numAttributes = attribs.Count;
            var design = new int[1, taskCount * profilesPerTask * numAttributes + 1];
            int idx = 0;
            for (int i = 0; i < taskCount; i++)
            {
                // Each task is generated on its own. The copy loops follow result.Model's own
                // concept and attribute counts, not profilesPerTask and numAttributes.
                var result = previewDesigner.CreateTask(cvaExercise.DesignParams.TaskType, cvaExercise.DesignParams.ThrowOutObviousTasks);
                for (int j = 0; j < result.Model.ConceptCount; j++)
                {
                    for (int k = 0; k < result.Model.AttributeCount; k++)
                    {
                        design[0, idx] = Convert.ToInt32(result.Model[j][k]);
                        idx++;
                    }
                }
            }

            WriteFile(designFilePath, cvaExercise.ExerciseId, Convert.ToInt32(cvaExercise.DesignParams.DesignId),
                DesignOrigin.DemoPreview, DesignerVersionNotApplicable, 1, taskCount, profilesPerTask, numAttributes, design, "Demo/Preview design");
        }

        /// <summary>
        /// Reads a comma-separated design in strict order: each row holds version, task, concept,
        /// then one one-based level per attribute. Every row is checked against the exercise's
        /// counts and level ranges, and levels are stored zero-based. The result is written as an
        /// Imported design file, and any mismatch throws with the physical row number.
        /// </summary>
        public void ImportDesignFile(string importFilePath, bool containsHeaderRow, string designFilePath, CvaExercise cvaExercise)
        {
            int versionCount = cvaExercise.DesignParams.VersionCount;
            int taskCount = cvaExercise.DesignParams.TaskCount;
            int profilesPerTask = cvaExercise.DesignParams.TaskType.ToConceptsPerTask();
            int attributeCount = cvaExercise.AttManager.Count;

            // Each non-blank row is one concept; for example, 3 versions of 4 pairwise tasks need
            // 3 * 4 * 2 = 24 rows, plus the optional header.
            int totalRows = versionCount*taskCount*profilesPerTask;
            var design = new int[versionCount,taskCount*profilesPerTask*attributeCount];

            using (var importFile = new StreamReader(importFilePath))
            {
                // row counts physical lines, including the header and blank lines, so error
                // messages point at the actual line in the file.
                int row = 0;

                // if the file has a header row, read it to ignore it
                if (containsHeaderRow)
                {
                    importFile.ReadLine();
                    row++;
                }

                // p starts at -1 so the first increment yields concept 0. When p reaches
                // profilesPerTask it wraps to 0 and advances t, and t wraps into v the same way.
                // With 2 concepts and 2 tasks, rows map one-based to (1,1,1), (1,1,2), (1,2,1),
                // (1,2,2), (2,1,1).
                for (int rowCount = 0, v = 0, t = 0, p = -1; rowCount < totalRows; rowCount++)
                {
                    if (importFile.EndOfStream)
                    {
                        throw new Exception(string.Format(
                            "The end of the file was reached before reading a complete design. The file should have {0} rows.", totalRows));
                    }
                    string line = importFile.ReadLine()?.Trim();
                    row++;
                    if (string.IsNullOrEmpty(line))
                    {
                        rowCount--;// this row does not count since it is blank
                        continue;
                    }
                    string[] tokens = line.Split(',');
                    p++;
                    if (p == profilesPerTask)
                    {
                        p = 0;
                        t++;
                        if (t == taskCount)
                        {
                            t = 0;
                            v++;
                        }
                    }

                    // validate the design file before using it
                    ValidateImportRow(row, tokens, 3 + attributeCount, v + 1, t + 1, p + 1);
                    // Validation has already confirmed that each level token is a whole number
                    // within the attribute's range, so int.Parse succeeds; the stored value is the
                    // level minus 1.
                    for (int a = 0; a < attributeCount; a++)
                    {
                        int value = int.Parse(tokens[a + 3]) - 1;
                        // Same flat layout as _design; for example, with 2 concepts and 3
                        // attributes, zero-based task 1, concept 0, attribute 2 lands at 1*2*3 +
                        // 0*3 + 2 = 8.
                        design[v, t*profilesPerTask*attributeCount + p*attributeCount + a] = value;
                    }
                }

                // we should have read all the rows at this point
                if (!importFile.EndOfStream)
                {
                    // Any remaining line, including a trailing blank one, leaves EndOfStream false
                    // and triggers this error.
                    throw new Exception(string.Format(
                        "The file has more rows than expected. The file should have {0} rows.", totalRows));
                }
                importFile.Close();

                // build the meta data
                var info = new FileInfo(importFilePath);
                var metaData = new StringBuilder();
                metaData.AppendLine($"Imported file: {importFilePath}");
                metaData.AppendLine($"Imported file date (at time of import): {info.LastWriteTime}");
                metaData.AppendLine($"Number of Tasks: {taskCount}");
                metaData.AppendLine($"Task Type (1=Single, 2=Pairwise): {profilesPerTask}");
                metaData.AppendLine($"Number of Versions: {versionCount}");
                metaData.AppendLine($"Number of Attributes: {attributeCount}");

                WriteFile(designFilePath, cvaExercise.ExerciseId, (int)cvaExercise.DesignParams.DesignId,
                    DesignOrigin.Imported, DesignerVersionNotApplicable, versionCount, taskCount, profilesPerTask, attributeCount,
                    design, metaData.ToString());
            }

            // Throws on the first problem found in a row, checking in this order: the token count;
            // that every token is numeric with no decimal point; the version, task and concept
            // numbers against the expected one-based position; and each level against 1 through
            // that attribute's level count.
            void ValidateImportRow(int row, string[] tokens, int expectedTokenCount, int expectedVersion, int expectedTask, int expectedConcept)
            {
                if (tokens.Length != expectedTokenCount)
                {
                    throw new Exception(string.Format(
                        "There are an incorrect number of values on row {0}. The file should have {1} values on each row.", row, expectedTokenCount));
                }

                for (int i = 0; i < tokens.Length; i++)
                {
                    double numericValue;
                    // The '.' test rejects a token with a decimal point even if it parses as a
                    // number, such as 2.0, so only whole numbers pass.
                    if (!NumericHelpers.IsDouble(tokens[i], out numericValue, false) || tokens[i].IndexOf('.') >= 0)
                    {
                        throw new Exception(string.Format(
                            "The value on row {0} position {1} is not a numeric value.", row, i + 1));
                    }
                }

                if (Convert.ToInt32(tokens[0]) != expectedVersion)
                {
                    throw new Exception(string.Format(
                        "The value on row {0} position 1 (the version number) is {1}. The expected value is {2}.", row, tokens[0], expectedVersion));
                }

                if (Convert.ToInt32(tokens[1]) != expectedTask)
                {
                    throw new Exception(string.Format(
                        "The value on row {0} position 2 (the task number) is {1}. The expected value is {2}.", row, tokens[1], expectedTask));
                }

                if (Convert.ToInt32(tokens[2]) != expectedConcept)
                {
                    throw new Exception(string.Format(
                        "The value on row {0} position 3 (the concept number) is {1}. The expected value is {2}.", row, tokens[2], expectedConcept));
                }

                for (int a = 0; a < cvaExercise.AttManager.Count; a++)
                {
                    int level = int.Parse(tokens[a + 3]);
                    // Levels in the file are one-based, so an attribute with 4 levels accepts 1 to
                    // 4.
                    if (level < 1 || level > cvaExercise.AttManager[a].Count)
                    {
                        throw new Exception(string.Format(
                            "The value on row {0} position {1} (Att {2}) is {3}. The value  must be between {4} and {5}.",
                            row, a + 4, a + 1, level, 1, cvaExercise.AttManager[a].Count));
                    }
                }
            }
        }

        /// <summary>
        /// Writes a CSV header of Version, Task, Concept and one quoted column per attribute. It
        /// then loads the design file through ReadDesignFile, which replaces this instance's
        /// properties and _design. Finally it writes one row per concept with levels turned back to
        /// one-based.
        /// </summary>
        public void ExportDesignFile(string exportFilePath, string designFilePath, CvaExercise cvaExercise)
        {
            int attributeCount = cvaExercise.AttManager.Count;

            using (var exportFile = new StreamWriter(exportFilePath, false, Encoding.UTF8))
            {
                exportFile.Write("Version,Task,Concept");
                for (int a = 0; a < attributeCount; ++a)
                {
                    // Quotes inside a label are doubled so the quoted CSV field stays intact.
                    exportFile.Write($",\"Att {a + 1} - {cvaExercise.AttManager[a].GetInternalLabelOrDisplayText().Replace("\"", "\"\"")}\"");
                }
                exportFile.WriteLine();
                // The header uses the exercise's attribute count while the rows use the file's
                // AttributeCount, so the two must agree for the columns to line up.
                ReadDesignFile(designFilePath);

                int conceptsPerTask = TaskType.ToConceptsPerTask();

                for (int v = 0; v < VersionCount; ++v)
                {
                    int index = 0;
                    for (int t = 0; t < TaskCount; ++t)
                    {
                        for (int p = 0; p < conceptsPerTask; ++p)
                        {
                            exportFile.Write($"{v + 1},{t + 1},{p + 1}");
                            for (int a = 0; a < AttributeCount; ++a)
                            {
                                int level = _design[v, index];
                                // Adding 1 restores one-based levels, so a hidden cell stored as
                                // -1 is exported as 0.
                                exportFile.Write($",{level + 1}");
                                index++;
                            }
                            exportFile.WriteLine();
                        }
                    }
                }
                exportFile.Close();
            }
        }

        /// <summary>
        /// Reads only as far as the origin field and casts the stored int32 without checking that
        /// it is a defined DesignOrigin.
        /// </summary>
        private DesignOrigin ReadDesignOrigin(string designFilePath)
        {
            using (var reader = new BinaryReader(File.Open(designFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                try
                {
                    DesignOrigin origin;

                    // read the version number of the file
                    int fileVersion = reader.ReadInt32();
                    if (fileVersion == 2)
                    {
                        reader.ReadFixedLengthString(Encoding.ASCII);   // exercise id
                        reader.ReadInt32();                             // design id
                        origin = (DesignOrigin) reader.ReadInt32();     // origin
                    }
                    else if (fileVersion == 1)
                    {
                        reader.ReadInt32();                             // exercise id
                        reader.ReadInt32();                             // design id
                        origin = (DesignOrigin) reader.ReadInt32();     // origin
                    }
                    else
                    {
                        throw new NotSupportedException("Invalid CVA design file version.");
                    }

                    return origin;
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Writes the layout the readers parse, in this order: int32 format number (always
        /// CurrentFileVersion), exercise id as a fixed-length ASCII string, int32 design id, int32
        /// origin, one designer-version byte and four int16 counts (versions, tasks, concepts per
        /// task, attributes). One byte per design cell follows, then a metadata text block.
        /// FileMode.Create replaces any existing file.
        /// </summary>
        private void WriteFile(string designFilePath, string exerciseId, int designId, DesignOrigin designOrigin, byte designerVersion,
            int versionCount, int taskCount, int conceptsPerTask, int attributeCount, int[,] designVersions, string metaData)
        {
            using (var writer = new BinaryWriter(File.Open(designFilePath, FileMode.Create)))
            {
                try
                {
                    // write version number of file AND design core data
                    writer.Write(CurrentFileVersion);

                    writer.WriteFixedLengthString(exerciseId, Encoding.ASCII);
                    writer.Write(designId);
                    writer.Write((int) designOrigin);
                    writer.Write(designerVersion);
                    // Each count is stored as 16 bits, so it must fit in a short to survive the
                    // round trip.
                    writer.Write((short) versionCount);
                    writer.Write((short) taskCount);
                    writer.Write((short) conceptsPerTask);
                    writer.Write((short) attributeCount);

                    // write all the versions
                    for (int v = 0; v < versionCount; v++)
                    {
                        int index = 0;
                        for (int t = 0; t < taskCount; t++)
                        {
                            for (int p = 0; p < conceptsPerTask; p++)
                            {
                                for (int a = 0; a < attributeCount; a++)
                                {
                                    int designValue = designVersions[v, index];
                                    if (designValue == HiddenValue)
                                    {
                                        writer.Write(HiddenValueInFile);
                                    }
                                    else
                                    {
                                        // Each level is cast to a single byte, so only levels from
                                        // 0 to 254 read back unchanged; 255 is reserved for hidden
                                        // cells.
                                        writer.Write((byte)designValue);
                                    }

                                    index++;
                                }
                            }
                        }
                    }

                    // write the meta data
                    writer.WriteFixedLengthString(string.Format("\n\n\n" +
                        "This CVA design file was created with the following parameters:\n\n{0}", metaData), null);
                }
                finally
                {
                    writer.Close();
                }
            }
        }
    }
}
