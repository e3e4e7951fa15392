// Stands in for the DtmfDetection library, which is not served here.
using System;
using System.Collections.Generic;

namespace DtmfDetection
{
    /// <summary>
    /// A key that starts or stops sounding, at a position of the audio, on a channel.
    /// </summary>
    public struct DtmfChange
    {
        internal DtmfChange(PhoneKey key, TimeSpan position, int channel, bool isStart)
        {
            Key = key;
            Position = position;
            Channel = channel;
            IsStart = isStart;
        }

        public PhoneKey Key { get; }
        public TimeSpan Position { get; }
        public int Channel { get; }
        public bool IsStart { get; }
    }

    /// <summary>
    /// One key press: its key, where it starts, how long it lasts and on which channel.
    /// </summary>
    public struct DtmfTone
    {
        internal DtmfTone(PhoneKey key, TimeSpan position, TimeSpan duration, int channel)
        {
            Key = key;
            Position = position;
            Duration = duration;
            Channel = channel;
        }

        public PhoneKey Key { get; }
        public TimeSpan Position { get; }
        public TimeSpan Duration { get; }
        public int Channel { get; }

        public override string ToString() => $"{Key.ToSymbol()} @ {Position} (len: {Duration}, ch: {Channel})";
    }

    public static class DtmfChangeExtensions
    {
        /// <summary>
        /// Pairs each start with the stop of the same key on its channel.
        /// </summary>
        public static IEnumerable<DtmfTone> ToDtmfTones(this IEnumerable<DtmfChange> changes)
        {
            var starts = new Dictionary<int, DtmfChange>();
            foreach (var change in changes)
            {
                if (change.IsStart)
                {
                    starts[change.Channel] = change;
                }
                else if (starts.TryGetValue(change.Channel, out var start) && start.Key == change.Key)
                {
                    starts.Remove(change.Channel);
                    yield return new DtmfTone(start.Key, start.Position, change.Position - start.Position, start.Channel);
                }
            }
        }
    }
}
