/*
 * Runs a small HTTP service, controlled from the form, that finds the newest .wav recording in a
 * channel's media folder and returns the DTMF tones detected in it as JSON. At startup the form
 * loads settings from a text file. Start validates them, saves them back, copies them into static
 * string fields and starts an HttpListener, and ReadListener then accepts requests on pool
 * threads. Request handlers read only those static fields, so Start must run before any request is
 * served. Handlers prepend entries to the shared static _Log string and a UI timer copies it into
 * the log box; Stop or closing the form stops and closes the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Threading;
using System.Net;
using DtmfDetection;
using NAudio.Wave;
using DtmfDetection.NAudio;
using System.IO;
using System.Runtime.InteropServices;
namespace JalvaTor
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shared log text, with the newest entries inserted at index 0 so the start of the string
        /// is the most recent. Pool threads write it and logtimer_Tick reads it on the UI thread,
        /// which is the only place it reaches the text box.
        /// </summary>
        public static string _Log = "";
        /// <summary>
        /// Base folder in which each channel's media folder is looked up. It holds a default until
        /// Start overwrites it with the validated, backslash-terminated folder path.
        /// </summary>
        public static string _FolderPath = @"C:\Program Files (x86)\Brasatix SIP Professional Voice Call Manager\";
        /// <summary>
        /// Settings file beside the executable, one value per line in a fixed order: folder, port,
        /// threshold, sample rate, sample block size, error margin, normalize flag, ignore list.
        /// </summary>
        public string _SettingFilePath = Application.StartupPath + @"\setting.txt";
        /// <summary>
        /// These detection settings hold the trimmed text from the form and are converted again
        /// with Convert on every request. They stay empty until Start fills them.
        /// </summary>
        public static string _Threshold = "";
        public static string _SampleRate = "";
        public static string _SampleBlockSize = "";
        public static string _ErrorMargin = "";
        public static string _Normalizeresponse = "";
        /// <summary>
        /// URL prefixes for the listener; Start rebuilds this with a single wildcard-host prefix
        /// for the chosen port.
        /// </summary>
        public string[] _Prefixes = new string[1];
        /// <summary>
        /// Start replaces this with a fresh instance every time, because Stop closes the previous
        /// one and a closed HttpListener cannot be started again. The accept loop reads this field
        /// on each pass.
        /// </summary>
        public HttpListener _Listener = new HttpListener();
        /// <summary>
        /// Tone symbols to drop from the filtered result. It is null until Start, then holds the
        /// non-empty comma-separated pieces of the ignore text.
        /// </summary>
        public static string[] _IgnoreString = null;


        /// <summary>
        /// Builds the designer controls; Form1_Load applies the saved settings afterwards.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the form from the settings file, or writes a default settings file when there is
        /// none.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // Only Start is usable until a listener has been started.
                startbtn.Enabled = true;
                stopbtn.Enabled = false;
                // Each line is read in its own try. A missing line (index out of range) or an
                // unparsable value then falls back to the default for that field alone, and the
                // other fields keep what was read.
                if (File.Exists(_SettingFilePath))
                {
                    string[] lines = File.ReadAllLines(_SettingFilePath);
                    try
                    {
                        // A blank first line means no folder was saved, so the default folder is
                        // shown.
                        if (string.IsNullOrWhiteSpace(lines[0]))
                        {
                            folderpathtxt.Text = @"C:\Program Files (x86)\Brasatix SIP Professional Voice Call Manager\";
                        }
                        else
                        {
                            folderpathtxt.Text = lines[0];
                        }
                    }
                    catch
                    {
                        folderpathtxt.Text = @"C:\Program Files (x86)\Brasatix SIP Professional Voice Call Manager\";
                    }
                    try
                    {
                        // Converting and printing back normalizes the text, e.g. "08090" becomes
                        // "8090". A non-numeric line throws, and the catch shows 8090.
                        porttxt.Text = Convert.ToInt32(lines[1]).ToString();
                    }
                    catch
                    {
                        porttxt.Text = "8090";
                    }
                    try
                    {
                        thresholdtxt.Text = Convert.ToDouble(lines[2]).ToString();
                    }
                    catch
                    {
                        thresholdtxt.Text = "2.56";
                    }
                    try
                    {
                        sampleratetxt.Text = Convert.ToInt32(lines[3]).ToString();
                    }
                    catch
                    {
                        sampleratetxt.Text = "8000";
                    }
                    try
                    {
                        sampleblocksizetxt.Text = Convert.ToInt32(lines[4]).ToString();
                    }
                    catch
                    {
                        sampleblocksizetxt.Text = "205";
                    }
                    try
                    {
                        errormargintxt.Text = Convert.ToInt32(lines[5]).ToString();
                    }
                    catch
                    {
                        errormargintxt.Text = "-1";
                    }
                    try
                    {
                        // Accepts "True"/"False" in any case, which is what Start writes. If this
                        // fails, the checkbox keeps its designer state, checked.
                        normalizeresponsechk.Checked = Convert.ToBoolean(lines[6]);
                    }
                    catch
                    {

                    }
                    try
                    {
                        // Stored here as plain text; it is split into symbols only in Start.
                        ignorestringtxt.Text = lines[7];
                    }
                    catch
                    {
                        ignorestringtxt.Text ="";
                    }
                }
                else
                {
                    // With no settings file yet, the defaults are written so the next launch reads
                    // them. The controls themselves are not changed here.
                    string[] lines = new string[8];
                    lines[0] = @"C:\Program Files (x86)\Brasatix SIP Professional Voice Call Manager\";
                    lines[1] = "8090";
                    lines[2] = "2.56";
                    lines[3] = "8000";
                    lines[4] = "205";
                    lines[5] = "-1";
                    lines[6] = "true";
                    lines[7] = "";
                    File.WriteAllLines(_SettingFilePath, lines);
                }
            }
            catch(Exception ex)
            {
                // Errors outside the per-line handlers, such as an unreadable file, are shown to
                // the user instead of stopping the load.
                MessageBox.Show(ex.Message);
            }
        }
        
        /// <summary>
        /// Runs on the UI thread every 2000 ms (the logtimer interval) and shows the shared log.
        /// Worker threads never touch the text box themselves.
        /// </summary>
        private void logtimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Keeps the log to at most 8000 characters. Because entries are prepended,
                // Substring(0, 8000) keeps the newest text and drops the oldest; e.g. a
                // 9500-character log loses its last 1500 characters.
                if(_Log.Length > 8000)
                {
                    _Log = _Log.Substring(0, 8000);
                }
                logtxt.Text = _Log;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Validates the form, saves the settings, publishes them to the static fields and starts
        /// listening. Any failure, including a listener that cannot bind, shows a message box and
        /// leaves the buttons as they were.
        /// </summary>
        private void startbtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(folderpathtxt.Text)) { MessageBox.Show("please set app folder path");return; }
                // A trailing backslash is required because the channel folder path is built by
                // plain concatenation, e.g. folder + "SipCall3\media".
                if (!folderpathtxt.Text.Trim().EndsWith("\\"))
                {
                    folderpathtxt.Text = folderpathtxt.Text.Trim() + "\\";
                }
                if (!Directory.Exists(folderpathtxt.Text)) { MessageBox.Show("app folder path does not exist"); return; }
                if (string.IsNullOrWhiteSpace(porttxt.Text)) { MessageBox.Show("please set port between 1024 to 65535"); return; }
                // Blank numeric fields are refilled with their defaults instead of being rejected;
                // only the folder and port must be given.
                if (string.IsNullOrWhiteSpace(thresholdtxt.Text)) { thresholdtxt.Text = "2.56"; }
                if (string.IsNullOrWhiteSpace(sampleratetxt.Text)) { sampleratetxt.Text = "8000"; }
                if (string.IsNullOrWhiteSpace(sampleblocksizetxt.Text)) { sampleblocksizetxt.Text = "205"; }
                if (string.IsNullOrWhiteSpace(errormargintxt.Text)) { errormargintxt.Text = "-1"; }
                int port = 0;
                // TryParse checks the format first, and the range checks follow. KeyPress
                // filtering only covers typed characters, so these parses still catch pasted text.
                if(!int.TryParse(porttxt.Text,out port)) { MessageBox.Show("invalid port it must be between 1024 to 65535"); return; }
                double threshold = 0;
                if (!double.TryParse(thresholdtxt.Text, out threshold)) { MessageBox.Show("invalid threshold it must be decimal value"); return; }
                int samplerate = 0;
                if (!int.TryParse(sampleratetxt.Text, out samplerate)) { MessageBox.Show("invalid samplerate it must be integer value"); return; }
                int sampleblocksize = 0;
                if (!int.TryParse(sampleblocksizetxt.Text, out sampleblocksize)) { MessageBox.Show("invalid sampleblocksize it must be integer value"); return; }
                int errormargin = 0;
                if (!int.TryParse(errormargintxt.Text, out errormargin)) { MessageBox.Show("invalid errormargin it must be integer value it's support negative value also"); return; }
                // Threshold, sample rate and block size must be positive. The error margin has no
                // range check and may be negative, as its default of -1 is.
                if (threshold <= 0) { MessageBox.Show("invalid threshold it must be decimal value and more than zero"); return; }
                // Accepts ports 1 to 65535 inclusive.
                if (port <= 0 || port>=65536) { MessageBox.Show("invalid port it must be between 1 to 65535"); return; }
                if (samplerate <= 0) { MessageBox.Show("invalid samplerate it must be integer value and more than zero"); return; }
                if (sampleblocksize <= 0) { MessageBox.Show("invalid sampleblocksize it must be integer value and more than zero"); return; }
                // Same order as the settings file read in Form1_Load. The checkbox is written as
                // "True" or "False".
                string[] lines = new string[8];
                lines[0] = folderpathtxt.Text.Trim();
                lines[1] = porttxt.Text.Trim();
                lines[2] = thresholdtxt.Text.Trim();
                lines[3] = sampleratetxt.Text.Trim();
                lines[4] = sampleblocksizetxt.Text.Trim();
                lines[5] = errormargintxt.Text.Trim();
                lines[6] = normalizeresponsechk.Checked.ToString().Trim();
                lines[7] = ignorestringtxt.Text.Trim();
                File.WriteAllLines(_SettingFilePath, lines);
                // Splits the ignore text on commas and drops empty pieces, e.g. "A,,D" gives
                // ["A","D"]. Pieces are not trimmed one by one, so "A, D" gives ["A"," D"]. Later
                // only exact symbol matches are removed.
                _IgnoreString = lines[7].Split(',').Where(s => !string.IsNullOrEmpty(s)).ToArray();
                // Request handlers read these static strings, not the controls, so edits in the
                // form take effect only after the next Start.
                _FolderPath = lines[0].Trim();
                _Threshold = lines[2].Trim();
                _SampleRate = lines[3].Trim();
                _SampleBlockSize = lines[4].Trim();
                _ErrorMargin = lines[5].Trim();
                _Normalizeresponse = lines[6].Trim();
                _Prefixes = new string[1];
                // A new listener is needed because Stop closes the old one.
                _Listener = new HttpListener();
                // The * host binds the port for any host name. On Windows this usually needs
                // administrator rights or a URL reservation; otherwise Start throws and the catch
                // reports it.
                _Prefixes[0] = "http://*:" + porttxt.Text.Trim() + "/";
                // With one prefix in the array, this adds exactly one entry.
                for (var i = 0; i < _Prefixes.Length; i++)
                {
                    _Listener.Prefixes.Add(_Prefixes[0].Trim());
                }
                // Start must come before ReadListener, whose loop runs only while IsListening is
                // true.
                _Listener.Start();
                ReadListener();
                // The buttons switch only after the listener has started, so a failed start leaves
                // Start enabled.
                startbtn.Enabled = false;
                stopbtn.Enabled = true;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Starts the accept loop on a pool thread and returns at once, so incoming requests never
        /// block the UI thread.
        /// </summary>
        public void ReadListener()
        {
            ThreadPool.QueueUserWorkItem((o) =>
            {
                try
                {
                    // Each pass blocks in _Listener.GetContext(), which is evaluated as an
                    // argument before the work item is queued. The received context goes to its
                    // own pool item, so several requests can be handled at once.
                    while (_Listener.IsListening)
                    {
                        ThreadPool.QueueUserWorkItem((c) =>
                        {
                            // The context arrives as the work item's state object, and the null
                            // check guards the cast.
                            var ctx = c as HttpListenerContext;
                            try
                            {
                                if (ctx == null) { return; }
                                var URL = ctx.Request.Url.ToString();
                                try
                                {
                                    // Both lines are prepended, so in the log the separator line
                                    // appears above its request line.
                                    _Log = _Log.Insert(0, DateTime.Now.ToString() + "Request : " + URL + Environment.NewLine);
                                    _Log = _Log.Insert(0, "=========================================================================================================" + Environment.NewLine);
                                }
                                catch
                                {
                                }
                                var getparameters = URL.Replace("?", "=");
                                var getparameters1 = getparameters.Replace("&", "=");
                                var parameters = getparameters1.Split('=');
                                parameters[0] = parameters[0].Substring(parameters[0].LastIndexOf("/") + 1, parameters[0].Length - (parameters[0].LastIndexOf("/") + 1));
                                string output = "";
                                // Browser icon requests are answered first with a status-false
                                // body, so they never reach the command matching.
                                if (ctx.Request.Url.AbsolutePath.EndsWith("/favicon.ico"))
                                {
                                    // Every reply follows the same steps: indented JSON, UTF-8
                                    // bytes, Content-Length set before writing, text/plain,
                                    // permissive CORS headers, write, a 100 ms pause, then close.
                                    output = JsonConvert.SerializeObject(new DTMFResponse { Status = false, Message = "favicon" }, Newtonsoft.Json.Formatting.Indented);
                                    byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                    ctx.Response.ContentLength64 = buffer1.Length;
                                    ctx.Response.ContentType = "text/plain";
                                    ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                    ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                    ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                    ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                    System.Threading.Thread.Sleep(100);
                                    ctx.Response.OutputStream.Close();
                                    return;
                                }
                                // Command names are matched case-insensitively. "test" is a
                                // liveness check that touches no files.
                                if (parameters[0].ToLower().Trim() == "test".ToLower().Trim())
                                {
                                    output = JsonConvert.SerializeObject(new DTMFResponse { Status = true, Message = "success" }, Newtonsoft.Json.Formatting.Indented);
                                    byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                    ctx.Response.ContentLength64 = buffer1.Length;
                                    ctx.Response.ContentType = "text/plain";
                                    ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                    ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                    ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                    ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                    System.Threading.Thread.Sleep(100);
                                    ctx.Response.OutputStream.Close();
                                    return;
                                }
                                else if (parameters[0].ToLower().Trim() == "GetLastWaveFileDTMFTone".ToLower().Trim())
                                {
                                    string channel = "";
                                    try
                                    {
                                        // A missing channel parameter makes the indexer return
                                        // null and ToString throw. The empty catch leaves channel
                                        // as "", which then fails the parse below.
                                        channel = ctx.Request.QueryString["channel"].ToString();
                                    }
                                    catch
                                    {

                                    }
                                    int channelnumber = 0;
                                    // The parsed number only validates the text; the path below
                                    // uses the original string, so channel=3 looks in
                                    // <folder>SipCall3\media.
                                    if (!int.TryParse(channel, out channelnumber))
                                    {
                                        output = JsonConvert.SerializeObject(new DTMFResponse { Status = false, Message = "invalid channel" }, Newtonsoft.Json.Formatting.Indented);
                                        byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                        ctx.Response.ContentLength64 = buffer1.Length;
                                        ctx.Response.ContentType = "text/plain";
                                        ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                        ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                        ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                        ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                        System.Threading.Thread.Sleep(100);
                                        ctx.Response.OutputStream.Close();
                                        return;
                                    }
                                    try
                                    {
                                        // A missing media folder for the channel gets its own
                                        // message before any file lookup.
                                        if (!Directory.Exists(_FolderPath + "SipCall" + channel + @"\media"))
                                        {
                                            output = JsonConvert.SerializeObject(new DTMFResponse { Status = false, Message = "channel folder not found" }, Newtonsoft.Json.Formatting.Indented);
                                            byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                            ctx.Response.ContentLength64 = buffer1.Length;
                                            ctx.Response.ContentType = "text/plain";
                                            ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                            ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                            System.Threading.Thread.Sleep(100);
                                            ctx.Response.OutputStream.Close();
                                            return;
                                        }
                                        // Only .wav files directly in that folder are considered,
                                        // not those in subfolders.
                                        var files = Directory.GetFiles(_FolderPath + "SipCall" + channel + @"\media", "*.wav");
                                        if (files.Length == 0)
                                        {
                                            output = JsonConvert.SerializeObject(new DTMFResponse { Status = false, Message = "no any wav file found for this channel" }, Newtonsoft.Json.Formatting.Indented);
                                            byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                            ctx.Response.ContentLength64 = buffer1.Length;
                                            ctx.Response.ContentType = "text/plain";
                                            ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                            ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                            System.Threading.Thread.Sleep(100);
                                            ctx.Response.OutputStream.Close();
                                            return;
                                        }
                                        // Picks the file with the latest creation time. First
                                        // cannot throw here because the list was checked to be
                                        // non-empty.
                                        var latestfilename = (from file in files
                                                              orderby new FileInfo(file).CreationTime
                                                              descending
                                                              select file).First();

                                        if (string.IsNullOrWhiteSpace(latestfilename))
                                        {
                                            output = JsonConvert.SerializeObject(new DTMFResponse { Status = false, Message = "no any latest wav file found for this channel" }, Newtonsoft.Json.Formatting.Indented);
                                            byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                            ctx.Response.ContentLength64 = buffer1.Length;
                                            ctx.Response.ContentType = "text/plain";
                                            ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                            ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                            System.Threading.Thread.Sleep(100);
                                            ctx.Response.OutputStream.Close();
                                            return;
                                        }
                                        // Only the file name, not the full path, is returned to
                                        // callers and written to the log.
                                        var info = new FileInfo(latestfilename);
                                        string filename = info.Name;
                                        AudioFileReader reader;
                                        try
                                        {
                                            // Opening fails for files NAudio cannot read. Only the
                                            // unsupported-bytestream COM error is answered here;
                                            // other failures go to the catch further down.
                                            reader = new AudioFileReader(latestfilename);
                                        }
                                        catch (COMException ex)when  (ex.ErrorCode == NAudio.MediaFoundation.MediaFoundationErrors.MF_E_UNSUPPORTED_BYTESTREAM_TYPE)
                                        {
                                            try
                                            {
                                                _Log = _Log.Insert(0, DateTime.Now.ToString() + "GetLastWaveFileDTMFTone : " + ex.Message + Environment.NewLine);
                                                _Log = _Log.Insert(0, "=========================================================================================================" + Environment.NewLine);
                                            }
                                            catch
                                            {
                                            }
                                            output = JsonConvert.SerializeObject(new DTMFResponse { fileName = filename, Status = false, Message = "unsupported media type" }, Newtonsoft.Json.Formatting.Indented);
                                            byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                            ctx.Response.ContentLength64 = buffer1.Length;
                                            ctx.Response.ContentType = "text/plain";
                                            ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                            ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                            System.Threading.Thread.Sleep(100);
                                            ctx.Response.OutputStream.Close();
                                            return;
                                        }
                                        // Builds the detector configuration from the settings
                                        // saved by Start, converting the strings again on each
                                        // request.
                                        var config = Config.Default.WithThreshold(Convert.ToDouble(_Threshold));
                                        config = config.WithSampleRate(Convert.ToInt32(_SampleRate));
                                        // The block size is applied only when positive; otherwise
                                        // Config.Default's value stays. Start already rejects zero
                                        // or negative values.
                                        if (Convert.ToInt32(_SampleBlockSize) > 0)
                                        {
                                            config = config.WithSampleBlockSize(Convert.ToInt32(_SampleBlockSize));
                                        }
                                        // The stored text is bool.ToString() output, "True" or
                                        // "False", which Convert.ToBoolean accepts.
                                        if(Convert.ToBoolean(_Normalizeresponse))
                                        {
                                            config = config.WithNormalizeResponse(true);
                                        }
                                        else
                                        {
                                            config = config.WithNormalizeResponse(false);
                                        }
                                        List<string> tonelist = new List<string>();
                                        List<string> tonelistfilter = new List<string>();
                                        // Reads the whole file through the library's detection
                                        // extensions, passing the error margin straight through.
                                        // The using disposes the reader once the enumeration ends
                                        // or throws.
                                        using (reader)
                                        foreach (DtmfTone tone in reader.DtmfChanges(true, config, Convert.ToInt32(_ErrorMargin)).ToDtmfTones())
                                        {
                                            try
                                            {
                                                _Log = _Log.Insert(0, DateTime.Now.ToString() + "DTMF Tone : " + filename + " : " + tone.ToString() + Environment.NewLine);
                                                _Log = _Log.Insert(0, "=========================================================================================================" + Environment.NewLine);
                                            }
                                            catch
                                            {
                                            }
                                            // Each tone adds its key's symbol, so Raw keeps every
                                            // detection in order, repeats included.
                                            tonelist.Add(tone.Key.ToSymbol().ToString());
                                        }
                                        if (tonelist.Count > 0)
                                        {
                                            // Collapses runs of the same symbol:
                                            // ["1","1","2","2","1"] becomes ["1","2","1"].
                                            for (int i = 0; i < tonelist.Count; i++)
                                            {
                                                if (i == 0 || tonelist[i] != tonelist[i - 1])
                                                {
                                                    tonelistfilter.Add(tonelist[i]);
                                                }
                                            }
                                            // Ignored symbols are removed after collapsing, so
                                            // neighbours can match again: ["1","A","1"] with A
                                            // ignored becomes ["1","1"].
                                            if(_IgnoreString!=null)
                                            {
                                                if(_IgnoreString.Length > 0)
                                                {
                                                    tonelistfilter = tonelistfilter.Where(item => !_IgnoreString.Contains(item)).ToList();
                                                }
                                            }
                                            // A success reply carries the file name, Raw with
                                            // every detected symbol, and Filter with the
                                            // collapsed, ignore-filtered list.
                                            output = JsonConvert.SerializeObject(new DTMFResponse { Status = true, Message = "success", fileName = filename, Raw = tonelist.ToArray(), Filter = tonelistfilter.ToArray() }, Newtonsoft.Json.Formatting.Indented);
                                            byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                            ctx.Response.ContentLength64 = buffer1.Length;
                                            ctx.Response.ContentType = "text/plain";
                                            ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                            ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                            ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                            System.Threading.Thread.Sleep(100);
                                            ctx.Response.OutputStream.Close();
                                            return;
                                        }
                                        // Reached only when detection produced no tones at all. A
                                        // result whose Filter became empty through the ignore list
                                        // still counts as success above.
                                        output = JsonConvert.SerializeObject(new DTMFResponse { Status = false, Message = "no tones found", fileName = filename }, Newtonsoft.Json.Formatting.Indented);
                                        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(output);
                                        ctx.Response.ContentLength64 = buffer.Length;
                                        ctx.Response.ContentType = "text/plain";
                                        ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                        ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                        ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                        ctx.Response.OutputStream.Write(buffer, 0, buffer.Length);
                                        System.Threading.Thread.Sleep(100);
                                        ctx.Response.OutputStream.Close();
                                        return;
                                    }
                                    catch (Exception ex)
                                    {
                                        try
                                        {
                                            // Logs the failure and rethrows, so the request-level
                                            // catch below sends the message to the caller.
                                            _Log = _Log.Insert(0, DateTime.Now.ToString() + "GetLastWaveFileDTMFTone : " + ex.Message + Environment.NewLine);
                                            _Log = _Log.Insert(0, "=========================================================================================================" + Environment.NewLine);
                                        }
                                        catch
                                        {
                                        }
                                        throw;
                                    }
                                }
                                else
                                {
                                    // Any other last path segment gets an invalid-request reply.
                                    output = JsonConvert.SerializeObject(new DTMFResponse { Status = false, Message = "invalid request" }, Newtonsoft.Json.Formatting.Indented);
                                    byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                    ctx.Response.ContentLength64 = buffer1.Length;
                                    ctx.Response.ContentType = "text/plain";
                                    ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                    ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                    ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                    ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                    System.Threading.Thread.Sleep(100);
                                    ctx.Response.OutputStream.Close();
                                    return;
                                }
                            }
                            catch (Exception ex)
                            {
                                try
                                {
                                    // Any error during handling becomes a status-false reply
                                    // carrying the exception message, as long as a context exists.
                                    // Failures while replying are swallowed.
                                    _Log = _Log.Insert(0, DateTime.Now.ToString() + "ThreadPool.QueueUserWorkItem C : " + ex.Message + Environment.NewLine);
                                    _Log = _Log.Insert(0, "=========================================================================================================" + Environment.NewLine);
                                }
                                catch
                                {
                                }
                                try
                                {
                                    if (ctx != null)
                                    {
                                        string output = JsonConvert.SerializeObject(new DTMFResponse { Status = false, Message = ex.Message }, Newtonsoft.Json.Formatting.Indented);
                                        byte[] buffer1 = System.Text.Encoding.UTF8.GetBytes(output);
                                        ctx.Response.ContentLength64 = buffer1.Length;
                                        ctx.Response.ContentType = "text/plain";
                                        ctx.Response.Headers.Add("Access-Control-Allow-Origin", "*");
                                        ctx.Response.Headers.Add("Access-Control-Allow-Methods", "GET, POST, PUT, DELETE");
                                        ctx.Response.Headers.Add("Access-Control-Allow-Headers", "Origin, X-Requested-With, Content-Type, Accept");
                                        ctx.Response.OutputStream.Write(buffer1, 0, buffer1.Length);
                                        System.Threading.Thread.Sleep(100);
                                        ctx.Response.OutputStream.Close();
                                        return;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            finally
                            {
                                // Runs after every path, including early returns, so the stream is
                                // closed even if a reply threw midway. An error from closing an
                                // already closed stream is swallowed.
                                try
                                {
                                    if (ctx != null)
                                    {
                                        ctx.Response.OutputStream.Close();
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }, _Listener.GetContext());
                    }
                }
                catch (Exception ex)
                {
                    // GetContext throws once the listener is stopped or closed. That lands here
                    // and ends the accept loop, and the message is logged, not shown.
                    try
                    {
                        _Log = _Log.Insert(0, DateTime.Now.ToString() + "ThreadPool.QueueUserWorkItem O : " + ex.Message + Environment.NewLine);
                        _Log = _Log.Insert(0, "=========================================================================================================" + Environment.NewLine);
                    }
                    catch
                    {
                    }
                }
            });
        }

        /// <summary>
        /// Empties the shared log; the text box catches up on the next timer tick, within 2000 ms.
        /// </summary>
        private void clearbtn_Click(object sender, EventArgs e)
        {
            try
            {
                _Log = "";
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Allows only digits and control keys such as Backspace. Other keys are marked handled so
        /// they never reach the box.
        /// </summary>
        private void porttxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Allows control keys, digits and a single '.'. For example, typing '.' into "2.5" is
        /// refused because the text already holds one.
        /// </summary>
        private void thresholdtxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsControl(e.KeyChar))
            {
                return;
            }
            if(Char.IsDigit(e.KeyChar))
            {
                return;
            }
            if (e.KeyChar == '.' && !thresholdtxt.Text.Contains('.'))
            {
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same digit-only filter as the port box.
        /// </summary>
        private void sampleratetxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Same digit-only filter as the port box.
        /// </summary>
        private void sampleblocksizetxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Allows digits, control keys, and '-' only while the box is empty, so a minus can only be
        /// the first character typed.
        /// </summary>
        private void errormargintxt_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (Char.IsDigit(e.KeyChar))
            {
                return;
            }
            if(Char.IsControl(e.KeyChar))
            {
                return;
            }
            if (e.KeyChar == '-' && txt.Text.Length==0)
            {
                return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Stop and Close are tried separately so a failure in one does not skip the other.
        /// Stopping makes the blocked GetContext in the accept loop throw, which ends that loop.
        /// </summary>
        private void stopbtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Listener != null)
                {
                    _Listener.Stop();
                }
            }
            catch (System.Threading.ThreadAbortException)
            { }
            catch { }
            try
            {
                if (_Listener != null)
                {
                    _Listener.Close();
                }
            }
            catch (System.Threading.ThreadAbortException)
            { }
            catch { }
            // Start builds a new listener, so it can be pressed again.
            startbtn.Enabled = true;
            stopbtn.Enabled = false;
        }

        /// <summary>
        /// Only a close started by the user asks for confirmation. Closes raised for other reasons,
        /// such as the one from Application.Exit, pass straight through.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    // The answer is stored in the form's DialogResult property and tested below.
                    DialogResult = MessageBox.Show("Do you really want to close application?", "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (DialogResult == DialogResult.Yes)
                    {
                        // Shuts down the listener the same way Stop does before the application
                        // exits.
                        try
                        {
                            if (_Listener != null)
                            {
                                _Listener.Stop();
                            }
                        }
                        catch (System.Threading.ThreadAbortException)
                        { }
                        catch { }
                        try
                        {
                            if (_Listener != null)
                            {
                                _Listener.Close();
                            }
                        }
                        catch (System.Threading.ThreadAbortException)
                        { }
                        catch { }
                        // Stops the log timer so it no longer ticks during shutdown.
                        logtimer.Stop();
                        Application.ExitThread();
                        Application.Exit();
                    }
                    else if (DialogResult == DialogResult.No)
                    {
                        // Choosing No cancels the close, and the form stays open with the listener
                        // unchanged.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception)
            {
            }

        }
    }
}
