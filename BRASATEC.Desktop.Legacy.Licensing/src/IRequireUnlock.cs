/*
 * Declares callbacks for a two-round unlock exchange that pass integer key arrays and success
 * flags.
 */
namespace BRASATEC.Desktop.Legacy.Licensing
{
    public interface IRequireUnlock
    {
        void RequestUnlockA(ref int[] key);

        bool ReturnUnlockA(bool success, int[] key);

        void RequestUnlockB(ref int[] key);

        void ReturnUnlockB(bool success);
    }
}
