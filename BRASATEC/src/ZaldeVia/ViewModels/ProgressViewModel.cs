/*
 * Holds progress state (range, step, position, status text and cancel flags) and implements
 * IProgressMeter so long-running work can drive it. Each of the seven update methods first checks
 * whether the calling thread has access to the parent window's Dispatcher. If it does not, the
 * method applies the update synchronously through Dispatcher.Invoke and returns; otherwise it sets
 * the properties directly. With no parent window, updates happen on the calling thread.
 * CheckForCancel only returns ShouldCancel, which this class never sets to true itself.
 */
using System.Windows;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class ProgressViewModel : Prism.Mvvm.BindableBase, IProgressMeter
    {
        private Window _parent; // Window responsible for creating and showing this progress window 

        #region Parent

        /// <summary>
        /// Changing the parent also changes which Dispatcher later update methods marshal to.
        /// </summary>
        public Window ParentWindow
        {
            get
            {
                return _parent;
            }
            set
            {
                SetProperty(ref _parent, value);
            }
        }
        #endregion

        #region IsIndeterminate: Boolean

        private bool _isindeterminate = false;

        /// <summary>
        /// Is the progress indeterminate?
        /// </summary>
        public bool IsIndeterminate
        {
            get
            {
                return _isindeterminate;
            }
            set
            {
                SetProperty(ref _isindeterminate, value);
            }
        }
        #endregion

        #region AllowCancel: Boolean

        private bool _allowcancel = true;

        public bool AllowCancel
        {
            get
            {
                return _allowcancel;
            }
            set
            {
                SetProperty(ref _allowcancel, value);
            }
        }
        #endregion

        #region Min: Double

        private double _min = 0;

        public double Min
        {
            get
            {
                return _min;
            }
            set
            {
                SetProperty(ref _min, value);
            }
        }
        #endregion

        #region Max: Double

        private double _max = 100;

        public double Max
        {
            get
            {
                return _max;
            }
            set
            {
                SetProperty(ref _max, value);
            }
        }
        #endregion

        #region Increment: Double

        /// <summary>
        /// Step added to Value by IncrementPosition; SetParameters sets it together with Min and
        /// Max.
        /// </summary>
        private double _increment = 1;

        /// <summary>
        /// Increment passed in
        /// </summary>
        public double Increment
        {
            get
            {
                return _increment;
            }
            set
            {
                SetProperty(ref _increment, value);
            }
        }
        #endregion

        #region Value: Double

        private double _value = 0;

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetProperty(ref _value, value);
            }
        }
        #endregion

        #region Status: String

        private string _status = string.Empty;

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                SetProperty(ref _status, value);
            }
        }
        #endregion

        #region ShouldCancel: Boolean

        /// <summary>
        /// Reset to false by Begin and read by CheckForCancel; no method in this class sets it to
        /// true.
        /// </summary>
        private bool _shouldcancel = false;

        public bool ShouldCancel
        {
            get
            {
                return _shouldcancel;
            }
            set
            {
                SetProperty(ref _shouldcancel, value);
            }
        }
        #endregion

        #region ctor

        /// <summary>
        /// Main constructor. Give the "Parent Window" in order to show modal progress.
        /// </summary>
        /// <param name="parent"></param>
        public ProgressViewModel(Window parent = null)
        {
            // A null parent means every update runs on whatever thread calls it.
            _parent = parent;
        }
        #endregion

        #region Begin

        /// <summary>
        /// Clears any cancel request left over from a previous run, so CheckForCancel starts out
        /// false.
        /// </summary>
        public void Begin()
        {
            if (_parent != null && !_parent.Dispatcher.CheckAccess())
            {
                // Invoke blocks until the dispatcher thread has applied the change, so the caller
                // sees the new state when the method returns.
                _parent.Dispatcher.Invoke(() =>
                {
                    ShouldCancel = false;
                });

                return;
            }

            ShouldCancel = false;
        }

        #endregion
        #region End

        /// <summary>
        /// Clears Status and turns off indeterminate mode but leaves Value, Min, Max and
        /// ShouldCancel as they were.
        /// </summary>
        public void End()
        {
            if (_parent != null && !_parent.Dispatcher.CheckAccess())
            {
                _parent.Dispatcher.Invoke(() =>
                {
                    Status = string.Empty;
                    IsIndeterminate = false;
                });

                return;
            }

            Status = string.Empty;
            IsIndeterminate = false;
        }
        #endregion
        #region EnableVisualProgress

        /// <summary>
        /// The flag is inverted: true sets IsIndeterminate to false to show measurable progress,
        /// and false switches to indeterminate.
        /// </summary>
        public void EnableVisualProgress(bool bEnable)
        {
            if (_parent != null && !_parent.Dispatcher.CheckAccess())
            {
                _parent.Dispatcher.Invoke(() =>
                {
                    IsIndeterminate = !bEnable;
                });

                return;
            }

            IsIndeterminate = !bEnable;
        }
        #endregion
        #region EnableCancel

        /// <summary>
        /// Returns the AllowCancel value from before the change; off the dispatcher thread that old
        /// value is read on the calling thread before the Invoke.
        /// </summary>
        public bool EnableCancel(bool bEnable)
        {
            if (_parent != null && !_parent.Dispatcher.CheckAccess())
            {
                var CancelWasEnabled = AllowCancel;
                _parent.Dispatcher.Invoke(() =>
                {                    
                    AllowCancel = bEnable;
                });

                return CancelWasEnabled;
            }

            var previous = AllowCancel;
            AllowCancel = bEnable;

            return previous;
        }
        #endregion
        #region SetParameters

        /// <summary>
        /// The integer arguments widen to the double properties, and Increment is 1 when omitted.
        /// </summary>
        public void SetParameters(int iMin, int iMax, int iIncrement = 1)
        {
            if (_parent != null && !_parent.Dispatcher.CheckAccess())
            {
                _parent.Dispatcher.Invoke(() =>
                {
                    Min = iMin;
                    Max = iMax;
                    Increment = iIncrement;
                });

                return;
            }

            Min = iMin;
            Max = iMax;
            Increment = iIncrement;
        }
        #endregion
        #region SetPosition

        /// <summary>
        /// Sets an absolute position, and the default empty message also clears Status.
        /// </summary>
        public void SetPosition(int iPosition, string strMsg = "")
        {
            if (_parent != null && !_parent.Dispatcher.CheckAccess())
            {
                _parent.Dispatcher.Invoke(() =>
                {
                    Value = iPosition;
                    Status = strMsg;
                });

                return;
            }

            Value = iPosition;
            Status = strMsg;
        }
        #endregion
        #region IncrementPosition

        /// <summary>
        /// Adds Increment to Value with no comparison against Max. Example: after SetParameters(0,
        /// 50, 5) and SetPosition(0), three calls give 15 and twelve calls give 60, past Max.
        /// </summary>
        public void IncrementPosition(string strMsg = "")
        {
            if (_parent != null && !_parent.Dispatcher.CheckAccess())
            {
                _parent.Dispatcher.Invoke(() =>
                {
                    Value += Increment;
                    Status = strMsg;
                });

                return;
            }

            Value += Increment;
            Status = strMsg;
        }
        #endregion
        #region CheckForCancel

        /// <summary>
        /// Reads ShouldCancel directly, without the dispatcher check used by the update methods.
        /// </summary>
        public bool CheckForCancel()
        {
            return ShouldCancel;
        }
        #endregion
    }
}
