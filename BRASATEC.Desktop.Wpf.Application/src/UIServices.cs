using System;
using System.Windows.Input;
using System.Windows.Threading;

namespace BRASATEC.Desktop.Wpf.Application
{
    /// <summary>
    /// Shows the wait cursor until the dispatcher of the calling thread is idle again.
    /// </summary>
    public static class UIServices
    {
        private static bool _isBusy;

        public static void SetBusyState()
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;
            Mouse.OverrideCursor = Cursors.Wait;
            // The timer first ticks once the queued work is done and the dispatcher is idle.
            new DispatcherTimer(TimeSpan.Zero, DispatcherPriority.ApplicationIdle, OnDispatcherIdle, Dispatcher.CurrentDispatcher);
        }

        private static void OnDispatcherIdle(object sender, EventArgs e)
        {
            _isBusy = false;
            Mouse.OverrideCursor = null;
            ((DispatcherTimer)sender).Stop();
        }
    }
}
