using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRASATEC.Analysis.CBC;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace LegacyCbc.Tests
{
    /// <summary>
    /// Respondents whose choices among random concepts are drawn from logit probabilities of known
    /// part-worths (effects coded: each attribute's part-worths sum to zero), or of their negatives.
    /// </summary>
    internal static class Simulated
    {
        public static readonly double[][] PartWorths =
        {
            new[] { 1.2, 0.2, -1.4 },
            new[] { -0.8, 0.1, 0.7 },
            new[] { 0.5, -0.5 }
        };

        /// <summary>
        /// The effects-coded parameters of <see cref="PartWorths"/>: every level but the last.
        /// </summary>
        public static double[] Parameters => PartWorths.SelectMany(p => p.Take(p.Length - 1)).ToArray();

        public const int Concepts = 3;

        public static IAttributeModel Model()
        {
            return AttributeModel.Create(PartWorths.Select(p => p.Length).ToArray(), new[] { "Brand", "Size", "Color" },
                null, null, null, null);
        }

        public static List<CBCRespondent> Respondents(int count, int seed, int tasks = 10, double sign = 1, double brandBySize = 0)
        {
            var random = new Random(seed);
            return Enumerable.Range(0, count).Select(r => CBCRespondent.Create((r + 1).ToString(), Enumerable.Range(0, tasks).Select(t =>
            {
                var concepts = new double[Concepts, PartWorths.Length];
                var weights = new double[Concepts];
                for (int c = 0; c < Concepts; c++)
                {
                    double utility = 0;
                    for (int a = 0; a < PartWorths.Length; a++)
                    {
                        int level = random.Next(PartWorths[a].Length);
                        concepts[c, a] = level + 1;
                        utility += sign * PartWorths[a][level];
                    }
                    // Brand and size levels 1, 2, 3 interact as 1, 0, -1 times 1, 0, -1.
                    utility += brandBySize * (2 - concepts[c, 0]) * (2 - concepts[c, 1]);
                    weights[c] = Math.Exp(utility);
                }
                var responses = new double[Concepts];
                var draw = random.NextDouble() * weights.Sum();
                int chosen = 0;
                while (chosen < Concepts - 1 && (draw -= weights[chosen]) > 0)
                    chosen++;
                responses[chosen] = 1;
                return new ChoiceTask { Concepts = concepts, Responses = responses, TaskWeight = 1 };
            }))).ToList();
        }

        /// <summary>
        /// Writes the respondents to a build file (effects coded, no none) and returns its name.
        /// </summary>
        public static string BuildFile(IEnumerable<CBCRespondent> respondents, IAttributeModel model = null)
        {
            var file = Path.GetTempFileName();
            using (var writer = CBCBuildFileWriter.Create(file, model ?? Model(), null, ChoiceTaskNoneOption.None, BuildRespondentOptions.Reserved,
                VariableCodingMethod.Effects, ChoiceTaskResponseType.Discrete, false, 1.0, null, null))
            {
                string results = null;
                foreach (var resp in respondents)
                    writer.AddRespondent(resp, 1.0, ref results);
                int built = 0, tasks = 0;
                writer.EndBuild(false, ref built, ref tasks, ref results);
            }
            return file;
        }

        /// <summary>
        /// Writes the respondents to a CSV data file: respondent, task, concept, the attributes'
        /// levels and the response.
        /// </summary>
        public static string CsvFile(IEnumerable<CBCRespondent> respondents)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".csv");
            var lines = new List<string> { "Resp,Task,Concept,Brand,Size,Color,Response" };
            foreach (var resp in respondents)
                for (int t = 0; t < resp.TaskCount; t++)
                    for (int c = 0; c < resp.Tasks[t].NumConcepts; c++)
                        lines.Add(string.Join(",", resp.ID, t + 1, c + 1, resp.Tasks[t][c, 0], resp.Tasks[t][c, 1], resp.Tasks[t][c, 2], resp.Tasks[t].Responses[c]));
            File.WriteAllLines(file, lines);
            return file;
        }

        public static int[] Order(double[] values) => Enumerable.Range(0, values.Length).OrderByDescending(i => values[i]).ToArray();
    }
}
