/*
 * Builds matrices of item indices from a strength-2 Bush orthogonal array over a finite field of
 * prime-power size q. The array is rewritten into a (q²−q)×q matrix, its columns are shuffled with
 * the first two kept in place, and it is cut down to itemCount items. q is the smallest prime
 * power at least itemCount found up to 1.5×itemCount, and FiniteField supplies the field's
 * addition and multiplication as lookup tables. Both entry points run CreateOaDesign,
 * MakeCoaFromOa, GetColumnPermutation and PermuteColumns in that order, then ReduceCoa when q
 * differs from itemCount; CreateCoaDesigns also calls PermuteCoa to get several designs. The only
 * shared state is a cached permutation drawn from a fixed seed, which makes the non-random column
 * order repeat across calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Simulation.MaxDiff.Core.Shapley
{
    /// <summary>
    /// Generates Customized Orthogonal Arrays (COA) from a Bush OA.
    /// </summary>
    internal static class CoaDesigner
    {
        // -----------------------------------------------------------------
        // Data columns are generated as 0 .. (nvars-1)
        // -----------------------------------------------------------------


        /// <summary>
        /// Generates a single COA design matrix of size nalts x nvars.
        /// </summary>
        /// <param name="itemCount">Number of items (columns in the final design).</param>
        /// <param name="random">If <c>true</c>, columns (excluding the first two) are randomly permuted after the design is built.</param>
        /// <returns>A two-dimensional array with reduced dimensions (rows x itemCount).</returns>
        public static int[,] CreateCoaDesign(int itemCount, bool random = false)
        {
            // Zero or negative item counts are rejected before any field table or array is built.
            if (itemCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(itemCount));
            }

            // Everything below works on q columns, where q is PrimeSize(itemCount); for itemCount
            // 6 that is q = 7, so the OA is 49×8 and the COA built from it is 42×7.
            var oa = CreateOaDesign(itemCount);
            var coa = MakeCoaFromOa(oa);

            int ncols = coa.ColumnCount();
            // Columns 0 and 1 always keep their place; with random false the order is the same on
            // every call because it comes from the fixed-seed permutation.
            var colOrder = GetColumnPermutation(ncols, random);
            coa = PermuteColumns(coa, colOrder);

            // Reduce to itemCount columns if necessary
            if (ncols != itemCount)
            {
                // Example: with q = 7 and itemCount = 6, each row drops the value 6 and keeps the
                // other six in their order, giving a 42×6 result.
                coa = ReduceCoa(coa, itemCount);
            }

            return coa;
        }

        /// <summary>
        /// Same pipeline as CreateCoaDesign, but returns a list whose first entry is the base COA
        /// and whose other entries are column permutations of it from PermuteCoa; the list can hold
        /// fewer than count entries when the free columns allow fewer distinct orders.
        /// </summary>
        public static IList<int[,]> CreateCoaDesigns(int itemCount, int count, bool random = false)
        {
            if (itemCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(itemCount));
            }
            if (count <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            var oa = CreateOaDesign(itemCount);
            var coa = MakeCoaFromOa(oa);

            int ncols = coa.ColumnCount();
            var colOrder = GetColumnPermutation(ncols, random);
            coa = PermuteColumns(coa, colOrder);

            IList<int[,]> coaHiearrchy;
            if (count > 1)
            {
                // PermuteCoa needs at least three columns; for itemCount 1 or 2, q is 2, so asking
                // for more than one design throws InvalidOperationException.
                coaHiearrchy = coa.PermuteCoa(count);
            }
            else
            {
                coaHiearrchy = new List<int[,]> { coa };
            }

            // Reduce to itemCount columns if necessary
            if (ncols != itemCount)
            {
                // Reduction runs after permuting, so every design in the list is cut to the same
                // itemCount columns by dropping values ≥ itemCount from each row.
                for (int i = 0; i < coaHiearrchy.Count; i++)
                {
                    coaHiearrchy[i] = ReduceCoa(coaHiearrchy[i], itemCount);
                }
            }

            return coaHiearrchy;
        }

        // -----------------------------------------------------------------
        // PRIME_NUM
        internal static int PrimeSize(int itemCount)
        {
            // -----------------------------------------------------------------
            // Local prime sieve: primes up to p (inclusive)
            // -----------------------------------------------------------------
            IList<int> SievePrimes(int p)
            {
                // isComposite[k] marks k as having a smaller prime factor; entries 0 and 1 are
                // never read because the scan starts at 2.
                var isComposite = new bool[p + 1];
                var primeList = new List<int>();

                for (int i = 2; i <= p; i++)
                {
                    if (!isComposite[i])
                    {
                        primeList.Add(i);

                        // Marking starts at i² because smaller multiples of i were already marked
                        // by smaller primes; long arithmetic keeps i*i and the running multiple
                        // from overflowing int near the top of the range.
                        if ((long)i * i <= p)
                        {
                            long step = i;
                            long startPow = step * step;
                            for (long pow = startPow; pow <= p; pow += step)
                            {
                                isComposite[pow] = true;
                            }
                        }
                    }
                }

                return primeList;
            }

            // Search limit is 1.5 × itemCount rounded up, e.g. itemCount 6 gives n = 9.
            int n = (int)Math.Ceiling(itemCount * 1.5);

            // 1. Get base primes up to n
            var basePrimes = SievePrimes(n);

            // 2. Build list of all prime powers ≤ n
            var primePowers = new SortedSet<int>();

            // Each prime adds itself and its higher powers up to n; for n = 9 the set becomes {2,
            // 3, 4, 5, 7, 8, 9}.
            foreach (int basePrime in basePrimes)
            {
                primePowers.Add(basePrime);

                long pk = (long)basePrime * basePrime;
                while (pk <= n)
                {
                    primePowers.Add((int)pk);
                    pk *= basePrime;
                }
            }

            // 3. Return smallest prime power ≥ itemCount
            foreach (int pk in primePowers)
            {
                // The SortedSet enumerates in ascending order, so the first hit is the smallest;
                // with itemCount 6 this returns 7, and with itemCount 8 (n = 12) it returns 8 =
                // 2³.
                if (pk >= itemCount)
                {
                    return pk;
                }
            }

            // If none found, return the largest found
            return primePowers.Max;
        }

        // OA_DESIGN
        internal static int[,] CreateOaDesign(int itemCount)
        {
            // Number of columns needed: itemCount + 1
            int primeSize = PrimeSize(itemCount);

            // Generate a base Bush orthogonal array (q, m+1)
            return BushOrthogonalArray.CreateBush(primeSize, primeSize + 1, 2);
        }


        // -----------------------------------------------------------------
        internal static int[,] MakeCoaFromOa(int[,] design)
        {
            // -----------------------------------------------------------------
            // 1. Determine dimensions of the base OA
            // -----------------------------------------------------------------
            int rowCount = design.GetLength(0);   // total runs (q * nrows)
            int colCount = design.GetLength(1);   // should be nrows + 1

            // nrows is implied by row count; sqrt is the natural period
            int q = (int)Math.Round(Math.Sqrt(rowCount));

            // The Bush array has q² rows and q + 1 columns, so q is recovered from the row count
            // and must match the column count.
            if (q + 1 != colCount)
            {
                throw new InvalidOperationException($"OA dimensions {rowCount}x{colCount} not as expected for Bush OA.");
            }

            // -----------------------------------------------------------------
            // 2. Normalise levels to 0..(q-1) (already true for Bush OA)
            // -----------------------------------------------------------------
            if (design.Min() != 0 || design.Max() != q - 1)
            {
                throw new InvalidOperationException($"OA levels are not 0..{q - 1}.");
            }

            // -----------------------------------------------------------------
            // 3. Sort rows by the first two columns (SSDANOVA::sortrows(A, c(1,2)))
            // -----------------------------------------------------------------
            design = design.SortByTwoColumns(0, 1); // column 0 and 1 in 0-based index

            // -----------------------------------------------------------------
            // 4. Lookup map: level → row index within the first q rows
            // -----------------------------------------------------------------
            int[] lev2row = new int[q];

            // -----------------------------------------------------------------
            // 5. Relabel columns 2..colCount-1 (0-based)
            // -----------------------------------------------------------------
            var restRows = Enumerable.Range(q, rowCount - q).ToArray();

            // Columns 0 and 1 are not relabelled. After sorting, the first q rows act as a key
            // block: in each later column, the value found in key row r is renamed r in the body
            // rows.
            for (int col = 2; col < colCount; col++)
            {
                // Invert the lookup: old value → new index
                for (int r = 0; r < q; r++)
                {
                    // Precondition: in the first q rows each column holds every level 0..q−1 once,
                    // so lev2row is a full one-to-one map for this column.
                    lev2row[design[r, col]] = r;
                }

                // Apply the new mapping to the body rows only
                foreach (int row in restRows)
                {
                    // Only rows q and later are rewritten; the key rows keep their old values
                    // because they are discarded below.
                    design[row, col] = lev2row[design[row, col]];
                }
            }

            // -----------------------------------------------------------------
            // 6. Strip first column → body only (COA = A[(q+1):nrows, -1] + 1)
            // -----------------------------------------------------------------
            int NEW_ROWS = rowCount - q;   // = q * (q-1)
            // Column 0 is dropped, so the result has q columns.
            int NEW_COLS = colCount - 1;
            var result = new int[NEW_ROWS, NEW_COLS];

            // Example: q = 5 gives a 25×6 input and a 20×5 result, with result[r, c − 1] taken
            // from design[5 + r, c].
            for (int r = 0; r < NEW_ROWS; r++)
            {
                for (int c = 1; c < colCount; c++)
                {
                    result[r, c - 1] = design[q + r, c];
                    // No +1 – locator index starts at 0
                }
            }

            return result;
        }



        // -----------------------------------------------------------------
        // 1. reduce_coa
        internal static int[,] ReduceCoa(int[,] design, int itemCount)
        {
            int rows = design.GetLength(0);
            int cols = design.GetLength(1);
            int[,] m = new int[rows, itemCount];
            // Each row is scanned left to right and values below itemCount are kept in their
            // order; e.g. row 3,6,0,5,1,2,4 with itemCount 6 becomes 3,0,5,1,2,4.
            for (int r = 0; r < rows; r++)
            {
                int i = 0;
                for (int c = 0; c < cols; c++)
                {
                    int val = design[r, c];
                    if (val < itemCount)
                    {
                        // Stops before writing past the itemCount slots when a row holds more
                        // small values than expected, e.g. a repeated value.
                        if (i >= itemCount)
                        {
                            throw new InvalidOperationException($"Row contains too many kept items.");
                        }
                        m[r, i++] = val;
                    }
                }
                // A row must yield exactly itemCount kept values, which holds when every row
                // contains each of 0..itemCount−1 exactly once.
                if (i != itemCount)
                {
                    throw new InvalidOperationException($"Row does not contain enough kept items to reach nvars.");
                }
            }
            return m;
        }

        // ============================================================
        //  2.  GALOIS FIELD  GF(p^m) ARITHMETIC
        // ============================================================

        private class FiniteField
        {
            /// <summary>
            /// _add[a, b] and _mul[a, b] hold the field sum and product of element codes a and b,
            /// both in 0.._q−1; each table has _q² entries.
            /// </summary>
            private readonly int[,] _add, _mul;
            private readonly int[] _modulus;   // irreducible poly coeffs, low→high
            /// <summary>
            /// _q = p^m is the field size; an element code is a base-p number whose digits, lowest
            /// first, are the polynomial coefficients.
            /// </summary>
            private readonly int _p, _m, _q;

            // ----------------------------------------------------------
            public FiniteField(int p, int m)
            {
                if (!IsPrime(p))
                {
                    throw new ArgumentException("p must be prime.");
                }
                if (m <= 0)
                {
                    throw new ArgumentException("m must be >= 1.");
                }

                _p = p; _m = m;
                // p^m by repeated multiplication; e.g. p = 3, m = 2 gives _q = 9.
                _q = 1;
                for (int i = 0; i < m; i++)
                {
                    _q *= p;
                }

                // For m = 1 the modulus is just x and is never used, since BuildTables multiplies
                // prime-field elements directly; for m > 1 only the pairs in
                // LookupIrreduciblePolynomial work, and others throw NotSupportedException here.
                _modulus = (m == 1) ? new[] { 0, 1 } : LookupIrreduciblePolynomial(p, m);

                _add = new int[_q, _q];
                _mul = new int[_q, _q];
                // Tables are filled once here, so Add and Mul are plain lookups, and codes outside
                // 0.._q−1 raise IndexOutOfRangeException.
                BuildTables();
            }

            // ---------------- public helpers -------------------------
            public int Add(int a, int b) => _add[a, b];
            public int Mul(int a, int b) => _mul[a, b];

            // ---------------- internal helpers -----------------------
            private static bool IsPrime(int n)
            {
                if (n < 2)
                {
                    return false;
                }
                if (n % 2 == 0)
                {
                    return n == 2;
                }

                // After 2 and even numbers are handled, trial division by odd divisors up to √n
                // decides primality.
                int limit = (int)Math.Sqrt(n);
                for (int d = 3; d <= limit; d += 2)
                {
                    if (n % d == 0)
                    {
                        return false;
                    }
                }
                return true;
            }

            private int ModP(int a)
            {
                // C#'s % keeps the sign of the dividend, so a negative difference such as −1 mod 2
                // gives −1 and is lifted to 1.
                int r = a % _p;
                return r < 0 ? r + _p : r;
            }

            private int[] PolyMul(int[] a, int[] b)
            {
                // Schoolbook product: coefficient i+j collects a[i]·b[j] and is reduced mod p
                // after each addition; two length-m inputs give up to 2m−1 coefficients before
                // trimming.
                var res = new int[a.Length + b.Length - 1];
                for (int i = 0; i < a.Length; i++)
                {
                    for (int j = 0; j < b.Length; j++)
                    {
                        res[i + j] = ModP(res[i + j] + a[i] * b[j]);
                    }
                }
                return Trim(res);
            }

            private int[] PolySub(int[] a, int[] b)
            {
                // The shorter operand is padded with zeros, and subtraction is coefficient-wise
                // mod p.
                int len = Math.Max(a.Length, b.Length);
                var res = new int[len];
                for (int i = 0; i < len; i++)
                {
                    int x = (i < a.Length) ? a[i] : 0;
                    int y = (i < b.Length) ? b[i] : 0;
                    res[i] = ModP(x - y);
                }
                return Trim(res);
            }

            private int[] PolyMod(int[] a, int[] mod)
            {
                // Long division that keeps only the remainder: each pass subtracts the modulus
                // shifted to the remainder's top degree and scaled by its leading coefficient,
                // which clears that term because every modulus in the table ends in 1.
                var rem = (int[])a.Clone();
                int degMod = Degree(mod);

                // Repeat until the remainder has lower degree than the modulus
                while (Degree(rem) >= degMod && !(rem.Length == 1 && rem[0] == 0))
                {
                    int degRem = Degree(rem);
                    int lcRem = rem[degRem];
                    int shift = degRem - degMod;

                    // Align the modulus with the current leading coefficient
                    var aligned = new int[shift + mod.Length];
                    // Example in GF(4) with x²+x+1: x·x = [0,0,1]; one pass subtracts [1,1,1] to
                    // leave [1,1] = x+1, which Encode turns into code 3.
                    for (int i = 0; i < mod.Length; i++)
                        aligned[i + shift] = ModP(mod[i] * lcRem);   // multiply by leading coeff

                    rem = PolySub(rem, aligned);
                }
                return Trim(rem);
            }

            private static int Degree(int[] a)
            {
                // Returns the index of the highest nonzero coefficient.
                for (int i = a.Length - 1; i >= 0; i--)
                    if (a[i] != 0) return i;
                return 0;                     // zero polynomial has degree 0 by convention
            }

            private static int[] Trim(int[] a)
            {
                // Drops high zero coefficients but always keeps at least one entry; when nothing
                // is dropped the same array is returned.
                int d = a.Length - 1;
                while (d > 0 && a[d] == 0) d--;
                if (d == a.Length - 1) return a;
                var res = new int[d + 1];
                Array.Copy(a, res, d + 1);
                return res;
            }

            /// <summary>
            /// Sizes supported for m &gt; 1 are 4, 8, 16, 32, 64, 9, 27, 81, 25 and 49; each array
            /// runs from the constant term up to a leading 1.
            /// </summary>
            private static int[] LookupIrreduciblePolynomial(int p, int m)
            {
                // ---------- GF(2^m) ----------
                if (p == 2 && m == 2) return new[] { 1, 1, 1 };                     // x²+x+1
                if (p == 2 && m == 3) return new[] { 1, 1, 0, 1 };                  // x³+x+1
                if (p == 2 && m == 4) return new[] { 1, 0, 0, 1, 1 };              // x⁴+x³+1
                if (p == 2 && m == 5) return new[] { 1, 0, 1, 0, 0, 1 };           // x⁵+x²+1
                if (p == 2 && m == 6) return new[] { 1, 1, 0, 0, 0, 0, 1 };        // x⁶+x+1

                // ---------- GF(3^m) ----------
                if (p == 3 && m == 2) return new[] { 2, 2, 1 };                     // x²+2x+2
                if (p == 3 && m == 3) return new[] { 1, 2, 0, 1 };                  // x³+2x+1
                if (p == 3 && m == 4) return new[] { 2, 1, 0, 0, 1 };              // x⁴+x+2

                // ---------- GF(5^m) ----------
                if (p == 5 && m == 2) return new[] { 2, 0, 1 };                     // x²+2

                // ---------- GF(7^m) ----------
                if (p == 7 && m == 2) return new[] { 1, 0, 1 };                     // x²+1
                throw new NotSupportedException($"GF({p}^{m}) not in the built-in irreducible polynomial table (<=100 only).");
            }

            /// <summary>
            /// Splits a code into m base-p digits, lowest first: in GF(9), code 7 decodes to [1,
            /// 2], i.e. 1 + 2x.
            /// </summary>
            private int[] Decode(int code)
            {
                var v = new int[_m];
                int b = code;
                for (int i = 0; i < _m; i++)
                {
                    v[i] = b % _p;
                    b /= _p;
                }
                return v;
            }

            /// <summary>
            /// Inverse of Decode; missing coefficients count as zero, so a trimmed polynomial
            /// shorter than m still encodes correctly.
            /// </summary>
            private int Encode(int[] v)
            {
                int code = 0, factor = 1;
                for (int i = 0; i < _m; i++)
                {
                    int coeff = (i < v.Length) ? v[i] : 0;
                    code += coeff * factor;
                    factor *= _p;
                }
                return code;
            }

            /// <summary>
            /// Fills both tables for every ordered pair of codes, so the work grows with q².
            /// </summary>
            private void BuildTables()
            {
                for (int a = 0; a < _q; a++)
                {
                    for (int b = 0; b < _q; b++)
                    {
                        // ---------------- ADD ----------------
                        int[] A = Decode(a), B = Decode(b);
                        var sum = new int[_m];
                        for (int i = 0; i < _m; i++)
                        {
                            // Addition has no carries: digits are added mod p one by one, so in
                            // GF(4) codes 2 and 3 (x and x+1) sum to code 1.
                            sum[i] = ModP(A[i] + B[i]);
                        }

                        _add[a, b] = Encode(sum);

                        // ---------------- MUL ----------------
                        int[] prod;
                        // For m = 1 the codes are the residues themselves, and the product is
                        // taken mod p directly.
                        if (_m == 1)                               // ordinary prime field
                        {
                            prod = new[] { ModP(A[0] * B[0]) };
                        }
                        else
                        {
                            prod = PolyMul(A, B);                  // convolution
                            prod = PolyMod(prod, _modulus);        // reduce
                        }
                        _mul[a, b] = Encode(prod);
                    }
                }
            }
        }

        // ============================================================
        //  3.  PERMUTATION UTILITIES
        // ============================================================
        private const int FixedPermutationSize = 500;
        /// <summary>
        /// The size and seed are constants, so the permutation, and every non-random column order
        /// built from it, repeats on each run.
        /// </summary>
        private const int FixedPermutationSeed = 17;

        /// <summary>
        /// Filled on first use by GetFixedPermutation and reused after that.
        /// </summary>
        private static int[] _fixedPermutation;

        private static int[] GetFixedPermutation()
        {
            if (_fixedPermutation == null)
            {
                var rng = new MTUniformGenerator();
                rng.Seed(FixedPermutationSeed);
                var draws = new double[FixedPermutationSize];
                for (int i = 0; i < FixedPermutationSize; i++)
                {
                    // Uniform on the open interval (0,1) to mimic runif()
                    draws[i] = rng.NextDouble(1.0);
                }
                // Ordering the indices 0..499 by their draws gives a permutation of 0..499.
                _fixedPermutation = Enumerable.Range(0, FixedPermutationSize)
                    .OrderBy(i => draws[i])
                    .ToArray();
            }
            return _fixedPermutation;
        }

        /// <summary>
        /// Returns an order vector for PermuteColumns: entries 0 and 1 stay put, and entries
        /// 2..ncols−1 hold a shuffle of columns 2..ncols−1.
        /// </summary>
        internal static int[] GetColumnPermutation(int ncols, bool random)
        {
            var fullOrder = new int[ncols];
            fullOrder[0] = 0;
            if (ncols > 1)
            {
                fullOrder[1] = 1;
            }
            if (ncols <= 2)
            {
                return fullOrder;
            }

            int toShuffle = ncols - 2;
            // The random branch creates a new System.Random on each call, so orders differ from
            // call to call.
            if (random)
            {
                // Real RNG – same intent as runif() in R
                var rng = new Random();
                Array.Copy(Enumerable.Range(2, toShuffle).OrderBy(_ => rng.NextDouble()).ToArray(), 0, fullOrder, 2, toShuffle);
            }
            else
            {
                // Deterministic – fixed runif() sequence
                var perm = GetFixedPermutation();
                // Only the first ncols−2 entries of the cached permutation are used, so up to 500
                // free columns (ncols ≤ 502) can be ordered.
                var subset = new int[toShuffle];
                for (int i = 0; i < toShuffle; i++)
                {
                    // The chosen entries are ranked: sorting positions 0..k−1 by their values and
                    // adding 2 gives the order; e.g. entries 40, 7, 12 sort the positions as 1, 2,
                    // 0 and yield 0, 1, 3, 4, 2.
                    subset[i] = perm[i];
                }

                // Sort indices by the fixed random draws and map to 2-based positions
                Array.Copy(Enumerable.Range(0, toShuffle).OrderBy(i => subset[i]).Select(i => i + 2).ToArray(), 0, fullOrder, 2, toShuffle);
            }
            return fullOrder;
        }

        /// <summary>
        /// Output column c is input column columnOrder[c]; columnOrder needs one valid column index
        /// per column.
        /// </summary>
        internal static int[,] PermuteColumns(int[,] design, int[] columnOrder)
        {
            int rows = design.GetLength(0);
            int cols = design.GetLength(1);

            var result = new int[rows, cols];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    result[r, c] = design[r, columnOrder[c]];
                }
            }
            return result;
        }


        // -----------------------------------------------------------------
        // 4. min() and max() extension helpers
        internal static int Min(this int[,] m)
        {
            int rows = m.GetLength(0);
            int cols = m.GetLength(1);
            // An empty matrix yields int.MaxValue.
            int min = int.MaxValue;
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    if (m[r, c] < min) min = m[r, c];
                }
            }
            return min;
        }

        internal static int Max(this int[,] m)
        {
            int rows = m.GetLength(0);
            int cols = m.GetLength(1);
            // An empty matrix yields int.MinValue.
            int max = int.MinValue;
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    if (m[r, c] > max) max = m[r, c];
                }
            }
            return max;
        }


        // -----------------------------------------------------------------
        // 5. sortrows for two columns
        internal static int[,] SortByTwoColumns(this int[,] src, int colA = 0, int colB = 1)
        {
            int rows = src.GetLength(0);
            int cols = src.GetLength(1);
            // Rows are sorted through an index array and copied into a new matrix, leaving src
            // unchanged; Array.Sort is not stable, so rows tied on both columns may come out in
            // any order.
            int[] indices = Enumerable.Range(0, rows).ToArray();

            // Sort the indices lexicographically by the selected columns
            Array.Sort(indices, (i, j) =>
            {
                int cmp = src[i, colA].CompareTo(src[j, colA]);
                if (cmp != 0) return cmp;
                return src[i, colB].CompareTo(src[j, colB]);
            });

            // Create a new matrix containing the rows in the sorted order
            var sorted = new int[rows, cols];
            for (int r = 0; r < rows; r++)
            {
                int srcRow = indices[r];
                for (int c = 0; c < cols; c++)
                {
                    sorted[r, c] = src[srcRow, c];
                }
            }

            return sorted;
        }

        // -----------------------------------------------------------------
        // 6. Bush orthogonal array
        private static class BushOrthogonalArray
        {
            /// <summary>
            /// Bush construction of an orthogonal array of strength t over GF(q): one row per
            /// polynomial of degree below t (q^t rows), one column per field element holding the
            /// polynomial's value there, and a last column (when columnCount is q+1) holding the
            /// leading coefficient.
            /// </summary>
            public static int[,] CreateBush(int q, int columnCount, int strength)
            {
                // At most q + 1 columns exist: q evaluation columns plus the leading-coefficient
                // column.
                if (columnCount < 1 || columnCount > q + 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(columnCount));
                }

                // p is the smallest divisor of q above 1, and m counts divisions by p until 1 is
                // reached; e.g. q = 8 gives p = 2, m = 3, and q = 7 gives p = 7, m = 1.
                int p = 2;
                while (q % p != 0)
                {
                    p++;
                }
                int m = 0;
                for (int r = q; r > 1; r /= p)
                {
                    m++;
                }
                var field = new FiniteField(p, m);

                // There are q^strength rows, one per coefficient vector; strength 2 and q = 5 give
                // 25 rows.
                int rowCount = 1;
                for (int i = 0; i < strength; i++)
                {
                    rowCount *= q;
                }

                var design = new int[rowCount, columnCount];
                var coefficients = new int[strength];
                for (int row = 0; row < rowCount; row++)
                {
                    // The row number's base-q digits are the coefficients, lowest first.
                    for (int i = 0, rest = row; i < strength; i++, rest /= q)
                    {
                        // E.g. q = 5, row 13: the coefficients are 3 and 2, i.e. the polynomial 3
                        // + 2x.
                        coefficients[i] = rest % q;
                    }

                    for (int col = 0; col < columnCount; col++)
                    {
                        if (col == q)
                        {
                            design[row, col] = coefficients[strength - 1];
                            continue;
                        }

                        // Horner's rule in GF(q), with the column number as the field element.
                        int value = 0;
                        for (int i = strength - 1; i >= 0; i--)
                        {
                            // For strength 2 this gives c1·col + c0, so column 0 always equals the
                            // constant coefficient; in GF(5), row 13 in column 4 gives 2·4 + 3 =
                            // 11 ≡ 1.
                            value = field.Add(field.Mul(value, col), coefficients[i]);
                        }
                        design[row, col] = value;
                    }
                }

                return design;
            }
        }

        // -----------------------------------------------------------------
        // 7. Generate multiple distinct column-permuted designs
        internal static IList<int[,]> PermuteCoa(this int[,] design, int count)
        {
            // The input design is always the first entry, and the list holds the caller's array
            // itself.
            var result = new List<int[,]> { design };

            if (count <= 1)
            {
                return result;
            }

            int ncols = design.ColumnCount();
            if (ncols < 3)
            {
                throw new InvalidOperationException("COA must have at least 3 columns to permute.");
            }

            var rng = new Random();

            var seen = new HashSet<string>();
            // distinctOrders is (ncols − 2)!, but the multiplying stops once the product reaches
            // count, which keeps it small; e.g. ncols 5 and count 10 give 2·3 = 6.
            long distinctOrders = 1;
            for (int k = 2; k <= ncols - 2 && distinctOrders < count; k++)
            {
                distinctOrders *= k;
            }
            int attempts = 1; // first one already added
            // With ncols 5 and count 10, the loop ends after 6 distinct orders, so 7 designs come
            // back instead of 10.
            while (attempts < count && seen.Count < distinctOrders)
            {
                // Random order of the free columns (excluding first two)
                var remainder = Enumerable.Range(2, ncols - 2)
                    .OrderBy(_ => rng.NextDouble())
                    .ToArray();

                // Build the full column‑order vector
                var colOrder = new int[ncols];
                colOrder[0] = 0;
                colOrder[1] = 1;
                Array.Copy(remainder, 0, colOrder, 2, ncols - 2);

                // Create a hashable string key
                string key = string.Join(",", colOrder);
                // A repeated order does not count toward the total, so the loop runs until count-1
                // distinct orders are found, or until all (ncols-2)! orders have been used.
                if (seen.Contains(key)) continue;

                seen.Add(key);
                // Each accepted order is applied to the design passed in, not to the previous
                // permutation.
                result.Add(PermuteColumns(design, colOrder));
                attempts++;
            }

            return result;
        }
    }
}
