/*
 * Keeps up to 100 recent pairs of step and gradient change and turns the current gradient into a
 * quasi-Newton search direction with the two-loop recursion. Initialize sizes the buffers. Update
 * records a pair for each accepted point, and ComputeDirection reads the stored pairs. With no
 * pairs yet, the gradient is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Analysis.CBC
{
    public class LogitLBFGSUpdate : ILogitGradientUpdate
    {
        /// <summary>
        /// The hiding Add drops entries from the front once Count passes MaxSize, so index 0 is
        /// always the oldest kept entry. The trim runs only when the call goes through this type,
        /// as it does for the fields below.
        /// </summary>
        class FixedSizedList<T> : List<T>
        {
            public int MaxSize { get; private set; }

            public FixedSizedList(int maxsize)
            {
                this.MaxSize = maxsize;
            }

            public new void Add(T obj)
            {
                base.Add(obj);
                while (Count > MaxSize)
                {
                    this.RemoveAt(0);
                }
            }
        }

        private const int MaxHistory = 100;

        private int _length;
        private double[] _lastutilities;
        private double[] _previousutilities;
        private double[] _lastgradient;
        private FixedSizedList<double[]> _utilitydeltas = new FixedSizedList<double[]>(MaxHistory);
        private FixedSizedList<double[]> _gradientdeltas = new FixedSizedList<double[]>(MaxHistory);
        /// <summary>
        /// Update appends to all three lists together, so one index names the same pair in each.
        /// </summary>
        private FixedSizedList<double> _rhos = new FixedSizedList<double>(MaxHistory);

        /// <summary>
        /// Scratch space shared by both loops, sized to the cap because Count never exceeds it.
        /// </summary>
        private readonly double[] _alphas = new double[MaxHistory];
        private double[] _r;

        public void Initialize(ILogitDataProvider provider, double avgrespweight, double[] initialutilities)
        {
            _length = initialutilities.Length;
            _lastutilities = initialutilities.Copy();
            _lastgradient = new double[_length];
            // _r is the returned direction, and the next call overwrites it.
            _r = new double[_length];
        }

        public double[] ComputeDirection(double[] utilities, double[] gradient)
        {
            if (_utilitydeltas.Count() == 0)
            {
                // Returns the caller's own gradient array, not a copy.
                return gradient;
            }

            Array.Copy(gradient, _r, _length);

            // Walks from newest to oldest: alpha_i = rho_i (p_i·r), then r -= alpha_i q_i.
            for (int cntr = _utilitydeltas.Count() - 1; cntr >= 0; cntr--)
            {
                var p = _utilitydeltas[cntr];
                var q = _gradientdeltas[cntr];
            
                _alphas[cntr] = _rhos[cntr] * MatrixMath.Dot(p, _r);
                for (int i = 0; i < _length; i++)
                {
                    _r[i] -= _alphas[cntr] * q[i];
                }
            }
            //using the mth pair
            var newest = _utilitydeltas.Count() - 1;
            var gamma = MatrixMath.Dot(_gradientdeltas[newest], _utilitydeltas[newest]) / MatrixMath.Dot(_gradientdeltas[newest], _gradientdeltas[newest]);
            for (int i = 0; i < _length; i++)
            {
                // Scales by gamma = (q·p)/(q·q) from the newest kept pair; with q·p = 2
                // and q·q = 4, r is halved.
                _r[i] *= gamma;
            }

            // Walks from oldest to newest, adding (alpha_i − rho_i q_i·r) p_i, so it reuses the
            // alphas stored by the first loop.
            for (int cntr = 0; cntr < _utilitydeltas.Count(); cntr++)
            {
                var s = _utilitydeltas[cntr];
                var q = _gradientdeltas[cntr];

                var b = _rhos[cntr] * MatrixMath.Dot(q, _r);

                for (int i = 0; i < _length; i++)
                {
                    _r[i] += (_alphas[cntr] - b) * s[i];
                }
            }

            return _r;
        }

        public void Update(double[] utilities, double[] gradient)
        {
            // The gradient passed in is taken at _lastutilities, where the accepted step started,
            // so it pairs with the step before; the first call has no such step and only records.
            if (_previousutilities != null)
            {
                var p = _lastutilities.Copy();
                var q = _lastgradient.Copy();

                for (int i = 0; i < _length; i++)
                {
                    p[i] -= _previousutilities[i];
                    // The log-likelihood is maximised, so q is the fall of its gradient
                    q[i] -= gradient[i];
                }
                _utilitydeltas.Add(p);
                _gradientdeltas.Add(q);
                // rho = 1/(q·p); for example, q·p = 4 gives 0.25.
                _rhos.Add(1 / MatrixMath.Dot(q, p));
            }
            // Shifts the window: the last recorded point becomes the start of the next pair, and
            // the new point and gradient overwrite the existing buffers.
            _previousutilities = _lastutilities.Copy();

            Array.Copy(utilities, _lastutilities, _length);
            Array.Copy(gradient, _lastgradient, _length);
        }
    }
}
