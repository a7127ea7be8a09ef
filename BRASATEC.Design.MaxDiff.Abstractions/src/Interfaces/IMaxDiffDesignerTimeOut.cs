/*
 * A timer is started once, then polled at named checkpoints.
 */
namespace BRASATEC.Design.MaxDiff.Abstractions.Interfaces
{
    public interface IMaxDiffDesignerTimeOut
    {
        void Start(double? timeOut);
        bool HasTimedOut(int? iteration, MaxDiffTimeOutCheck timeOutCheck);
    }
}
