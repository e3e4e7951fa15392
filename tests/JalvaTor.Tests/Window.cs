/*
 * Drives the program's main form for the tests. It shows a fresh Form1 and gives it a temporary
 * folder laid out as SipCall{channel}/media, where it writes DTMF recordings. It then points the
 * form at the folder and a free port, clicks its buttons and reads its JSON answers over HTTP. A
 * test builds the Window, may write recordings and edit fields, then calls Start before Get;
 * Dispose stops the listener and removes the folder and the settings file. The settings file lives
 * in the startup folder and is shared by every Window, so test parallelization is turned off for
 * the assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalvaTor.Tests
{
    /// <summary>
    /// The program's window, shown as Program shows it, with a folder of its own for the call manager's recordings.
    /// </summary>
    sealed class Window : IDisposable
    {
        /// <summary>
        /// One path for every Window; the constructor deletes it, so each test begins from the
        /// defaults or from the lines it passes.
        /// </summary>
        public static readonly string SettingFile = Path.Combine(Application.StartupPath, "setting.txt");
        public readonly Form1 Form = new Form1();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public int Port;

        /// <summary>
        /// Settings are written before Show, since the tests expect the fields to hold them as soon
        /// as the window appears.
        /// </summary>
        public Window(params string[] settings)
        {
            Directory.CreateDirectory(Folder);
            File.Delete(SettingFile);
            if (settings.Length > 0)
            {
                File.WriteAllLines(SettingFile, settings);
            }
            Form.Show();
        }

        /// <summary>
        /// Looks only at the form's direct child controls by name; an unknown name gives null.
        /// </summary>
        public Control this[string name] => Form.Controls[name];

        public void Click(string button) => ((Button)this[button]).PerformClick();

        public void Start()
        {
            // Binding port 0 lets the system choose a free loopback port, which is read and then
            // released for the form to listen on.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            this["folderpathtxt"].Text = Folder;
            this["porttxt"].Text = Port.ToString();
            Click("startbtn");
        }

        public DTMFResponse Get(string path)
        {
            using (var client = new WebClient())
            {
                // DownloadString throws WebException when nothing listens or the answer isn't a
                // success status, and the listener test relies on this after stop.
                return JsonConvert.DeserializeObject<DTMFResponse>(client.DownloadString("http://localhost:" + Port + "/" + path));
            }
        }

        /// <summary>
        /// Writes SipCall{channel}/media/{name}: each character of keys is 50 ms of that key's tone, quiet as a phone line often is, '-' of silence.
        /// </summary>
        public void Record(int channel, string name, string keys, int sampleRate = 8000)
        {
            var media = Path.Combine(Folder, "SipCall" + channel, "media");
            Directory.CreateDirectory(media);
            using (var writer = new WaveFileWriter(Path.Combine(media, name), new WaveFormat(sampleRate, 16, 1)))
            {
                int sample = 0;
                foreach (char key in keys)
                {
                    // The string lists the keypad row by row, so index / 4 picks the row frequency
                    // and index % 4 the column. For example, '5' at index 5 gives 770 Hz and 1336
                    // Hz, while '-' or any other character gives -1 and silence.
                    int index = "123A456B789C*0#D".IndexOf(key);
                    // sampleRate / 20 samples is 50 ms, which is 400 samples at 8000 Hz.
                    for (int i = 0; i < sampleRate / 20; i++)
                    {
                        // The sample count runs across all characters, so t keeps rising through
                        // the whole file.
                        double t = (double)sample++ / sampleRate;
                        writer.WriteSample(index < 0 ? 0f : (float)(0.01 * Math.Sin(2 * Math.PI * new[] { 697, 770, 852, 941 }[index / 4] * t)
                            + 0.01 * Math.Sin(2 * Math.PI * new[] { 1209, 1336, 1477, 1633 }[index % 4] * t)));
                    }
                }
            }
        }

        /// <summary>
        /// Lets the window run its message loop until the condition holds.
        /// </summary>
        public bool Until(Func<bool> condition)
        {
            for (var end = DateTime.Now.AddSeconds(10); DateTime.Now < end; Thread.Sleep(20))
            {
                // DoEvents lets the form handle its queued messages between checks; if the
                // condition hasn't held after 10 seconds, the result is false.
                Application.DoEvents();
                if (condition())
                {
                    return true;
                }
            }
            return false;
        }

        public void Dispose()
        {
            // The listener is stopped before the form is disposed and the folder and settings file
            // are deleted.
            Click("stopbtn");
            Form.Dispose();
            Directory.Delete(Folder, true);
            File.Delete(SettingFile);
        }
    }
}
