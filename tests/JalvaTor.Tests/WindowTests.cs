/*
 * Tests the form itself through Window: the settings file it writes and reads, starting and
 * stopping the listener, and the request log. The settings file holds eight lines in this order:
 * folder, port, threshold, sample rate, sample block size, error margin, normalize response and
 * ignored keys.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace JalvaTor.Tests
{
    public class WindowTests
    {
        [Fact]
        public void FirstStartWritesTheDefaultSettings()
        {
            using (new Window())
            {
                // Showing a window with no settings file writes the defaults. The first line, the
                // folder, is left out of the comparison.
                Assert.Equal(new[] { "8090", "2.56", "8000", "205", "-1", "true", "" }, File.ReadAllLines(Window.SettingFile).Skip(1));
            }
        }

        [Fact]
        public void FillsTheFieldsFromTheSettingsAndStartWritesThemBack()
        {
            // Eight lines in the file's order, with normalize response off and A and B to ignore.
            using (var window = new Window("/recordings/", "9000", "3.5", "16000", "100", "2", "False", "A,B"))
            {
                Assert.Equal("/recordings/", window["folderpathtxt"].Text);
                Assert.Equal("9000", window["porttxt"].Text);
                Assert.Equal("3.5", window["thresholdtxt"].Text);
                Assert.Equal("16000", window["sampleratetxt"].Text);
                Assert.Equal("100", window["sampleblocksizetxt"].Text);
                Assert.Equal("2", window["errormargintxt"].Text);
                Assert.False(((CheckBox)window["normalizeresponsechk"]).Checked);
                Assert.Equal("A,B", window["ignorestringtxt"].Text);

                // Only the threshold changes before Start, which also sets folder and port. The
                // file written back therefore holds 4.5, the temporary folder with a backslash
                // added, and the new port.
                window["thresholdtxt"].Text = "4.5";
                window.Start();
                Assert.Equal(new[] { window.Folder + "\\", window.Port.ToString(), "4.5", "16000", "100", "2", "False", "A,B" }, File.ReadAllLines(Window.SettingFile));
            }
        }

        [Fact]
        public void ListenerAnswersUntilStoppedAndServesAgainOnStart()
        {
            using (var window = new Window())
            {
                window.Start();
                var up = window.Get("test");
                Assert.True(up.Status);
                Assert.Equal("success", up.Message);
                // A path the listener doesn't know still gets a JSON answer, with the message
                // invalid request.
                Assert.Equal("invalid request", window.Get("nothing").Message);

                window.Click("stopbtn");
                // After stop the port no longer answers, so the request throws.
                Assert.Throws<WebException>(() => window.Get("test"));

                window.Click("startbtn");
                Assert.True(window.Get("test").Status);
            }
        }

        [Fact]
        public void LogShowsRequestsAndClearEmptiesIt()
        {
            using (var window = new Window())
            {
                window.Start();
                window.Get("test");
                // The log may change only after the window handles its messages, so the test polls
                // with Until instead of reading the log once.
                Assert.True(window.Until(() => window["logtxt"].Text.Contains("Request : http://localhost:" + window.Port + "/test")));

                window.Click("clearbtn");
                Assert.True(window.Until(() => window["logtxt"].Text == ""));
            }
        }
    }
}
