using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalmeRia.Core;
using TalmeRia.Logs;
namespace TalmeRia.Gui
{
    public partial class Preferences : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox _companyPrefsGroup;
        private Label label1;
        private CheckBox multiSync;
        private Button apply;
        private CheckBox progressWindow;
        private Button button1;
        private Button button2;
        private ToolTip tip;
        private GroupBox autoSynchOptions;
        private NumericUpDown frequencyCount;
        private Label label2;
        private DateTimePicker synchTime;
        private ComboBox frequency;
        private Button editUserPassButton;
        private Button integrateBooksButton;
        private GroupBox groupBox1;
        private ComboBox pruneLogsFrequency;
        private NumericUpDown pruneLogsFrequencyCount;
        private Label label4;
        private CheckBox canAuto;
        private CheckBox verboseLog;
        private LinkLabel viewLogs;
        private Label versionTag;
        private Label label6;
        private Label label5;
        private DateTimePicker stopTime;
        private CheckBox interactiveEnabled;
        private Button btnUpdateNow;
        private LinkLabel lblDiagnostics;
        private CheckBox chkSunday;
        private CheckBox chkSaturday;
        private CheckBox chkFriday;
        private CheckBox chkThursday;
        private CheckBox chkWendsday;
        private CheckBox chkTuesday;
        private CheckBox chkMonday;
        private RadioButton optEvery;
        private RadioButton optDaily;
        private LinkLabel lnkFixInteractive;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preferences));
            this._companyPrefsGroup = new System.Windows.Forms.GroupBox();
            this.lnkFixInteractive = new System.Windows.Forms.LinkLabel();
            this.interactiveEnabled = new System.Windows.Forms.CheckBox();
            this.canAuto = new System.Windows.Forms.CheckBox();
            this.progressWindow = new System.Windows.Forms.CheckBox();
            this.multiSync = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.apply = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.autoSynchOptions = new System.Windows.Forms.GroupBox();
            this.optDaily = new System.Windows.Forms.RadioButton();
            this.optEvery = new System.Windows.Forms.RadioButton();
            this.chkSunday = new System.Windows.Forms.CheckBox();
            this.chkSaturday = new System.Windows.Forms.CheckBox();
            this.chkFriday = new System.Windows.Forms.CheckBox();
            this.chkThursday = new System.Windows.Forms.CheckBox();
            this.chkWendsday = new System.Windows.Forms.CheckBox();
            this.chkTuesday = new System.Windows.Forms.CheckBox();
            this.chkMonday = new System.Windows.Forms.CheckBox();
            this.stopTime = new System.Windows.Forms.DateTimePicker();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.frequency = new System.Windows.Forms.ComboBox();
            this.frequencyCount = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.synchTime = new System.Windows.Forms.DateTimePicker();
            this.editUserPassButton = new System.Windows.Forms.Button();
            this.integrateBooksButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.viewLogs = new System.Windows.Forms.LinkLabel();
            this.verboseLog = new System.Windows.Forms.CheckBox();
            this.pruneLogsFrequency = new System.Windows.Forms.ComboBox();
            this.pruneLogsFrequencyCount = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.versionTag = new System.Windows.Forms.Label();
            this.btnUpdateNow = new System.Windows.Forms.Button();
            this.lblDiagnostics = new System.Windows.Forms.LinkLabel();
            this._companyPrefsGroup.SuspendLayout();
            this.autoSynchOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.frequencyCount)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pruneLogsFrequencyCount)).BeginInit();
            this.SuspendLayout();
            // 
            // _companyPrefsGroup
            // 
            this._companyPrefsGroup.Controls.Add(this.lnkFixInteractive);
            this._companyPrefsGroup.Controls.Add(this.interactiveEnabled);
            this._companyPrefsGroup.Controls.Add(this.canAuto);
            this._companyPrefsGroup.Controls.Add(this.progressWindow);
            this._companyPrefsGroup.Controls.Add(this.multiSync);
            this._companyPrefsGroup.Controls.Add(this.label1);
            this._companyPrefsGroup.Location = new System.Drawing.Point(15, 25);
            this._companyPrefsGroup.Name = "_companyPrefsGroup";
            this._companyPrefsGroup.Size = new System.Drawing.Size(338, 94);
            this._companyPrefsGroup.TabIndex = 0;
            this._companyPrefsGroup.TabStop = false;
            // 
            // lnkFixInteractive
            // 
            this.lnkFixInteractive.AutoSize = true;
            this.lnkFixInteractive.Location = new System.Drawing.Point(225, 78);
            this.lnkFixInteractive.Name = "lnkFixInteractive";
            this.lnkFixInteractive.Size = new System.Drawing.Size(107, 13);
            this.lnkFixInteractive.TabIndex = 15;
            this.lnkFixInteractive.TabStop = true;
            this.lnkFixInteractive.Text = "Fix interactive events";
            this.lnkFixInteractive.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkFixInteractive_LinkClicked);
            // 
            // interactiveEnabled
            // 
            this.interactiveEnabled.AutoSize = true;
            this.interactiveEnabled.Location = new System.Drawing.Point(181, 19);
            this.interactiveEnabled.Name = "interactiveEnabled";
            this.interactiveEnabled.Size = new System.Drawing.Size(118, 17);
            this.interactiveEnabled.TabIndex = 14;
            this.interactiveEnabled.Text = "Interactive Enabled";
            this.tip.SetToolTip(this.interactiveEnabled, "Enables interactive address validation when addresses are added or modified in Qu" +
                    "ickBooks");
            this.interactiveEnabled.UseVisualStyleBackColor = true;
            // 
            // canAuto
            // 
            this.canAuto.AutoSize = true;
            this.canAuto.Location = new System.Drawing.Point(6, 42);
            this.canAuto.Name = "canAuto";
            this.canAuto.Size = new System.Drawing.Size(100, 17);
            this.canAuto.TabIndex = 13;
            this.canAuto.Text = "Automatic Sync";
            this.tip.SetToolTip(this.canAuto, "Check if this is the only computer on your network that will automatically synch" +
                    "ronize your address lists");
            this.canAuto.UseVisualStyleBackColor = true;
            this.canAuto.CheckedChanged += new System.EventHandler(this.canAuto_CheckedChanged);
            // 
            // progressWindow
            // 
            this.progressWindow.AutoSize = true;
            this.progressWindow.Location = new System.Drawing.Point(6, 19);
            this.progressWindow.Name = "progressWindow";
            this.progressWindow.Size = new System.Drawing.Size(130, 17);
            this.progressWindow.TabIndex = 13;
            this.progressWindow.Text = "Show &Progress Dialog";
            this.tip.SetToolTip(this.progressWindow, "Shows a dialog box with various information\r\non synchronization progress when yo" +
                    "u choose\r\nto manually synchronize");
            this.progressWindow.UseVisualStyleBackColor = true;
            // 
            // multiSync
            // 
            this.multiSync.AutoSize = true;
            this.multiSync.Location = new System.Drawing.Point(6, 65);
            this.multiSync.Name = "multiSync";
            this.multiSync.Size = new System.Drawing.Size(122, 17);
            this.multiSync.TabIndex = 9;
            this.multiSync.Text = "Multi-Company Sync";
            this.tip.SetToolTip(this.multiSync, "Automatically synchronizes your \r\naddresses for each company file\r\nwhile you\'re a" +
                    "way.\r\n\r\nRecommended for advanced configurations");
            this.multiSync.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 0;
            // 
            // apply
            // 
            this.apply.Location = new System.Drawing.Point(271, 395);
            this.apply.Name = "apply";
            this.apply.Size = new System.Drawing.Size(75, 23);
            this.apply.TabIndex = 17;
            this.apply.Text = "&Apply";
            this.apply.UseVisualStyleBackColor = true;
            this.apply.Click += new System.EventHandler(this.ApplyClick);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(109, 395);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 15;
            this.button1.Text = "Ok";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.OkClick);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(190, 395);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 16;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.CancelClick);
            // 
            // autoSynchOptions
            // 
            this.autoSynchOptions.Controls.Add(this.optDaily);
            this.autoSynchOptions.Controls.Add(this.optEvery);
            this.autoSynchOptions.Controls.Add(this.chkSunday);
            this.autoSynchOptions.Controls.Add(this.chkSaturday);
            this.autoSynchOptions.Controls.Add(this.chkFriday);
            this.autoSynchOptions.Controls.Add(this.chkThursday);
            this.autoSynchOptions.Controls.Add(this.chkWendsday);
            this.autoSynchOptions.Controls.Add(this.chkTuesday);
            this.autoSynchOptions.Controls.Add(this.chkMonday);
            this.autoSynchOptions.Controls.Add(this.stopTime);
            this.autoSynchOptions.Controls.Add(this.label6);
            this.autoSynchOptions.Controls.Add(this.label5);
            this.autoSynchOptions.Controls.Add(this.frequency);
            this.autoSynchOptions.Controls.Add(this.frequencyCount);
            this.autoSynchOptions.Controls.Add(this.label2);
            this.autoSynchOptions.Controls.Add(this.synchTime);
            this.autoSynchOptions.Location = new System.Drawing.Point(15, 125);
            this.autoSynchOptions.Name = "autoSynchOptions";
            this.autoSynchOptions.Size = new System.Drawing.Size(338, 127);
            this.autoSynchOptions.TabIndex = 5;
            this.autoSynchOptions.TabStop = false;
            this.autoSynchOptions.Text = "Schedule Incremental Synchronizations";
            // 
            // optDaily
            // 
            this.optDaily.AutoSize = true;
            this.optDaily.Location = new System.Drawing.Point(16, 81);
            this.optDaily.Name = "optDaily";
            this.optDaily.Size = new System.Drawing.Size(96, 17);
            this.optDaily.TabIndex = 23;
            this.optDaily.TabStop = true;
            this.optDaily.Text = "On these days:";
            this.optDaily.UseVisualStyleBackColor = true;
            this.optDaily.CheckedChanged += new System.EventHandler(this.optDaily_CheckedChanged);
            // 
            // optEvery
            // 
            this.optEvery.AutoSize = true;
            this.optEvery.Location = new System.Drawing.Point(16, 48);
            this.optEvery.Name = "optEvery";
            this.optEvery.Size = new System.Drawing.Size(52, 17);
            this.optEvery.TabIndex = 22;
            this.optEvery.TabStop = true;
            this.optEvery.Text = "Every";
            this.optEvery.UseVisualStyleBackColor = true;
            this.optEvery.CheckedChanged += new System.EventHandler(this.optEvery_CheckedChanged);
            // 
            // chkSunday
            // 
            this.chkSunday.AutoSize = true;
            this.chkSunday.Location = new System.Drawing.Point(16, 104);
            this.chkSunday.Name = "chkSunday";
            this.chkSunday.Size = new System.Drawing.Size(39, 17);
            this.chkSunday.TabIndex = 22;
            this.chkSunday.Text = "Su";
            this.chkSunday.UseVisualStyleBackColor = true;
            // 
            // chkSaturday
            // 
            this.chkSaturday.AutoSize = true;
            this.chkSaturday.Location = new System.Drawing.Point(266, 104);
            this.chkSaturday.Name = "chkSaturday";
            this.chkSaturday.Size = new System.Drawing.Size(33, 17);
            this.chkSaturday.TabIndex = 21;
            this.chkSaturday.Text = "S";
            this.chkSaturday.UseVisualStyleBackColor = true;
            // 
            // chkFriday
            // 
            this.chkFriday.AutoSize = true;
            this.chkFriday.Location = new System.Drawing.Point(229, 104);
            this.chkFriday.Name = "chkFriday";
            this.chkFriday.Size = new System.Drawing.Size(32, 17);
            this.chkFriday.TabIndex = 20;
            this.chkFriday.Text = "F";
            this.chkFriday.UseVisualStyleBackColor = true;
            // 
            // chkThursday
            // 
            this.chkThursday.AutoSize = true;
            this.chkThursday.Location = new System.Drawing.Point(184, 104);
            this.chkThursday.Name = "chkThursday";
            this.chkThursday.Size = new System.Drawing.Size(39, 17);
            this.chkThursday.TabIndex = 19;
            this.chkThursday.Text = "Th";
            this.chkThursday.UseVisualStyleBackColor = true;
            // 
            // chkWendsday
            // 
            this.chkWendsday.AutoSize = true;
            this.chkWendsday.Location = new System.Drawing.Point(141, 104);
            this.chkWendsday.Name = "chkWendsday";
            this.chkWendsday.Size = new System.Drawing.Size(37, 17);
            this.chkWendsday.TabIndex = 18;
            this.chkWendsday.Text = "W";
            this.chkWendsday.UseVisualStyleBackColor = true;
            // 
            // chkTuesday
            // 
            this.chkTuesday.AutoSize = true;
            this.chkTuesday.Location = new System.Drawing.Point(102, 104);
            this.chkTuesday.Name = "chkTuesday";
            this.chkTuesday.Size = new System.Drawing.Size(33, 17);
            this.chkTuesday.TabIndex = 17;
            this.chkTuesday.Text = "T";
            this.chkTuesday.UseVisualStyleBackColor = true;
            // 
            // chkMonday
            // 
            this.chkMonday.AutoSize = true;
            this.chkMonday.Location = new System.Drawing.Point(61, 104);
            this.chkMonday.Name = "chkMonday";
            this.chkMonday.Size = new System.Drawing.Size(35, 17);
            this.chkMonday.TabIndex = 16;
            this.chkMonday.Text = "M";
            this.chkMonday.UseVisualStyleBackColor = true;
            // 
            // stopTime
            // 
            this.stopTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.stopTime.Location = new System.Drawing.Point(225, 19);
            this.stopTime.Name = "stopTime";
            this.stopTime.ShowUpDown = true;
            this.stopTime.Size = new System.Drawing.Size(91, 20);
            this.stopTime.TabIndex = 15;
            this.stopTime.Value = new System.DateTime(2005, 12, 22, 7, 0, 0, 0);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(73, 23);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(30, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "From";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(203, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(16, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "to";
            // 
            // frequency
            // 
            this.frequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.frequency.FormattingEnabled = true;
            this.frequency.Items.AddRange(new object[] {
            "Hours",
            "Days",
            "Weeks",
            "Months"});
            this.frequency.Location = new System.Drawing.Point(122, 48);
            this.frequency.Name = "frequency";
            this.frequency.Size = new System.Drawing.Size(95, 21);
            this.frequency.TabIndex = 12;
            this.frequency.SelectedIndexChanged += new System.EventHandler(this.FrequencyChanged);
            // 
            // frequencyCount
            // 
            this.frequencyCount.Location = new System.Drawing.Point(74, 49);
            this.frequencyCount.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.frequencyCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.frequencyCount.Name = "frequencyCount";
            this.frequencyCount.Size = new System.Drawing.Size(42, 20);
            this.frequencyCount.TabIndex = 11;
            this.frequencyCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Time:";
            // 
            // synchTime
            // 
            this.synchTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.synchTime.Location = new System.Drawing.Point(106, 19);
            this.synchTime.Name = "synchTime";
            this.synchTime.ShowUpDown = true;
            this.synchTime.Size = new System.Drawing.Size(91, 20);
            this.synchTime.TabIndex = 10;
            this.synchTime.Value = new System.DateTime(2005, 12, 2, 19, 0, 0, 0);
            // 
            // editUserPassButton
            // 
            this.editUserPassButton.Location = new System.Drawing.Point(244, 366);
            this.editUserPassButton.Name = "editUserPassButton";
            this.editUserPassButton.Size = new System.Drawing.Size(103, 23);
            this.editUserPassButton.TabIndex = 14;
            this.editUserPassButton.Text = "Password Settings...";
            this.editUserPassButton.UseVisualStyleBackColor = true;
            this.editUserPassButton.Click += new System.EventHandler(this.editUserPassButtonClick);
            // 
            // integrateBooksButton
            // 
            this.integrateBooksButton.Location = new System.Drawing.Point(121, 366);
            this.integrateBooksButton.Name = "integrateBooksButton";
            this.integrateBooksButton.Size = new System.Drawing.Size(117, 23);
            this.integrateBooksButton.TabIndex = 14;
            this.integrateBooksButton.Text = "Integrated Books...";
            this.integrateBooksButton.UseVisualStyleBackColor = true;
            this.integrateBooksButton.Click += new System.EventHandler(this.integrateBooksButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.viewLogs);
            this.groupBox1.Controls.Add(this.verboseLog);
            this.groupBox1.Controls.Add(this.pruneLogsFrequency);
            this.groupBox1.Controls.Add(this.pruneLogsFrequencyCount);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Location = new System.Drawing.Point(15, 277);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(338, 83);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Logs";
            // 
            // viewLogs
            // 
            this.viewLogs.AutoSize = true;
            this.viewLogs.Location = new System.Drawing.Point(251, 59);
            this.viewLogs.Name = "viewLogs";
            this.viewLogs.Size = new System.Drawing.Size(51, 13);
            this.viewLogs.TabIndex = 21;
            this.viewLogs.TabStop = true;
            this.viewLogs.Text = "view logs";
            this.viewLogs.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.viewLogs_LinkClicked);
            // 
            // verboseLog
            // 
            this.verboseLog.AutoSize = true;
            this.verboseLog.Location = new System.Drawing.Point(10, 55);
            this.verboseLog.Name = "verboseLog";
            this.verboseLog.Size = new System.Drawing.Size(106, 17);
            this.verboseLog.TabIndex = 20;
            this.verboseLog.Text = "Verbose Logging";
            this.verboseLog.UseVisualStyleBackColor = true;
            // 
            // pruneLogsFrequency
            // 
            this.pruneLogsFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pruneLogsFrequency.FormattingEnabled = true;
            this.pruneLogsFrequency.Items.AddRange(new object[] {
            "Hours",
            "Days",
            "Weeks",
            "Months"});
            this.pruneLogsFrequency.Location = new System.Drawing.Point(181, 28);
            this.pruneLogsFrequency.Name = "pruneLogsFrequency";
            this.pruneLogsFrequency.Size = new System.Drawing.Size(121, 21);
            this.pruneLogsFrequency.TabIndex = 15;
            // 
            // pruneLogsFrequencyCount
            // 
            this.pruneLogsFrequencyCount.Location = new System.Drawing.Point(133, 29);
            this.pruneLogsFrequencyCount.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.pruneLogsFrequencyCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pruneLogsFrequencyCount.Name = "pruneLogsFrequencyCount";
            this.pruneLogsFrequencyCount.Size = new System.Drawing.Size(42, 20);
            this.pruneLogsFrequencyCount.TabIndex = 14;
            this.pruneLogsFrequencyCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Prune Logs Older Than:";
            // 
            // versionTag
            // 
            this.versionTag.AutoSize = true;
            this.versionTag.Location = new System.Drawing.Point(12, 9);
            this.versionTag.Name = "versionTag";
            this.versionTag.Size = new System.Drawing.Size(59, 13);
            this.versionTag.TabIndex = 20;
            this.versionTag.Text = "version tag";
            // 
            // btnUpdateNow
            // 
            this.btnUpdateNow.Location = new System.Drawing.Point(9, 366);
            this.btnUpdateNow.Name = "btnUpdateNow";
            this.btnUpdateNow.Size = new System.Drawing.Size(106, 23);
            this.btnUpdateNow.TabIndex = 21;
            this.btnUpdateNow.Text = "Update Now...";
            this.btnUpdateNow.UseVisualStyleBackColor = true;
            this.btnUpdateNow.Click += new System.EventHandler(this.btnUpdateNow_Click);
            // 
            // lblDiagnostics
            // 
            this.lblDiagnostics.AutoSize = true;
            this.lblDiagnostics.Location = new System.Drawing.Point(42, 400);
            this.lblDiagnostics.Name = "lblDiagnostics";
            this.lblDiagnostics.Size = new System.Drawing.Size(60, 13);
            this.lblDiagnostics.TabIndex = 22;
            this.lblDiagnostics.TabStop = true;
            this.lblDiagnostics.Text = "diagnostics";
            this.lblDiagnostics.Visible = false;
            this.lblDiagnostics.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblDiagnostics_LinkClicked);
            // 
            // Preferences
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(237)))), ((int)(((byte)(240)))));
            this.ClientSize = new System.Drawing.Size(362, 428);
            this.Controls.Add(this.lblDiagnostics);
            this.Controls.Add(this.btnUpdateNow);
            this.Controls.Add(this.versionTag);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.integrateBooksButton);
            this.Controls.Add(this.editUserPassButton);
            this.Controls.Add(this.autoSynchOptions);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.apply);
            this.Controls.Add(this._companyPrefsGroup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Preferences";
            this.Text = "Preferences";
            this.VisibleChanged += new System.EventHandler(this.Preferences_VisibleChanged);
            this.Load += new System.EventHandler(this.PreferencesLoad);
            this._companyPrefsGroup.ResumeLayout(false);
            this._companyPrefsGroup.PerformLayout();
            this.autoSynchOptions.ResumeLayout(false);
            this.autoSynchOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.frequencyCount)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pruneLogsFrequencyCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void PreferencesLoad(object sender, EventArgs e)
        {
            LoadFormData();
        }

        private void FrequencyChanged(object sender, EventArgs e)
        {
            ComboBox freq = (ComboBox)sender;
            if (freq.Text == "Hours")
            {
                frequencyCount.Minimum = 5;
                frequencyCount.Maximum = 60;
            }
            else if (freq.Text == "Days")
            {
                frequencyCount.Minimum = 1;
                frequencyCount.Maximum = 31;
            }
            else if (freq.Text == "Weeks")
            {
                frequencyCount.Minimum = 1;
                frequencyCount.Maximum = 52;
            }
            else if (freq.Text == "Months")
            {
                frequencyCount.Minimum = 1;
                frequencyCount.Maximum = 12;
            }
        }

        private void setDays(bool on)
        {
            chkMonday.Enabled = on;
            chkTuesday.Enabled = on;
            chkWendsday.Enabled = on;
            chkThursday.Enabled = on;
            chkFriday.Enabled = on;
            chkSaturday.Enabled = on;
            chkSunday.Enabled = on;

            if (on)
            {
                chkMonday.Checked = JobControl.Settings.Schedule.MON;
                chkTuesday.Checked = JobControl.Settings.Schedule.TUE;
                chkWendsday.Checked = JobControl.Settings.Schedule.WED;
                chkThursday.Checked = JobControl.Settings.Schedule.THUR;
                chkFriday.Checked = JobControl.Settings.Schedule.FRI;
                chkSaturday.Checked = JobControl.Settings.Schedule.SAT;
                chkSunday.Checked = JobControl.Settings.Schedule.SUN;
            }
        }

        private void Preferences_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                LoadFormData();
            }
        }

        private void LoadFormData()
        {
            //check the window dialog box
            if (JobControl.Settings.ShowDialog)
                progressWindow.Checked = true;
            else
                progressWindow.Checked = false;

            synchTime.Value = JobControl.Settings.Schedule.Time;
            stopTime.Value = JobControl.Settings.StopTime.Time;

            if (!JobControl.Settings.Schedule.IsEvery)
            {
                frequency.Enabled = false;
                frequencyCount.Enabled = false;
                setDays(true);
                optDaily.Checked = true;
            }
            else
            {
                optEvery.Checked = true;
                setDays(false);
                frequency.Text = JobControl.Settings.Schedule.Frequency;
                frequencyCount.Value = (decimal)JobControl.Settings.Schedule.FrequencyCount;
            }

            // set auto/multisync
            multiSync.Checked = JobControl.Settings.MultiSynch;
            canAuto.Checked = JobControl.Settings.CanAuto;
            interactiveEnabled.Checked = JobControl.Settings.InteractiveEnabled;
            if (!canAuto.Checked)
            {
                multiSync.Checked = false;
                multiSync.Enabled = false;
                autoSynchOptions.Enabled = false;
            }

            // verbose logging options
            verboseLog.Checked = Logger.Verbose;

            // pruning
            pruneLogsFrequency.Text = JobControl.Settings.PruneLogsSchedule.Frequency;
            pruneLogsFrequencyCount.Value = (decimal)JobControl.Settings.PruneLogsSchedule.FrequencyCount;

            if (Properties.Settings.Default.DiagnosticsEnabled)
            {
                lblDiagnostics.Visible = true;
            }
        }
        
    }
}
