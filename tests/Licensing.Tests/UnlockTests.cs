/*
 * Checks that the unlock module rejects a reply that only copies its own challenge. The module is
 * first given a three-by-four table of primes. It then fills the challenge array through a ref
 * parameter.
 */
using BRASATEC.Desktop.Legacy.Licensing;
using Xunit;

namespace Licensing.Tests
{
    public class UnlockTests
    {
        [Fact]
        public void AWrongResponseToTheUnlockChallengeIsRefused()
        {
            var client = new UnlockModule();
            client.SetPrimes(new[,] { { 101, 103, 107, 109 }, { 113, 127, 131, 137 }, { 139, 149, 151, 157 } });
            int[] challenge = null;
            // challenge starts as null; the call assigns it, and the Clone below depends on that.
            client.GenerateClientUnlockAKey(ref challenge);

            // Echoing the challenge back is not the answer the server's lock gives.
            var echoedChallenge = (int[])challenge.Clone();

            Assert.False(client.VerifyServerUnlockAKey(echoedChallenge));
        }
    }
}
