/*
 * Turns a raw CVA respondent into a build respondent whose tasks hold predictor rows and rescaled
 * responses. ToBuildResp picks the predictor layout from the variable coding. With dummy coding it
 * builds one coder per attribute and hands each task to DummyCodeTask. With no coding it shifts
 * the raw level numbers down by one. Both paths pass the response through RecodeResponse, so every
 * task of one respondent is recoded with the same response coding and scale bounds.
 */
using BRASATEC.Analysis.Build.Cva.Abstractions;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Data.VariableCoding.Core;
using BRASATEC.Extensions.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.Build.Cva.Legacy
{
    public static class CvaBuildExtensions
    {
        public static CvaBuildRespondent ToBuildResp(this CvaRespondent resp, IAttributeModel attributeModel, VariableCodingMethod variableCoding, CvaResponseCoding responseCoding, double scaleMinimum, double scaleMaximum)
        {
            var buildResp = new CvaBuildRespondent
            {
                ID = resp.ID,
            };

            // Demographics are cloned rather than shared, so later changes to the build respondent
            // leave the source array untouched; a null array leaves the property unset.
            if (resp.Demographics != null) buildResp.Demographics = (double[])resp.Demographics.Clone();

            IVariableCoder[] variableCoders = null;

            // Coders exist only for dummy coding; with no coding the array stays null and
            // DummyCodeTask is never reached.
            if (variableCoding == VariableCodingMethod.CategoricalDummyFirstOmitted)
            {
                variableCoders = new IVariableCoder[attributeModel.Count];

                for (int i = 0; i < attributeModel.Count; i++)
                {
                    // There is one coder per attribute, indexed like the concept columns, so
                    // column i of every concept must hold a level value of attribute i.
                    variableCoders[i] = VariableCoderFactory.That.Create(
                        VariableType.Categorical,
                        variableCoding,
                        attributeModel[i].GetLevelValues(false),
                        double.Epsilon);
                }
            }

            var tasks = new List<CvaBuildRespondent.Task>();
            foreach (var task in resp.Tasks)
            {
                // Tasks whose response equals double.Epsilon are dropped, so the result can have
                // fewer tasks than the input.
                if (task.Response == double.Epsilon) continue;

                switch (variableCoding)
                {
                    case VariableCodingMethod.CategoricalDummyFirstOmitted:
                        tasks.Add(DummyCodeTask(task, variableCoders, responseCoding, scaleMinimum, scaleMaximum));
                        break;
                    case VariableCodingMethod.None:
                        // The copy leaves the source concepts unchanged while cells are rewritten.
                        // Zero becomes double.Epsilon and any other value drops by one, so level 3
                        // becomes 2 and level 1 becomes 0.
                        var concepts = task.Concepts.Copy();
                        for (int i = 0; i < concepts.RowCount(); i++)
                        {
                            for (int j = 0; j < concepts.ColumnCount(); j++)
                            {
                                if (concepts[i][j] == 0)
                                    concepts[i][j] = double.Epsilon;
                                else
                                    concepts[i][j]--;
                            }
                        }

                        tasks.Add(new CvaBuildRespondent.Task
                        {
                            X = concepts,
                            Y = RecodeResponse(task.Response, responseCoding, scaleMinimum, scaleMaximum)
                        });
                        break;
                    default:
                        throw new NotImplementedException("CVA only suports dummy coding or no coding");
                }
            }

            buildResp.Tasks = tasks.ToArray();

            return buildResp;
        }

        /// <summary>
        /// A reversed scale (minimum above maximum) is first mirrored as fullScale minus y, so on a
        /// 9-to-1 scale a 2 becomes 8. ZeroCentered then subtracts the midpoint, and non-logit
        /// results are multiplied by 6 over the range. On a 1-to-9 scale a 7 gives (7 - 5) × 6 / 8
        /// = 1.5, and the two ends map to -3 and 3.
        /// </summary>
        private static double RecodeResponse(double response, CvaResponseCoding responseCoding, double scaleMinimum, double scaleMaximum)
        {
            double y = response;
            double fullScale = scaleMinimum + scaleMaximum;
            bool scaleReversed = scaleMinimum > scaleMaximum;
            double rescaleMin = Math.Min(scaleMinimum, scaleMaximum);
            double rescaleMax = Math.Max(scaleMinimum, scaleMaximum);

            if (scaleReversed) y = fullScale - y;

            switch (responseCoding)
            {
                case CvaResponseCoding.ZeroCentered:
                    y = y - fullScale / 2.0;
                    break;
                case CvaResponseCoding.Logit:
                    // Adding one on each side of the range keeps the end ratings strictly inside
                    // (0, 1). On 1 to 9 the total is 10, so a 9 gives ln(0.9 / 0.1) ≈ 2.2 and a 1
                    // gives about -2.2. Ratios outside (0, 1) and logits beyond ±3 are clamped to
                    // ±3.
                    double total = (rescaleMax - rescaleMin) + 2.0;
                    double lnme = (y - rescaleMin + 1.0) / (total);
                    if (lnme <= 0.0)
                        y = -3.0;
                    else if (lnme >= 1.0)
                        y = 3.0;
                    else
                        y = Math.Log(lnme / (1.0 - lnme));
                    if (y > 3.0)
                        y = 3.0;
                    if (y < -3.0) y = -3.0;
                    break;
                case CvaResponseCoding.None:
                    break;
            }

            double scale = 1.0;

            // Logit values already lie in -3..3 and are not scaled. A zero range leaves the scale
            // at 1 instead of dividing by zero.
            if (responseCoding != CvaResponseCoding.Logit)
            {
                double range = Math.Abs(scaleMaximum - scaleMinimum);
                if (range > 0) scale = (6) / range;
            }

            y = y * scale;

            return y;
        }

        /// <summary>
        /// Builds a single predictor row: the coded levels of one concept, or the difference of two
        /// concepts, followed by a constant 1. The coders must be non-null, and each concept needs
        /// a column for every coder. Tasks with more than two concepts throw.
        /// </summary>
        private static CvaBuildRespondent.Task DummyCodeTask(CvaTask task, IVariableCoder[] variableCoders, CvaResponseCoding responseCoding, double scaleMinimum, double scaleMaximum)
        {
            var factors = new List<double>();

            if (task.Concepts.RowCount() == 1) //profile design
            {
                for (int i = 0; i < variableCoders.Length; i++)
                {
                    // Each coder's output is appended in attribute order, so the row length is the
                    // sum of the coder output lengths plus one.
                    factors.AddRange(variableCoders[i].CodeValue(task.Concepts[0][i]));
                }
            }
            else if (task.Concepts.RowCount() == 2) //competitive task
            {
                for (int i = 0; i < variableCoders.Length; i++)
                {
                    // For a paired task, the first concept is negated and the code of the second
                    // concept is added to it. Coded [1,0] against [0,1] gives [-1,1]. Two equal
                    // levels [1,0] and [1,0] give [0,0].
                    double[] concept1 = variableCoders[i].CodeValue(task.Concepts[0][i]).Select(x => x * -1d).ToArray();
                    double[] concept2 = variableCoders[i].CodeValue(task.Concepts[1][i]).ToArray();
                    for (int j = 0; j < concept2.Length; j++)
                    {
                        concept1[j] += concept2[j];
                    }

                    factors.AddRange(concept1);
                }
            }
            else throw new NotImplementedException("CVA does not support more than 2 concepts");

            // The trailing 1 acts as an intercept term.
            factors.Add(1); //constant value

            CvaBuildRespondent.Task t = new CvaBuildRespondent.Task();
            // X always holds one row, whether the task had one concept or two.
            t.X = new double[][] { factors.ToArray() };
            t.Y = RecodeResponse(task.Response, responseCoding, scaleMinimum, scaleMaximum);

            return t;
        }
    }
}
