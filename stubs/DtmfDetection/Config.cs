// Stands in for the DtmfDetection library, which is not served here.
namespace DtmfDetection
{
    /// <summary>
    /// Settings of the detector; each With method gives a changed copy.
    /// </summary>
    public struct Config
    {
        public static readonly Config Default = new Config(2.56, 8000, 205, true);

        Config(double threshold, int sampleRate, int sampleBlockSize, bool normalizeResponse)
        {
            Threshold = threshold;
            SampleRate = sampleRate;
            SampleBlockSize = sampleBlockSize;
            NormalizeResponse = normalizeResponse;
        }

        public double Threshold { get; }
        public int SampleRate { get; }
        public int SampleBlockSize { get; }
        public bool NormalizeResponse { get; }

        public Config WithThreshold(double threshold) => new Config(threshold, SampleRate, SampleBlockSize, NormalizeResponse);
        public Config WithSampleRate(int sampleRate) => new Config(Threshold, sampleRate, SampleBlockSize, NormalizeResponse);
        public Config WithSampleBlockSize(int sampleBlockSize) => new Config(Threshold, SampleRate, sampleBlockSize, NormalizeResponse);
        public Config WithNormalizeResponse(bool normalizeResponse) => new Config(Threshold, SampleRate, SampleBlockSize, normalizeResponse);
    }
}
