// Stands in for the DtmfDetection library, which is not served here.
using System;
using System.Collections.Generic;
using System.Linq;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace DtmfDetection.NAudio
{
    public static class WaveStreamExtensions
    {
        /// <summary>
        /// Reads the stream's samples (mixed to mono when forceMono, else each channel on its own),
        /// at the config's sample rate and in blocks of its size, and yields where keys start and stop.
        /// </summary>
        public static IEnumerable<DtmfChange> DtmfChanges(this WaveStream stream, bool forceMono, Config config, int errorMargin)
        {
            var source = stream as ISampleProvider ?? stream.ToSampleProvider();
            if (source.WaveFormat.SampleRate != config.SampleRate)
            {
                source = new WdlResamplingSampleProvider(source, config.SampleRate);
            }
            int channels = source.WaveFormat.Channels;
            int lanes = forceMono ? 1 : channels;
            var trackers = Enumerable.Range(0, lanes).Select(lane => new KeyTracker(lane, errorMargin)).ToArray();
            var frames = new float[config.SampleBlockSize * channels];
            var block = new float[config.SampleBlockSize];
            long blocks = 0;
            while (ReadFully(source, frames))
            {
                var position = TimeSpan.FromSeconds((double)blocks * config.SampleBlockSize / config.SampleRate);
                for (int lane = 0; lane < lanes; lane++)
                {
                    for (int i = 0; i < block.Length; i++)
                    {
                        block[i] = forceMono ? Mix(frames, i * channels, channels) : frames[i * channels + lane];
                    }
                    foreach (var change in trackers[lane].Next(Detector.Detect(block, config), position))
                    {
                        yield return change;
                    }
                }
                blocks++;
            }
            var end = TimeSpan.FromSeconds((double)blocks * config.SampleBlockSize / config.SampleRate);
            foreach (var change in trackers.SelectMany(tracker => tracker.End(end)))
            {
                yield return change;
            }
        }

        static float Mix(float[] frames, int offset, int channels)
        {
            float sum = 0;
            for (int channel = 0; channel < channels; channel++)
            {
                sum += frames[offset + channel];
            }
            return sum / channels;
        }

        static bool ReadFully(ISampleProvider source, float[] buffer)
        {
            int count = 0;
            int read;
            while (count < buffer.Length && (read = source.Read(buffer, count, buffer.Length - count)) > 0)
            {
                count += read;
            }
            return count == buffer.Length;
        }
    }
}
