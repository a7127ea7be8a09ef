using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.Utility;

namespace BRASATEC.Data.Legacy
{
    /// <summary>
    /// Draws read from a file in which each respondent's draws follow one another: consecutive
    /// records of one respondent ID are its draws. Every respondent is taken to have as many draws
    /// as the first.
    /// </summary>
    public class UtilityDraws : IUtilityDraws, IUtilityFileDataProvider, IDisposable
    {
        private readonly List<List<UtilityRecord>> _respondents = new List<List<UtilityRecord>>();

        protected UtilityDraws(string fileName)
        {
            DataFile = fileName;
        }

        public string DataFile { get; }

        public int RespondentCount => _respondents.Count;

        public int DrawCount => _respondents.Count == 0 ? 0 : _respondents[0].Count;

        public int UtilityCount => _respondents.Count == 0 ? 0 : _respondents[0][0].Utilities.Length;

        public UtilityRecord GetDraw(int iRespondent, int iDraw) => _respondents[iRespondent][iDraw];

        protected void Add(UtilityRecord draw)
        {
            if (_respondents.Count == 0 || _respondents[_respondents.Count - 1][0].ID != draw.ID)
                _respondents.Add(new List<UtilityRecord>());
            _respondents[_respondents.Count - 1].Add(draw);
        }

        public void Dispose()
        {
            _respondents.Clear();
        }
    }
}
