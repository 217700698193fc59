/*
 * Measures the bass loudness of what the default output device plays. A WASAPI loopback capture
 * hands each buffer to OnDataAvailable, which runs it through a one-pole low-pass filter whose
 * state carries over between buffers. The peak of the filtered signal becomes BassLevel.
 * InitializeBass restarts the capture, while Stop and any startup failure reset the level to 0.
 */
using System;
using NAudio.Wave;

namespace CAMV2.Hardware.Detect.AudioBassDetect
{
    /// <summary>
    /// Bass level (0-100) of the sound the PC plays: the output is captured and low-pass filtered.
    /// No audio device (or no Windows audio): the level stays 0.
    /// </summary>
    public class BassDetector
    {
        private const double BassCutOffHz = 150;
        private WasapiLoopbackCapture _capture;
        private double _filtered = 0;

        public double BassLevel { get; private set; }

        public void InitializeBass()
        {
            try
            {
                Stop();
                _capture = new WasapiLoopbackCapture();
                _capture.DataAvailable += OnDataAvailable;
                _capture.StartRecording();
            }
            catch (Exception)
            {
                _capture = null;
                BassLevel = 0;
            }
        }

        private void OnDataAvailable(object sender, WaveInEventArgs e)
        {
            WaveFormat format = _capture.WaveFormat;
            // Only 32-bit float capture is read; other formats leave BassLevel at its last value.
            if (format.Encoding != WaveFormatEncoding.IeeeFloat || format.BitsPerSample != 32) return;
            // Filter coefficient: at 48000 Hz it is 2π·150/48000 ≈ 0.0196, so each sample moves
            // the filtered value about 2 % toward the input.
            double alpha = 2 * Math.PI * BassCutOffHz / format.SampleRate;
            double peak = 0;
            int frameBytes = format.BlockAlign;
            // Steps one whole frame at a time and reads its first 4 bytes, so only the first
            // channel is filtered.
            for (int i = 0; i + 4 <= e.BytesRecorded; i += frameBytes)
            {
                _filtered += alpha * (BitConverter.ToSingle(e.Buffer, i) - _filtered);
                peak = Math.Max(peak, Math.Abs(_filtered));
            }
            // A filtered peak of 0.37 gives 37; peaks of 1.0 or more are capped at 100.
            BassLevel = Math.Min(100, peak * 100);
        }

        public void Stop()
        {
            try
            {
                if (_capture != null)
                {
                    _capture.StopRecording();
                    _capture.Dispose();
                }
            }
            catch (Exception)
            {
            }
            _capture = null;
            BassLevel = 0;
        }
    }
}
