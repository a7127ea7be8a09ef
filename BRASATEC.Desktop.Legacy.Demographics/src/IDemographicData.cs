using System;
using System.Collections.Generic;
using System.Threading;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    /// <summary>
    /// The project-level view of the demographic file: its path, labels, category counts and loaded
    /// respondent data.
    /// </summary>
    public interface IDemographicData
    {
        /// <summary>
        /// Gets or sets the name of the demographic data source file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        string DemographicsFile { get; set; }

        /// <summary>
        /// Event that occurs when the location of the demographic data file changes.
        /// </summary>
        event EventHandler DemographicFileChanged;


        /// <summary>
        /// Indicates if the demographic information is available.
        /// </summary>
        bool IsDemographicDataAvailable { get; }


        /// <summary>
        /// Returns the labels of the demographic variables in the selected demographic file.
        /// </summary>
        IList<string> DemographicLabels { get; }

        /// <summary>
        /// Returns the label of the demographic variable at the specified position.
        /// </summary>
        /// <param name="idx">Position of the demographic variable.</param>
        string GetDemographicLabel(int idx);


        /// <summary>
        /// Generates a list of integers with the maximum value found in epic file for demographic variables.
        /// </summary>
        IList<int> DemographicCategories { get; }


        /// <summary>
        /// Returns a collection of all valid respondent ids in the demographics file.
        /// </summary> 
        IEnumerable<string> RespondentIDs { get; }

        /// <summary>
        /// Loads the entire demographic file into memory.
        /// </summary>
        void ReadDemographicFile(CancellationToken cancellationToken);

        /// <summary>
        /// Returns an array containing the demographic data for a given respondent. Returns false if the ID was not found in the file, or if the file has not been loaded.
        /// </summary>
        /// <param name="respID">The unique respondent id.</param>
        /// <param name="demographics">The demographic information</param>
        bool GetRespondent(string respID, out double[] demographics);
    }
}
