// Stands in for the DtmfDetection library, which is not served here.
using System;
using System.Collections.Generic;

namespace DtmfDetection
{
    /// <summary>
    /// Finds the key sounding in one block of samples with the Goertzel algorithm.
    /// </summary>
    static class Detector
    {
        static readonly double[] Rows = { 697, 770, 852, 941 };
        static readonly double[] Columns = { 1209, 1336, 1477, 1633 };
        static readonly PhoneKey[,] Keys =
        {
            { PhoneKey.One, PhoneKey.Two, PhoneKey.Three, PhoneKey.A },
            { PhoneKey.Four, PhoneKey.Five, PhoneKey.Six, PhoneKey.B },
            { PhoneKey.Seven, PhoneKey.Eight, PhoneKey.Nine, PhoneKey.C },
            { PhoneKey.Star, PhoneKey.Zero, PhoneKey.Hash, PhoneKey.D }
        };

        /// <summary>
        /// The key whose strongest row and column responses both reach the threshold, or null.
        /// </summary>
        public static PhoneKey? Detect(float[] block, Config config)
        {
            double energy = 0;
            foreach (var sample in block)
            {
                energy += sample * sample;
            }
            int row = Strongest(Rows, block, energy, config);
            int column = Strongest(Columns, block, energy, config);
            if (row < 0 || column < 0)
            {
                return null;
            }
            return Keys[row, column];
        }

        static int Strongest(double[] frequencies, float[] block, double energy, Config config)
        {
            int strongest = -1;
            double best = config.Threshold;
            for (int i = 0; i < frequencies.Length; i++)
            {
                double response = Response(block, frequencies[i], energy, config);
                if (response >= best)
                {
                    strongest = i;
                    best = response;
                }
            }
            return strongest;
        }

        /// <summary>
        /// The Goertzel magnitude at a frequency; normalized, it is scaled by the block's own energy.
        /// </summary>
        static double Response(float[] block, double frequency, double energy, Config config)
        {
            double coefficient = 2 * Math.Cos(2 * Math.PI * frequency / config.SampleRate);
            double s1 = 0, s2 = 0;
            foreach (var sample in block)
            {
                double s = sample + coefficient * s1 - s2;
                s2 = s1;
                s1 = s;
            }
            double magnitude = Math.Sqrt(Math.Max(0, s1 * s1 + s2 * s2 - coefficient * s1 * s2));
            if (!config.NormalizeResponse)
            {
                return magnitude;
            }
            return energy > 0 ? magnitude / Math.Sqrt(energy) : 0;
        }
    }

    /// <summary>
    /// Turns the key found in each block of one channel into starts and stops,
    /// bridging drop-outs of at most errorMargin blocks.
    /// </summary>
    class KeyTracker
    {
        readonly int channel;
        readonly int errorMargin;
        PhoneKey? key;
        int gap;
        TimeSpan droppedAt;

        internal KeyTracker(int channel, int errorMargin)
        {
            this.channel = channel;
            this.errorMargin = errorMargin;
        }

        public IEnumerable<DtmfChange> Next(PhoneKey? found, TimeSpan position)
        {
            var changes = new List<DtmfChange>();
            if (key != null)
            {
                if (found == key)
                {
                    gap = 0;
                    return changes;
                }
                if (found == null && gap < errorMargin)
                {
                    if (gap++ == 0)
                    {
                        droppedAt = position;
                    }
                    return changes;
                }
                changes.AddRange(End(position));
            }
            if (found != null)
            {
                key = found;
                changes.Add(new DtmfChange(found.Value, position, channel, true));
            }
            return changes;
        }

        public IEnumerable<DtmfChange> End(TimeSpan position)
        {
            var changes = new List<DtmfChange>();
            if (key != null)
            {
                changes.Add(new DtmfChange(key.Value, gap > 0 ? droppedAt : position, channel, false));
            }
            key = null;
            gap = 0;
            return changes;
        }
    }
}
