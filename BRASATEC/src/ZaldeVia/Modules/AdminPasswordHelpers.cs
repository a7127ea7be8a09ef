/*
 * Checks that a string holds only printable ASCII characters other than space, and stops at the
 * first character that fails.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class AdminPasswordHelpers
    {

        internal static bool HasValidAdminPwdChars(string strName)
        {
            bool lgNoInvalidCharFound = true;

            // The loop index is 1-based, so each character is read at lgI - 1. An empty string
            // never enters the loop and passes.
            for (int lgI = 1; lgI <= strName.Length; lgI++)
            {
                if (!IsValidAdminPwdChar(strName[lgI - 1]))
                {
                    lgNoInvalidCharFound = false;
                    break;
                }
            }

            return lgNoInvalidCharFound;
        }

        private static bool IsValidAdminPwdChar(int KeyAscii)
        {
            int lgValid;

            // The accepted codes run from 33 to 126 inclusive. Space (32), control characters and
            // anything above 126 are rejected, so "ab c" fails at the space.
            if (KeyAscii >= 33 && KeyAscii <= 126)
                lgValid = 1;
            else
                lgValid = 0;

            return lgValid != 0;
        }
    }
}
