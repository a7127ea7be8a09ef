/*
 * Forwards design settings to a COM design-testing object created in the constructor. Attribute
 * level counts, level labels, versions, design parameters, advanced options and effects are passed
 * through, with the .NET enums mapped to the COM enums. Start runs the test and stores the report
 * and warnings, so Report and Warnings hold empty strings until Start has run.
 */
using System;
using System.Runtime.InteropServices;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using Interop.Design.Cbc.CoCbcDesign2;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Wraps the functionality of the design testing COM object.
    /// </summary>
    public class CbcTestDesign : IComProgressUser, IAttInfoUser
    {
        /// <summary>
        /// Created in the constructor and cleared in the finalizer. Every public method apart from
        /// SetAttributeLabels calls it.
        /// </summary>
        private CBCTestDesign2 m_oCoCBCTestDesign;

        public void Start(IProgressWindow oProgress)
        {
            // Clearing Report first means that if TestDesign throws, Report is left empty instead
            // of holding the previous run's text.
            Report = "";
            var strWarnings = "";
            // Joint frequencies are switched on before every test run.
            m_oCoCBCTestDesign.SetShowJointFrequencies(true);
            // A null report from the COM call becomes an empty string, so the Replace below cannot
            // fail on null.
            Report = m_oCoCBCTestDesign.TestDesign(oProgress, ref strWarnings) ?? "";
            Warnings = strWarnings;

            //replace any left over unix line breaks in the report
            Report = Report.Replace("\n", "\r\n");
        }
        /// <summary>
        /// Only the level counts are forwarded, and the a priori ranking is ignored. Passing a
        /// local copy of the reference means that if the COM call replaces the array, the caller's
        /// variable still points to the original.
        /// </summary>
        public void SetAttributeInfo(ref Int32[] alNumLevs, AttributeRankOrder[] aenumAPrioriRanking)
        {
            var alNumLevsCopy = alNumLevs;
            m_oCoCBCTestDesign.SetAttributeInfo(ref alNumLevsCopy);
        }
        public void SetAttributeLabels(ref string[] astrLabels)
        {
            //we dont need the attribute labels
        }
        /// <summary>
        /// Uses the same local-copy pattern, so the caller's array variable is not reassigned by
        /// the COM call.
        /// </summary>
        public void SetLevelLabels(Int32 lAtt, ref string[] astrLevelLabels)
        {
            var astrLevelLabelsCopy = astrLevelLabels;
            m_oCoCBCTestDesign.SetLevelLabels(lAtt, ref astrLevelLabelsCopy);
        }

        public string Report { get; private set;  }
        public string Warnings { get; private set; }


        /// <summary>
        /// Unlike the setters above, this passes the caller's reference directly, so a replacement
        /// array from the COM side would reach the caller.
        /// </summary>
        public void AddVersion(ref Int32[] alVersion)
        {
            m_oCoCBCTestDesign.AddVersion(ref alVersion);
        }
        public void Reset()
        {
            m_oCoCBCTestDesign.Reset();
        }

        /// <summary>
        /// lDesignSeed: passed as an object; with an unsigned or 16-bit type the high word of the seed was cut off.
        /// </summary>
        public void SetDesignParameters(Int32 lNumberOfVersions, Int32 lNumTasks, Int32 lNumConceptsPerTask, ETaskGenerationMethod.Enum enumGenMethod, object lDesignSeed, System.Boolean bIsImportedDesign, System.Boolean bDesignHasProhibitions)
        {
            // Starts as TGM_INVALID, so any value other than the four handled below is passed on
            // as invalid.
            ENUM_TASK_GEN_METHOD enumGenerationMethod = ENUM_TASK_GEN_METHOD.TGM_INVALID;
            switch (enumGenMethod)
            {
                case ETaskGenerationMethod.Enum.COMPLETE_ENUMERATION:
                    enumGenerationMethod = ENUM_TASK_GEN_METHOD.TGM_COMPLETE_ENUMERATION;
                    break;
                case ETaskGenerationMethod.Enum.SHORTCUT:
                    enumGenerationMethod = ENUM_TASK_GEN_METHOD.TGM_SHORTCUT;
                    break;
                case ETaskGenerationMethod.Enum.RANDOM:
                    enumGenerationMethod = ENUM_TASK_GEN_METHOD.TGM_RANDOM;
                    break;
                case ETaskGenerationMethod.Enum.BALANCED_OVERLAP:
                    enumGenerationMethod = ENUM_TASK_GEN_METHOD.TGM_BALANCED_OVERLAP;
                    break;
            }
            // Convert.ToInt32 turns a null seed into 0 and throws OverflowException for a value
            // outside the Int32 range, for example the long 3000000000.
            m_oCoCBCTestDesign.SetDesignParameters(lNumberOfVersions, lNumTasks, lNumConceptsPerTask, enumGenerationMethod, Convert.ToInt32(lDesignSeed), bIsImportedDesign, bDesignHasProhibitions);
        }
        public void SetShowLegacyEfficiencies(System.Boolean bShow)
        {
            m_oCoCBCTestDesign.SetShowLegacyEfficiencies(bShow);
        }

        /// <summary>
        /// bShow: show advanced testing options or not
        /// lNumResps: number of respondents
        /// enumNoneOption: turns on or off the none option
        /// lPercentNone: percent probability of the None alternative being selected in a randomized design
        /// </summary>
        public void ShowAdvancedTest(System.Boolean bShow, Int32 lNumResps, ENoneAlternative.Enum enumNoneOption, int lPercentNone, System.Boolean bIsConstantSum)
        {
            // Any enum value not matched below is sent as NO_NOT_PRESENT.
            ENUM_NONE_OPTION enumOption = ENUM_NONE_OPTION.NO_NOT_PRESENT;
            switch (enumNoneOption)
            {
                case ENoneAlternative.Enum.DO_NOT_INCLUDE:
                    enumOption = ENUM_NONE_OPTION.NO_NOT_PRESENT;
                    break;
                case ENoneAlternative.Enum.TRADITIONAL:
                    enumOption = ENUM_NONE_OPTION.NO_PRESENT;
                    break;
                case ENoneAlternative.Enum.DUAL_RESPONSE:
                    enumOption = ENUM_NONE_OPTION.NO_DUAL_RESPONSE_PRESENT;
                    break;
            }
            // Dividing by 100.0 rather than 100 keeps the fraction, so 25 becomes 0.25 instead of
            // the integer result 0.
            double d = lPercentNone / 100.0;
            m_oCoCBCTestDesign.SetAdvancedParameters(bShow, lNumResps, enumOption, d, bIsConstantSum);
        }

        /// <summary>
        /// With no effects given, each attribute index is paired with itself, for example (0,0),
        /// (1,1), (2,2) for three attributes. Otherwise the given pairs are sent in list order and
        /// lNumAtts is not used.
        /// </summary>
        public void SetEffects(Int32 lNumAtts, ConjointEffects oEffects)
        {
            if (oEffects.Count == 0)
            {
                for (int i = 0; i < lNumAtts; i++)
                {
                    m_oCoCBCTestDesign.AddEffect(i, i);
                }
            }
            else
            {
                for (int i = 0; i < oEffects.Count; i++)
                {
                    var (lAtt1, lAtt2) = oEffects[i];
                    m_oCoCBCTestDesign.AddEffect(lAtt1, lAtt2);
                }
            }

        }
        public CbcTestDesign()
        {
            Warnings = "";
            Report = "";
            // The object is created from its CLSID, so the COM class must be registered on the
            // machine for construction to succeed.
            m_oCoCBCTestDesign = (CBCTestDesign2)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CBC00605-5205-11D1-A694-444553540000")));        
        }
        /// <summary>
        /// The finalizer only drops the reference to the COM object.
        /// </summary>
        ~CbcTestDesign()
        {
            m_oCoCBCTestDesign = null;
        }
    }
}
