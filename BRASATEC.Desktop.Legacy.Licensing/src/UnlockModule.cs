/*
 * Runs a three-step key exchange. Each step builds a twelve-value key from four primes, taken from
 * one row of the table given to SetPrimes, and four pseudo-random values. The matching Verify
 * method rebuilds that key from the same inputs and compares all twelve values. The client A key
 * is seeded from the clock and carries its randoms inside it. The server A key is seeded from
 * value 10 of the client A key, and the client B key from value 10 of the server A key. So every
 * step after the first needs the earlier key already generated or verified on this instance.
 */
using System;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Legacy.Licensing
{
    public class UnlockModule
    {
        public UnlockModule()
        {
            Init();
        }

        public void Init()
        {
            _primes.Initialize();
            _clientUnlockAKey.Initialize();
            _serverUnlockAKey.Initialize();
            _clientUnlockBKey.Initialize();
        }

        /// <summary>
        /// Copies three rows of four primes: row 0 feeds the client A key, row 1 the server A key
        /// and row 2 the client B key. An argument smaller than 3 by 4 makes the indexing throw.
        /// </summary>
        public void SetPrimes(int[,] primes)
        {
            for(var idx0 = 0; idx0 < Number_Of_Primes; ++idx0)
            {
                for(var idx1 = 0; idx1 < LOCKNUM; ++idx1)
                {
                    _primes[idx0, idx1] = primes[idx0, idx1];
                }
            }
        }

        public void GenerateClientUnlockAKey(ref int[] key)
        {
            int[] randoms = new int[LOCKNUM];
            // Seed 0 makes GenerateRandoms seed from the clock, so this key changes from call to
            // call; its randoms travel inside the key at positions 2, 5, 8 and 11.
            GenerateRandoms(0, ref randoms);

            int[] primes = new int[LOCKNUM];
            primes[0] = _primes[_client_lock_num, 0];
            primes[1] = _primes[_client_lock_num, 1];
            primes[2] = _primes[_client_lock_num, 2];
            primes[3] = _primes[_client_lock_num, 3];

            GenerateKey(primes, randoms, ref _clientUnlockAKey);
            // The caller gets a separate array, so changing it does not alter the stored key that
            // later steps read.
            key = new int[Number_Of_Key_Values];
            _clientUnlockAKey.CopyTo(key, 0);
        }

        public bool VerifyClientUnlockAKey(int[] key)
        {
            // The supplied key replaces the stored one before the check, so later steps use it
            // even when verification fails; a key longer than twelve values makes CopyTo throw.
            key.CopyTo(_clientUnlockAKey, 0);
            int[] randoms = new int[LOCKNUM];
            // Reads back the randoms that GenerateKey wrote at positions 2, 5, 8 and 11.
            randoms[0] = _clientUnlockAKey[2];
            randoms[1] = _clientUnlockAKey[5];
            randoms[2] = _clientUnlockAKey[8];
            randoms[3] = _clientUnlockAKey[11];
            int[] primes = new int[LOCKNUM];
            primes[0] = _primes[_client_lock_num, 0];
            primes[1] = _primes[_client_lock_num, 1];
            primes[2] = _primes[_client_lock_num, 2];
            primes[3] = _primes[_client_lock_num, 3];
            int[] verifyKey = new int[Number_Of_Key_Values];
            GenerateKey(primes, randoms, ref verifyKey);
            // Returns false at the first mismatch; every value must match, including the embedded
            // primes and randoms.
            for(int idx = 0; idx < Number_Of_Key_Values; ++idx)
            {
                if(verifyKey[idx] != _clientUnlockAKey[idx])
                {
                    return false;
                }
            }
            return true;
        }

        public void GenerateServerUnlockAKey(ref int[] key)
        {
            int[] randoms = new int[LOCKNUM];
            // Seeding from value 10 of the client A key lets the other side reproduce these
            // randoms, provided it holds the same client A key.
            GenerateRandoms(_clientUnlockAKey[10], ref randoms);

            int[] primes = new int[LOCKNUM];
            primes[0] = _primes[_server_lock_a_num, 0];
            primes[1] = _primes[_server_lock_a_num, 1];
            primes[2] = _primes[_server_lock_a_num, 2];
            primes[3] = _primes[_server_lock_a_num, 3];

            GenerateKey(primes, randoms, ref _serverUnlockAKey);
            key = new int[Number_Of_Key_Values];
            _serverUnlockAKey.CopyTo(key, 0);
        }

        public bool VerifyServerUnlockAKey(int[] key)
        {
            key.CopyTo(_serverUnlockAKey, 0);
            int[] randoms = new int[LOCKNUM];
            // Unlike the client A check, the randoms are regenerated here rather than read from
            // the key, so the result depends on the stored client A key.
            GenerateRandoms(_clientUnlockAKey[10], ref randoms);
            int[] primes = new int[LOCKNUM];
            primes[0] = _primes[_server_lock_a_num, 0];
            primes[1] = _primes[_server_lock_a_num, 1];
            primes[2] = _primes[_server_lock_a_num, 2];
            primes[3] = _primes[_server_lock_a_num, 3];
            int[] verifyKey = new int[Number_Of_Key_Values];
            GenerateKey(primes, randoms, ref verifyKey);
            for(int idx = 0; idx < Number_Of_Key_Values; ++idx)
            {
                if(verifyKey[idx] != _serverUnlockAKey[idx])
                {
                    return false;
                }
            }
            return true;
        }

        public void GenerateClientUnlockBKey(ref int[] key)
        {
            int[] randoms = new int[LOCKNUM];
            // Chains from value 10 of the server A key, which is set by GenerateServerUnlockAKey
            // or VerifyServerUnlockAKey.
            GenerateRandoms(_serverUnlockAKey[10], ref randoms);
            int[] primes = new int[LOCKNUM];
            primes[0] = _primes[_client_lock_b_num, 0];
            primes[1] = _primes[_client_lock_b_num, 1];
            primes[2] = _primes[_client_lock_b_num, 2];
            primes[3] = _primes[_client_lock_b_num, 3];

            GenerateKey(primes, randoms, ref _clientUnlockBKey);
            key = new int[Number_Of_Key_Values];
            _clientUnlockBKey.CopyTo(key, 0);
        }

        public bool VerifyClientUnlockBKey(int[] key)
        {
            // As in the other checks, the supplied key overwrites the stored client B key first.
            key.CopyTo(_clientUnlockBKey, 0);
            int[] randoms = new int[LOCKNUM];
            GenerateRandoms(_serverUnlockAKey[10], ref randoms);
            int[] primes = new int[LOCKNUM];
            primes[0] = _primes[_client_lock_b_num, 0];
            primes[1] = _primes[_client_lock_b_num, 1];
            primes[2] = _primes[_client_lock_b_num, 2];
            primes[3] = _primes[_client_lock_b_num, 3];
            int[] verifyKey = new int[Number_Of_Key_Values];
            GenerateKey(primes, randoms, ref verifyKey);
            for(int idx = 0; idx < Number_Of_Key_Values; ++idx)
            {
                if(verifyKey[idx] != _clientUnlockBKey[idx])
                {
                    return false;
                }
            }
            return true;
        }

        #region Private Properties and Members

        private const int LOCKNUM = 4;
        private const int Number_Of_Primes = 3;
        private const int Number_Of_Key_Values = 12;
        private const int _client_lock_num = 0;
        private const int _server_lock_a_num = 1;
        private const int _client_lock_b_num = 2;

        private readonly CStyleRand _rand = new CStyleRand();
        private readonly int[,] _primes = new int[Number_Of_Primes, LOCKNUM];
        private int[] _clientUnlockAKey = new int[Number_Of_Key_Values];
        private int[] _serverUnlockAKey = new int[Number_Of_Key_Values];
        private int[] _clientUnlockBKey = new int[Number_Of_Key_Values];

        #endregion

        #region Private Functions

        /// <summary>
        /// Fills four values in the range 0 to 32767 from the shared generator. randoms[3] is the
        /// 12th output after seeding and randoms[2] the 164th. randoms[1] is the 20th output after
        /// reseeding with randoms[3], and randoms[0] the 24th after reseeding with the sum of the
        /// other three plus 17.
        /// </summary>
        private void GenerateRandoms(int seed, ref int[] randoms)
        {
            if(seed == 0)
            {
                // Ticks modulo int.MaxValue always fits in an Int32, so the conversion cannot
                // overflow.
                seed = System.Convert.ToInt32(System.DateTime.Now.Ticks % int.MaxValue);
            }

            _rand.Seed(seed);

            for(var idx = 0; idx < 11; ++idx)
            {
                _rand.Rand();
            }

            randoms[3] = _rand.Rand();

            for(var idx = 0; idx < 151; ++idx)
            {
                _rand.Rand();
            }

            randoms[2] = _rand.Rand();
            _rand.Seed(randoms[3]);

            for(var idx = 0; idx < 19; ++idx)
            {
                _rand.Rand();
            }

            randoms[1] = _rand.Rand();

            _rand.Seed(randoms[3] + randoms[2] + randoms[1] + 17);

            for(var idx = 0; idx < 23; ++idx)
            {
                _rand.Rand();
            }

            randoms[0] = _rand.Rand();

            // Keeps randoms[0] and randoms[1] distinct, because GenerateKey takes a modulo by
            // their difference.
            while(randoms[0] == randoms[1])
            {
                randoms[0] = _rand.Rand();
            }
        }

        /// <summary>
        /// Interleaves inputs with derived values: positions 0, 3, 6 and 9 hold the primes,
        /// positions 2, 5, 8 and 11 the randoms, and positions 1, 4, 7 and 10 are computed. With
        /// primes {2,3,5,7} and randoms {1,2,3,4}: key[1] = 7+10+9+8+20323 = 20357, key[4] =
        /// 17*(4-3)+23747 = 23764, key[7] = |((23764+10) % 1)*5 - 19991| = 19991, and key[10] =
        /// (27+20357+23764+19991)*2053 = 131677367.
        /// </summary>
        private void GenerateKey(int[] primes, int[] randoms, ref int[] key)
        {
            key[0] = primes[0];

            int num = 0;

            var idx0 = 0;
            var idx1 = 0;

            for(idx0 = 0; idx0 < LOCKNUM; ++idx0)
            {
                // Pairs the randoms in forward order with the primes in reverse order.
                idx1 = LOCKNUM - idx0 - 1;

                num += primes[idx1] * randoms[idx0];
            }

            num += 20323;

            key[1] = System.Math.Abs(num);
            key[2] = randoms[0];
            key[3] = primes[1];

            num = 0;

            for(idx0 = 0; idx0 < LOCKNUM; ++idx0)
            {
                num += primes[idx0];
            }

            num *= randoms[3] - randoms[2];
            num += 23747;

            key[4] = System.Math.Abs(num);
            key[5] = randoms[1];
            key[6] = primes[2];

            // num is not reset here, so key[7] starts from the value that produced key[4].
            for(idx0 = 0; idx0 < LOCKNUM; ++idx0)
            {
                num += randoms[idx0];
            }

            num %= randoms[1] - randoms[0];
            num *= primes[2];
            num -= 19991;

            key[7] = System.Math.Abs(num);
            key[8] = randoms[2];
            key[9] = primes[3];

            num = 0;

            for(idx0 = 0; idx0 < LOCKNUM; ++idx0)
            {
                num += randoms[idx0];
                num += primes[idx0];
            }

            num += key[1] + key[4] + key[7];
            num *= 2053;

            // Keeps value 10 nonzero; it seeds the next step, and a zero seed would make
            // GenerateRandoms fall back to the clock.
            if(num == 0)
            {
                num = 2053;
            }

            key[10] = System.Math.Abs(num);
            key[11] = randoms[3];
        }

        #endregion


        #region Private strucutres

        /// <summary>
        /// Linear congruential generator whose 32-bit unsigned state is advanced by a multiply and
        /// an add.
        /// </summary>
        private class CStyleRand
        {
            #region Public methods

            public void Seed(uint seed)
            {
                _seed = seed;
            }

            public void Seed(Int32 seed)
            {
                this.Seed((uint)seed);
            }

            public Int32 Rand()
            {
                _seed = _seed * mult_1 + mult_2;

                // Returns bits 16 to 30 of the new state, a value from 0 to 32767.
                return (Int32)(_seed >> 16) & 32767;
            }

            #endregion

            #region Private members

            private const uint mult_1 = 214013;
            private const uint mult_2 = 2531011;

            /// <summary>
            /// Starts at 1 until Seed is called; one instance is shared by every GenerateRandoms
            /// call, and each of those calls reseeds it first.
            /// </summary>
            private uint _seed = 1;

            #endregion
        }

        #endregion
    }
}
