/*
 * Keeps the fixed choice task designs, one task per entry, and forwards whole-design operations to
 * each task: resizing, resets of hidden attributes, and edits to attributes and levels.
 * StudyVerify checks every task and adds errors or warnings to a result list that the caller
 * supplies. GetQstObject flattens each task into a list of integers, keyed by a prefix plus the
 * 1-based task number. Save writes a version number, the task count and then each task, and Load
 * reads them back in that same order, replacing the current contents. The list itself is the only
 * instance state.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Design.Cbc.Designer.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Because the class is itself the task list, the task at index a appears as task number a + 1
    /// in messages and in output keys.
    /// </summary>
    public class CbcFixedTaskDesignManager : List<LighthouseConjointTask>, ICloneable<CbcFixedTaskDesignManager>, ICloneable, IEquatable<CbcFixedTaskDesignManager>, IPersistProjectData
    {
        /// <summary>
        /// Save writes this as the first line. Load refuses older versions unless the reader agrees
        /// to convert them.
        /// </summary>
        private const int CurrentFileVersion = 2;

        public CbcFixedTaskDesignManager() : base()
        {}

        public bool IsCompletelyUninitialized()
        {
            // All returns true for an empty list, so a manager with no tasks counts as completely
            // uninitialized.
            return this.All(c => c.IsCompletelyUninitialized());
        }

        [Obsolete("Refactor to call on items themselves")]
        public void SetNumConjointConcepts(int lNumConjointConcepts,
            int lNumAtts)
        {
            for (int a = 0; a < Count; a++)
            {
                this[a].SetNumConjointConcepts(lNumConjointConcepts, lNumAtts);
            }
        }

        [Obsolete("Refactor to use List<> methods")]
        public void SetNumConjointTasks(int lNumConjointTasks)
        {
            // The loops below add fresh tasks at the end or remove tasks from the end, so tasks at
            // lower indexes keep their contents. For example, going from 5 tasks to 3 removes
            // indexes 4 and then 3.
            if (lNumConjointTasks == 0)
                this.Clear();

            while (this.Count < lNumConjointTasks)
                this.Add(new LighthouseConjointTask());

            while (this.Count > lNumConjointTasks)
                this.RemoveAt(this.Count - 1);
        }

        public void UninitializeHiddenAttributes()
        {
            for (int a = 0; a < Count; a++)
            {
                this[a].UninitializeHiddenAttributes();
            }
        }

        public void StudyVerify(ErrorQueryResultList oResults, CbcExercise oExercise, string strPrefix)
        {
            ErrorQueryResult oResult;
            //  Check for valid fixed task designs
            for (int a = 0; a < Count; a++)
            {
                // The else-if gives each task at most one of these two messages. A fully
                // unspecified task is an error, and a partly specified task is a warning.
                if (this[a].IsCompletelyUninitialized())
                {
                    oResult = new ErrorQueryResult(ErrorQueryResultType.Error,
                        strPrefix + QuestionType.CbcFixed.ToDescription() + " " + (a + 1) + " The fixed choice task design has not been completely specified.  Please specify the fixed design by editing the question, clicking the 'Design' tab, and clicking the \"Fixed Task Designs\" button.");
                    oResults.Add(oResult);
                }
                else if (this[a].HasUninitializedAttributes())
                {
                    oResult = new ErrorQueryResult(ErrorQueryResultType.Warning,
                        strPrefix + QuestionType.CbcFixed.ToDescription() + " " + (a + 1) + " The fixed choice task design has not been completely specified.  Please specify the fixed design by editing the question, clicking the 'Design' tab, and clicking the \"Fixed Task Designs\" button.");
                    oResults.Add(oResult);
                }
            }

            // This second pass skips fully uninitialized tasks, which were already reported as
            // errors above.
            if (oExercise.DesignType == CbcDesignType.PartialProfile)
            {
                for (int a = 0; a < Count; a++)
                {
                    if (!this[a].IsCompletelyUninitialized() && this[a].HasPartiallyHiddenAttributesAcrossConcepts())
                    {
                        oResult = new ErrorQueryResult(ErrorQueryResultType.Warning,
                            strPrefix + QuestionType.CbcFixed.ToDescription() + " " + (a + 1) + " The fixed choice task design has an attribute that is marked as both shown and not shown across concepts.  With partial profile designs, an attribute that is shown in one concept must be shown in all concepts within that fixed task.");
                        oResults.Add(oResult);
                    }
                }
            }
        }

        public IQstItem? GetQstObject(string strPrefix)
        {
            QstItemDictionary? oFixedTasksQstObject = null;

            // With no tasks the method returns null, not an empty dictionary.
            if (this.Count > 0)
            {
                oFixedTasksQstObject = new QstItemDictionary("");
                
                for (int a = 0; a < this.Count; a++)
                {
                    LighthouseConjointTask oTask = this[a];
                    // Each task gets one flat list with concepts in order and each concept's
                    // attributes in order. For example, 3 concepts with 4 attributes each give 12
                    // integers, and concept b, attribute c sits at position b*4+c.
                    QstItemList oAttLevList = new QstItemList();

                    for (int b = 0, bn = oTask.Count; b < bn; b++)
                    {
                        LighthouseConjointConcept oConcept = oTask[b];
                        for (int c = 0, cn = oConcept.Count; c < cn; c++)
                        {
                            int iValue;
                            // The uninitialized check runs first, so an attribute that is also
                            // hidden is written as 0, not 255.
                            if (oConcept.IsUninitializedAttribute(c)) //  An uninitialized attribute defaults to 0
                            {
                                iValue = 0;
                            }
                            else if (oConcept.IsHiddenAttribute(c)) //  store 255 when the attribute is hidden
                            {
                                iValue = 255;
                            }
                            else //  otherwise store actual value
                            {
                                iValue = oConcept[c];
                            }

                            oAttLevList.Add(new QstInteger(iValue, -1));
                        }
                    }

                    // The key joins the prefix and the 1-based task number; for example, prefix
                    // "F" gives "F1", "F2" and so on.
                    oFixedTasksQstObject.Add($"{strPrefix}{(a + 1)}", oAttLevList);
                }
            }

            return oFixedTasksQstObject;
        }

        //  Production Maintenance functions
        public void HandleInsertAtt(int lAttIdx)
        {
            // Each Handle method passes the same indexes unchanged to every task, in list order,
            // so all fixed designs follow the same attribute or level edit. Each task decides how
            // its stored values shift.
            for (int a = 0; a < this.Count; a++)
            {
                this[a].HandleInsertAtt(lAttIdx);
            }
        }

        public void HandleInsertLev(int lAttIdx, int lLevIdx)
        {
            for (int a = 0; a < this.Count; a++)
            {
                this[a].HandleInsertLev(lAttIdx, lLevIdx);
            }
        }

        public void HandleRemoveAtt(int lAttIdx)
        {
            for (int a = 0; a < this.Count; a++)
            {
                this[a].HandleRemoveAtt(lAttIdx);
            }
        }

        public void HandleRemoveLev(int lAttIdx, int lLevIdx)
        {
            for (int a = 0; a < this.Count; a++)
            {
                this[a].HandleRemoveLev(lAttIdx, lLevIdx);
            }
        }

        public void HandleMoveAttDown(int lAttIdx)
        {
            for (int a = 0; a < this.Count; a++)
            {
                this[a].HandleMoveAttDown(lAttIdx);
            }
        }

        public void HandleMoveAttUp(int lAttIdx)
        {
            for (int a = 0; a < this.Count; a++)
            {
                this[a].HandleMoveAttUp(lAttIdx);
            }
        }

        public void HandleMoveLevDown(int lAttIdx, int lLevIdx)
        {
            for (int a = 0; a < this.Count; a++)
            {
                this[a].HandleMoveLevDown(lAttIdx, lLevIdx);
            }
        }

        public void HandleMoveLevUp(int lAttIdx, int lLevIdx)
        {
            for (int a = 0; a < this.Count; a++)
            {
                this[a].HandleMoveLevUp(lAttIdx, lLevIdx);
            }
        }

        public CbcFixedTaskDesignManager Clone()
        {
            var newCopy = new CbcFixedTaskDesignManager();

            // The copy is a new list holding each task's Clone() result. Adding or removing tasks
            // in the copy leaves this list untouched.
            newCopy.AddRange(this.Select(x => x.Clone())); 
            
            return newCopy;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Tasks are compared by position, so two managers that hold the same tasks in a different
        /// order are not equal.
        /// </summary>
        public bool Equals(CbcFixedTaskDesignManager manager)
        {
            if (Count != manager.Count)
            {
                return false;
            }

            for (int i = 0; i < Count; i++)
            {
                if (!this[i].Equals(manager[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            var version = reader.ReadLineInt32();
            // A version below 2 throws ProjectConversionCanceledException when the reader declines
            // conversion. A version above 2 passes this check and then fails in the switch's
            // default branch with InvalidFileVersionException.
            if (version < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (version)
            {
                case 1:
                case 2:
                    // Versions 1 and 2 use the same layout here: a task count followed by one
                    // block per task. Each task receives projectConversion and dependencies, so
                    // any change between versions is handled inside LighthouseConjointTask.Load.
                    void func()
                    {
                        // Clearing first makes Load replace the existing tasks instead of
                        // appending to them.
                        Clear();

                        int count = reader.ReadLineInt32();
                        for (int i = 0; i < count; i++)
                        {
                            var task = new LighthouseConjointTask();
                            task.Load(reader, projectConversion, dependencies);
                            this.Add(task);
                        }
                    }
                    func();
                    break;

                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The order must match Load: version, then count, then each task's own block.
            writer.WriteLine(CurrentFileVersion);

            writer.WriteLine(Count);

            foreach (var conceptList in this)
            {
                conceptList.Save(writer, dependencies);
            }
        }
    }
}
