/*
 * Checks the decode request against recordings written into a window's own folder. It should pick
 * the newest wav file of the asked channel and list every key heard in Raw. In Filter it should
 * join repeated keys and drop the keys named in the ignore field. Each kind of missing input
 * should get its own message. Recordings and field edits come before Start, which points the
 * window at the folder and opens the listener.
 */
using System.IO;
using System.Threading;
using Xunit;

namespace JalvaTor.Tests
{
    public class DecodeTests
    {
        /// <summary>
        /// Path and query of the decode request; each test appends a channel number, or 'x' for a
        /// channel that isn't a number.
        /// </summary>
        const string Decode = "GetLastWaveFileDTMFTone?channel=";

        [Fact]
        public void DecodesTheKeysOfTheNewestRecording()
        {
            using (var window = new Window())
            {
                window.Record(1, "older.wav", "--222--");
                // The pause makes newest.wav strictly later than older.wav. newest.wav is also
                // written at 16000 Hz while the configured rate is 8000 Hz.
                Thread.Sleep(50);
                window.Record(1, "newest.wav", "--111--555--###--", 16000);
                window.Start();

                var answer = window.Get(Decode + "1");
                Assert.True(answer.Status);
                Assert.Equal("success", answer.Message);
                Assert.Equal("newest.wav", answer.fileName);
                Assert.Equal(new[] { "1", "5", "#" }, answer.Raw);
                Assert.Equal(new[] { "1", "5", "#" }, answer.Filter);
                // Opening the decoded file with FileShare.None throws if any handle to it is still
                // open, so this checks that decoding has released it.
                File.Open(Path.Combine(window.Folder, "SipCall1", "media", "newest.wav"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
        }

        [Fact]
        public void FilterJoinsRepeatsAndLeavesOutIgnoredKeysAndTheErrorMarginBridgesDropOuts()
        {
            using (var window = new Window())
            {
                // The single '-' between the two 555 runs is a 400-sample drop-out at 8000 Hz, and
                // it can overlap at most three 205-sample blocks.
                window.Record(1, "press.wav", "--555-555--AAA--BBB--");
                window["ignorestringtxt"].Text = "A,B";
                window.Start();

                var answer = window.Get(Decode + "1");
                // With the default error margin of -1, the drop-out splits the press into two 5s.
                // Filter joins them and leaves out A and B, which are named in the ignore field.
                Assert.Equal(new[] { "5", "5", "A", "B" }, answer.Raw);
                Assert.Equal(new[] { "5" }, answer.Filter);

                // The margin is changed between stop and start. A margin of 3 bridges up to three
                // missed blocks, so the two 5 runs become one.
                window.Click("stopbtn");
                window["errormargintxt"].Text = "3";
                window.Click("startbtn");
                Assert.Equal(new[] { "5", "A", "B" }, window.Get(Decode + "1").Raw);
            }
        }

        [Fact]
        public void AnswersWhatIsMissing()
        {
            using (var window = new Window())
            {
                // Channel 2 gets an empty media folder and channel 3 only silence, while channel 1
                // has no folder at all.
                Directory.CreateDirectory(Path.Combine(window.Folder, "SipCall2", "media"));
                window.Record(3, "silence.wav", "------");
                window.Start();

                Assert.Equal("invalid channel", window.Get(Decode + "x").Message);
                Assert.Equal("channel folder not found", window.Get(Decode + "1").Message);
                Assert.Equal("no any wav file found for this channel", window.Get(Decode + "2").Message);
                var silence = window.Get(Decode + "3");
                Assert.False(silence.Status);
                Assert.Equal("no tones found", silence.Message);
            }
        }
    }
}
