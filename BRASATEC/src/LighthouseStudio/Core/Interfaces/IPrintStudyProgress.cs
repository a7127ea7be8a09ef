/*
 * Write-only sink through which print-study code pushes a progress value and toggles its display.
 */
using System;

namespace LighthouseStudio.Core.Interfaces
{
    public interface IPrintStudyProgress
    {
        double Progress { set; }
        bool ShowProgress { set; }
    }
}
