/*
 * Wraps one CBC build library object behind methods that forward to it, turning its failure
 * results into exceptions. The constructor unlocks that object in a two-stage key exchange, and
 * every other method uses the object it stores. Build settings are fixed inside the wrappers: no
 * rank ordering, dummy variable coding, unit task weight and no "none" option.
 */
using System;
using BRASATEC.Application.Licensing;
using WellaDex;
namespace BRASATEC.ZaldeVia.Classes
{
    public class CbcBuild
    {

        /// <summary>
        /// Set only by the constructor, which throws unless the unlock succeeds, so any constructed
        /// instance holds an unlocked object.
        /// </summary>
        CoCBCBuildLib.CBCBuild m_oCoCBCBuild = null;
        public void AddAttribute(string strLabel, CoCBCBuildLib.ENUM_CODING_METHOD enumCoding)
        {
            m_oCoCBCBuild.AddAttribute(strLabel, enumCoding, CoCBCBuildLib.ENUM_RANK_ORDERING.RO_NONE);
        }
        public void SetEngineInfo(CoCBCBuildLib.ENUM_ENGINE_SIGNATURE enumSignature, byte[] abytInfo)
        {
            m_oCoCBCBuild.SetTaskWeight(1.0);
            m_oCoCBCBuild.SetEngineInfo(enumSignature, ref abytInfo);
        }
        public void StartBuild(String strBuildFile)
        {
            m_oCoCBCBuild.SetVariableCoding(CoCBCBuildLib.ENUM_VARIABLE_CODING.VC_DUMMY);
            m_oCoCBCBuild.StartBuild(strBuildFile);
        }
        /// <summary>
        /// The library's false result becomes an exception with its error text. The rate array it
        /// fills is discarded, so null is returned on success. iNumTasks above 32767 makes
        /// Convert.ToInt16 throw OverflowException before the call.
        /// </summary>
        public object PrepRespondent(int lRespNum, int iNumTasks)
        {
            string strError = "";
            double[] adRate = null;
            if (!Convert.ToBoolean(m_oCoCBCBuild.PrepRespondent(lRespNum, ref adRate, Convert.ToInt16(iNumTasks), ref strError)))
            {
                throw new Exception(strError);
            }
            return null;
        }
        public void PrepTask(int iNumConcepts, int iNumAtts, double[] adConcepts, double[] adResponses)
        {
            string strError = "";
            // Counts are narrowed to Int16, so 40000 concepts throws OverflowException before the
            // library runs.
            if (!Convert.ToBoolean(m_oCoCBCBuild.PrepTask(
										Convert.ToInt16(iNumConcepts),
										Convert.ToInt16(iNumAtts),
										CoCBCBuildLib.ENUM_NONE_OPTION.NO_NONE,
										ref adConcepts,
										ref adResponses,
										CoCBCBuildLib.ENUM_DUAL_NONE_RESPONSE.DNR_NONE,
										ref strError)))
            {
                throw new Exception(strError);
            }
        }
        public bool AddRespondent(String strResults)
        {
            // Unlike the prep methods, this reports failure as false rather than throwing.
            return (Convert.ToBoolean(m_oCoCBCBuild.AddRespondent(ref strResults)));
        }
        public void EndBuild()
        {
            // The averages EndBuild reports are read into locals and dropped.
            int iAvgConfigs = 0;
            int iAvgUnique = 0;
            m_oCoCBCBuild.EndBuild(ref iAvgConfigs, ref iAvgUnique);
        }

        public CbcBuild()
        {
            int[] lKey = null;
            int[,] alPrime = new int[3, 4];
            alPrime[0, 0] = 0;
            alPrime[0, 1] = 0;
            alPrime[0, 2] = 0;
            alPrime[0, 3] = 0;
            alPrime[1, 0] = 0;
            alPrime[1, 1] = 0;
            alPrime[1, 2] = 0;
            alPrime[1, 3] = 0;
            alPrime[2, 0] = 0;
            alPrime[2, 1] = 0;
            alPrime[2, 2] = 0;
            alPrime[2, 3] = 0;
            // Client key A is passed to UnlockA, which may rewrite lKey. The rewritten key is
            // checked as the server's reply, then key B is written into the same array for
            // UnlockB. Any failing step throws the same message.
            UnlockModule oUnlockModule = new UnlockModule();
            oUnlockModule.SetPrimes(alPrime);
            oUnlockModule.GenerateClientUnlockAKey(ref lKey);
            m_oCoCBCBuild = new CoCBCBuildLib.CBCBuild();
            // The build object is viewed through its unlock interface; a failed cast throws
            // InvalidCastException.
            CoBRASATECUnlockModule oCoUnlock = (CoBRASATECUnlockModule)m_oCoCBCBuild;
            if (oCoUnlock.UnlockA(ref lKey))
            {
                if (oUnlockModule.VerifyServerUnlockAKey(lKey))
                {
                    oUnlockModule.GenerateClientUnlockBKey(ref lKey);
                    if (!oCoUnlock.UnlockB(ref lKey))
                    {
                        throw (new Exception("The CBC Analyzer could not be unlocked."));
                    }
                }
                else
                {
                    throw (new Exception("The CBC Analyzer could not be unlocked."));
                }
            }
            else
            {
                throw (new Exception("The CBC Analyzer could not be unlocked."));
            }
        }

        ~CbcBuild()
        {
            m_oCoCBCBuild = null;
        }
    }
}
