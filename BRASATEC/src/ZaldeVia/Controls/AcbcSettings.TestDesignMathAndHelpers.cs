/*
 * Builds respondent choice data and design-efficiency figures for an adaptive conjoint exercise,
 * and converts between settings-control combo indices and exercise enums. GetRespondent reads a
 * DataRow's BYO, design, screener, tournament and rejected columns into a Respondent.
 * EstimateLogit writes those respondents to a temporary build file, runs logit, and returns
 * standard errors. GetAcbcOrthogonalCoding codes each task's levels with orthonormal per-attribute
 * matrices built by GetSingleCodingMatrix and Cholesky, and ComputeEfficiency turns the
 * determinant of X'X into a 0 to 1 score. The instance helpers keep combo selections, the
 * exercise's attribute managers and the grids in step; ChangeAttributeList opens the shared
 * RespondentsDataTable.ActiveRespondentsDataTable and disposes and clears it before leaving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;

using Alphaleonis.Win32.Filesystem;
using File = Alphaleonis.Win32.Filesystem.File;

using BRASATEC.Analysis;
using BRASATEC.Analysis.ACBC;
using BRASATEC.Application;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Modules;

using ZalmeRex.Core;
using Task = BRASATEC.Analysis.ACBC.Task;
using TaskType = BRASATEC.Data.Acbc.Abstractions.AcbcTaskType;

using WPF.Core;

namespace BRASATEC.ZaldeVia.Controls
{
  public partial class AcbcSettings : UserControl, Interfaces.IQuickPrint
  {
    /// <summary>
    /// Scans task by task and returns true at the first screener cell that exists as a column and
    /// holds a value. With zero screeners or zero concepts per screening task it returns false
    /// without reading the row.
    /// </summary>
    private static bool HasScreenerData(DataRow oRespRec, AcbcExercise oExercise)
    {
      AcbcRespRecHelper oHelper = new AcbcRespRecHelper { ExerciseName = oExercise.Name };
      int lNumScreeners = oExercise.DesignParams.NumScreeners;
      int lNumConceptsPerTask = oExercise.DesignParams.NumConceptsPerScreeningTask;
      for (int lTask = 0; lTask < lNumScreeners; lTask++)
      {
        for (int lConceptOnTask = 0; lConceptOnTask < lNumConceptsPerTask; lConceptOnTask++)
        {
          string sCol = oHelper.GetScreenerKey(lTask, lConceptOnTask);
          if ((oRespRec.Table.Columns.Contains(sCol)) && (oRespRec.NotEmpty(sCol)))
          {
            return true;
          }
        }
      }

      return false;
    }


    /// <summary>
    /// Uses the matrix's own dimensions, so every row counts as a design row and every column as a
    /// parameter.
    /// </summary>
    private static double ComputeEfficiency(double[,] matrix)
    {
      return ComputeEfficiency(matrix, matrix.GetLength(0), matrix.GetLength(1));
    }


    /// <summary>
    /// Builds X'X and takes its determinant. A zero or negative determinant reports 0 at once, so
    /// the power step below only ever sees a positive value.
    /// </summary>
    private static double ComputeEfficiency(double[,] matrix, int rows, int variables)
    {
      var variance = BRASATEC.Analysis.HB.MatrixMath.Determinant(ComputeXpX(matrix, rows, variables));

      if (variance <= 0)
      {
        return 0.0;
      }

      return ComputeEfficiency(variance, rows, variables);
    }


    /// <summary>
    /// Equals determinant^(1/variables) / rows, clamped to [0, 1]. Example: rows 4, variables 2,
    /// X'X = diag(4, 4), determinant 16, 16^(1/2) = 4, 4 / 4 = 1.0; a determinant of 4 gives 2 / 4
    /// = 0.5.
    /// </summary>
    private static double ComputeEfficiency(double determinant, int rows, int variables)
    {
      return Math.Max(Math.Min(1.0 / (rows * Math.Pow(1.0 / determinant, 1.0 / variables)), 1.0), 0.0);
    }


    /// <summary>
    /// Computes the product of the transpose with the matrix over its first rows rows. Only the
    /// upper triangle is summed, and each off-diagonal value is mirrored because X'X is symmetric.
    /// </summary>
    private static double[,] ComputeXpX(double[,] matrix, int rows, int variables)
    {
      double[,] xpx = new double[variables, variables];
      for (int row = 0; row < variables; row++)
      {
        for (int i = row; i < variables; i++)
        {
          for (int j = 0; j < rows; j++)
          {
            xpx[row, i] += matrix[j, row] * matrix[j, i];
          }

          if (row != i)
          {
            xpx[i, row] = xpx[row, i];
          }
        }
      }

      return xpx;
    }

    /// <summary>
    /// Each task is an array holding one 1-based level number per attribute, where 0 means the
    /// attribute is absent. Column 0 is an intercept of 1.0, and each attribute then takes its
    /// level count minus one columns. Example: level counts {3, 2} give 2 + 1 = 3 coded columns
    /// plus the intercept, 4 in all.
    /// </summary>
    private static double[,] GetAcbcOrthogonalCoding(IList<int[]> oTasks, int[] oAttLvlCnts)
    {
      // Get the number of dummy coded variables.
      int lVars = oAttLvlCnts.Sum(t => t - 1);

      int lRows = oTasks.Count;
      int lVarsIncInt = lVars + 1;
      double[,] matrix = new double[lRows, lVarsIncInt];

      // Reused for every row. CodeTask overwrites all lVars leading slots on each call, so no
      // clearing is needed between tasks.
      double[] oDesignRow = new double[lVarsIncInt]; // single row
      // A coding matrix depends only on a level count, so one matrix per distinct count is built
      // and shared by all tasks in this call.
      var oCachedCodingMatrices = new Dictionary<int, double[,]>();

      for (int row = 0; row < lRows; row++)
      {
        CodeTask(oTasks[row], oDesignRow, oAttLvlCnts, oCachedCodingMatrices);

        // The intercept goes in column 0, which shifts the coded values one column to the right.
        matrix[row, 0] = 1.0;
        for (int col = 0; col < lVarsIncInt - 1; col++)
        {
          matrix[row, col + 1] = oDesignRow[col];
        }
      }

      return matrix;
    }

    /// <summary>
    /// Writes levels - 1 values per attribute into codedDesign at the running offset lVar, so each
    /// attribute's block follows the blocks of all earlier attributes. An absent attribute writes
    /// zeros, and level L copies row L - 1 of its coding matrix. Example: counts {3, 2} and task
    /// {2, 1} write row 1 of the 3-level matrix into slots 0 and 1, then row 0 of the 2-level
    /// matrix (1.0) into slot 2.
    /// </summary>
    private static void CodeTask(int[] oTask, double[] codedDesign, int[] oAttLvlCnts, Dictionary<int, double[,]> oCachedCodingMatrices)
    {
      int lVar = 0;
      int iNumAttLevels = oAttLvlCnts.Length;
      for (int lAttCtr = 0; lAttCtr < iNumAttLevels; lAttCtr++)
      {
        if (oTask[lAttCtr] == 0) // Attribute Level not in this concept:
        {
          for (int lAttLevelMatrixRow = 0; lAttLevelMatrixRow < oAttLvlCnts[lAttCtr] - 1; lAttLevelMatrixRow++)
          {
            codedDesign[lVar] = 0.0;
            lVar++;
          }
        }
        else // There must be a level.
        {
          double[,] matrix;
          // Fills the shared cache the first time a level count is seen; later attributes with the
          // same count reuse that matrix.
          if (!oCachedCodingMatrices.TryGetValue(oAttLvlCnts[lAttCtr], out matrix))
          {
            matrix = GetSingleCodingMatrix(oAttLvlCnts[lAttCtr]);
            oCachedCodingMatrices.Add(oAttLvlCnts[lAttCtr], matrix);
          }

          for (int lAttLevelMatrixRow = 0; lAttLevelMatrixRow < oAttLvlCnts[lAttCtr] - 1; lAttLevelMatrixRow++)
          {
            codedDesign[lVar] = matrix[oTask[lAttCtr] - 1, lAttLevelMatrixRow];
            lVar++;
          }
        }
      }
    }

    /// <summary>
    /// Returns a numLevels by numLevels - 1 matrix whose row L codes level L + 1. Two levels use
    /// the plain +1/-1 column directly.
    /// </summary>
    private static double[,] GetSingleCodingMatrix(int numLevels)
    {
      var matrix = new double[numLevels, numLevels - 1];

      if (numLevels == 2)
      {
        matrix[0, 0] = 1.0;
        matrix[1, 0] = -1.0;
      }
      else
      {
        // For more levels, a work matrix starts as a column of ones followed by effects-coded
        // columns. Column c has 1 in row c - 1, and every column has -1 in the last row. Example
        // for 3 levels: rows [1,1,0], [1,0,1], [1,-1,-1].
        double[,] matrixWork = new double[numLevels, numLevels];
        for (int row = 0; row < numLevels; row++)
        {
          matrixWork[row, 0] = 1.0;
          if (row == numLevels - 1)
          {
            for (int col = 1; col < numLevels; col++)
            {
              matrixWork[row, col] = -1.0;
            }
          }
          else
          {
            for (int col = 1; col < numLevels; col++)
            {
              if (row == col - 1)
              {
                matrixWork[row, col] = 1.0;
              }
            }
          }
        }

        // Orthonormalizes and rescales the columns in place, then drops the ones column by copying
        // from column 1 onward. Each effects column sums to zero, so the result is orthogonal to
        // the intercept and to itself. Each column ends with a sum of squares of numLevels, the
        // same as the two-level +1/-1 column.
        Cholesky(numLevels, numLevels, matrixWork);

        for (int dRow = 0; dRow < numLevels; dRow++)
        {
          for (int dCol = 1; dCol < numLevels; dCol++)
          {
            matrix[dRow, dCol - 1] = matrixWork[dRow, dCol];
          }
        }
      }

      return matrix;
    }

    /// <summary>
    /// Performs classical Gram-Schmidt on the columns of dX from left to right. For each column it
    /// first takes dot products with the already normalized earlier columns, then subtracts those
    /// projections, then divides by the column's length. At the end every entry is multiplied by
    /// sqrt(numRows), so each column ends with a sum of squares of numRows. A column that depends
    /// linearly on earlier ones ends with length zero, and the double division then gives NaN or
    /// infinity rather than an exception.
    /// </summary>
    private static void Cholesky(int numRows, int numCols, double[,] dX)
    {
      double[] projections = new double[numCols];
      double dSum;
      for (int col = 0; col < numCols; col++)
      {
        dSum = 0.0;
        // The projections are cleared for each column because the loop below accumulates into them
        // with +=.
        Array.Clear(projections, 0, projections.Length);
        for (int i = 0; i < col; i++)
        {
          for (int j = 0; j < numRows; j++)
          {
            projections[i] += dX[j, i] * dX[j, col];
          }
        }

        for (int y = 0; y < numRows; y++)
        {
          for (int x = 0; x < col; x++)
          {
            dX[y, col] -= dX[y, x] * projections[x];
          }
        }

        for (int y = 0; y < numRows; y++)
        {
          dSum += dX[y, col] * dX[y, col];
        }

        dSum = Math.Sqrt(dSum);
        for (int y = 0; y < numRows; y++)
        {
          dX[y, col] /= dSum;
        }
      }

      dSum = Math.Sqrt(numRows);
      for (int y = 0; y < numRows; y++)
      {
        for (int x = 0; x < numCols; x++)
        {
          dX[y, x] *= dSum;
        }
      }
    }

    /// <summary>
    /// Builds one Respondent from a data row, or returns null when the BYO column is empty. Tasks
    /// are added in this order: the BYO task, one screener task per screener, the tournament choice
    /// tasks, then one single-concept screener task per rejected concept. Design rows are collected
    /// first so later tasks can refer to concepts by row index. The block copies line up only when
    /// bytes equals numAttributes * 8, the byte length of one Concepts row.
    /// </summary>
    private static Respondent GetRespondent(
      DataRow oRespRec, List<bool> oByoLevels, double[][] oIncrementalLevelValues,
      int numAttributes, AcbcExercise oExercise, AcbcRespRecHelper oHelper,
      JavaScriptSerializer oSerializer, int bytes)
    {
      if (oRespRec.IsEmpty(oHelper.GetSysByoKey()))
      {
        return null;
      }

      var oRespondent = new Respondent
      {
        ID = oRespRec["sys_RespNum"].ToString(),
        IncludedLevels = oByoLevels.ToArray(),
        Weight = 1.0,
        IncrementalLevelValues = oIncrementalLevelValues,
        Demographics = null,
        Priors = null
      };

      double[] byoRow = new double[numAttributes + 1];

      var designRows = new List<double[]>();
      Task oTask;

      // START BYO TASK
      oTask = new Task
      {
        Concepts = new double[1, numAttributes],
        Type = TaskType.BYO,
        Responses = oRespRec.Field<string>(oHelper.GetSysByoKey())
            .Split(',')
            .Select(s => NumericHelpers.StringToDouble(s, false))
            .ToArray(),
      };
      for (int att = 0; att < numAttributes; att++)
      {
        // Slot 0 of byoRow is left at zero so the BYO row lines up with design rows, whose
        // slot 0 holds the row index; attribute values start at slot 1.
        byoRow[att + 1] = oTask.Responses[att];
        oTask.Concepts[0, att] = oTask.Responses[att];
      }
      oRespondent.AddTask(oTask);
      // The BYO row is added first, so it sits at index 0 and rows from the first design column
      // start at index 1.
      designRows.Add(byoRow);
      // END BYO TASK

      // START CONCEPTS
      if (oRespRec.NotEmpty(oHelper.GetDesignKey(1)))
      {
        // The first design column is a JSON array of rows appended after the BYO row. Later
        // numbered columns are read until one is missing or empty.
        designRows.AddRange(oSerializer.Deserialize<double[][]>(oRespRec.Field<string>(oHelper.GetDesignKey(1))));
        for (int iterKey = 2; oRespRec.Table.Columns.Contains(oHelper.GetDesignKey(iterKey)) && (oRespRec.NotEmpty(oHelper.GetDesignKey(iterKey))); iterKey++)
        {
          double[][] iteratedDesign = oSerializer.Deserialize<double[][]>(oRespRec.Field<string>(oHelper.GetDesignKey(iterKey)));
          if (iteratedDesign.Length == 0)
          {
            continue;
          }

          // Basically make room in the array of concepts to match the iterated design, so that
          // each row of the iterated design is placed at the correct index in concepts. The length
          // of iteratedDesign and concepts shouldn't be very large -- about 10,000.
          int pos = 0;
          // Rows in each later design whose first value is below the current count replace rows at
          // that index; the loop assumes such rows come first and stops at the first row past
          // the end or when the design runs out.
          while (pos < iteratedDesign.Length && iteratedDesign[pos][0] < designRows.Count)
          {
            // Example: with 11 rows held and a later design [[3,...],[11,...],[12,...]], row 3 is
            // replaced and pos stops at 1. The remaining two rows are then appended as indices 11
            // and 12.
            designRows[(int)iteratedDesign[pos][0]] = iteratedDesign[pos];
            pos++;
          }

          // Rows whose index is at or beyond the current count are appended in order, so their
          // first value should equal their final position in designRows.
          designRows.AddRange(iteratedDesign.Skip(pos));
        }
      }
      // END CONCEPTS

      // START SCREENERS
      for (int task = 0; task < oExercise.DesignParams.NumScreeners; task++)
      {
        oTask = new Task { Type = TaskType.Screener };

        var responses = new List<double>();
        var concepts = new List<double[]>();
        // Stays null when the seen column is missing or empty. The concept loop reads it for every
        // filled screener cell, so any filled cell needs this column to be filled as well.
        int[] seenIndices = null;
        string sAllScreenerSeenKey = oHelper.GetScreenersSeenKey(task);

        if (oRespRec.Table.Columns.Contains(sAllScreenerSeenKey) && (oRespRec.NotEmpty(sAllScreenerSeenKey)))
        {
          seenIndices = oRespRec.Field<string>(sAllScreenerSeenKey)
              .Split(',')
              .Select(int.Parse)
              .ToArray();
        }

        for (int conceptOnTask = 0; conceptOnTask < oExercise.DesignParams.NumConceptsPerScreeningTask; conceptOnTask++)
        {
          string key = oHelper.GetScreenerKey(task, conceptOnTask);
          if (oRespRec.Table.Columns.Contains(key) && oRespRec.NotEmpty(key))
          {
            bool chosen = oRespRec.Field<bool>(key);
            responses.Add(chosen ? 1.0 : 0.0);
            // The seen list is indexed by the concept's position on the task, not by how many
            // concepts were added. A skipped empty cell therefore does not shift later concepts
            // onto the wrong design row.
            int seenIndex = seenIndices[conceptOnTask];
            concepts.Add(designRows[seenIndex]);
          }
        }

        oTask.Responses = responses.ToArray();
        oTask.Concepts = new double[concepts.Count, numAttributes];
        // Buffer.BlockCopy treats the rectangular Concepts array as one row-major byte block.
        // Source offset 8 skips the row-index double in slot 0 of each design row, and byteOffset
        // advances by one Concepts row per concept.
        for (int conceptIdx = 0, byteOffset = 0; conceptIdx < concepts.Count; conceptIdx++, byteOffset += bytes)
        {
          Buffer.BlockCopy(concepts[conceptIdx], 8, oTask.Concepts, byteOffset, bytes);
        }

        oRespondent.AddTask(oTask);
      }
      // END SCREENERS

      // START TOURNAMENT
      string sTournSeenKey = oHelper.GetTournamentSeenKey(1);
      string sChoseKey = oHelper.GetChoiceTaskKey(1);

      int tournamentSet = 1;
      // Numbered tournament sets are read from 1 upward until a set's seen column is missing or
      // empty. Each set becomes one standard task whose concepts are the listed design rows.
      while (oRespRec.Table.Columns.Contains(sTournSeenKey) && (oRespRec.NotEmpty(sTournSeenKey)))
      {
        int[] oConStrSeen = oRespRec.Field<string>(sTournSeenKey)
            .Split(',')
            .Select(int.Parse)
            .ToArray();
        long lChoice = oRespRec.Field<long>(sChoseKey);

        // This .Responses array is .Concepts row length
        oTask = new Task
        {
          Type = TaskType.Standard,
          Responses = new double[oConStrSeen.Length],
          Concepts = new double[oConStrSeen.Length, numAttributes]
        };

        // The stored choice is 1-based: choice 2 sets Responses[1] to 1.0 and leaves the other
        // responses at 0.
        oTask.Responses[lChoice - 1] = 1.0;

        for (int lCon = 0, byteOffset = 0; lCon < oConStrSeen.Length; lCon++, byteOffset += bytes)
        {
          Buffer.BlockCopy(designRows[oConStrSeen[lCon]], 8, oTask.Concepts, byteOffset, bytes);
        }

        oRespondent.AddTask(oTask);

        tournamentSet++;
        sTournSeenKey = oHelper.GetTournamentSeenKey(tournamentSet);
        sChoseKey = oHelper.GetChoiceTaskKey(tournamentSet);
      }
      // END TOURNAMENT

      // START PURGED
      for (int i = 1; oRespRec.Table.Columns.Contains(oHelper.GetRejectedKey(i)); i++)
      {
        // Unlike the design columns, rejected columns are scanned for as long as the column
        // exists, and empty ones are skipped rather than ending the scan.
        if (oRespRec.NotEmpty(oHelper.GetRejectedKey(i)))
        {
          string rejectedJson = oRespRec.Field<string>(oHelper.GetRejectedKey(i));
          foreach (int concept in oSerializer.Deserialize<int[]>(rejectedJson))
          {
            // Each rejected concept becomes its own screener task with one concept and a response
            // left at 0.0.
            oTask = new Task { Type = TaskType.Screener, Responses = new double[1], Concepts = new double[1, numAttributes] };
            Buffer.BlockCopy(designRows[concept], 8, oTask.Concepts, 0, bytes);
            oRespondent.AddTask(oTask);
          }
        }
      }
      // END PURGED

      return oRespondent;
    }

    /// <summary>
    /// Writes every respondent's tasks to a temporary build file and runs logit estimation on it.
    /// Returns the standard errors from a finished run, or null when estimation is aborted or ends
    /// with any other result. A build failure throws with the collected report text.
    /// </summary>
    private static double[] EstimateLogit(BRASATEC.Data.Conjoint.IAttributeModel table, IEnumerable<OmittedLevelOption> oOmittedLevels,
      int iSummedPriceIdx, IEnumerable<int> oByoExcludedAtts, bool bScreenerTasksPresent, IEnumerable<Respondent> respondents,
      IProgressMeter oCallback)
    {
      const double THRESHOLD = 1.0;
      // GetTempFileName creates an empty file with a unique name, which the writer then fills.
      string buildFile = System.IO.Path.GetTempFileName();

      using (var writer = ACBCBuildFileWriter.Create(buildFile, table, oOmittedLevels, iSummedPriceIdx,
        oByoExcludedAtts, THRESHOLD, bScreenerTasksPresent, EstimationMethod.Logit, null))
      {
        string sReport = "";
        foreach (Respondent resp in respondents)
        {
          // A true result triggers a progress update that carries the current report text; the
          // position passed is always 100.
          if (writer.AddRespondent(resp, ref sReport))
          {
            oCallback.SetPosition(100, sReport);
          }
        }

        int cumRespondents = 0, cumResponses = 0, numResp = 0;
        ACBCBuildFileWriter.BuildResult buildResult = writer.EndBuild(false, ref cumRespondents, ref cumResponses, ref numResp, ref sReport);

        // Trailing periods are trimmed when no usable respondents or responses were counted. A
        // report made only of periods therefore becomes empty, and the next check replaces it with
        // the fixed message. Example: "." becomes "".
        if (cumRespondents == 0 || cumResponses == 0)
        {
          sReport = sReport.TrimEnd('.');
        }

        if (cumRespondents == 0 && cumResponses == 0 && sReport == "")
        {
          sReport += "No valid respondent data were found.  Please make sure respondents have CBC data.";
        }

        if (buildResult == ACBCBuildFileWriter.BuildResult.BUILD_FAILED)
        {
          try
          {
            // The file is removed before throwing, and any error from the delete is ignored so
            // that the report exception is the one raised.
            File.Delete(buildFile);
          }
          catch
          {
          }

          throw new Exception(sReport);
        }
      }

      // The helper wraps oCallback and is passed for two parameters of Logit.Estimate, which fills
      // the four ref results.
      var oTestDesignHelper = new TestDesignHelper(oCallback);

      double[] utilities = null;
      double[] standardErrors = null;
      Dictionary<string, double> fits = null;
      string diagnostics = null;

      LogitResult logitResult = Logit.Estimate(buildFile, oTestDesignHelper, oTestDesignHelper, new ReportGridData(),
        ref utilities, ref standardErrors, ref fits, ref diagnostics);

      switch (logitResult)
      {
        case LogitResult.SUCCESS:
        case LogitResult.ODD_POTENTIAL:
        case LogitResult.ODD_UNIQUE:
          // Odd but finished estimates still return a result. The array returned is standardErrors, not
          // utilities.
          return standardErrors;

        case LogitResult.ABORTED: // when user cancels logit estimation
        case LogitResult.ABORTED_ERROR:
        default:
          return null;
      }
    }

    /// <summary>
    /// Adds the list under a type string, mapping every type other than constructed to predefined.
    /// It returns the combo item stored at the index Add reports, so callers can compare against it
    /// or reselect it later.
    /// </summary>
    private object AddItemToAttributeListCombo(string strListName, QListType enumListType)
    {
      string sType;
      switch (enumListType)
      {
        case QListType.Predefined:
          sType = "predefined";
          break;
        case QListType.Constructed:
          sType = "constructed";
          break;
        default:
          sType = "predefined";
          break;
      }

      int iIndex = cboAttributeList.Add(strListName, sType);
      return cboAttributeList.ComboBox.Items[iIndex];
    }

    // Called when the user switches their attribute list.
    private void ChangeAttributeList()
    {
      // Opens the shared respondent table for this change. The finally block disposes it and
      // resets it to null on every path, including the early return when the user declines.
      RespondentsDataTable.ActiveRespondentsDataTable = RespondentsDataTable.GetRespondentsDataTable(BRASATEC.Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.LicenseManager, _dialogService);
      try
      {
        bool bAnalysisRunsExist = RespondentsDataTable.ActiveRespondentsDataTable.HasAnyRunsForExercise(Exercise.Name);
        // Confirmation is requested when analysis runs exist or a list was already chosen. A first
        // choice with no runs skips the prompt and the deletions.
        if (bAnalysisRunsExist || m_oCurAttListComboItem != null)
        {
          string msgAppendix = "  Existing analysis runs for this exercise will also be deleted.";
          DialogResult result = MessageBox.Show(
            "Warning: Changing the List of Attributes may cause loss or invalidation of information relating to Attributes, Levels, Pricing, Prohibitions, Conditional Display, and Merged Rows." + (bAnalysisRunsExist ? msgAppendix : "") + "\n" +
            "\n" +
            "Are you sure you want to continue and change the Attribute List?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
          if (result == DialogResult.No)
          {
            // Declining restores the previous combo selection and returns before anything is
            // deleted or refreshed.
            cboAttributeList.ComboBox.SelectedItem = m_oCurAttListComboItem;
            return;
          }

          // Runs and simulations are deleted only after the user agrees.
          RespondentsDataTable.ActiveRespondentsDataTable.DeleteUtilityRuns(Exercise.Name);
          RespondentsDataTable.ActiveRespondentsDataTable.DeleteSimulations(Exercise.Name, _dialogService);

          int nOldNumAtts = 0;

          PredefinedList oList = ListManager.GetParentListByName(m_oCurAttListComboItem.ToString());
          if (oList != null)
          {
            nOldNumAtts = oList.Count;
          }

          int nNewNumAtts = 0;
          oList = ListManager.GetParentListByName(cboAttributeList.ComboBox.SelectedItem.ToString());
          if (oList != null)
          {
            nNewNumAtts = oList.Count;
          }

          // Attributes beyond the new count are removed from the highest index down. Example: 5
          // old and 3 new attributes remove index 4, then index 3. A list name that no longer
          // resolves counts as 0 attributes.
          if (nNewNumAtts < nOldNumAtts)
          {
            // remove extra attributes from the list
            for (int attIdx = nOldNumAtts - 1; attIdx >= nNewNumAtts; attIdx--)
            {
              Exercise.AttributeListManager.PriceAdjustments.HandleRemoveAtt(attIdx);
              Exercise.AttributeListManager.CondRelManager.HandleRemoveAtt(attIdx);
            }
          }
        }

        // The new selection is recorded before the refreshes, so later readers such as
        // CreateAttributeManagerFromUI and the next change's revert see the new list.
        m_oCurAttListComboItem = cboAttributeList.ComboBox.SelectedItem;

        UpdateAttributesGrid();
        UpdateAttributeSettingsAllRows();
        UpdateCurLevelComboNumAtts();
        UpdateCurByoComboNumAtts();
        SaveLevelPricesGrid();
        UpdateLevelPricesNumAtts();
        UpdateLevelPricesCombo();
        UpdateCondDisplay();

        UpdateAlternativeSpecificForNewAttributeList((string)m_oCurAttListComboItem);
      }
      finally
      {
        BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable.Dispose();
        BRASATEC.ZaldeVia.Data.RespondentsDataTable.ActiveRespondentsDataTable = null;
      }
    }

    // Called when the combo box that allows them to choose a set of level prices changes.
    private void ChangeLevelPrices()
    {
      // Saving runs before m_lLevelPricesAttIdx changes, so any use of that field during the save
      // still refers to the set that was shown.
      SaveLevelPricesGrid();
      m_lLevelPricesAttIdx = cboLevelPrices.SelectedIndex;
      UpdateLevelPricesGrid();
    }

    /// <summary>
    /// Index 0 maps to Before and every other index maps to After; CurrencySymbolPositionToComboIdx
    /// performs the reverse mapping.
    /// </summary>
    private static AcbcCurrencySymbolPosition ComboIdxToCurrencySymbolPosition(int lIdx)
    {
      if (lIdx == 0)
      {
        return AcbcCurrencySymbolPosition.Before;
      }

      return AcbcCurrencySymbolPosition.After;
    }

    /// <summary>
    /// Looks up the name by combo position in m_oListsInComboOrder, so that list must stay in the
    /// same order as the combo's level-list entries.
    /// </summary>
    private string ComboIdxToLevelListName(int lIndex)
    {
      return m_oListsInComboOrder[lIndex];
    }

    /// <summary>
    /// The combo order is None, WorstToBest, BestToWorst; any other index falls back to None.
    /// </summary>
    private static BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder ComboIdxToPreferenceOrder(int lIdx)
    {
      switch (lIdx)
      {
        case 0:
          return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.None;
        case 1:
          return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.WorstToBest;
        case 2:
          return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.BestToWorst;
        default:
          return BRASATEC.Data.Conjoint.Attributes.Abstractions.AttributeRankOrder.None;
      }
    }

    /// <summary>
    /// The combo order is None, LOW_TO_HIGH, HIGH_TO_LOW; any other index falls back to None.
    /// </summary>
    private static AcbcPurchaseIntentOrder ComboIdxToSequenceOrder(int lIdx)
    {
      switch (lIdx)
      {
        case 0:
          return AcbcPurchaseIntentOrder.None;
        case 1:
          return AcbcPurchaseIntentOrder.LOW_TO_HIGH;
        case 2:
          return AcbcPurchaseIntentOrder.HIGH_TO_LOW;
        default:
          return AcbcPurchaseIntentOrder.None;
      }
    }

    /// <summary>
    /// The after-BYO combo offers Top, Bottom and Attribute in that order, and any other position
    /// maps to index 0. CondDisplayComboIdxToAfterByoPosition must keep the same order.
    /// </summary>
    private static int CondDisplayAfterByoPositionToComboIdx(ConditionalTextPosition enumValue)
    {
      switch (enumValue)
      {
        case ConditionalTextPosition.Top:
          return 0;
        case ConditionalTextPosition.Bottom:
          return 1;
        case ConditionalTextPosition.Attribute:
          return 2;
        default:
          return 0;
      }
    }

    /// <summary>
    /// The BYO combo has five entries. This method and CondDisplayComboIdxToByoPosition must keep
    /// the same order, and unlisted positions map to 0.
    /// </summary>
    private static int CondDisplayByoPositionToComboIdx(ConditionalTextPosition enumValue)
    {
      switch (enumValue)
      {
        case ConditionalTextPosition.Top:
          return 0;
        case ConditionalTextPosition.Bottom:
          return 1;
        case ConditionalTextPosition.Left:
          return 2;
        case ConditionalTextPosition.Right:
          return 3;
        case ConditionalTextPosition.Custom:
          return 4;
        default:
          return 0;
      }
    }

    private static ConditionalTextPosition CondDisplayComboIdxToAfterByoPosition(int lValue)
    {
      switch (lValue)
      {
        case 0:
          return ConditionalTextPosition.Top;
        case 1:
          return ConditionalTextPosition.Bottom;
        case 2:
          return ConditionalTextPosition.Attribute;
        default:
          return ConditionalTextPosition.Top;
      }
    }

    private static ConditionalTextPosition CondDisplayComboIdxToByoPosition(int lValue)
    {
      switch (lValue)
      {
        case 0:
          return ConditionalTextPosition.Top;
        case 1:
          return ConditionalTextPosition.Bottom;
        case 2:
          return ConditionalTextPosition.Left;
        case 3:
          return ConditionalTextPosition.Right;
        case 4:
          return ConditionalTextPosition.Custom;
        default:
          return ConditionalTextPosition.Top;
      }
    }

    /// <summary>
    /// Converts the replace-attribute combo index to an attribute index through the display's own
    /// relation table.
    /// </summary>
    private int CondDisplayComboIdxToReplacedAttributeIdx(ConditionalDisplayAcbc oCondDisp)
    {
      return oCondDisp.CondRelTable.GetAttributeIndex(cboCondDisplayReplaceAttribute.SelectedIndex);
    }

    // Converts the chosen position into a string for the status bar.
    private static string CondDisplayPositionToString(ConditionalTextPosition enumValue)
    {
      // Any value not listed returns an empty string.
      switch (enumValue)
      {
        case ConditionalTextPosition.Attribute:
          return "Replace Attribute";
        case ConditionalTextPosition.Bottom:
          return "Bottom";
        case ConditionalTextPosition.Custom:
          return "Custom";
        case ConditionalTextPosition.Left:
          return "Left";
        case ConditionalTextPosition.Right:
          return "Right";
        case ConditionalTextPosition.Top:
          return "Top";
        default:
          return "";
      }
    }

    // Creates an AttributeManager that holds both attributes and their levels (does not hold savings).
    private AttributeManager CreateAttributeManagerFromUI()
    {
      // Returns an empty manager when no list is selected or the selected name no longer resolves.
      var oAttMgr = new AttributeManager();
      if (m_oCurAttListComboItem != null)
      {
        PredefinedList oList = ListManager.GetParentListByName(m_oCurAttListComboItem.ToString());
        if (oList != null)
        {
          for (int i = 0; i < oList.Count; i++)
          {
            var oAtt = new LhsConjointAttribute
            {
              DisplayText = oList[i].FriendlyLabelOrDisplayTextIfNone
            };

            // add levels
            int lLevelIdx = (int)((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, i]).Value - 2;
            // The levels cell value is offset by 2 from the level-list index, so values 0 and 1
            // leave the attribute with no levels. Value 3 gives index 1, the second entry of
            // m_oListsInComboOrder.
            if (lLevelIdx >= 0)
            {
              PredefinedList oLevelList = ListManager.GetParentListByName(ComboIdxToLevelListName(lLevelIdx));
              if (oLevelList != null)
              {
                foreach (ListItem item in oLevelList)
                {
                  var oLevel = new LhsConjointLevel
                  {
                    DisplayText = item.FriendlyLabelOrDisplayTextIfNone
                  };
                  oAtt.Add(oLevel);
                }
              }
            }

            oAttMgr.Add(oAtt);
          }
        }
      }

      return oAttMgr;
    }

    private static int CurrencySymbolPositionToComboIdx(AcbcCurrencySymbolPosition enumPosition)
    {
      switch (enumPosition)
      {
        case AcbcCurrencySymbolPosition.Before:
          return 0;
        case AcbcCurrencySymbolPosition.After:
          return 1;
        default:
          return 0;
      }
    }

    // Deletes the selected conditional display.
    private void DeleteSelectedCondDisplay()
    {
      // Does nothing when no row is selected.
      if (lvCondDisplay.SelectedIndices.Count < 1)
      {
        return;
      }

      // The indices are copied first because removing list view items changes the live selection
      // collection.
      int[] indices = new int[lvCondDisplay.SelectedIndices.Count];
      lvCondDisplay.SelectedIndices.CopyTo(indices, 0);

      // Removal runs from the last copied index to the first. With ascending indices, each removal
      // leaves the lower ones pointing at the same entries, and the manager and the list view stay
      // aligned by index.
      for (int i = indices.Length - 1; i >= 0; i--)
      {
        Exercise.AttributeListManager.CondRelManager.RemoveAt(indices[i]);
        lvCondDisplay.Items.RemoveAt(indices[i]);
      }

      // Items from the first removed position onward have moved up, so each one is redrawn from
      // the manager entry now at its index.
      for (int i = indices[0]; i < lvCondDisplay.Items.Count; i++)
      {
        UpdateCondDisplayInList(i, (ConditionalDisplayAcbc)Exercise.AttributeListManager.CondRelManager[i]);
      }

      UpdateCondDisplaySettings();
    }

    private void EnablePriceInUnacceptables(bool bEnabled)
    {
      lblPriceUnacceptableBegin.Enabled = bEnabled;
      ctlPriceUnacceptableBegin.Enabled = bEnabled;
      lblPriceUnacceptableLabel.Enabled = bEnabled;
      ctlPriceUnacceptableLabel.Enabled = bEnabled;
    }

    private void EnableShowDecimals(bool bEnabled)
    {
      lblDecimalSeparator.Enabled = bEnabled;
      ctlDecimalSeparator.Enabled = bEnabled;
      lblNumDecimals.Enabled = bEnabled;
      ctlNumDecimals.Enabled = bEnabled;
    }

    private void EnableSummedPricing(bool bEnabled)
    {
      lblPricingNote.Visible = !bEnabled;
      fraPrice.Visible = bEnabled;
      fraPriceDisplay.Visible = bEnabled;
      fraPriceLevelPrices.Visible = bEnabled;
      fraPriceUnacceptables.Visible = bEnabled;

      // Dependent controls are enabled only when summed pricing is on and their own checkbox is
      // checked. Turning pricing on therefore does not enable controls that a cleared checkbox has
      // turned off.
      EnablePriceInUnacceptables(bEnabled && chkUsePriceInUnacceptables.Checked);
      EnableShowDecimals(bEnabled && chkShowDecimals.Checked);

      // Editing the level price text also requires at least one row in the level prices grid.
      cmdEditLevelPricesText.Enabled = (bEnabled && dgvLevelPrices.RowCount > 0);
    }

    /// <summary>
    /// Sets iValue only in cells that are still null, leaving values already chosen untouched.
    /// Every cell in the column is expected to be a DataGridViewIndexableComboBoxCell.
    /// </summary>
    private void InitializeColumn(DataGridView dgv, int lCol, int iValue)
    {
      for (int i = 0; i < dgv.RowCount; i++)
      {
        var cell = dgv[lCol, i] as DataGridViewIndexableComboBoxCell;
        if (cell.Value == null)
        {
          cell.Value = iValue;
        }
      }
    }
  }
}
