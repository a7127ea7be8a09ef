/*
 * Sets the codes for task type, none option, response layout and dual-none answer, and gives the
 * contract for a reader that returns respondents one at a time.
 */
using System;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.Cbc.Abstractions {
    public enum CbcChoiceTaskType {
        Random = 0,
        Fixed = 1
    }

    /// <summary>
    /// Unlike the other enums here, this one starts at 1, so no member has the value 0.
    /// </summary>
    public enum CbcChoiceTaskNoneOption {
        NotPresent = 1,
        Present = 2,
        DualResponse = 3
    }

    public enum CbcChoiceTaskResponseType {
        PerTask = 0,
        PerConcept = 1,
        PerContext = 2,
        BestWorst = 3
    }

    public enum CbcDualNoneResponse {
        Missing = 0,
        WouldNotChoose = 1,
        WouldChoose = 2
    }
    
    /// <summary>
    /// A reader hands out respondents in order through ReadNextRespondent. SeekToBegin goes back to
    /// the start, and Close ends the reader.
    /// </summary>
    public interface ICbcDataFile {
        void Close(); // does NOT depend on IDisposable
        void SeekToBegin();
        CbcRespondent ReadNextRespondent();
    }
}
