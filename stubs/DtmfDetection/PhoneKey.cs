// Stands in for the DtmfDetection library, which is not served here.
namespace DtmfDetection
{
    /// <summary>
    /// The 16 keys of a DTMF keypad.
    /// </summary>
    public enum PhoneKey { Zero, One, Two, Three, Four, Five, Six, Seven, Eight, Nine, Star, Hash, A, B, C, D }

    public static class PhoneKeyExtensions
    {
        public static char ToSymbol(this PhoneKey key) => "0123456789*#ABCD"[(int)key];
    }
}
