/*
 * Builds the list of choice-task entries for a CBC data file from one of three sources: a legacy
 * choice file, a single CSV choice file, or a design file. Each builder makes one full pass over
 * its source to find the largest task count, then creates one entry per task position, labelled
 * Task1 up to TaskN, with true as the last constructor argument. Only the design-file builder can
 * mark tasks Fixed; the other two mark every task Random. A source with no respondents or versions
 * gives an empty array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Files.Readers.Cbc.Design;
using BRASATEC.Files.Readers.Cbc.DualCsv;
using BRASATEC.Files.Readers.Cbc.LegacyCho;
using BRASATEC.Files.Readers.Cbc.SingleCsv;

namespace BRASATEC.Desktop.Data.Cbc.DataFileInfo
{
	[ExcludeFromCodeCoverage]
	public class BuildChoiceTaskList
	{
		/// <summary>
		/// Respondents may have different numbers of tasks, so the list is sized to the largest
		/// count; for example, counts of 3, 5 and 4 give Task1 to Task5.
		/// </summary>
		public static CbcChoiceTaskListItem[] BuildTaskListFromLegacyChoice(string choiceFile)
		{
            var items = new List<CbcChoiceTaskListItem>();

            using (var choiceReader = LegacyChoiceFileReader.Open(choiceFile))
            {
                var maxTasks = 0;
                var resp = choiceReader.ReadNextRespondent();
                while (resp != null)
                {
                    maxTasks = Math.Max(maxTasks, resp.TaskCount);
                    resp = choiceReader.ReadNextRespondent();
                }
                // The reader is closed once the scan is done, so the list is built without the
                // file open.
                choiceReader.Close();

                for (int i = 0; i < maxTasks; i++)
                    items.Add(new CbcChoiceTaskListItem(String.Format("Task{0}", i + 1), CbcChoiceTaskType.Random, true));
            }

            return items.ToArray();
		}

        /// <summary>
        /// Works like the legacy builder, but reads through CsvChoiceFile, which parses with the
        /// given locale.
        /// </summary>
        public static CbcChoiceTaskListItem[] BuildTaskListFromSingleCsv(string choiceFile, CultureInfo locale)
        {
            var items = new List<CbcChoiceTaskListItem>();

            using (var choiceFileReader = new CsvChoiceFile(choiceFile, locale))
            {
                var maxTasks = 0;
                var resp = choiceFileReader.ReadNextRespondent();
                while (resp != null)
                {
                    maxTasks = Math.Max(maxTasks, resp.TaskCount);
                    resp = choiceFileReader.ReadNextRespondent();
                }

                for (int i = 0; i < maxTasks; i++)
                    items.Add(new CbcChoiceTaskListItem(String.Format("Task{0}", i + 1), CbcChoiceTaskType.Random, true));
            }

            return items.ToArray();
        }

		/// <summary>
		/// Sizes the list from design versions instead of respondents, and keeps the reader open so
		/// it can use its FixedTaskCount.
		/// </summary>
		public static CbcChoiceTaskListItem[] BuildTaskListFromDualCsv(string designFile, CultureInfo cultureInfo)
		{
		    var items = new List<CbcChoiceTaskListItem>();

            using (var designReader = new CbcDesignFile(designFile, cultureInfo))
            {
                var maxTasks = 0;
                ConjointDesignVersion tmp = null;
                // ReadNextVersion fills tmp and returns false when no version is left.
                while (designReader.ReadNextVersion(out tmp))
                    maxTasks = Math.Max(maxTasks, tmp.TaskCount);

                for (int i = 0; i < maxTasks; i++)
                {
                    // The first FixedTaskCount positions are marked fixed, e.g. with 2 fixed and 5
                    // tasks, Task1 and Task2 are Fixed and Task3 to Task5 are
                    // Random.
                    var tType = i < designReader.FixedTaskCount ? CbcChoiceTaskType.Fixed : CbcChoiceTaskType.Random;
                    items.Add(new CbcChoiceTaskListItem(String.Format("Task{0}", i + 1), tType, true));
                }
            }

            return items.ToArray();
		}
	}
}
