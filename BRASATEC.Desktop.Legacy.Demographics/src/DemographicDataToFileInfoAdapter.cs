/*
 * Exposes an IDemographicData through IDemographicFileInfo by forwarding the availability check
 * and the file name in both directions. DemographicSourceChanged keeps no handlers of its own:
 * subscriptions are attached straight to the wrapped DemographicFileChanged event, so it is raised
 * whenever the wrapped object raises that event.
 */
using System;
using BRASATEC.Data.Demographics.Abstractions;

namespace BRASATEC.Desktop.Legacy.Demographics
{
    public class DemographicDataToFileInfoAdapter : IDemographicFileInfo
    {
        private readonly IDemographicData _demographicData;

        public DemographicDataToFileInfoAdapter(IDemographicData demographicData)
        {
            _demographicData = demographicData;
        }

        public bool IsDemographicDataAvailable => _demographicData.IsDemographicDataAvailable;

        public string DemographicsFile
        {
            get => _demographicData.DemographicsFile;
            set => _demographicData.DemographicsFile = value;
        }

        public event EventHandler DemographicSourceChanged
        {
            add => _demographicData.DemographicFileChanged += value;
            remove => _demographicData.DemographicFileChanged -= value;
        }
    }
}
