/*
 * For the study held in GlobalVariablesSingleton, gets the CBC, CVA, MaxDiff and list managers
 * from the event manager by name. It walks each manager's exercises by index and adds a warning to
 * the caller's list for each required design file that is missing. The expected file path is the
 * study folder, a backslash, the study name and the exercise's DesignFileNameSuffix, so folder F,
 * name N and suffix S give F\NS. The three sections run in order and reuse one counter variable.
 */
using System;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using System.IO;

namespace BRASATEC.ZaldeVia.Modules
{
    public static class DesignFileHelpers
    {
        /// <summary>
        /// Adds a Warning entry to errorQueryList for each CBC, CVA or MaxDiff exercise whose
        /// design file is not on disk; nothing is removed from the list.
        /// </summary>
        public static void CheckDesignFileExists(IEventManager eventManager,ref ErrorQueryList errorQueryList )            
        {
            int lNumExercises;

            // CBC
            CbcManager cbcManager = (CbcManager)eventManager.GetListener("CbcManager");
            // The casts from GetListener assume the named listener has that type; a wrong type
            // throws InvalidCastException, and a null listener makes this Count access throw.
            lNumExercises = cbcManager.Count;
			for (int i = 0; i < lNumExercises; i++)
			{
                CbcExercise exercise = cbcManager.GetExercise(i);

                // A CBC exercise is checked only when the study has at least one question with
                // this exercise's random-task prefix; otherwise no warning is added, whatever the
                // state of the file.
                if (GlobalVariablesSingleton.Study.QuestionManager.GetNumQuestionsWithPrefix(exercise.GetCbcQTypePrefix(EQuestionType.Enum.CBC_RANDOM_TASK)) > 0)
                {
                    if (!File.Exists(GlobalVariablesSingleton.Study.StudyFolder + "\\" + GlobalVariablesSingleton.Study.Name + exercise.DesignFileNameSuffix))
                    {
                        errorQueryList.Add(new ErrorQueryInfo(ErrorQueryType.Warning, "The CBC design file for the exercise named '" + exercise.Name + "' does not yet exist. Please generate this file by clicking the 'Generate Design' button on the 'Design' tab of the CBC exercise window."));
                    }
                }
            }

            // CVA
            CvaManager cvaManager = (CvaManager)eventManager.GetListener("CvaManager");
            lNumExercises = cvaManager.Count;
            for (int i = 0; i < lNumExercises; i++)
            {
                CvaExercise exercise = cvaManager.GetExercise(i);

                // Unlike CBC, every CVA exercise is checked, with no condition on its questions.
                if (!File.Exists(GlobalVariablesSingleton.Study.StudyFolder + "\\" + GlobalVariablesSingleton.Study.Name + cvaManager.GetExercise(i).DesignFileNameSuffix))
                {
                    errorQueryList.Add(new ErrorQueryInfo(ErrorQueryType.Warning, "The CVA design file for the exercise named '" + exercise.Name + "' does not yet exist. Please generate this file by clicking the 'Generate Design' button on the 'Design' tab of the CVA exercise window."));
                }
            }
            
            // MaxDiff
            MaxDiffManager maxDiffManager = (MaxDiffManager)eventManager.GetListener("MaxDiffManager");
            // The list manager is needed to look up the list type of each MaxDiff exercise.
            ListManager listManager = (ListManager)eventManager.GetListener("ListManager");
            lNumExercises = maxDiffManager.Count;
            for (int i = 0; i < lNumExercises; i++)
            {
                MaxDiffExercise exercise = maxDiffManager.GetExercise(i);

                // MaxDiff needs a design file only for a predefined list or a pregenerated
                // design. GetListByName must return a list, or this line throws.
                if (listManager.GetListByName(exercise.ListName).ListType == QListType.Predefined || exercise.DesignParams.GenerationType == MaxDiffDesignGenerationType.Pregenerated)
                {
                    // Each warning names the exercise and the tab that holds the Generate Design
                    // button, and each exercise adds at most one entry.
                    if (!File.Exists(GlobalVariablesSingleton.Study.StudyFolder + "\\" + GlobalVariablesSingleton.Study.Name + maxDiffManager.GetExercise(i).DesignFileNameSuffix))
                        errorQueryList.Add(new ErrorQueryInfo(ErrorQueryType.Warning, "The MaxDiff design file for the exercise named '" + exercise.Name + "' does not yet exist. Please generate this file by clicking the 'Generate Design' button on the 'Design' tab of the MaxDiff exercise window."));
                }
            }
        }        
    }
}
