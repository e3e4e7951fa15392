namespace JalvaTor
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.folderpathtxt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.porttxt = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.thresholdtxt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.sampleratetxt = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.sampleblocksizetxt = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.errormargintxt = new System.Windows.Forms.TextBox();
            this.normalizeresponsechk = new System.Windows.Forms.CheckBox();
            this.startbtn = new System.Windows.Forms.Button();
            this.stopbtn = new System.Windows.Forms.Button();
            this.logtxt = new System.Windows.Forms.TextBox();
            this.clearbtn = new System.Windows.Forms.Button();
            this.logtimer = new System.Windows.Forms.Timer(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.ignorestringtxt = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // folderpathtxt
            // 
            this.folderpathtxt.Location = new System.Drawing.Point(119, 16);
            this.folderpathtxt.Name = "folderpathtxt";
            this.folderpathtxt.ReadOnly = true;
            this.folderpathtxt.Size = new System.Drawing.Size(523, 20);
            this.folderpathtxt.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "App Folder Path";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Port";
            // 
            // porttxt
            // 
            this.porttxt.Location = new System.Drawing.Point(119, 42);
            this.porttxt.Name = "porttxt";
            this.porttxt.Size = new System.Drawing.Size(128, 20);
            this.porttxt.TabIndex = 1;
            this.porttxt.Text = "8090";
            this.porttxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.porttxt_KeyPress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Threshold";
            // 
            // thresholdtxt
            // 
            this.thresholdtxt.Location = new System.Drawing.Point(119, 68);
            this.thresholdtxt.Name = "thresholdtxt";
            this.thresholdtxt.Size = new System.Drawing.Size(128, 20);
            this.thresholdtxt.TabIndex = 2;
            this.thresholdtxt.Text = "2.56";
            this.thresholdtxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.thresholdtxt_KeyPress);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 97);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "SampleRate";
            // 
            // sampleratetxt
            // 
            this.sampleratetxt.Location = new System.Drawing.Point(119, 94);
            this.sampleratetxt.Name = "sampleratetxt";
            this.sampleratetxt.Size = new System.Drawing.Size(128, 20);
            this.sampleratetxt.TabIndex = 3;
            this.sampleratetxt.Text = "8000";
            this.sampleratetxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.sampleratetxt_KeyPress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 123);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "SampleBlockSize";
            // 
            // sampleblocksizetxt
            // 
            this.sampleblocksizetxt.Location = new System.Drawing.Point(119, 120);
            this.sampleblocksizetxt.Name = "sampleblocksizetxt";
            this.sampleblocksizetxt.Size = new System.Drawing.Size(128, 20);
            this.sampleblocksizetxt.TabIndex = 4;
            this.sampleblocksizetxt.Text = "205";
            this.sampleblocksizetxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.sampleblocksizetxt_KeyPress);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 149);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 13);
            this.label6.TabIndex = 11;
            this.label6.Text = "ErrorMargin";
            // 
            // errormargintxt
            // 
            this.errormargintxt.Location = new System.Drawing.Point(119, 146);
            this.errormargintxt.Name = "errormargintxt";
            this.errormargintxt.Size = new System.Drawing.Size(128, 20);
            this.errormargintxt.TabIndex = 5;
            this.errormargintxt.Text = "-1";
            this.errormargintxt.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.errormargintxt_KeyPress);
            // 
            // normalizeresponsechk
            // 
            this.normalizeresponsechk.AutoSize = true;
            this.normalizeresponsechk.Checked = true;
            this.normalizeresponsechk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.normalizeresponsechk.Location = new System.Drawing.Point(119, 196);
            this.normalizeresponsechk.Name = "normalizeresponsechk";
            this.normalizeresponsechk.Size = new System.Drawing.Size(120, 17);
            this.normalizeresponsechk.TabIndex = 7;
            this.normalizeresponsechk.Text = "NormalizeResponse";
            this.normalizeresponsechk.UseVisualStyleBackColor = true;
            // 
            // startbtn
            // 
            this.startbtn.Location = new System.Drawing.Point(119, 220);
            this.startbtn.Name = "startbtn";
            this.startbtn.Size = new System.Drawing.Size(75, 23);
            this.startbtn.TabIndex = 8;
            this.startbtn.Text = "Start";
            this.startbtn.UseVisualStyleBackColor = true;
            this.startbtn.Click += new System.EventHandler(this.startbtn_Click);
            // 
            // stopbtn
            // 
            this.stopbtn.Location = new System.Drawing.Point(200, 220);
            this.stopbtn.Name = "stopbtn";
            this.stopbtn.Size = new System.Drawing.Size(75, 23);
            this.stopbtn.TabIndex = 9;
            this.stopbtn.Text = "Stop";
            this.stopbtn.UseVisualStyleBackColor = true;
            this.stopbtn.Click += new System.EventHandler(this.stopbtn_Click);
            // 
            // logtxt
            // 
            this.logtxt.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logtxt.Location = new System.Drawing.Point(119, 247);
            this.logtxt.Multiline = true;
            this.logtxt.Name = "logtxt";
            this.logtxt.Size = new System.Drawing.Size(523, 486);
            this.logtxt.TabIndex = 11;
            // 
            // clearbtn
            // 
            this.clearbtn.Location = new System.Drawing.Point(281, 221);
            this.clearbtn.Name = "clearbtn";
            this.clearbtn.Size = new System.Drawing.Size(75, 23);
            this.clearbtn.TabIndex = 10;
            this.clearbtn.Text = "Clear";
            this.clearbtn.UseVisualStyleBackColor = true;
            this.clearbtn.Click += new System.EventHandler(this.clearbtn_Click);
            // 
            // logtimer
            // 
            this.logtimer.Enabled = true;
            this.logtimer.Interval = 2000;
            this.logtimer.Tick += new System.EventHandler(this.logtimer_Tick);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 175);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(64, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "IgnoreString";
            // 
            // ignorestringtxt
            // 
            this.ignorestringtxt.Location = new System.Drawing.Point(119, 172);
            this.ignorestringtxt.Name = "ignorestringtxt";
            this.ignorestringtxt.Size = new System.Drawing.Size(523, 20);
            this.ignorestringtxt.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Red;
            this.label8.Location = new System.Drawing.Point(546, 195);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(45, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "A,B,C,D";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(655, 745);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.ignorestringtxt);
            this.Controls.Add(this.clearbtn);
            this.Controls.Add(this.logtxt);
            this.Controls.Add(this.stopbtn);
            this.Controls.Add(this.startbtn);
            this.Controls.Add(this.normalizeresponsechk);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.errormargintxt);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.sampleblocksizetxt);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.sampleratetxt);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.thresholdtxt);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.porttxt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.folderpathtxt);
            this.Name = "Form1";
            this.Text = "Brasatix DTMF Decoder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox folderpathtxt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox porttxt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox thresholdtxt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox sampleratetxt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox sampleblocksizetxt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox errormargintxt;
        private System.Windows.Forms.CheckBox normalizeresponsechk;
        private System.Windows.Forms.Button startbtn;
        private System.Windows.Forms.Button stopbtn;
        private System.Windows.Forms.TextBox logtxt;
        private System.Windows.Forms.Button clearbtn;
        public System.Windows.Forms.Timer logtimer;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox ignorestringtxt;
        private System.Windows.Forms.Label label8;
    }
}
