/*
 * Decides whether a Lighthouse project is one of five shipped sample studies (ACA, ACBC, CBC, CVA,
 * MaxDiff) by comparing its label, exercise setup, question counts and data dimensions with fixed
 * expected values. Each per-type check builds a MultiDelegateVerifier from lazily evaluated
 * message/condition pairs and runs them in stages. The data file's row and column counts are read
 * only after the structural checks pass. IsAnySampleStudy tries every type whose exercise manager
 * is non-empty. CheckForSample maps an analysis or exercise type to one check and turns a failed
 * check on a sample-labelled project into an exception built from the verifier's LastResult.
 */
using System;
using System.Linq;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using LighthouseStudio.Core.Abstractions;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class ProjectSampleCheckExtensions
    {
        /// <summary>
        /// Returns true at the first exercise type, in the order ACA, ACBC, CBC, CVA, MaxDiff,
        /// whose manager holds at least one exercise and whose full sample check passes. The Count
        /// &gt; 0 guard skips a type entirely when the project has none of it, so a project holding
        /// only a CBC exercise runs only IsSampleCbcStudy.
        /// </summary>
        public static bool IsAnySampleStudy(this ILighthouseProject lighthouseProject)
        {
            if (lighthouseProject.AcaManager.Count > 0 && lighthouseProject.IsSampleAcaStudy())
            {
                return true;
            }

            if (lighthouseProject.AcbcManager.Count > 0 && lighthouseProject.IsSampleAcbcStudy())
            {
                return true;
            }

            if (lighthouseProject.CbcManager.Count > 0 && lighthouseProject.IsSampleCbcStudy())
            {
                return true;
            }

            if (lighthouseProject.CvaManager.Count > 0 && lighthouseProject.IsSampleCvaStudy())
            {
                return true;
            }

            if (lighthouseProject.MaxDiffManager.Count > 0 && lighthouseProject.IsSampleMaxDiffStudy())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps only the pass/fail result and discards the verifier through the out discard.
        /// </summary>
        public static bool IsSampleAcaStudy(this ILighthouseProject lighthouseProject)
        {
            return lighthouseProject.IsSampleAcaStudy(out _);
        }

        /// <summary>
        /// The verifier is assigned on every return path and is the same instance whichever stage
        /// ended the check, so a caller can read the result it stopped on.
        /// </summary>
        public static bool IsSampleAcaStudy(this ILighthouseProject lighthouseProject, out MultiDelegateVerifier verifier)
        {
            // The conditions are lambdas, so nothing is read from the project until VerifyAll runs
            // them. Stage one expects the label "aca", exactly one exercise named "ACAVacation", 6
            // attributes with 20 levels in total, and ParMaxAtts of 6.
            var baseVerifiers = new MultiDelegateVerifier(
                () => Tuple.Create("Invalid Study Name", lighthouseProject.GetProjectLabel() == "aca"),
                () => Tuple.Create("Invalid Exercise Count", lighthouseProject.AcaManager.Count == 1),
                () =>
                    Tuple.Create("Invalid Exercise Name",
                        lighthouseProject.AcaManager[0].Name == "ACAVacation"),
                () => Tuple.Create("Invalid Attribute Count",
                    lighthouseProject.AcaManager[0].AttManager.Count == 6),
                () => Tuple.Create("Invalid Design Parameters",
                    lighthouseProject.AcaManager[0].AttManager.GetTotalLevelCount() == 20),
                () => Tuple.Create("Invalid Design Parameters",
                    lighthouseProject.AcaManager[0].ParMaxAtts == 6)
            );

            try
            {
                // The data file dimensions are read only when the structural checks here pass.
                if(baseVerifiers.VerifyAll())
                {
                    // Row and column counts are captured into locals before SetNewVerifiers, so
                    // the second-stage lambdas compare these values: 100 respondent rows and 100
                    // columns.
                    var respCount = lighthouseProject.DataManager.RowCount;
                    var colCount = lighthouseProject.DataManager.ColumnCount;
                    baseVerifiers.SetNewVerifiers(() =>
                            Tuple.Create("Invalid Respondent Count", respCount == 100),
                        () => Tuple.Create("Invalid Data File", colCount == 100));

                    // Stage two runs on the same verifier object, and passing both stages is the
                    // only path that returns true.
                    if(baseVerifiers.VerifyAll())
                    {
                        verifier = baseVerifiers;
                        return true;
                    }
                }
            }
            catch
            {
                throw;
            }
            // Reached when either stage fails. The verifier is still handed out so the caller can
            // see the stage it failed in.
            verifier = baseVerifiers;
            return false;
        }

        public static bool IsSampleAcbcStudy(this ILighthouseProject lighthouseProject)
        {
            // Discards the verifier and returns only whether every ACBC stage passed.
            return lighthouseProject.IsSampleAcbcStudy(out _);
        }

        public static bool IsSampleAcbcStudy(this ILighthouseProject lighthouseProject, out MultiDelegateVerifier verifier)
        {
            // Stage one expects the label "acbc" and a single exercise "CarACBC" with exercise id
            // "1". It also counts ACBC question types across the whole question list: 8 screeners,
            // 4 must-haves, 5 unacceptables and 10 choice questions.
            var baseVerifiers = new MultiDelegateVerifier(
                () => Tuple.Create("Invalid Study Name", lighthouseProject.GetProjectLabel() == "acbc"),
                () => Tuple.Create("Invalid Exercise Count", lighthouseProject.AcbcManager.Count == 1),
                () => Tuple.Create("Invalid Exercise Name",
                    lighthouseProject.AcbcManager[0].Name == "CarACBC"),
                () => Tuple.Create("Invalid Exercise Id",
                    lighthouseProject.AcbcManager[0].ExerciseId == "1"),
                () => Tuple.Create("Invalid Number of Screeners",
                    lighthouseProject.QuestionManager.Count(q => q.QuestionType == Modules.QuestionType.AcbcScreening) == 8),
                () => Tuple.Create("Invalid Number of Must Haves",
                    lighthouseProject.QuestionManager.Count(q => q.QuestionType == Modules.QuestionType.AcbcMustHave) == 4),
                () => Tuple.Create("Invalid Number of Unacceptables",
                    lighthouseProject.QuestionManager.Count(q => q.QuestionType == Modules.QuestionType.AcbcUnacceptable) == 5),
                () => Tuple.Create("Invalid Number of Tournament",
                    lighthouseProject.QuestionManager.Count(q => q.QuestionType == Modules.QuestionType.AcbcChoice) == 10)
                
            );

            try
            {
                if (baseVerifiers.VerifyAll())
                {
                    // The attribute manager is built only after stage one passes, so index 0
                    // refers to the single ACBC exercise that stage confirmed.
                    var oAttMgr = lighthouseProject.AcbcManager[0].AttributeListManager.CreateAttributeManager(false);

                    // Stage two expects 7 attributes with 21 levels in total and an attribute list
                    // named "RandomizeAttributes".
                    baseVerifiers.SetNewVerifiers(
                        () => Tuple.Create("Invalid Number of Attributes", oAttMgr.Count == 7),
                        () => Tuple.Create("Invalid Number of Levels",
                            oAttMgr.GetTotalLevelCount() == 21),
                        () => Tuple.Create("Invalid Attribute List Name",
                            lighthouseProject.AcbcManager[0].AttributeListManager.AttributeListName == "RandomizeAttributes"));

                    if(baseVerifiers.VerifyAll())
                    {
                        // Stage three reads the data file only after both earlier stages passed.
                        // It expects 300 respondent rows and 240 columns.
                        var respCount = lighthouseProject.DataManager.RowCount;
                        var colCount = lighthouseProject.DataManager.ColumnCount;
                        baseVerifiers.SetNewVerifiers(() =>
                                Tuple.Create("Invalid Respondent Count", respCount == 300),
                            () => Tuple.Create("Invalid Data File", colCount == 240));

                        if(baseVerifiers.VerifyAll())
                        {
                            verifier = baseVerifiers;
                            return true;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            // Any failed stage of the three ends here, with the verifier still holding that
            // stage's checks.
            verifier = baseVerifiers;
            return false;
        }

        public static bool IsSampleCbcStudy(this ILighthouseProject lighthouseProject)
        {
            // Discards the verifier and returns only the CBC pass/fail result.
            return lighthouseProject.IsSampleCbcStudy(out _);
        }

        public static bool IsSampleCbcStudy(this ILighthouseProject lighthouseProject, out MultiDelegateVerifier verifier)
        {
            // These are the expected level counts by attribute position: attribute 0 has 4 levels,
            // attribute 1 has 3 and attribute 2 has 4.
            var iNumLvls = new[] {4, 3, 4};
            // The level check pairs each expected count with the attribute at the same index
            // through Select((t, i) …) and passes only if all three match. For example, an
            // attribute 1 with 4 levels gives false. This stage also pins the design id, per-task
            // responses, a present None option, the standard design type, 3 concepts per task, 12
            // random tasks and 2 fixed tasks.
            var baseVerifiers = new MultiDelegateVerifier(
                () => Tuple.Create("Invalid Study Name", lighthouseProject.GetProjectLabel() == "cbc"),
                () => Tuple.Create("Invalid Exercise Count", lighthouseProject.CbcManager.Count == 1),
                () => Tuple.Create("Invalid Exercise Name",
                    lighthouseProject.CbcManager[0].Name == "CBCgolfexercise"),
                () => Tuple.Create("Invalid Design Id", lighthouseProject.CbcManager[0].DesignId == 1484593826),
                () => Tuple.Create("Invalid Response Type",
                    lighthouseProject.CbcManager[0].ResponseType == CbcChoiceTaskResponseType.PerTask),
                () => Tuple.Create("Invalid None Option",
                    lighthouseProject.CbcManager[0].NoneOptionSettings.NoneOption == CbcChoiceTaskNoneOption.Present),
                () => Tuple.Create("Invalid Design Type",
                    lighthouseProject.CbcManager[0].DesignType == CbcDesignType.Standard),
                () => Tuple.Create("Invalid Attribute Count",
                    lighthouseProject.CbcManager[0].AttManager.Count == 3),
                () => Tuple.Create("Invalid Level Count",
                    iNumLvls.Select((t, i) => lighthouseProject.CbcManager[0].AttManager[i].Count == t)
                        .All(b => b)),
                () => Tuple.Create("Invalid Concepts per Task",
                    lighthouseProject.CbcManager[0].ConceptsPerTask == 3),
                () => Tuple.Create("Invalid Number of Random Tasks",
                    lighthouseProject.QuestionManager.Count(q => q.QuestionType == Modules.QuestionType.CbcRandom) == 12),
                () => Tuple.Create("Invalid Number of Fixed Tasks",
                    lighthouseProject.QuestionManager.Count(q => q.QuestionType == Modules.QuestionType.CbcFixed) == 2)
            );

            try
            {
                if(baseVerifiers.VerifyAll())
                {
                    var respCount = lighthouseProject.DataManager.RowCount;
                    var colCount = lighthouseProject.DataManager.ColumnCount;
                    // The second stage expects 250 respondent rows and 23 data columns.
                    baseVerifiers.SetNewVerifiers(() =>
                            Tuple.Create("Invalid Respondent Count", respCount == 250),
                        () => Tuple.Create("Invalid Data File", colCount == 23));

                    if(baseVerifiers.VerifyAll())
                    {
                        verifier = baseVerifiers;
                        return true;
                    }
                }
            }
            catch
            {
                throw;
            }
            verifier = baseVerifiers;
            return false;
        }

        public static bool IsSampleCvaStudy(this ILighthouseProject lighthouseProject)
        {
            // Discards the verifier and returns only the CVA pass/fail result.
            return lighthouseProject.IsSampleCvaStudy(out _);
        }

        public static bool IsSampleCvaStudy(this ILighthouseProject lighthouseProject, out MultiDelegateVerifier verifier)
        {
            // Stage one expects the label "cva" and one exercise named "CVA" with the fixed design
            // id. It also expects 21 CVA task questions and 3 attributes with 9 levels in total.
            var baseVerifiers = new MultiDelegateVerifier(
                () => Tuple.Create("Invalid Study Name", lighthouseProject.GetProjectLabel() == "cva"),
                () => Tuple.Create("Invalid Exercise Count", lighthouseProject.CvaManager.Count == 1),
                () => Tuple.Create("Invalid Exercise Name", lighthouseProject.CvaManager[0].Name == "CVA"),
                () => Tuple.Create("Invalid Design Id",
                    lighthouseProject.CvaManager[0].DesignParams.DesignId == 1193934747),
                () => Tuple.Create("Invalid Number of tasks",
                    lighthouseProject.QuestionManager.Count(q => q.QuestionType == Modules.QuestionType.Cva) == 21),
                () => Tuple.Create("Invalid Attribute Count",
                    lighthouseProject.CvaManager[0].AttManager.Count == 3),
                () => Tuple.Create("Invalid Level Count",
                    lighthouseProject.CvaManager[0].AttManager.GetTotalLevelCount() == 9)
            );

            try
            {
                if(baseVerifiers.VerifyAll())
                {
                    var respCount = lighthouseProject.DataManager.RowCount;
                    var colCount = lighthouseProject.DataManager.ColumnCount;
                    // The second stage expects 50 respondent rows and 38 data columns.
                    baseVerifiers.SetNewVerifiers(() =>
                            Tuple.Create("Invalid Respondent Count", respCount == 50),
                        () => Tuple.Create("Invalid Data File", colCount == 38));

                    if(baseVerifiers.VerifyAll())
                    {
                        verifier = baseVerifiers;
                        return true;
                    }
                }
            }
            catch
            {
                throw;
            }
            verifier = baseVerifiers;
            return false;
        }
        
        public static bool IsSampleMaxDiffStudy(this ILighthouseProject lighthouseProject)
        {
            // Discards the verifier and returns only the MaxDiff pass/fail result.
            return lighthouseProject.IsSampleMaxDiffStudy(out _);
        }

        /// <summary>
        /// The out parameter is named verifiers here but is filled the same way as in the other
        /// checks: assigned on both the pass and the fail path.
        /// </summary>
        public static bool IsSampleMaxDiffStudy(this ILighthouseProject lighthouseProject, out MultiDelegateVerifier verifiers)
        {
            // Stage one expects the label "mxd" and one exercise "Reenlist" with the fixed design
            // id. It also expects 20 MaxDiff set questions and an item list named "ReenlistList".
            var baseVerifiers = new MultiDelegateVerifier(
                () => Tuple.Create("Invalid Study Name", lighthouseProject.GetProjectLabel() == "mxd"),
                () => Tuple.Create("Invalid Exercise Count", lighthouseProject.MaxDiffManager.Count == 1),
                () => Tuple.Create("Invalid Exercise Name", lighthouseProject.MaxDiffManager[0].Name == "Reenlist"),
                () => Tuple.Create("Invalid Design Id",
                    lighthouseProject.MaxDiffManager[0].DesignParams.DesignId == 1131360822),
                () => Tuple.Create("Invalid Number of Sets",
                    lighthouseProject.QuestionManager.Count(q => q.QuestionType == Modules.QuestionType.MaxDiff) == 20),
                () => Tuple.Create("Invalid List Name", lighthouseProject.MaxDiffManager[0].ListName == "ReenlistList")
            );

            try
            {
                if(baseVerifiers.VerifyAll())
                {
                    var respCount = lighthouseProject.DataManager.RowCount;
                    var colCount = lighthouseProject.DataManager.ColumnCount;
                    // The second stage expects 250 respondent rows and 52 data columns.
                    baseVerifiers.SetNewVerifiers(() =>
                            Tuple.Create("Invalid Respondent Count", respCount == 250),
                        () => Tuple.Create("Invalid Data File", colCount == 52));

                    if (baseVerifiers.VerifyAll())
                    {
                        verifiers = baseVerifiers;
                        return true;
                    }
                }
            }
            catch
            {
                throw;
            }
            verifiers = baseVerifiers;
            return false;
        }

        /// <summary>
        /// Each listed analysis type is routed to the exercise type whose sample check applies. For
        /// example, CbcLatentClass maps to Cbc and runs the CBC check.
        /// </summary>
        public static bool CheckForSample(this ILighthouseProject lighthouseProject, AnalysisType analysisType)
        {
            ExerciseType? exType = analysisType switch
            {
                AnalysisType.AcaHb => ExerciseType.Aca,
                AnalysisType.AcaOls => ExerciseType.Aca,
                AnalysisType.AcbcHb => ExerciseType.Acbc,
                AnalysisType.AcbcMonotoneRegression => ExerciseType.Acbc,
                AnalysisType.AcbcNoneThreshold => ExerciseType.Acbc,
                AnalysisType.AcbcCounts => ExerciseType.Acbc,
                AnalysisType.AcbcInteractionSearch => ExerciseType.Acbc,
                AnalysisType.CbcCounts => ExerciseType.Cbc,
                AnalysisType.CbcLogit => ExerciseType.Cbc,
                AnalysisType.CbcLatentClass => ExerciseType.Cbc,
                AnalysisType.CbcHb => ExerciseType.Cbc,
                AnalysisType.CbcInteractionSearch => ExerciseType.Cbc,
                AnalysisType.CvaHb => ExerciseType.Cva,
                AnalysisType.CvaOls => ExerciseType.Cva,
                AnalysisType.CvaMonotoneRegression => ExerciseType.Cva,
                AnalysisType.MaxDiffHb => ExerciseType.MaxDiff,
                AnalysisType.MaxDiffCounts => ExerciseType.MaxDiff,
                AnalysisType.MaxDiffLogit => ExerciseType.MaxDiff,
                AnalysisType.MaxDiffLatentClass => ExerciseType.MaxDiff,
                _ => null
            };
            // Analysis types missing from the switch map to null and return false without
            // inspecting the project.
            if (exType == null)
            {
                return false;
            }
            return lighthouseProject.CheckForSample(exType.Value);
        }

        /// <summary>
        /// There are three outcomes. The method returns false when the project label is not a
        /// sample label, and true when the label matches and the chosen check passes. It throws
        /// when the label is a sample label but the check fails.
        /// </summary>
        public static bool CheckForSample(this ILighthouseProject lighthouseProject, ExerciseType exerciseType)
        {
            var baseMsg =
                "Changes have been detected in this Lighthouse Studio sample study ({0}). The " +
                "sample studies are for demonstration purposes only and will not be allowed in the Analysis Manager or the Simulator " +
                "if they have been modified.";
            // Projects outside the five sample labels skip verification. The label does not have
            // to match exerciseType: a project labelled "cva" checked as Cbc fails the CBC
            // "Invalid Study Name" condition and throws.
            if (!lighthouseProject.GetProjectLabel().IsOneOf("aca", "acbc", "cbc", "cva", "mxd"))
            {
                return false;
            }
            // The out argument in the chosen lambda replaces this initial instance once the check
            // runs.
            var verifier = new MultiDelegateVerifier();
            // Each check is wrapped in a lambda so it runs only at Invoke. An exercise type
            // without a sample check throws NotImplementedException here, before any check runs.
            Func<bool> func = exerciseType switch
            {
                ExerciseType.Aca => () => lighthouseProject.IsSampleAcaStudy(out verifier),
                ExerciseType.Acbc => () => lighthouseProject.IsSampleAcbcStudy(out verifier),
                ExerciseType.Cbc => () => lighthouseProject.IsSampleCbcStudy(out verifier),
                ExerciseType.Cva => () => lighthouseProject.IsSampleCvaStudy(out verifier),
                ExerciseType.MaxDiff => () => lighthouseProject.IsSampleMaxDiffStudy(out verifier),
                _ => throw new NotImplementedException()
            };
            // A false result means the label is a sample label but at least one stage failed.
            if (!func.Invoke())
            {
                if (verifier != null)
                {
                    // The first item of the verifier's LastResult fills {0} in the message.
                    throw new Exception(string.Format(baseMsg, verifier.LastResult.Item1));
                }
                throw new Exception("This demonstration version of Lighthouse Studio can only analyze the sample projects provided with the software (without any changes).");
            }
            return true;
        }
    }
}
