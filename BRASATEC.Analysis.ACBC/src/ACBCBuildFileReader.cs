using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Build.Acbc.Legacy;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.ACBC
{
    /// <summary>
    /// Reads an ACBC build file through the build library's reader, handing the project data to
    /// the older attribute model and the respondents as <see cref="BuildRespondent"/>s.
    /// </summary>
    public class ACBCBuildFileReader : IDisposable
    {
        private AcbcBuildFileReader _reader;

        private ACBCBuildFileReader()
        {
        }

        public static ACBCBuildFileReader Open(string strFile)
        {
            return new ACBCBuildFileReader { _reader = AcbcBuildFileReader.Open(strFile) };
        }

        public int NumRespondents => _reader.NumRespondents;

        /// <summary>
        /// Adds the file's attributes, levels and interactions to the model, which should be
        /// empty.
        /// </summary>
        public void ReadProjectData(ref IAttributeModel model, ref List<OmittedLevelOption> omissions, ref bool bScreenerParameter, ref int iSummedAttribute)
        {
            BRASATEC.Data.Conjoint.Attributes.Abstractions.IAttributeModel filled = model;
            _reader.ReadProjectData(ref filled, ref omissions, ref bScreenerParameter, ref iSummedAttribute);
        }

        public void GetRespondent(int idx, ref BuildRespondent resp)
        {
            AcbcBuildRespondent read = null;
            _reader.GetRespondent(idx, ref read);
            resp = BuildRespondent.From(read);
        }

        public string GetRespondentID(int idx)
        {
            return _reader.GetRespondentID(idx);
        }

        public void Close()
        {
            _reader.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
