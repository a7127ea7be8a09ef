/*
 * Reads the effective horizontal DPI of the monitor at screen point (0,0), using the primary
 * monitor if none is found there, and turns it into a scale factor relative to 96 DPI. A zero
 * monitor handle, a failing result code, a zero DPI, or a missing native library or entry point
 * each yield 1.0 instead.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace BRASATEC.Desktop.Wpf.ReportGrid.Infragistics {
    [ExcludeFromCodeCoverage]
    internal static class DpiHelper {
        private const int MonitorDefaultToPrimary = 1;
        private const int MdtEffectiveDpi = 0;
        private const double DefaultDpi = 96.0;

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromPoint(POINT pt, int dwFlags);

        [DllImport("shcore.dll")]
        private static extern int GetDpiForMonitor(IntPtr hmonitor, int dpiType, out uint dpiX, out uint dpiY);

        public static double GetPrimaryMonitorScale() {
            try {
                var monitor = MonitorFromPoint(new POINT { X = 0, Y = 0 }, MonitorDefaultToPrimary);
                if (monitor == IntPtr.Zero) {
                    return 1.0;
                }

                var hr = GetDpiForMonitor(monitor, MdtEffectiveDpi, out var dpiX, out _);
                // A nonzero HRESULT means the query failed; the vertical DPI is discarded because
                // only the horizontal value is used.
                if (hr != 0 || dpiX <= 0) {
                    return 1.0;
                }

                // For example, 120 DPI gives 1.25 and 144 DPI gives 1.5.
                return dpiX / DefaultDpi;
            } catch (DllNotFoundException) {
                return 1.0;
            } catch (EntryPointNotFoundException) {
                return 1.0;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT {
            public int X;
            public int Y;
        }
    }
}
