using System;
using NAudio.CoreAudioApi;

namespace CAMV2.Hardware.Detect
{
    /// <summary>
    /// Level (0-100) of the sound the PC plays now; 0 where there is no audio device.
    /// </summary>
    public class NewVolumeDetector
    {
        /// <summary>
        /// Opened on first use and kept for every later call.
        /// </summary>
        private MMDevice _device;
        private bool _isUnavailable = false;

        public double GetVolume()
        {
            if (_isUnavailable) return 0;
            try
            {
                if (_device == null)
                    _device = new MMDeviceEnumerator().GetDefaultAudioEndpoint(DataFlow.Render, Role.Multimedia);
                // MasterPeakValue runs from 0 to 1, so a peak of 0.35 is returned as 35.
                return _device.AudioMeterInformation.MasterPeakValue * 100d;
            }
            catch (Exception)
            {
                // After any failure the instance reports 0 from then on and never looks for a
                // device again.
                _isUnavailable = true;
                return 0;
            }
        }
    }
}
