namespace UsbNfcBasicDeviceProgramming
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.LabelSelectReader = new System.Windows.Forms.Label();
            this.ComboBoxReader = new System.Windows.Forms.ComboBox();
            this.ButtonRefresh = new System.Windows.Forms.Button();
            this.ButtonConnect = new System.Windows.Forms.Button();
            this.GroupBoxFirmware = new System.Windows.Forms.GroupBox();
            this.LabelFirmware = new System.Windows.Forms.Label();
            this.ButtonGetFirmware = new System.Windows.Forms.Button();
            this.ButtonClear = new System.Windows.Forms.Button();
            this.ButtonReset = new System.Windows.Forms.Button();
            this.RichTextBoxLogs = new System.Windows.Forms.RichTextBox();
            this.ButtonQuit = new System.Windows.Forms.Button();
            this.LabelLogs = new System.Windows.Forms.Label();
            this.ComBFormat = new System.Windows.Forms.ComboBox();
            this.CBReversed = new System.Windows.Forms.CheckBox();
            this.BtnSend = new System.Windows.Forms.Button();
            this.CBCapLock = new System.Windows.Forms.CheckBox();
            this.CB4UIDOnly = new System.Windows.Forms.CheckBox();
            this.GBConfiguration = new System.Windows.Forms.GroupBox();
            this.CBBuzzerOn = new System.Windows.Forms.CheckBox();
            this.CBRemoveLeading0s = new System.Windows.Forms.CheckBox();
            this.CBCharEnd = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.CBCharBetween = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.CBCharStart = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CBKBLayout = new System.Windows.Forms.ComboBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.GroupBoxFirmware.SuspendLayout();
            this.GBConfiguration.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelSelectReader
            // 
            this.LabelSelectReader.AutoSize = true;
            this.LabelSelectReader.Location = new System.Drawing.Point(9, 9);
            this.LabelSelectReader.Name = "LabelSelectReader";
            this.LabelSelectReader.Size = new System.Drawing.Size(128, 20);
            this.LabelSelectReader.TabIndex = 0;
            this.LabelSelectReader.Text = "Select Reader";
            // 
            // ComboBoxReader
            // 
            this.ComboBoxReader.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComboBoxReader.FormattingEnabled = true;
            this.ComboBoxReader.Location = new System.Drawing.Point(12, 28);
            this.ComboBoxReader.Name = "ComboBoxReader";
            this.ComboBoxReader.Size = new System.Drawing.Size(268, 26);
            this.ComboBoxReader.TabIndex = 1;
            // 
            // ButtonRefresh
            // 
            this.ButtonRefresh.Location = new System.Drawing.Point(160, 58);
            this.ButtonRefresh.Name = "ButtonRefresh";
            this.ButtonRefresh.Size = new System.Drawing.Size(120, 26);
            this.ButtonRefresh.TabIndex = 2;
            this.ButtonRefresh.Text = "Refresh";
            this.ButtonRefresh.UseVisualStyleBackColor = true;
            this.ButtonRefresh.Click += new System.EventHandler(this.ButtonInitialize_Click);
            // 
            // ButtonConnect
            // 
            this.ButtonConnect.Location = new System.Drawing.Point(160, 90);
            this.ButtonConnect.Name = "ButtonConnect";
            this.ButtonConnect.Size = new System.Drawing.Size(120, 26);
            this.ButtonConnect.TabIndex = 3;
            this.ButtonConnect.Text = "Connect";
            this.ButtonConnect.UseVisualStyleBackColor = true;
            this.ButtonConnect.Click += new System.EventHandler(this.ButtonConnect_Click);
            // 
            // ButtonReset
            // 
            this.ButtonReset.Location = new System.Drawing.Point(34, 58);
            this.ButtonReset.Name = "ButtonReset";
            this.ButtonReset.Size = new System.Drawing.Size(120, 26);
            this.ButtonReset.TabIndex = 6;
            this.ButtonReset.Text = "Reset";
            this.ButtonReset.UseVisualStyleBackColor = true;
            this.ButtonReset.Click += new System.EventHandler(this.ButtonReset_Click);
            // 
            // GroupBoxFirmware
            // 
            this.GroupBoxFirmware.Controls.Add(this.LabelFirmware);
            this.GroupBoxFirmware.Controls.Add(this.ButtonGetFirmware);
            this.GroupBoxFirmware.Location = new System.Drawing.Point(12, 118);
            this.GroupBoxFirmware.Name = "GroupBoxFirmware";
            this.GroupBoxFirmware.Size = new System.Drawing.Size(268, 95);
            this.GroupBoxFirmware.TabIndex = 4;
            this.GroupBoxFirmware.TabStop = false;
            this.GroupBoxFirmware.Text = "Reader Firmware Version";
            // 
            // LabelFirmware
            // 
            this.LabelFirmware.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LabelFirmware.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelFirmware.Location = new System.Drawing.Point(10, 25);
            this.LabelFirmware.Name = "LabelFirmware";
            this.LabelFirmware.Size = new System.Drawing.Size(243, 24);
            this.LabelFirmware.TabIndex = 38;
            this.LabelFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ButtonGetFirmware
            // 
            this.ButtonGetFirmware.Location = new System.Drawing.Point(133, 57);
            this.ButtonGetFirmware.Name = "ButtonGetFirmware";
            this.ButtonGetFirmware.Size = new System.Drawing.Size(120, 26);
            this.ButtonGetFirmware.TabIndex = 39;
            this.ButtonGetFirmware.Text = "Get Firmware";
            this.ButtonGetFirmware.UseVisualStyleBackColor = true;
            this.ButtonGetFirmware.Click += new System.EventHandler(this.ButtonGetFirmware_Click);
            // 
            // RichTextBoxLogs
            // 
            this.RichTextBoxLogs.Location = new System.Drawing.Point(735, 250);
            this.RichTextBoxLogs.Name = "RichTextBoxLogs";
            this.RichTextBoxLogs.Size = new System.Drawing.Size(388, 272);
            this.RichTextBoxLogs.TabIndex = 5;
            this.RichTextBoxLogs.Text = "";
            // 
            // ButtonQuit
            // 
            this.ButtonQuit.Location = new System.Drawing.Point(1038, 526);
            this.ButtonQuit.Name = "ButtonQuit";
            this.ButtonQuit.Size = new System.Drawing.Size(85, 26);
            this.ButtonQuit.TabIndex = 12;
            this.ButtonQuit.Text = "Quit";
            this.ButtonQuit.UseVisualStyleBackColor = true;
            this.ButtonQuit.Click += new System.EventHandler(this.ButtonQuit_Click);
            // 
            // ButtonClear
            // 
            this.ButtonClear.Location = new System.Drawing.Point(947, 526);
            this.ButtonClear.Name = "ButtonClear";
            this.ButtonClear.Size = new System.Drawing.Size(85, 26);
            this.ButtonClear.TabIndex = 11;
            this.ButtonClear.Text = "Clear";
            this.ButtonClear.UseVisualStyleBackColor = true;
            this.ButtonClear.Click += new System.EventHandler(this.ButtonClear_Click);
            // 
            // LabelLogs
            // 
            this.LabelLogs.AutoSize = true;
            this.LabelLogs.Location = new System.Drawing.Point(732, 231);
            this.LabelLogs.Name = "LabelLogs";
            this.LabelLogs.Size = new System.Drawing.Size(101, 20);
            this.LabelLogs.TabIndex = 13;
            this.LabelLogs.Text = "APDU Logs";
            // 
            // ComBFormat
            // 
            this.ComBFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ComBFormat.FormattingEnabled = true;
            this.ComBFormat.Location = new System.Drawing.Point(23, 60);
            this.ComBFormat.Name = "ComBFormat";
            this.ComBFormat.Size = new System.Drawing.Size(220, 26);
            this.ComBFormat.TabIndex = 14;
            // 
            // CBReversed
            // 
            this.CBReversed.AutoSize = true;
            this.CBReversed.Location = new System.Drawing.Point(23, 149);
            this.CBReversed.Name = "CBReversed";
            this.CBReversed.Size = new System.Drawing.Size(110, 24);
            this.CBReversed.TabIndex = 15;
            this.CBReversed.Text = "Reversed";
            this.CBReversed.UseVisualStyleBackColor = true;
            // 
            // BtnSend
            // 
            this.BtnSend.Enabled = false;
            this.BtnSend.Location = new System.Drawing.Point(629, 528);
            this.BtnSend.Name = "BtnSend";
            this.BtnSend.Size = new System.Drawing.Size(85, 26);
            this.BtnSend.TabIndex = 16;
            this.BtnSend.Text = "Apply";
            this.BtnSend.UseVisualStyleBackColor = true;
            this.BtnSend.Click += new System.EventHandler(this.BtnSend_Click);
            // 
            // CBCapLock
            // 
            this.CBCapLock.AutoSize = true;
            this.CBCapLock.Location = new System.Drawing.Point(23, 97);
            this.CBCapLock.Name = "CBCapLock";
            this.CBCapLock.Size = new System.Drawing.Size(108, 24);
            this.CBCapLock.TabIndex = 17;
            this.CBCapLock.Text = "Cap Lock";
            this.CBCapLock.UseVisualStyleBackColor = true;
            // 
            // CB4UIDOnly
            // 
            this.CB4UIDOnly.AutoSize = true;
            this.CB4UIDOnly.Location = new System.Drawing.Point(23, 123);
            this.CB4UIDOnly.Name = "CB4UIDOnly";
            this.CB4UIDOnly.Size = new System.Drawing.Size(246, 24);
            this.CB4UIDOnly.TabIndex = 18;
            this.CB4UIDOnly.Text = "Only Support 4 Byte UID";
            this.CB4UIDOnly.UseVisualStyleBackColor = true;
            // 
            // GBConfiguration
            // 
            this.GBConfiguration.Controls.Add(this.CBBuzzerOn);
            this.GBConfiguration.Controls.Add(this.CBRemoveLeading0s);
            this.GBConfiguration.Controls.Add(this.CBCharEnd);
            this.GBConfiguration.Controls.Add(this.label6);
            this.GBConfiguration.Controls.Add(this.CBCharBetween);
            this.GBConfiguration.Controls.Add(this.label5);
            this.GBConfiguration.Controls.Add(this.label4);
            this.GBConfiguration.Controls.Add(this.label3);
            this.GBConfiguration.Controls.Add(this.CBCharStart);
            this.GBConfiguration.Controls.Add(this.label2);
            this.GBConfiguration.Controls.Add(this.CBKBLayout);
            this.GBConfiguration.Controls.Add(this.CB4UIDOnly);
            this.GBConfiguration.Controls.Add(this.CBCapLock);
            this.GBConfiguration.Controls.Add(this.CBReversed);
            this.GBConfiguration.Controls.Add(this.ComBFormat);
            this.GBConfiguration.Enabled = false;
            this.GBConfiguration.Location = new System.Drawing.Point(12, 219);
            this.GBConfiguration.Name = "GBConfiguration";
            this.GBConfiguration.Size = new System.Drawing.Size(702, 303);
            this.GBConfiguration.TabIndex = 19;
            this.GBConfiguration.TabStop = false;
            this.GBConfiguration.Text = "Configuration";
            // 
            // CBBuzzerOn
            // 
            this.CBBuzzerOn.AutoSize = true;
            this.CBBuzzerOn.Checked = true;
            this.CBBuzzerOn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CBBuzzerOn.Location = new System.Drawing.Point(402, 268);
            this.CBBuzzerOn.Name = "CBBuzzerOn";
            this.CBBuzzerOn.Size = new System.Drawing.Size(119, 24);
            this.CBBuzzerOn.TabIndex = 22;
            this.CBBuzzerOn.Text = "Buzzer On";
            this.CBBuzzerOn.UseVisualStyleBackColor = true;
            // 
            // CBRemoveLeading0s
            // 
            this.CBRemoveLeading0s.AutoSize = true;
            this.CBRemoveLeading0s.Location = new System.Drawing.Point(23, 175);
            this.CBRemoveLeading0s.Name = "CBRemoveLeading0s";
            this.CBRemoveLeading0s.Size = new System.Drawing.Size(445, 24);
            this.CBRemoveLeading0s.TabIndex = 29;
            this.CBRemoveLeading0s.Text = "Remove Leading 0's (only for 6H-6H~14H-17D)";
            this.CBRemoveLeading0s.UseVisualStyleBackColor = true;
            // 
            // CBCharEnd
            // 
            this.CBCharEnd.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBCharEnd.FormattingEnabled = true;
            this.CBCharEnd.Items.AddRange(new object[] {
            "Spacebar(Default)",
            "No Space",
            "TAB",
            "Hyphen(-)",
            "Enter",
            "Backspace",
            "Semi-colon(;)",
            "Comma(,)",
            "Zero(0)"});
            this.CBCharEnd.Location = new System.Drawing.Point(396, 223);
            this.CBCharEnd.Name = "CBCharEnd";
            this.CBCharEnd.Size = new System.Drawing.Size(220, 26);
            this.CBCharEnd.TabIndex = 28;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(393, 204);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(131, 20);
            this.label6.TabIndex = 27;
            this.label6.Text = "Character End";
            // 
            // CBCharBetween
            // 
            this.CBCharBetween.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBCharBetween.FormattingEnabled = true;
            this.CBCharBetween.Items.AddRange(new object[] {
            "Spacebar(Default)",
            "No Space",
            "TAB",
            "Hyphen(-)",
            "Enter",
            "Backspace",
            "Semi-colon(;)",
            "Comma(,)",
            "Zero(0)"});
            this.CBCharBetween.Location = new System.Drawing.Point(396, 149);
            this.CBCharBetween.Name = "CBCharBetween";
            this.CBCharBetween.Size = new System.Drawing.Size(220, 26);
            this.CBCharBetween.TabIndex = 26;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(393, 124);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(172, 20);
            this.label5.TabIndex = 25;
            this.label5.Text = "Character Between";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(393, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(141, 20);
            this.label4.TabIndex = 24;
            this.label4.Text = "Character Start";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(136, 20);
            this.label3.TabIndex = 23;
            this.label3.Text = "Output Format";
            // 
            // CBCharStart
            // 
            this.CBCharStart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBCharStart.FormattingEnabled = true;
            this.CBCharStart.Items.AddRange(new object[] {
            "No Character(Default)",
            "Spacebar",
            "TAB",
            "Hyphen(-)",
            "Enter",
            "Backspace",
            "Semi-colon(;)",
            "Comma(,)",
            "Zero(0)"});
            this.CBCharStart.Location = new System.Drawing.Point(396, 60);
            this.CBCharStart.Name = "CBCharStart";
            this.CBCharStart.Size = new System.Drawing.Size(220, 26);
            this.CBCharStart.TabIndex = 22;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 204);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(152, 20);
            this.label2.TabIndex = 20;
            this.label2.Text = "Keyboard Layout";
            // 
            // CBKBLayout
            // 
            this.CBKBLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBKBLayout.FormattingEnabled = true;
            this.CBKBLayout.Location = new System.Drawing.Point(23, 223);
            this.CBKBLayout.Name = "CBKBLayout";
            this.CBKBLayout.Size = new System.Drawing.Size(220, 26);
            this.CBKBLayout.TabIndex = 19;
            // 
            // richTextBox1
            // 
            this.richTextBox1.AcceptsTab = true;
            this.richTextBox1.Location = new System.Drawing.Point(735, 33);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(388, 180);
            this.richTextBox1.TabIndex = 20;
            this.richTextBox1.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(732, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(117, 20);
            this.label1.TabIndex = 21;
            this.label1.Text = "Test Window";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1135, 564);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.BtnSend);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.GBConfiguration);
            this.Controls.Add(this.LabelLogs);
            this.Controls.Add(this.ButtonQuit);
            this.Controls.Add(this.ButtonClear);
            this.Controls.Add(this.ButtonReset);
            this.Controls.Add(this.RichTextBoxLogs);
            this.Controls.Add(this.GroupBoxFirmware);
            this.Controls.Add(this.ButtonConnect);
            this.Controls.Add(this.ButtonRefresh);
            this.Controls.Add(this.ComboBoxReader);
            this.Controls.Add(this.LabelSelectReader);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ACR1281U-C2 Configuration Tool V101";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.GroupBoxFirmware.ResumeLayout(false);
            this.GBConfiguration.ResumeLayout(false);
            this.GBConfiguration.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label LabelSelectReader;
        private System.Windows.Forms.ComboBox ComboBoxReader;
        private System.Windows.Forms.Button ButtonRefresh;
        private System.Windows.Forms.Button ButtonConnect;
        private System.Windows.Forms.GroupBox GroupBoxFirmware;
        private System.Windows.Forms.Label LabelFirmware;
        private System.Windows.Forms.RichTextBox RichTextBoxLogs;
        private System.Windows.Forms.Button ButtonQuit;
        private System.Windows.Forms.Button ButtonGetFirmware;
        private System.Windows.Forms.Button ButtonClear;
        private System.Windows.Forms.Button ButtonReset;
        private System.Windows.Forms.Label LabelLogs;
        private System.Windows.Forms.ComboBox ComBFormat;
        private System.Windows.Forms.CheckBox CBReversed;
        private System.Windows.Forms.Button BtnSend;
        private System.Windows.Forms.CheckBox CBCapLock;
        private System.Windows.Forms.CheckBox CB4UIDOnly;
        private System.Windows.Forms.GroupBox GBConfiguration;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox CBCharEnd;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox CBCharBetween;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox CBCharStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox CBKBLayout;
        private System.Windows.Forms.CheckBox CBRemoveLeading0s;
        private System.Windows.Forms.CheckBox CBBuzzerOn;
    }
}
