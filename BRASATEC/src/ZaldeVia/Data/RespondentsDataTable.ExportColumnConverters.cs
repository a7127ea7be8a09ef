/*
 * Produces per-respondent cell text for the respondents table's export columns, reading rows from
 * UtilityDataCache by run name and latent class group. Each converter finds the respondent number,
 * looks up the cached row, and returns a pair: the text and a flag that is true when no value
 * exists and the text is empty. Rescaled utilities, importances as percentages, and latent class
 * membership are handled this way.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using FarPoint.Win.Spread.Model;
using BRASATEC.LighthouseStudio.Core;
using System.Windows;
using BRASATEC.LighthouseStudio.Core.Extensions;
using BRASATEC.ZaldeVia.Analysis;
using BRASATEC.ZaldeVia.ClassCore;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.UtilityClasses;
using LighthouseStudio.Core.UtilityClasses;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Helpers;
using BRASATEC.Analysis.Simulation.Conjoint;

namespace BRASATEC.ZaldeVia.Data
{
    public partial class RespondentsDataTable : BaseSheetDataModel, IDisposable, IDataOwner, IManageExportSymbols
    {
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok, this is all used")]
        private Tuple<string, bool> RespondentColumnConverter( RespondentRecord record, int columnIndex )
        {
            // In a logit run every record shares the cached row for respondent "1". Otherwise the
            // number is read from the record using the exercise's RespondentNumbering setting.
            string respNum = bIsLogitRun ? "1" : record.GetNonNullString(myRun.Exercise.ExerciseAna.RespondentNumbering);
            var    row     = UtilityDataCache.GetUtilitiesByRespNum( myRun.RunName, respNum, myLClassGroup );

            if ( row == null )
                return new Tuple<string, bool>( "", true );

            double[] utilities = row.Utilities;

            // The whole utility row is rescaled on every call using the anchoring, items-per-set,
            // scaling and label-count settings. Only the entry at columnIndex is then formatted,
            // without scientific notation.
            return new Tuple<string, bool>( MiscExtensions.NoScientificNotation(MaxDiffScoreRescaler.Rescale(isAnchored, numItemsPerSet, anchoredScaling, notAnchoredScaling, lstLabels.Count, utilities)[columnIndex]), false );
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok, this is all used")]
        private Tuple<string, bool> ImportanceColumnConverter( RespondentRecord record, int columnIndex )
        {
            string respNum = bIsLogitRun ? "1" : record.GetNonNullString(myRun.Exercise.ExerciseAna.RespondentNumbering);
            var row = UtilityDataCache.GetUtilitiesByRespNum( myRun.RunName, respNum, myLClassGroup );

            if (row?.Importances == null)
                return new Tuple<string, bool>( "", true );

            // Importances are multiplied by 100, so a stored 0.25 is written as 25.
            return new Tuple<string, bool>( MiscExtensions.NoScientificNotation(row.Importances[columnIndex] *100), false );
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok, this is all used")]
        private Tuple<string, bool> LatentClassMembershipColumnConverter( RespondentRecord record )
        {
            string            respNum = bIsLogitRun ? "1" : record.GetNonNullString(myRun.Exercise.ExerciseAna.RespondentNumbering);
            var row = UtilityDataCache.GetUtilitiesByRespNum( myRun.RunName, respNum, myLClassGroup );

            // A membership of -1 is handled like a missing value and exported as empty text.
            if ( row?.LatentClassGroupMembership == null  ||  row.LatentClassGroupMembership == -1 )
                return new Tuple<string, bool>( "", true );
            
            return new Tuple<string, bool>( row.LatentClassGroupMembership.ToString(), false );
        }
    }
}
