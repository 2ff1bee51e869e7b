/*
 * A Windows Forms setup dialog for a showtimes plugin that drives an external grabber executable
 * through two files it reads and writes: the grabber's config.xml and a locations file of country,
 * city or postal code, and theaters. showtimesLoad fills the controls from PluginSettings and
 * those files, and on a first run shows only the path fields and a Create button. Create, then
 * Next, step PluginSettings.SetupState from 1 to 2, adding the Theater Locations and plugin tabs
 * back in turn. Get Theaters and Manual Download rewrite both files and start the grabber through
 * the shared myShowtimes instance; its AllFinished event either reloads the theater list or
 * reports how many days were fetched, chosen by updateOrFull. OK writes both files and the
 * PluginSettings values, kills running mtsa processes and closes; Cancel only kills and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Diagnostics;
using System.Globalization;
using System.IO;

using MediaPortal.GUI.Library;

namespace ProcessPlugins.ShowTimesGrabber
{
  public class showtimesSetup : System.Windows.Forms.Form
  {
    /// <summary>
    /// Several click handlers replace this field with a new dialog inside a using block, so the
    /// instance built in InitializeComponent is not the one shown to the user.
    /// </summary>
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
    /// <summary>
    /// Reassigned and disposed by the location file handler in the same way as the folder dialog
    /// field.
    /// </summary>
    private System.Windows.Forms.OpenFileDialog openLocationFileDialog;
    /// <summary>
    /// Shared by three handlers: the log file, mtsa config.xml and mtsa.exe pickers all put a fresh
    /// dialog in this field.
    /// </summary>
    private System.Windows.Forms.OpenFileDialog openLogFileDialog;
    private MediaPortal.UserInterface.Controls.MPToolTip showToolTip;
    /// <summary>
    /// A marquee bar, hidden at start; the grabber launch handlers show it and Showtime_AllFinished
    /// hides it again.
    /// </summary>
    public System.Windows.Forms.ProgressBar ProgressBar;
    private MediaPortal.UserInterface.Controls.MPCheckBox mpCheckBox2;
    private MediaPortal.UserInterface.Controls.MPRadioButton mpRadioButton1;
    private MediaPortal.UserInterface.Controls.MPRadioButton mpRadioButton2;
    private MediaPortal.UserInterface.Controls.MPRadioButton mpRadioButton3;
    private MediaPortal.UserInterface.Controls.MPRadioButton mpRadioButton4;
    private MediaPortal.UserInterface.Controls.MPRadioButton mpRadioButton5;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel10;
    private MediaPortal.UserInterface.Controls.MPButton mpButton6;
    private MediaPortal.UserInterface.Controls.MPTextBox mpTextBox1;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel11;
    private MediaPortal.UserInterface.Controls.MPRadioButton mpRadioButton6;
    private MediaPortal.UserInterface.Controls.MPRadioButton mpRadioButton7;
    private MediaPortal.UserInterface.Controls.MPRadioButton mpRadioButton8;
    public System.Windows.Forms.NumericUpDown numericUpDown1;
    private MediaPortal.UserInterface.Controls.MPButton mpButton7;
    private MediaPortal.UserInterface.Controls.MPButton mpButton8;
    private MediaPortal.UserInterface.Controls.MPButton mpButton9;
    private MediaPortal.UserInterface.Controls.MPButton mpButton10;
    private MediaPortal.UserInterface.Controls.MPTextBox mpTextBox2;
    private MediaPortal.UserInterface.Controls.MPTextBox mpTextBox3;
    private MediaPortal.UserInterface.Controls.MPTextBox mpTextBox4;
    private MediaPortal.UserInterface.Controls.MPTextBox mpTextBox5;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel12;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel13;
    private MediaPortal.UserInterface.Controls.MPCheckBox mpCheckBox3;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel14;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel15;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel16;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel17;
    private System.Windows.Forms.TabPage tabPage2;
    private System.Windows.Forms.TabPage tabShowtimes;
    /// <summary>
    /// Holds the Configuration, Theater Locations, ShowTimes Plugin and Advanced pages;
    /// showtimesLoad removes pages and mpNext_Click adds them back, so which tabs exist reflects
    /// the setup stage.
    /// </summary>
    private MediaPortal.UserInterface.Controls.MPTabControl mpTrailerCfgTab;
    private System.Windows.Forms.TabPage tabGrabber;
    private MediaPortal.UserInterface.Controls.MPCheckBox mpNotify;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel7;
    private MediaPortal.UserInterface.Controls.MPLabel DownloadDays;
    private MediaPortal.UserInterface.Controls.MPButton showtimesManLoad;
    /// <summary>
    /// Download interval in days, 1 to 7 in InitializeComponent, but its Maximum is lowered to the
    /// showtimes day count when the config is read, on Next and on focus.
    /// </summary>
    private System.Windows.Forms.NumericUpDown updateTimeDays;
    private MediaPortal.UserInterface.Controls.MPButton showTheaterList;
    private MediaPortal.UserInterface.Controls.MPTextBox showCityPCTextBox;
    private MediaPortal.UserInterface.Controls.MPLabel showCityPostCode;
    private MediaPortal.UserInterface.Controls.MPLabel showCountryLabel;
    private MediaPortal.UserInterface.Controls.MPComboBox showCountry;
    private MediaPortal.UserInterface.Controls.MPGroupBox mpGroupBox1;
    /// <summary>
    /// Checked items are the active theaters and unchecked items the inactive ones; saveShowTimeLoc
    /// writes exactly this split to the locations file. InitializeComponent leaves it hidden until
    /// loadShowTimeLoc has filled it.
    /// </summary>
    private System.Windows.Forms.CheckedListBox showTheatersSelection;
    private MediaPortal.UserInterface.Controls.MPCheckBox showDebugMode;
    private System.Windows.Forms.Button btnCancel;
    private MediaPortal.UserInterface.Controls.MPGroupBox mpGroupBox2;
    private MediaPortal.UserInterface.Controls.MPCheckBox mpForce;
    private MediaPortal.UserInterface.Controls.MPButton mtsaLocSel;
    private MediaPortal.UserInterface.Controls.MPTextBox mpGrabberLoc;
    private MediaPortal.UserInterface.Controls.MPLabel mtsaLoc;
    private MediaPortal.UserInterface.Controls.MPButton mpReloadCfg;
    private System.Windows.Forms.TabPage advancedCfg;
    private MediaPortal.UserInterface.Controls.MPButton mtsaStoreSel;
    private MediaPortal.UserInterface.Controls.MPTextBox mtsaFileStoreText;
    private MediaPortal.UserInterface.Controls.MPLabel mtsaStorage;
    private MediaPortal.UserInterface.Controls.MPComboBox showTrailerCombo;
    private MediaPortal.UserInterface.Controls.MPComboBox showPosterCombo;
    private MediaPortal.UserInterface.Controls.MPCheckBox removeMedia;
    private MediaPortal.UserInterface.Controls.MPLabel mpTrailerLabel;
    /// <summary>
    /// Number of days of showtimes the grabber should fetch, 1 to 7; written as NumberOfDays and
    /// used as the cap for updateTimeDays.
    /// </summary>
    public System.Windows.Forms.NumericUpDown showNumDays;
    private MediaPortal.UserInterface.Controls.MPLabel mpPosterLabel;
    private MediaPortal.UserInterface.Controls.MPCheckBox mpCheckBox1;
    private MediaPortal.UserInterface.Controls.MPLabel mpNumDaysLabel;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel19;
    private MediaPortal.UserInterface.Controls.MPButton mtsaCfgLoc;
    private MediaPortal.UserInterface.Controls.MPTextBox mtsaConfigLoc;
    private MediaPortal.UserInterface.Controls.MPButton mpButton11;
    private MediaPortal.UserInterface.Controls.MPTextBox showXMLFolder;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel18;
    private MediaPortal.UserInterface.Controls.MPButton mpButton5;
    private MediaPortal.UserInterface.Controls.MPTextBox showTrailersTextBox;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel8;
    private MediaPortal.UserInterface.Controls.MPButton mpButton4;
    private MediaPortal.UserInterface.Controls.MPButton mpButton3;
    private MediaPortal.UserInterface.Controls.MPButton mpButton2;
    private MediaPortal.UserInterface.Controls.MPButton mpButton1;
    private MediaPortal.UserInterface.Controls.MPTextBox showPosterTextBox;
    private MediaPortal.UserInterface.Controls.MPTextBox showTempTextBox;
    private MediaPortal.UserInterface.Controls.MPTextBox showLogTextBox;
    private MediaPortal.UserInterface.Controls.MPTextBox showLocationTextBox;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel6;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel3;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel2;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel1;
    /// <summary>
    /// When checked, createShowTimeCfg writes the individual paths from the Advanced tab; when
    /// clear, it derives every path from the file store folder.
    /// </summary>
    private MediaPortal.UserInterface.Controls.MPCheckBox mpAdvanceCfg;
    /// <summary>
    /// Shown instead of OK while SetupState is below 2; each click tries to move the setup one
    /// stage further.
    /// </summary>
    private MediaPortal.UserInterface.Controls.MPButton mpNext;
    private MediaPortal.UserInterface.Controls.MPLabel GUIName;
    private MediaPortal.UserInterface.Controls.MPTextBox mpGUIPluginName;
    private MediaPortal.UserInterface.Controls.MPCheckBox mpCheckBox5;
    private MediaPortal.UserInterface.Controls.MPCheckBox mpCheckBox4;
    private MediaPortal.UserInterface.Controls.MPButton mpButton12;
    private MediaPortal.UserInterface.Controls.MPTextBox showBackDropTextBox;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel5;
    private MediaPortal.UserInterface.Controls.MPCheckBox PreferEnglishTrailers;
    private MediaPortal.UserInterface.Controls.MPCheckBox PreferEnglishPosters;
    private MediaPortal.UserInterface.Controls.MPButton btnOK;
    /// <summary>
    /// Shows only HH:mm; its Text is stored as PluginSettings.TimeOfDay and joined to a date to
    /// form the next poll time.
    /// </summary>
    private DateTimePicker dtnextpoll;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel4;
    private MediaPortal.UserInterface.Controls.MPCheckBox chkMultiLine;
    private MediaPortal.UserInterface.Controls.MPCheckBox mpDownloadTrailers;
    private MediaPortal.UserInterface.Controls.MPComboBox DefaultView;
    private MediaPortal.UserInterface.Controls.MPLabel mpLabel9;
    /// <summary>
    /// False while a theater-list-only grabber run is pending and true for a full manual download;
    /// Showtime_AllFinished reads it to pick its follow-up.
    /// </summary>
    private bool updateOrFull = false;

    private IContainer components;
    /// <summary>
    /// One grabber runner for the life of the form; both launch handlers detach and reattach their
    /// event handlers on it so repeated clicks do not stack subscriptions.
    /// </summary>
    ShowTimes myShowtimes = new ShowTimes();

    /// <summary>
    /// Disposes the component container only on an explicit dispose, then lets the base form
    /// dispose its child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(showtimesSetup));
      this.ProgressBar = new System.Windows.Forms.ProgressBar();
      this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
      this.openLocationFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.openLogFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.showToolTip = new MediaPortal.UserInterface.Controls.MPToolTip();
      this.mpCheckBox2 = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.mpRadioButton1 = new MediaPortal.UserInterface.Controls.MPRadioButton();
      this.mpRadioButton2 = new MediaPortal.UserInterface.Controls.MPRadioButton();
      this.mpTextBox1 = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
      this.mpTextBox2 = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.mpTextBox3 = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.mpTextBox4 = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.mpTextBox5 = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.mpNotify = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.mpGrabberLoc = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.mpReloadCfg = new MediaPortal.UserInterface.Controls.MPButton();
      this.showtimesManLoad = new MediaPortal.UserInterface.Controls.MPButton();
      this.mtsaConfigLoc = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.showXMLFolder = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.mpLabel18 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.showTrailersTextBox = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.showPosterTextBox = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.showTempTextBox = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.showLogTextBox = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.showLocationTextBox = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.removeMedia = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.showNumDays = new System.Windows.Forms.NumericUpDown();
      this.mtsaStoreSel = new MediaPortal.UserInterface.Controls.MPButton();
      this.mtsaFileStoreText = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.mtsaStorage = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpGUIPluginName = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.showTheaterList = new MediaPortal.UserInterface.Controls.MPButton();
      this.showCityPCTextBox = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.showCountry = new MediaPortal.UserInterface.Controls.MPComboBox();
      this.showDebugMode = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.showBackDropTextBox = new MediaPortal.UserInterface.Controls.MPTextBox();
      this.PreferEnglishPosters = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.PreferEnglishTrailers = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.btnOK = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpRadioButton3 = new MediaPortal.UserInterface.Controls.MPRadioButton();
      this.mpRadioButton4 = new MediaPortal.UserInterface.Controls.MPRadioButton();
      this.mpRadioButton5 = new MediaPortal.UserInterface.Controls.MPRadioButton();
      this.mpLabel10 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpButton6 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpLabel11 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpRadioButton6 = new MediaPortal.UserInterface.Controls.MPRadioButton();
      this.mpRadioButton7 = new MediaPortal.UserInterface.Controls.MPRadioButton();
      this.mpRadioButton8 = new MediaPortal.UserInterface.Controls.MPRadioButton();
      this.mpButton7 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpButton8 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpButton9 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpButton10 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpLabel12 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel13 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpCheckBox3 = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.mpLabel14 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel15 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel16 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel17 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.showCityPostCode = new MediaPortal.UserInterface.Controls.MPLabel();
      this.showCountryLabel = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpGroupBox1 = new MediaPortal.UserInterface.Controls.MPGroupBox();
      this.showTheatersSelection = new System.Windows.Forms.CheckedListBox();
      this.tabShowtimes = new System.Windows.Forms.TabPage();
      this.mpDownloadTrailers = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.mpCheckBox5 = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.mpCheckBox4 = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.showTrailerCombo = new MediaPortal.UserInterface.Controls.MPComboBox();
      this.showPosterCombo = new MediaPortal.UserInterface.Controls.MPComboBox();
      this.mpTrailerLabel = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpPosterLabel = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpCheckBox1 = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.mpNumDaysLabel = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mtsaLocSel = new MediaPortal.UserInterface.Controls.MPButton();
      this.mtsaLoc = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpTrailerCfgTab = new MediaPortal.UserInterface.Controls.MPTabControl();
      this.tabGrabber = new System.Windows.Forms.TabPage();
      this.chkMultiLine = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.GUIName = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpAdvanceCfg = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.mpGroupBox2 = new MediaPortal.UserInterface.Controls.MPGroupBox();
      this.dtnextpoll = new System.Windows.Forms.DateTimePicker();
      this.mpLabel4 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpForce = new MediaPortal.UserInterface.Controls.MPCheckBox();
      this.updateTimeDays = new System.Windows.Forms.NumericUpDown();
      this.DownloadDays = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel7 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.advancedCfg = new System.Windows.Forms.TabPage();
      this.mpButton12 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpLabel5 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel19 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mtsaCfgLoc = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpButton11 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpButton5 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpLabel8 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpButton4 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpButton3 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpButton2 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpButton1 = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpLabel6 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel3 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel2 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.mpLabel1 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.btnCancel = new System.Windows.Forms.Button();
      this.mpNext = new MediaPortal.UserInterface.Controls.MPButton();
      this.mpLabel9 = new MediaPortal.UserInterface.Controls.MPLabel();
      this.DefaultView = new MediaPortal.UserInterface.Controls.MPComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.showNumDays)).BeginInit();
      this.tabPage2.SuspendLayout();
      this.mpGroupBox1.SuspendLayout();
      this.tabShowtimes.SuspendLayout();
      this.mpTrailerCfgTab.SuspendLayout();
      this.tabGrabber.SuspendLayout();
      this.mpGroupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.updateTimeDays)).BeginInit();
      this.advancedCfg.SuspendLayout();
      this.SuspendLayout();
      // 
      // ProgressBar
      // 
      this.ProgressBar.Location = new System.Drawing.Point(12, 312);
      this.ProgressBar.Name = "ProgressBar";
      this.ProgressBar.Size = new System.Drawing.Size(290, 14);
      this.ProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
      this.ProgressBar.TabIndex = 5;
      this.ProgressBar.Visible = false;
      // 
      // openLocationFileDialog
      // 
      this.openLocationFileDialog.FileName = "location.xml";
      // 
      // openLogFileDialog
      // 
      this.openLogFileDialog.FileName = "log.txt";
      // 
      // mpCheckBox2
      // 
      this.mpCheckBox2.AutoSize = true;
      this.mpCheckBox2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpCheckBox2.Location = new System.Drawing.Point(263, 214);
      this.mpCheckBox2.Name = "mpCheckBox2";
      this.mpCheckBox2.Size = new System.Drawing.Size(115, 17);
      this.mpCheckBox2.TabIndex = 30;
      this.mpCheckBox2.Text = "Remove Old Media";
      this.showToolTip.SetToolTip(this.mpCheckBox2, "Choose whether or not you want to automatically delete old (non-referenced) poster" +
              "s and trailers.");
      this.mpCheckBox2.UseVisualStyleBackColor = true;
      // 
      // mpRadioButton1
      // 
      this.mpRadioButton1.AutoSize = true;
      this.mpRadioButton1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpRadioButton1.Location = new System.Drawing.Point(333, 182);
      this.mpRadioButton1.Name = "mpRadioButton1";
      this.mpRadioButton1.Size = new System.Drawing.Size(80, 17);
      this.mpRadioButton1.TabIndex = 29;
      this.mpRadioButton1.Text = "Stream Low";
      this.showToolTip.SetToolTip(this.mpRadioButton1, "URL for low quality stream");
      this.mpRadioButton1.UseVisualStyleBackColor = true;
      // 
      // mpRadioButton2
      // 
      this.mpRadioButton2.AutoSize = true;
      this.mpRadioButton2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpRadioButton2.Location = new System.Drawing.Point(250, 182);
      this.mpRadioButton2.Name = "mpRadioButton2";
      this.mpRadioButton2.Size = new System.Drawing.Size(82, 17);
      this.mpRadioButton2.TabIndex = 28;
      this.mpRadioButton2.Text = "Stream High";
      this.showToolTip.SetToolTip(this.mpRadioButton2, "URL for high quality stream");
      this.mpRadioButton2.UseVisualStyleBackColor = true;
      // 
      // mpTextBox1
      // 
      this.mpTextBox1.AcceptsReturn = true;
      this.mpTextBox1.BorderColor = System.Drawing.Color.Empty;
      this.mpTextBox1.Location = new System.Drawing.Point(95, 124);
      this.mpTextBox1.Name = "mpTextBox1";
      this.mpTextBox1.Size = new System.Drawing.Size(217, 20);
      this.mpTextBox1.TabIndex = 22;
      this.showToolTip.SetToolTip(this.mpTextBox1, "Location of where you want to store movie trailers");
      // 
      // numericUpDown1
      // 
      this.numericUpDown1.Location = new System.Drawing.Point(251, 237);
      this.numericUpDown1.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
      this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericUpDown1.Name = "numericUpDown1";
      this.numericUpDown1.Size = new System.Drawing.Size(28, 20);
      this.numericUpDown1.TabIndex = 17;
      this.showToolTip.SetToolTip(this.numericUpDown1, "Number of days of showtimes to download");
      this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // mpTextBox2
      // 
      this.mpTextBox2.AcceptsReturn = true;
      this.mpTextBox2.BorderColor = System.Drawing.Color.Empty;
      this.mpTextBox2.Location = new System.Drawing.Point(96, 96);
      this.mpTextBox2.Name = "mpTextBox2";
      this.mpTextBox2.Size = new System.Drawing.Size(217, 20);
      this.mpTextBox2.TabIndex = 11;
      this.showToolTip.SetToolTip(this.mpTextBox2, "Location of where you want to store movie posters");
      // 
      // mpTextBox3
      // 
      this.mpTextBox3.BorderColor = System.Drawing.Color.Empty;
      this.mpTextBox3.Location = new System.Drawing.Point(96, 69);
      this.mpTextBox3.Name = "mpTextBox3";
      this.mpTextBox3.Size = new System.Drawing.Size(217, 20);
      this.mpTextBox3.TabIndex = 10;
      this.showToolTip.SetToolTip(this.mpTextBox3, "Location of folder for temporary storage");
      // 
      // mpTextBox4
      // 
      this.mpTextBox4.BorderColor = System.Drawing.Color.Empty;
      this.mpTextBox4.Location = new System.Drawing.Point(96, 42);
      this.mpTextBox4.Name = "mpTextBox4";
      this.mpTextBox4.Size = new System.Drawing.Size(217, 20);
      this.mpTextBox4.TabIndex = 9;
      this.showToolTip.SetToolTip(this.mpTextBox4, "Where the log file is stored");
      // 
      // mpTextBox5
      // 
      this.mpTextBox5.BorderColor = System.Drawing.Color.Empty;
      this.mpTextBox5.Location = new System.Drawing.Point(96, 16);
      this.mpTextBox5.Name = "mpTextBox5";
      this.mpTextBox5.Size = new System.Drawing.Size(217, 20);
      this.mpTextBox5.TabIndex = 8;
      this.showToolTip.SetToolTip(this.mpTextBox5, "Where the locations.xml file is stored");
      // 
      // mpNotify
      // 
      this.mpNotify.AutoSize = true;
      this.mpNotify.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpNotify.Location = new System.Drawing.Point(206, 67);
      this.mpNotify.Name = "mpNotify";
      this.mpNotify.Size = new System.Drawing.Size(87, 17);
      this.mpNotify.TabIndex = 12;
      this.mpNotify.Text = "Notify in MP?";
      this.showToolTip.SetToolTip(this.mpNotify, "Display window in MediaPortal for events within Showtimes Grabber");
      this.mpNotify.UseVisualStyleBackColor = true;
      // 
      // mpGrabberLoc
      // 
      this.mpGrabberLoc.BorderColor = System.Drawing.Color.Empty;
      this.mpGrabberLoc.Location = new System.Drawing.Point(132, 15);
      this.mpGrabberLoc.Name = "mpGrabberLoc";
      this.mpGrabberLoc.Size = new System.Drawing.Size(267, 20);
      this.mpGrabberLoc.TabIndex = 0;
      this.showToolTip.SetToolTip(this.mpGrabberLoc, "Where the mtsa.exe is installed");
      // 
      // mpReloadCfg
      // 
      this.mpReloadCfg.Location = new System.Drawing.Point(12, 307);
      this.mpReloadCfg.Name = "mpReloadCfg";
      this.mpReloadCfg.Size = new System.Drawing.Size(75, 23);
      this.mpReloadCfg.TabIndex = 12;
      this.mpReloadCfg.Text = "Create";
      this.showToolTip.SetToolTip(this.mpReloadCfg, "Create initial config.xml");
      this.mpReloadCfg.UseVisualStyleBackColor = true;
      this.mpReloadCfg.Visible = false;
      this.mpReloadCfg.Click += new System.EventHandler(this.mpReloadCfg_Click);
      // 
      // showtimesManLoad
      // 
      this.showtimesManLoad.Enabled = false;
      this.showtimesManLoad.Location = new System.Drawing.Point(172, 224);
      this.showtimesManLoad.Name = "showtimesManLoad";
      this.showtimesManLoad.Size = new System.Drawing.Size(106, 23);
      this.showtimesManLoad.TabIndex = 8;
      this.showtimesManLoad.Text = "Manual Download";
      this.showToolTip.SetToolTip(this.showtimesManLoad, "Download Theater Show Time information Now");
      this.showtimesManLoad.UseVisualStyleBackColor = true;
      this.showtimesManLoad.Click += new System.EventHandler(this.showtimesManLoad_Click_1);
      // 
      // mtsaConfigLoc
      // 
      this.mtsaConfigLoc.BorderColor = System.Drawing.Color.Empty;
      this.mtsaConfigLoc.Location = new System.Drawing.Point(132, 15);
      this.mtsaConfigLoc.Name = "mtsaConfigLoc";
      this.mtsaConfigLoc.Size = new System.Drawing.Size(267, 20);
      this.mtsaConfigLoc.TabIndex = 51;
      this.showToolTip.SetToolTip(this.mtsaConfigLoc, "Where the config.xml for mtsa.exe is installed");
      // 
      // showXMLFolder
      // 
      this.showXMLFolder.AcceptsReturn = true;
      this.showXMLFolder.BorderColor = System.Drawing.Color.Empty;
      this.showXMLFolder.Location = new System.Drawing.Point(132, 197);
      this.showXMLFolder.Name = "showXMLFolder";
      this.showXMLFolder.Size = new System.Drawing.Size(267, 20);
      this.showXMLFolder.TabIndex = 49;
      this.showToolTip.SetToolTip(this.showXMLFolder, "Location of where you want to store XML data of showtimes");
      // 
      // mpLabel18
      // 
      this.mpLabel18.AutoSize = true;
      this.mpLabel18.Location = new System.Drawing.Point(65, 200);
      this.mpLabel18.Name = "mpLabel18";
      this.mpLabel18.Size = new System.Drawing.Size(61, 13);
      this.mpLabel18.TabIndex = 48;
      this.mpLabel18.Text = "XML Folder";
      this.showToolTip.SetToolTip(this.mpLabel18, "Where to store the XML file created with showtime information");
      // 
      // showTrailersTextBox
      // 
      this.showTrailersTextBox.AcceptsReturn = true;
      this.showTrailersTextBox.BorderColor = System.Drawing.Color.Empty;
      this.showTrailersTextBox.Location = new System.Drawing.Point(132, 145);
      this.showTrailersTextBox.Name = "showTrailersTextBox";
      this.showTrailersTextBox.Size = new System.Drawing.Size(267, 20);
      this.showTrailersTextBox.TabIndex = 46;
      this.showToolTip.SetToolTip(this.showTrailersTextBox, "Location of where you want to store movie trailers");
      // 
      // showPosterTextBox
      // 
      this.showPosterTextBox.AcceptsReturn = true;
      this.showPosterTextBox.BorderColor = System.Drawing.Color.Empty;
      this.showPosterTextBox.Location = new System.Drawing.Point(132, 119);
      this.showPosterTextBox.Name = "showPosterTextBox";
      this.showPosterTextBox.Size = new System.Drawing.Size(267, 20);
      this.showPosterTextBox.TabIndex = 40;
      this.showToolTip.SetToolTip(this.showPosterTextBox, "Location of where you want to store movie posters");
      // 
      // showTempTextBox
      // 
      this.showTempTextBox.BorderColor = System.Drawing.Color.Empty;
      this.showTempTextBox.Location = new System.Drawing.Point(132, 93);
      this.showTempTextBox.Name = "showTempTextBox";
      this.showTempTextBox.Size = new System.Drawing.Size(267, 20);
      this.showTempTextBox.TabIndex = 39;
      this.showToolTip.SetToolTip(this.showTempTextBox, "Location of folder for temporary storage");
      // 
      // showLogTextBox
      // 
      this.showLogTextBox.BorderColor = System.Drawing.Color.Empty;
      this.showLogTextBox.Location = new System.Drawing.Point(132, 67);
      this.showLogTextBox.Name = "showLogTextBox";
      this.showLogTextBox.Size = new System.Drawing.Size(267, 20);
      this.showLogTextBox.TabIndex = 38;
      this.showToolTip.SetToolTip(this.showLogTextBox, "Where the log file is stored");
      // 
      // showLocationTextBox
      // 
      this.showLocationTextBox.BorderColor = System.Drawing.Color.Empty;
      this.showLocationTextBox.Location = new System.Drawing.Point(132, 41);
      this.showLocationTextBox.Name = "showLocationTextBox";
      this.showLocationTextBox.Size = new System.Drawing.Size(267, 20);
      this.showLocationTextBox.TabIndex = 37;
      this.showToolTip.SetToolTip(this.showLocationTextBox, "Where the locations.xml file is stored");
      // 
      // removeMedia
      // 
      this.removeMedia.AutoSize = true;
      this.removeMedia.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.removeMedia.Location = new System.Drawing.Point(223, 139);
      this.removeMedia.Name = "removeMedia";
      this.removeMedia.Size = new System.Drawing.Size(115, 17);
      this.removeMedia.TabIndex = 7;
      this.removeMedia.Text = "Remove Old Media";
      this.showToolTip.SetToolTip(this.removeMedia, "Choose whether or not you want to automatically delete old (non-referenced) poster" +
              "s and trailers.");
      this.removeMedia.UseVisualStyleBackColor = true;
      // 
      // showNumDays
      // 
      this.showNumDays.Location = new System.Drawing.Point(279, 233);
      this.showNumDays.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
      this.showNumDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.showNumDays.Name = "showNumDays";
      this.showNumDays.Size = new System.Drawing.Size(38, 20);
      this.showNumDays.TabIndex = 10;
      this.showNumDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.showToolTip.SetToolTip(this.showNumDays, "Number of days of showtimes to download");
      this.showNumDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // mtsaStoreSel
      // 
      this.mtsaStoreSel.BackColor = System.Drawing.SystemColors.Control;
      this.mtsaStoreSel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.mtsaStoreSel.Location = new System.Drawing.Point(405, 41);
      this.mtsaStoreSel.Name = "mtsaStoreSel";
      this.mtsaStoreSel.Size = new System.Drawing.Size(25, 20);
      this.mtsaStoreSel.TabIndex = 58;
      this.mtsaStoreSel.Text = "...";
      this.showToolTip.SetToolTip(this.mtsaStoreSel, "Select directory to store files used and created by mtsa.exe");
      this.mtsaStoreSel.UseVisualStyleBackColor = false;
      this.mtsaStoreSel.Click += new System.EventHandler(this.mtsaStoreSel_Click);
      // 
      // mtsaFileStoreText
      // 
      this.mtsaFileStoreText.BorderColor = System.Drawing.Color.Empty;
      this.mtsaFileStoreText.Location = new System.Drawing.Point(132, 41);
      this.mtsaFileStoreText.Name = "mtsaFileStoreText";
      this.mtsaFileStoreText.Size = new System.Drawing.Size(267, 20);
      this.mtsaFileStoreText.TabIndex = 1;
      this.showToolTip.SetToolTip(this.mtsaFileStoreText, "Location to store files created and required by mtsa.exe");
      // 
      // mtsaStorage
      // 
      this.mtsaStorage.AutoSize = true;
      this.mtsaStorage.Location = new System.Drawing.Point(65, 44);
      this.mtsaStorage.Name = "mtsaStorage";
      this.mtsaStorage.Size = new System.Drawing.Size(61, 13);
      this.mtsaStorage.TabIndex = 56;
      this.mtsaStorage.Text = "File storage";
      this.showToolTip.SetToolTip(this.mtsaStorage, "location to store files created and required by mtsa.exe");
      // 
      // mpGUIPluginName
      // 
      this.mpGUIPluginName.BorderColor = System.Drawing.Color.Empty;
      this.mpGUIPluginName.Location = new System.Drawing.Point(142, 15);
      this.mpGUIPluginName.Name = "mpGUIPluginName";
      this.mpGUIPluginName.Size = new System.Drawing.Size(257, 20);
      this.mpGUIPluginName.TabIndex = 20;
      this.showToolTip.SetToolTip(this.mpGUIPluginName, "Name of the ShowTimes GUI");
      // 
      // showTheaterList
      // 
      this.showTheaterList.Enabled = false;
      this.showTheaterList.Location = new System.Drawing.Point(121, 65);
      this.showTheaterList.Name = "showTheaterList";
      this.showTheaterList.Size = new System.Drawing.Size(150, 23);
      this.showTheaterList.TabIndex = 10;
      this.showTheaterList.Text = "Get Theaters . . .";
      this.showToolTip.SetToolTip(this.showTheaterList, "Download a list of theaters in your city or postal code");
      this.showTheaterList.UseVisualStyleBackColor = true;
      this.showTheaterList.Click += new System.EventHandler(this.showTheaterList_Click_1);
      // 
      // showCityPCTextBox
      // 
      this.showCityPCTextBox.BorderColor = System.Drawing.Color.Empty;
      this.showCityPCTextBox.Location = new System.Drawing.Point(121, 39);
      this.showCityPCTextBox.Name = "showCityPCTextBox";
      this.showCityPCTextBox.Size = new System.Drawing.Size(150, 20);
      this.showCityPCTextBox.TabIndex = 9;
      this.showToolTip.SetToolTip(this.showCityPCTextBox, "Enter your city or postal code");
      // 
      // showCountry
      // 
      this.showCountry.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.showCountry.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.showCountry.BorderColor = System.Drawing.Color.Empty;
      this.showCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.showCountry.FormattingEnabled = true;
      this.showCountry.Items.AddRange(new object[] {
            "Australia",
            "Belgium",
            "Canada",
            "Croatia",
            "France",
            "Germany",
            "Italy",
            "Netherlands",
            "New Zealand",
            "Norway",
            "South Africa",
            "Spain",
            "Sweden",
            "United Kingdom",
            "United States"});
      this.showCountry.Location = new System.Drawing.Point(121, 10);
      this.showCountry.Name = "showCountry";
      this.showCountry.Size = new System.Drawing.Size(150, 21);
      this.showCountry.TabIndex = 6;
      this.showToolTip.SetToolTip(this.showCountry, "Select your country");
      // 
      // showDebugMode
      // 
      this.showDebugMode.AutoSize = true;
      this.showDebugMode.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.showDebugMode.Location = new System.Drawing.Point(278, 194);
      this.showDebugMode.Name = "showDebugMode";
      this.showDebugMode.Size = new System.Drawing.Size(73, 17);
      this.showDebugMode.TabIndex = 14;
      this.showDebugMode.Text = "Debug On";
      this.showToolTip.SetToolTip(this.showDebugMode, "Enable debug log entries in the MediaPortal log");
      this.showDebugMode.UseVisualStyleBackColor = true;
      // 
      // showBackDropTextBox
      // 
      this.showBackDropTextBox.AcceptsReturn = true;
      this.showBackDropTextBox.BorderColor = System.Drawing.Color.Empty;
      this.showBackDropTextBox.Location = new System.Drawing.Point(132, 171);
      this.showBackDropTextBox.Name = "showBackDropTextBox";
      this.showBackDropTextBox.Size = new System.Drawing.Size(267, 20);
      this.showBackDropTextBox.TabIndex = 55;
      this.showToolTip.SetToolTip(this.showBackDropTextBox, "Location of where you want to store movie backdrops");
      // 
      // PreferEnglishPosters
      // 
      this.PreferEnglishPosters.AutoSize = true;
      this.PreferEnglishPosters.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.PreferEnglishPosters.Location = new System.Drawing.Point(223, 166);
      this.PreferEnglishPosters.Name = "PreferEnglishPosters";
      this.PreferEnglishPosters.Size = new System.Drawing.Size(187, 17);
      this.PreferEnglishPosters.TabIndex = 8;
      this.PreferEnglishPosters.Text = "Prefer English Posters (Impawards)";
      this.showToolTip.SetToolTip(this.PreferEnglishPosters, "Choose if you prefer english poster (Impawards) instead of translated posters.");
      this.PreferEnglishPosters.UseVisualStyleBackColor = true;
      // 
      // PreferEnglishTrailers
      // 
      this.PreferEnglishTrailers.AutoSize = true;
      this.PreferEnglishTrailers.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.PreferEnglishTrailers.Location = new System.Drawing.Point(223, 193);
      this.PreferEnglishTrailers.Name = "PreferEnglishTrailers";
      this.PreferEnglishTrailers.Size = new System.Drawing.Size(212, 17);
      this.PreferEnglishTrailers.TabIndex = 9;
      this.PreferEnglishTrailers.Text = "Prefer English Trailers (Apple/MovieList)";
      this.showToolTip.SetToolTip(this.PreferEnglishTrailers, "Choose if you prefer english trailers (Apple/MovieList) instead of translated tra" +
              "ilers.");
      this.PreferEnglishTrailers.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(308, 307);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 5;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.button1_Click);
      // 
      // mpRadioButton3
      // 
      this.mpRadioButton3.AutoSize = true;
      this.mpRadioButton3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpRadioButton3.Location = new System.Drawing.Point(194, 182);
      this.mpRadioButton3.Name = "mpRadioButton3";
      this.mpRadioButton3.Size = new System.Drawing.Size(50, 17);
      this.mpRadioButton3.TabIndex = 27;
      this.mpRadioButton3.Text = "None";
      this.mpRadioButton3.UseVisualStyleBackColor = true;
      // 
      // mpRadioButton4
      // 
      this.mpRadioButton4.AutoSize = true;
      this.mpRadioButton4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpRadioButton4.Location = new System.Drawing.Point(144, 182);
      this.mpRadioButton4.Name = "mpRadioButton4";
      this.mpRadioButton4.Size = new System.Drawing.Size(44, 17);
      this.mpRadioButton4.TabIndex = 26;
      this.mpRadioButton4.Text = "Low";
      this.mpRadioButton4.UseVisualStyleBackColor = true;
      // 
      // mpRadioButton5
      // 
      this.mpRadioButton5.AutoSize = true;
      this.mpRadioButton5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpRadioButton5.Location = new System.Drawing.Point(92, 182);
      this.mpRadioButton5.Name = "mpRadioButton5";
      this.mpRadioButton5.Size = new System.Drawing.Size(46, 17);
      this.mpRadioButton5.TabIndex = 25;
      this.mpRadioButton5.Text = "High";
      this.mpRadioButton5.UseVisualStyleBackColor = true;
      // 
      // mpLabel10
      // 
      this.mpLabel10.AutoSize = true;
      this.mpLabel10.Location = new System.Drawing.Point(15, 184);
      this.mpLabel10.Name = "mpLabel10";
      this.mpLabel10.Size = new System.Drawing.Size(71, 13);
      this.mpLabel10.TabIndex = 24;
      this.mpLabel10.Text = "Trailer Quality";
      // 
      // mpButton6
      // 
      this.mpButton6.Location = new System.Drawing.Point(319, 124);
      this.mpButton6.Name = "mpButton6";
      this.mpButton6.Size = new System.Drawing.Size(27, 23);
      this.mpButton6.TabIndex = 23;
      this.mpButton6.Text = "...";
      this.mpButton6.UseVisualStyleBackColor = true;
      // 
      // mpLabel11
      // 
      this.mpLabel11.AutoSize = true;
      this.mpLabel11.Location = new System.Drawing.Point(20, 127);
      this.mpLabel11.Name = "mpLabel11";
      this.mpLabel11.Size = new System.Drawing.Size(73, 13);
      this.mpLabel11.TabIndex = 21;
      this.mpLabel11.Text = "Trailers Folder";
      // 
      // mpRadioButton6
      // 
      this.mpRadioButton6.AutoSize = true;
      this.mpRadioButton6.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpRadioButton6.Location = new System.Drawing.Point(194, 159);
      this.mpRadioButton6.Name = "mpRadioButton6";
      this.mpRadioButton6.Size = new System.Drawing.Size(50, 17);
      this.mpRadioButton6.TabIndex = 20;
      this.mpRadioButton6.Text = "None";
      this.mpRadioButton6.UseVisualStyleBackColor = true;
      // 
      // mpRadioButton7
      // 
      this.mpRadioButton7.AutoSize = true;
      this.mpRadioButton7.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpRadioButton7.Location = new System.Drawing.Point(144, 159);
      this.mpRadioButton7.Name = "mpRadioButton7";
      this.mpRadioButton7.Size = new System.Drawing.Size(44, 17);
      this.mpRadioButton7.TabIndex = 19;
      this.mpRadioButton7.Text = "Low";
      this.mpRadioButton7.UseVisualStyleBackColor = true;
      // 
      // mpRadioButton8
      // 
      this.mpRadioButton8.AutoSize = true;
      this.mpRadioButton8.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpRadioButton8.Location = new System.Drawing.Point(92, 159);
      this.mpRadioButton8.Name = "mpRadioButton8";
      this.mpRadioButton8.Size = new System.Drawing.Size(46, 17);
      this.mpRadioButton8.TabIndex = 18;
      this.mpRadioButton8.Text = "High";
      this.mpRadioButton8.UseVisualStyleBackColor = true;
      // 
      // mpButton7
      // 
      this.mpButton7.Location = new System.Drawing.Point(320, 96);
      this.mpButton7.Name = "mpButton7";
      this.mpButton7.Size = new System.Drawing.Size(27, 23);
      this.mpButton7.TabIndex = 16;
      this.mpButton7.Text = "...";
      this.mpButton7.UseVisualStyleBackColor = true;
      // 
      // mpButton8
      // 
      this.mpButton8.Location = new System.Drawing.Point(320, 69);
      this.mpButton8.Name = "mpButton8";
      this.mpButton8.Size = new System.Drawing.Size(27, 23);
      this.mpButton8.TabIndex = 15;
      this.mpButton8.Text = "...";
      this.mpButton8.UseVisualStyleBackColor = true;
      // 
      // mpButton9
      // 
      this.mpButton9.Location = new System.Drawing.Point(320, 42);
      this.mpButton9.Name = "mpButton9";
      this.mpButton9.Size = new System.Drawing.Size(27, 23);
      this.mpButton9.TabIndex = 14;
      this.mpButton9.Text = "...";
      this.mpButton9.UseVisualStyleBackColor = true;
      // 
      // mpButton10
      // 
      this.mpButton10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.mpButton10.Location = new System.Drawing.Point(320, 14);
      this.mpButton10.Name = "mpButton10";
      this.mpButton10.Size = new System.Drawing.Size(27, 23);
      this.mpButton10.TabIndex = 13;
      this.mpButton10.Text = "...";
      this.mpButton10.UseVisualStyleBackColor = true;
      // 
      // mpLabel12
      // 
      this.mpLabel12.AutoSize = true;
      this.mpLabel12.Location = new System.Drawing.Point(21, 99);
      this.mpLabel12.Name = "mpLabel12";
      this.mpLabel12.Size = new System.Drawing.Size(69, 13);
      this.mpLabel12.TabIndex = 7;
      this.mpLabel12.Text = "Poster Folder";
      // 
      // mpLabel13
      // 
      this.mpLabel13.AutoSize = true;
      this.mpLabel13.Location = new System.Drawing.Point(14, 159);
      this.mpLabel13.Name = "mpLabel13";
      this.mpLabel13.Size = new System.Drawing.Size(72, 13);
      this.mpLabel13.TabIndex = 6;
      this.mpLabel13.Text = "Poster Quality";
      // 
      // mpCheckBox3
      // 
      this.mpCheckBox3.AutoSize = true;
      this.mpCheckBox3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpCheckBox3.Location = new System.Drawing.Point(42, 214);
      this.mpCheckBox3.Name = "mpCheckBox3";
      this.mpCheckBox3.Size = new System.Drawing.Size(187, 17);
      this.mpCheckBox3.TabIndex = 4;
      this.mpCheckBox3.Text = "Download Extra Details from IMDB";
      this.mpCheckBox3.UseVisualStyleBackColor = true;
      // 
      // mpLabel14
      // 
      this.mpLabel14.AutoSize = true;
      this.mpLabel14.Location = new System.Drawing.Point(101, 239);
      this.mpLabel14.Name = "mpLabel14";
      this.mpLabel14.Size = new System.Drawing.Size(144, 13);
      this.mpLabel14.TabIndex = 3;
      this.mpLabel14.Text = "Number of Days to download";
      // 
      // mpLabel15
      // 
      this.mpLabel15.AutoSize = true;
      this.mpLabel15.Location = new System.Drawing.Point(24, 72);
      this.mpLabel15.Name = "mpLabel15";
      this.mpLabel15.Size = new System.Drawing.Size(66, 13);
      this.mpLabel15.TabIndex = 2;
      this.mpLabel15.Text = "Temp Folder";
      // 
      // mpLabel16
      // 
      this.mpLabel16.AutoSize = true;
      this.mpLabel16.Location = new System.Drawing.Point(52, 45);
      this.mpLabel16.Name = "mpLabel16";
      this.mpLabel16.Size = new System.Drawing.Size(38, 13);
      this.mpLabel16.TabIndex = 1;
      this.mpLabel16.Text = "Logfile";
      // 
      // mpLabel17
      // 
      this.mpLabel17.AutoSize = true;
      this.mpLabel17.Location = new System.Drawing.Point(23, 19);
      this.mpLabel17.Name = "mpLabel17";
      this.mpLabel17.Size = new System.Drawing.Size(67, 13);
      this.mpLabel17.TabIndex = 0;
      this.mpLabel17.Text = "Location File";
      // 
      // tabPage2
      // 
      this.tabPage2.BackColor = System.Drawing.Color.Transparent;
      this.tabPage2.Controls.Add(this.showTheaterList);
      this.tabPage2.Controls.Add(this.showCityPCTextBox);
      this.tabPage2.Controls.Add(this.showCityPostCode);
      this.tabPage2.Controls.Add(this.showCountryLabel);
      this.tabPage2.Controls.Add(this.showCountry);
      this.tabPage2.Controls.Add(this.mpGroupBox1);
      this.tabPage2.Location = new System.Drawing.Point(4, 22);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
      this.tabPage2.Size = new System.Drawing.Size(444, 263);
      this.tabPage2.TabIndex = 3;
      this.tabPage2.Text = "Theater Locations";
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // showCityPostCode
      // 
      this.showCityPostCode.AutoSize = true;
      this.showCityPostCode.Location = new System.Drawing.Point(19, 42);
      this.showCityPostCode.Name = "showCityPostCode";
      this.showCityPostCode.Size = new System.Drawing.Size(96, 13);
      this.showCityPostCode.TabIndex = 8;
      this.showCityPostCode.Text = "City or Postal Code";
      // 
      // showCountryLabel
      // 
      this.showCountryLabel.AutoSize = true;
      this.showCountryLabel.Location = new System.Drawing.Point(71, 13);
      this.showCountryLabel.Name = "showCountryLabel";
      this.showCountryLabel.Size = new System.Drawing.Size(43, 13);
      this.showCountryLabel.TabIndex = 7;
      this.showCountryLabel.Text = "Country";
      // 
      // mpGroupBox1
      // 
      this.mpGroupBox1.Controls.Add(this.showTheatersSelection);
      this.mpGroupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpGroupBox1.Location = new System.Drawing.Point(6, 94);
      this.mpGroupBox1.Name = "mpGroupBox1";
      this.mpGroupBox1.Size = new System.Drawing.Size(423, 155);
      this.mpGroupBox1.TabIndex = 11;
      this.mpGroupBox1.TabStop = false;
      this.mpGroupBox1.Text = "Theater Selection";
      // 
      // showTheatersSelection
      // 
      this.showTheatersSelection.FormattingEnabled = true;
      this.showTheatersSelection.Location = new System.Drawing.Point(10, 20);
      this.showTheatersSelection.Name = "showTheatersSelection";
      this.showTheatersSelection.Size = new System.Drawing.Size(402, 124);
      this.showTheatersSelection.TabIndex = 1;
      this.showTheatersSelection.Visible = false;
      // 
      // tabShowtimes
      // 
      this.tabShowtimes.BackColor = System.Drawing.Color.Transparent;
      this.tabShowtimes.Controls.Add(this.mpDownloadTrailers);
      this.tabShowtimes.Controls.Add(this.PreferEnglishTrailers);
      this.tabShowtimes.Controls.Add(this.PreferEnglishPosters);
      this.tabShowtimes.Controls.Add(this.mpCheckBox5);
      this.tabShowtimes.Controls.Add(this.mpCheckBox4);
      this.tabShowtimes.Controls.Add(this.mtsaStoreSel);
      this.tabShowtimes.Controls.Add(this.mtsaFileStoreText);
      this.tabShowtimes.Controls.Add(this.mtsaStorage);
      this.tabShowtimes.Controls.Add(this.showTrailerCombo);
      this.tabShowtimes.Controls.Add(this.showPosterCombo);
      this.tabShowtimes.Controls.Add(this.removeMedia);
      this.tabShowtimes.Controls.Add(this.mpTrailerLabel);
      this.tabShowtimes.Controls.Add(this.showNumDays);
      this.tabShowtimes.Controls.Add(this.mpPosterLabel);
      this.tabShowtimes.Controls.Add(this.mpCheckBox1);
      this.tabShowtimes.Controls.Add(this.mpNumDaysLabel);
      this.tabShowtimes.Controls.Add(this.mtsaLocSel);
      this.tabShowtimes.Controls.Add(this.mpGrabberLoc);
      this.tabShowtimes.Controls.Add(this.mtsaLoc);
      this.tabShowtimes.Location = new System.Drawing.Point(4, 22);
      this.tabShowtimes.Name = "tabShowtimes";
      this.tabShowtimes.Padding = new System.Windows.Forms.Padding(3);
      this.tabShowtimes.Size = new System.Drawing.Size(444, 263);
      this.tabShowtimes.TabIndex = 1;
      this.tabShowtimes.Text = "Configuration";
      this.tabShowtimes.ToolTipText = "Local Showtime configuration";
      this.tabShowtimes.UseVisualStyleBackColor = true;
      // 
      // mpDownloadTrailers
      // 
      this.mpDownloadTrailers.AutoSize = true;
      this.mpDownloadTrailers.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpDownloadTrailers.Location = new System.Drawing.Point(259, 107);
      this.mpDownloadTrailers.Name = "mpDownloadTrailers";
      this.mpDownloadTrailers.Size = new System.Drawing.Size(109, 17);
      this.mpDownloadTrailers.TabIndex = 59;
      this.mpDownloadTrailers.Text = "Download Trailers";
      this.mpDownloadTrailers.UseVisualStyleBackColor = true;
      // 
      // mpCheckBox5
      // 
      this.mpCheckBox5.AutoSize = true;
      this.mpCheckBox5.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpCheckBox5.Location = new System.Drawing.Point(13, 166);
      this.mpCheckBox5.Name = "mpCheckBox5";
      this.mpCheckBox5.Size = new System.Drawing.Size(163, 17);
      this.mpCheckBox5.TabIndex = 5;
      this.mpCheckBox5.Text = "Download FanArt from TMDB";
      this.mpCheckBox5.UseVisualStyleBackColor = true;
      // 
      // mpCheckBox4
      // 
      this.mpCheckBox4.AutoSize = true;
      this.mpCheckBox4.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpCheckBox4.Location = new System.Drawing.Point(13, 193);
      this.mpCheckBox4.Name = "mpCheckBox4";
      this.mpCheckBox4.Size = new System.Drawing.Size(191, 17);
      this.mpCheckBox4.TabIndex = 6;
      this.mpCheckBox4.Text = "Download Extra Details from TMDB";
      this.mpCheckBox4.UseVisualStyleBackColor = true;
      // 
      // showTrailerCombo
      // 
      this.showTrailerCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.showTrailerCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.showTrailerCombo.BorderColor = System.Drawing.Color.Empty;
      this.showTrailerCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.showTrailerCombo.FormattingEnabled = true;
      this.showTrailerCombo.Items.AddRange(new object[] {
            "HD1080",
            "HD720",
            "HD480",
            "High",
            "Medium",
            "Low",
            "None"});
      this.showTrailerCombo.Location = new System.Drawing.Point(132, 103);
      this.showTrailerCombo.Name = "showTrailerCombo";
      this.showTrailerCombo.Size = new System.Drawing.Size(121, 21);
      this.showTrailerCombo.TabIndex = 3;
      // 
      // showPosterCombo
      // 
      this.showPosterCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.showPosterCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.showPosterCombo.BorderColor = System.Drawing.Color.Empty;
      this.showPosterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.showPosterCombo.FormattingEnabled = true;
      this.showPosterCombo.Items.AddRange(new object[] {
            "High",
            "Low",
            "None"});
      this.showPosterCombo.Location = new System.Drawing.Point(132, 76);
      this.showPosterCombo.Name = "showPosterCombo";
      this.showPosterCombo.Size = new System.Drawing.Size(121, 21);
      this.showPosterCombo.TabIndex = 2;
      // 
      // mpTrailerLabel
      // 
      this.mpTrailerLabel.AutoSize = true;
      this.mpTrailerLabel.Location = new System.Drawing.Point(55, 106);
      this.mpTrailerLabel.Name = "mpTrailerLabel";
      this.mpTrailerLabel.Size = new System.Drawing.Size(71, 13);
      this.mpTrailerLabel.TabIndex = 52;
      this.mpTrailerLabel.Text = "Trailer Quality";
      // 
      // mpPosterLabel
      // 
      this.mpPosterLabel.AutoSize = true;
      this.mpPosterLabel.Location = new System.Drawing.Point(54, 79);
      this.mpPosterLabel.Name = "mpPosterLabel";
      this.mpPosterLabel.Size = new System.Drawing.Size(72, 13);
      this.mpPosterLabel.TabIndex = 50;
      this.mpPosterLabel.Text = "Poster Quality";
      // 
      // mpCheckBox1
      // 
      this.mpCheckBox1.AutoSize = true;
      this.mpCheckBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpCheckBox1.Location = new System.Drawing.Point(13, 139);
      this.mpCheckBox1.Name = "mpCheckBox1";
      this.mpCheckBox1.Size = new System.Drawing.Size(187, 17);
      this.mpCheckBox1.TabIndex = 4;
      this.mpCheckBox1.Text = "Download Extra Details from IMDB";
      this.mpCheckBox1.UseVisualStyleBackColor = true;
      // 
      // mpNumDaysLabel
      // 
      this.mpNumDaysLabel.AutoSize = true;
      this.mpNumDaysLabel.Location = new System.Drawing.Point(129, 235);
      this.mpNumDaysLabel.Name = "mpNumDaysLabel";
      this.mpNumDaysLabel.Size = new System.Drawing.Size(144, 13);
      this.mpNumDaysLabel.TabIndex = 48;
      this.mpNumDaysLabel.Text = "Number of Days to download";
      // 
      // mtsaLocSel
      // 
      this.mtsaLocSel.BackColor = System.Drawing.SystemColors.Control;
      this.mtsaLocSel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.mtsaLocSel.Location = new System.Drawing.Point(405, 15);
      this.mtsaLocSel.Name = "mtsaLocSel";
      this.mtsaLocSel.Size = new System.Drawing.Size(25, 20);
      this.mtsaLocSel.TabIndex = 29;
      this.mtsaLocSel.Text = "...";
      this.mtsaLocSel.UseVisualStyleBackColor = false;
      this.mtsaLocSel.Click += new System.EventHandler(this.mtsaLocSel_Click_1);
      // 
      // mtsaLoc
      // 
      this.mtsaLoc.AutoSize = true;
      this.mtsaLoc.Location = new System.Drawing.Point(53, 18);
      this.mtsaLoc.Name = "mtsaLoc";
      this.mtsaLoc.Size = new System.Drawing.Size(73, 13);
      this.mtsaLoc.TabIndex = 27;
      this.mtsaLoc.Text = "mtsa.exe path";
      // 
      // mpTrailerCfgTab
      // 
      this.mpTrailerCfgTab.Controls.Add(this.tabShowtimes);
      this.mpTrailerCfgTab.Controls.Add(this.tabPage2);
      this.mpTrailerCfgTab.Controls.Add(this.tabGrabber);
      this.mpTrailerCfgTab.Controls.Add(this.advancedCfg);
      this.mpTrailerCfgTab.Location = new System.Drawing.Point(12, 12);
      this.mpTrailerCfgTab.Name = "mpTrailerCfgTab";
      this.mpTrailerCfgTab.SelectedIndex = 0;
      this.mpTrailerCfgTab.Size = new System.Drawing.Size(452, 289);
      this.mpTrailerCfgTab.TabIndex = 4;
      // 
      // tabGrabber
      // 
      this.tabGrabber.BackColor = System.Drawing.Color.Transparent;
      this.tabGrabber.Controls.Add(this.DefaultView);
      this.tabGrabber.Controls.Add(this.mpLabel9);
      this.tabGrabber.Controls.Add(this.chkMultiLine);
      this.tabGrabber.Controls.Add(this.GUIName);
      this.tabGrabber.Controls.Add(this.mpGUIPluginName);
      this.tabGrabber.Controls.Add(this.mpAdvanceCfg);
      this.tabGrabber.Controls.Add(this.mpGroupBox2);
      this.tabGrabber.Controls.Add(this.showDebugMode);
      this.tabGrabber.Controls.Add(this.showtimesManLoad);
      this.tabGrabber.Location = new System.Drawing.Point(4, 22);
      this.tabGrabber.Name = "tabGrabber";
      this.tabGrabber.Padding = new System.Windows.Forms.Padding(3);
      this.tabGrabber.Size = new System.Drawing.Size(444, 263);
      this.tabGrabber.TabIndex = 4;
      this.tabGrabber.Text = "ShowTimes Plugin";
      this.tabGrabber.UseVisualStyleBackColor = true;
      // 
      // chkMultiLine
      // 
      this.chkMultiLine.AutoSize = true;
      this.chkMultiLine.Checked = true;
      this.chkMultiLine.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chkMultiLine.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.chkMultiLine.Location = new System.Drawing.Point(85, 172);
      this.chkMultiLine.Name = "chkMultiLine";
      this.chkMultiLine.Size = new System.Drawing.Size(223, 17);
      this.chkMultiLine.TabIndex = 22;
      this.chkMultiLine.Text = "Use multiple lines for the NextUpdate label";
      this.chkMultiLine.UseVisualStyleBackColor = true;
      // 
      // GUIName
      // 
      this.GUIName.AutoSize = true;
      this.GUIName.Location = new System.Drawing.Point(69, 18);
      this.GUIName.Name = "GUIName";
      this.GUIName.Size = new System.Drawing.Size(57, 13);
      this.GUIName.TabIndex = 21;
      this.GUIName.Text = "GUI Name";
      // 
      // mpAdvanceCfg
      // 
      this.mpAdvanceCfg.AutoSize = true;
      this.mpAdvanceCfg.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpAdvanceCfg.Location = new System.Drawing.Point(85, 194);
      this.mpAdvanceCfg.Name = "mpAdvanceCfg";
      this.mpAdvanceCfg.Size = new System.Drawing.Size(125, 17);
      this.mpAdvanceCfg.TabIndex = 19;
      this.mpAdvanceCfg.Text = "Show Advanced Tab";
      this.mpAdvanceCfg.UseVisualStyleBackColor = true;
      // 
      // mpGroupBox2
      // 
      this.mpGroupBox2.Controls.Add(this.dtnextpoll);
      this.mpGroupBox2.Controls.Add(this.mpLabel4);
      this.mpGroupBox2.Controls.Add(this.mpForce);
      this.mpGroupBox2.Controls.Add(this.mpNotify);
      this.mpGroupBox2.Controls.Add(this.updateTimeDays);
      this.mpGroupBox2.Controls.Add(this.DownloadDays);
      this.mpGroupBox2.Controls.Add(this.mpLabel7);
      this.mpGroupBox2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpGroupBox2.Location = new System.Drawing.Point(72, 74);
      this.mpGroupBox2.Name = "mpGroupBox2";
      this.mpGroupBox2.Size = new System.Drawing.Size(327, 92);
      this.mpGroupBox2.TabIndex = 18;
      this.mpGroupBox2.TabStop = false;
      this.mpGroupBox2.Text = "While MediaPortal Running";
      // 
      // dtnextpoll
      // 
      this.dtnextpoll.CustomFormat = "HH:mm";
      this.dtnextpoll.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtnextpoll.Location = new System.Drawing.Point(224, 29);
      this.dtnextpoll.Name = "dtnextpoll";
      this.dtnextpoll.ShowUpDown = true;
      this.dtnextpoll.Size = new System.Drawing.Size(55, 20);
      this.dtnextpoll.TabIndex = 15;
      this.dtnextpoll.Value = new System.DateTime(2009, 1, 28, 16, 06, 00, 0);
      // 
      // mpLabel4
      // 
      this.mpLabel4.AutoSize = true;
      this.mpLabel4.Location = new System.Drawing.Point(203, 31);
      this.mpLabel4.Name = "mpLabel4";
      this.mpLabel4.Size = new System.Drawing.Size(16, 13);
      this.mpLabel4.TabIndex = 14;
      this.mpLabel4.Text = "at";
      // 
      // mpForce
      // 
      this.mpForce.AutoSize = true;
      this.mpForce.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
      this.mpForce.Location = new System.Drawing.Point(13, 67);
      this.mpForce.Name = "mpForce";
      this.mpForce.Size = new System.Drawing.Size(161, 17);
      this.mpForce.TabIndex = 13;
      this.mpForce.Text = "Force Download on MP Start";
      this.mpForce.UseVisualStyleBackColor = true;
      // 
      // updateTimeDays
      // 
      this.updateTimeDays.Location = new System.Drawing.Point(100, 29);
      this.updateTimeDays.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
      this.updateTimeDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.updateTimeDays.Name = "updateTimeDays";
      this.updateTimeDays.Size = new System.Drawing.Size(38, 20);
      this.updateTimeDays.TabIndex = 7;
      this.updateTimeDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.updateTimeDays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.updateTimeDays.GotFocus += new System.EventHandler(this.updateTimeDays_GotFocus);
      // 
      // DownloadDays
      // 
      this.DownloadDays.AutoSize = true;
      this.DownloadDays.Location = new System.Drawing.Point(10, 31);
      this.DownloadDays.Name = "DownloadDays";
      this.DownloadDays.Size = new System.Drawing.Size(84, 13);
      this.DownloadDays.TabIndex = 10;
      this.DownloadDays.Text = "Download every";
      // 
      // mpLabel7
      // 
      this.mpLabel7.AutoSize = true;
      this.mpLabel7.Location = new System.Drawing.Point(144, 31);
      this.mpLabel7.Name = "mpLabel7";
      this.mpLabel7.Size = new System.Drawing.Size(35, 13);
      this.mpLabel7.TabIndex = 11;
      this.mpLabel7.Text = "day(s)";
      // 
      // advancedCfg
      // 
      this.advancedCfg.BackColor = System.Drawing.Color.Transparent;
      this.advancedCfg.Controls.Add(this.mpButton12);
      this.advancedCfg.Controls.Add(this.showBackDropTextBox);
      this.advancedCfg.Controls.Add(this.mpLabel5);
      this.advancedCfg.Controls.Add(this.mpLabel19);
      this.advancedCfg.Controls.Add(this.mtsaCfgLoc);
      this.advancedCfg.Controls.Add(this.mtsaConfigLoc);
      this.advancedCfg.Controls.Add(this.mpButton11);
      this.advancedCfg.Controls.Add(this.showXMLFolder);
      this.advancedCfg.Controls.Add(this.mpLabel18);
      this.advancedCfg.Controls.Add(this.mpButton5);
      this.advancedCfg.Controls.Add(this.showTrailersTextBox);
      this.advancedCfg.Controls.Add(this.mpLabel8);
      this.advancedCfg.Controls.Add(this.mpButton4);
      this.advancedCfg.Controls.Add(this.mpButton3);
      this.advancedCfg.Controls.Add(this.mpButton2);
      this.advancedCfg.Controls.Add(this.mpButton1);
      this.advancedCfg.Controls.Add(this.showPosterTextBox);
      this.advancedCfg.Controls.Add(this.showTempTextBox);
      this.advancedCfg.Controls.Add(this.showLogTextBox);
      this.advancedCfg.Controls.Add(this.showLocationTextBox);
      this.advancedCfg.Controls.Add(this.mpLabel6);
      this.advancedCfg.Controls.Add(this.mpLabel3);
      this.advancedCfg.Controls.Add(this.mpLabel2);
      this.advancedCfg.Controls.Add(this.mpLabel1);
      this.advancedCfg.Location = new System.Drawing.Point(4, 22);
      this.advancedCfg.Name = "advancedCfg";
      this.advancedCfg.Padding = new System.Windows.Forms.Padding(3);
      this.advancedCfg.Size = new System.Drawing.Size(444, 263);
      this.advancedCfg.TabIndex = 5;
      this.advancedCfg.Text = "Advanced";
      this.advancedCfg.UseVisualStyleBackColor = true;
      // 
      // mpButton12
      // 
      this.mpButton12.Location = new System.Drawing.Point(405, 171);
      this.mpButton12.Name = "mpButton12";
      this.mpButton12.Size = new System.Drawing.Size(25, 20);
      this.mpButton12.TabIndex = 56;
      this.mpButton12.Text = "...";
      this.mpButton12.UseVisualStyleBackColor = true;
      this.mpButton12.Click += new System.EventHandler(this.mpButton12_Click);
      // 
      // mpLabel5
      // 
      this.mpLabel5.AutoSize = true;
      this.mpLabel5.Location = new System.Drawing.Point(39, 174);
      this.mpLabel5.Name = "mpLabel5";
      this.mpLabel5.Size = new System.Drawing.Size(87, 13);
      this.mpLabel5.TabIndex = 54;
      this.mpLabel5.Text = "BackDrop Folder";
      // 
      // mpLabel19
      // 
      this.mpLabel19.AutoSize = true;
      this.mpLabel19.Location = new System.Drawing.Point(7, 18);
      this.mpLabel19.Name = "mpLabel19";
      this.mpLabel19.Size = new System.Drawing.Size(119, 13);
      this.mpLabel19.TabIndex = 53;
      this.mpLabel19.Text = "mtsa config.xml location";
      // 
      // mtsaCfgLoc
      // 
      this.mtsaCfgLoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.mtsaCfgLoc.Location = new System.Drawing.Point(405, 15);
      this.mtsaCfgLoc.Name = "mtsaCfgLoc";
      this.mtsaCfgLoc.Size = new System.Drawing.Size(25, 20);
      this.mtsaCfgLoc.TabIndex = 52;
      this.mtsaCfgLoc.Text = "...";
      this.mtsaCfgLoc.UseVisualStyleBackColor = true;
      this.mtsaCfgLoc.Click += new System.EventHandler(this.mtsaCfgLoc_Click);
      // 
      // mpButton11
      // 
      this.mpButton11.Location = new System.Drawing.Point(405, 197);
      this.mpButton11.Name = "mpButton11";
      this.mpButton11.Size = new System.Drawing.Size(25, 20);
      this.mpButton11.TabIndex = 50;
      this.mpButton11.Text = "...";
      this.mpButton11.UseVisualStyleBackColor = true;
      this.mpButton11.Click += new System.EventHandler(this.mpButton11_Click);
      // 
      // mpButton5
      // 
      this.mpButton5.Location = new System.Drawing.Point(405, 145);
      this.mpButton5.Name = "mpButton5";
      this.mpButton5.Size = new System.Drawing.Size(25, 20);
      this.mpButton5.TabIndex = 47;
      this.mpButton5.Text = "...";
      this.mpButton5.UseVisualStyleBackColor = true;
      this.mpButton5.Click += new System.EventHandler(this.mpButton5_Click);
      // 
      // mpLabel8
      // 
      this.mpLabel8.AutoSize = true;
      this.mpLabel8.Location = new System.Drawing.Point(53, 148);
      this.mpLabel8.Name = "mpLabel8";
      this.mpLabel8.Size = new System.Drawing.Size(73, 13);
      this.mpLabel8.TabIndex = 45;
      this.mpLabel8.Text = "Trailers Folder";
      // 
      // mpButton4
      // 
      this.mpButton4.Location = new System.Drawing.Point(405, 119);
      this.mpButton4.Name = "mpButton4";
      this.mpButton4.Size = new System.Drawing.Size(25, 20);
      this.mpButton4.TabIndex = 44;
      this.mpButton4.Text = "...";
      this.mpButton4.UseVisualStyleBackColor = true;
      this.mpButton4.Click += new System.EventHandler(this.mpButton4_Click);
      // 
      // mpButton3
      // 
      this.mpButton3.Location = new System.Drawing.Point(405, 93);
      this.mpButton3.Name = "mpButton3";
      this.mpButton3.Size = new System.Drawing.Size(25, 20);
      this.mpButton3.TabIndex = 43;
      this.mpButton3.Text = "...";
      this.mpButton3.UseVisualStyleBackColor = true;
      this.mpButton3.Click += new System.EventHandler(this.mpButton3_Click);
      // 
      // mpButton2
      // 
      this.mpButton2.Location = new System.Drawing.Point(405, 67);
      this.mpButton2.Name = "mpButton2";
      this.mpButton2.Size = new System.Drawing.Size(25, 20);
      this.mpButton2.TabIndex = 42;
      this.mpButton2.Text = "...";
      this.mpButton2.UseVisualStyleBackColor = true;
      this.mpButton2.Click += new System.EventHandler(this.mpButton2_Click);
      // 
      // mpButton1
      // 
      this.mpButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      this.mpButton1.Location = new System.Drawing.Point(405, 41);
      this.mpButton1.Name = "mpButton1";
      this.mpButton1.Size = new System.Drawing.Size(25, 20);
      this.mpButton1.TabIndex = 41;
      this.mpButton1.Text = "...";
      this.mpButton1.UseVisualStyleBackColor = true;
      this.mpButton1.Click += new System.EventHandler(this.mpButton1_Click);
      // 
      // mpLabel6
      // 
      this.mpLabel6.AutoSize = true;
      this.mpLabel6.Location = new System.Drawing.Point(57, 124);
      this.mpLabel6.Name = "mpLabel6";
      this.mpLabel6.Size = new System.Drawing.Size(69, 13);
      this.mpLabel6.TabIndex = 36;
      this.mpLabel6.Text = "Poster Folder";
      // 
      // mpLabel3
      // 
      this.mpLabel3.AutoSize = true;
      this.mpLabel3.Location = new System.Drawing.Point(60, 96);
      this.mpLabel3.Name = "mpLabel3";
      this.mpLabel3.Size = new System.Drawing.Size(66, 13);
      this.mpLabel3.TabIndex = 35;
      this.mpLabel3.Text = "Temp Folder";
      // 
      // mpLabel2
      // 
      this.mpLabel2.AutoSize = true;
      this.mpLabel2.Location = new System.Drawing.Point(88, 70);
      this.mpLabel2.Name = "mpLabel2";
      this.mpLabel2.Size = new System.Drawing.Size(38, 13);
      this.mpLabel2.TabIndex = 34;
      this.mpLabel2.Text = "Logfile";
      // 
      // mpLabel1
      // 
      this.mpLabel1.AutoSize = true;
      this.mpLabel1.Location = new System.Drawing.Point(59, 44);
      this.mpLabel1.Name = "mpLabel1";
      this.mpLabel1.Size = new System.Drawing.Size(67, 13);
      this.mpLabel1.TabIndex = 33;
      this.mpLabel1.Text = "Location File";
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(389, 307);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 13;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.button2_Click);
      // 
      // mpNext
      // 
      this.mpNext.Enabled = false;
      this.mpNext.Location = new System.Drawing.Point(308, 307);
      this.mpNext.Name = "mpNext";
      this.mpNext.Size = new System.Drawing.Size(75, 23);
      this.mpNext.TabIndex = 11;
      this.mpNext.Text = "Next";
      this.mpNext.UseVisualStyleBackColor = true;
      this.mpNext.Click += new System.EventHandler(this.mpNext_Click);
      // 
      // mpLabel9
      // 
      this.mpLabel9.AutoSize = true;
      this.mpLabel9.Location = new System.Drawing.Point(69, 46);
      this.mpLabel9.Name = "mpLabel9";
      this.mpLabel9.Size = new System.Drawing.Size(67, 13);
      this.mpLabel9.TabIndex = 23;
      this.mpLabel9.Text = "Default View";
      // 
      // DefaultView
      // 
      this.DefaultView.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
      this.DefaultView.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
      this.DefaultView.BorderColor = System.Drawing.Color.Empty;
      this.DefaultView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.DefaultView.FormattingEnabled = true;
      this.DefaultView.Items.AddRange(new object[] {
            "List",
            "Icon",
            "Big Icon",
            "Filmstrip"});
      this.DefaultView.Location = new System.Drawing.Point(142, 43);
      this.DefaultView.Name = "DefaultView";
      this.DefaultView.Size = new System.Drawing.Size(109, 21);
      this.DefaultView.TabIndex = 24;
      this.showToolTip.SetToolTip(this.DefaultView, "Select the default view");
      // 
      // showtimesSetup
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(476, 342);
      this.Controls.Add(this.mpReloadCfg);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.mpTrailerCfgTab);
      this.Controls.Add(this.ProgressBar);
      this.Controls.Add(this.mpNext);
      this.Controls.Add(this.btnOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.Name = "showtimesSetup";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ShowTimes Setup";
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.showNumDays)).EndInit();
      this.tabPage2.ResumeLayout(false);
      this.tabPage2.PerformLayout();
      this.mpGroupBox1.ResumeLayout(false);
      this.tabShowtimes.ResumeLayout(false);
      this.tabShowtimes.PerformLayout();
      this.mpTrailerCfgTab.ResumeLayout(false);
      this.tabGrabber.ResumeLayout(false);
      this.tabGrabber.PerformLayout();
      this.mpGroupBox2.ResumeLayout(false);
      this.mpGroupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.updateTimeDays)).EndInit();
      this.advancedCfg.ResumeLayout(false);
      this.advancedCfg.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public showtimesSetup()
    {
      // Only builds and lays out the controls; no settings or files are read until showtimesLoad
      // runs.
      InitializeComponent();
    }

    /// <summary>
    /// Puts the dialog into one of three states: normal editing when setup has reached stage 2, the
    /// Next-driven setup when it is at stage 1 or below, or first-run mode where only the grabber
    /// paths and Create are offered. The Advanced tab is then removed in any state unless
    /// PluginSettings asks for it.
    /// </summary>
    public void showtimesLoad()
    {
      // Load the existing configuration unless this is a new setup
      if (!PluginSettings.FirstRun)
      {
        // load the mtsa XML config file
        loadShowTimeCFG();
        // Must follow loadShowTimeCFG, because the locations path comes from showLocationTextBox,
        // which the config reader has just filled from the LocationFile element.
        loadShowTimeLoc();

        // A stage above 1 means theaters have been chosen, so the manual download and theater list
        // buttons are usable and OK replaces Next.
        if (PluginSettings.SetupState > 1)
        {
          showtimesManLoad.Enabled = true;
          showTheaterList.Enabled = true;
          mpNext.Visible = false;
          mpNext.Enabled = false;
          btnOK.Visible = true;
        }
        else
        {
          // Setup is still at stage 1 or below: OK is hidden and the theater and plugin tabs are
          // removed until mpNext_Click adds them back one at a time.
          btnOK.Visible = false;
          btnOK.Enabled = false;
          mpNext.Visible = true;
          mpNext.Enabled = true;
          mpTrailerCfgTab.Controls.Remove(tabPage2);
          mpTrailerCfgTab.Controls.Remove(tabGrabber);
        }

        showDebugMode.Checked = PluginSettings.DebugMode;
        // Raising Maximum back to 7 before assigning Value matters: loadShowTimeCFG may have
        // lowered it to NumberOfDays, and a stored UpdateDays above the Maximum would make
        // NumericUpDown throw ArgumentOutOfRangeException.
        updateTimeDays.Maximum = 7;
        updateTimeDays.Value = PluginSettings.UpdateDays;
        // The stored string is parsed through the picker's Text, so it has to be a time that the
        // picker can read.
        dtnextpoll.Text = PluginSettings.TimeOfDay;
        // The setting is kept as text; only the exact string "true" checks the box, and anything
        // else, including "True", clears it.
        if (PluginSettings.NextPollMultiLine == "true")
          chkMultiLine.Checked = true;
        else chkMultiLine.Checked = false;
        mpNotify.Checked = PluginSettings.NotifyOnCompletion;
        mpForce.Checked = PluginSettings.ForceUpdate;
        mpAdvanceCfg.Checked = PluginSettings.ShowAdvancedCfg;
        mpGrabberLoc.Text = PluginSettings.grabberLoc;
        mtsaConfigLoc.Text = PluginSettings.grabberCfgXml;
        mtsaFileStoreText.Text = PluginSettings.grabberFiles;
        mpGUIPluginName.Text = PluginSettings.guiPluginName;
        // Four views are listed, so the stored index must be between -1 and 3 or ComboBox throws
        // ArgumentOutOfRangeException.
        DefaultView.SelectedIndex = PluginSettings.guiDefaultView;
      }
      else
      {
        // First run: every media and download option is hidden so the user can only enter the
        // mtsa.exe path and file store; mpReloadCfg_Click reveals them again.
        btnOK.Visible = false;
        btnOK.Enabled = false;

        mpPosterLabel.Visible = false;
        showPosterCombo.Visible = false;
        mpTrailerLabel.Visible = false;
        showTrailerCombo.Visible = false;
        removeMedia.Visible = false;
        mpDownloadTrailers.Visible = false;
        PreferEnglishPosters.Visible = false;
        PreferEnglishTrailers.Visible = false;

        mpCheckBox1.Visible = false;
        mpCheckBox4.Visible = false;
        mpCheckBox5.Visible = false;

        mpNumDaysLabel.Visible = false;
        showNumDays.Visible = false;
        
        // This button is labelled Create and is the only way forward from a first run.
        mpReloadCfg.Visible = true;
        mpTrailerCfgTab.Controls.Remove(tabPage2);
        mpTrailerCfgTab.Controls.Remove(tabGrabber);

        MessageBox.Show("Please enter values for mtsa.exe location and directory for it's files, then click on Create button");
      }
      // Checked after either branch, so the Advanced page stays hidden during first run as well
      // unless the setting is on.
      if (!PluginSettings.ShowAdvancedCfg)
      {
        mpTrailerCfgTab.Controls.Remove(advancedCfg);
      }
    }

    /// <summary>
    /// Saves both grabber files to the file store folder, refusing to do anything if that folder
    /// does not exist.
    /// </summary>
    public void showtimesSave()
    {
      if (!Directory.Exists(mtsaFileStoreText.Text))
      {
        MessageBox.Show("The mtsa.exe path doens't exist, plese enter a valid path");
        return;
      }

      // During a first run no config.xml is written here; the Create handler writes it.
      if (!PluginSettings.FirstRun)
        createShowTimeCfg(mtsaFileStoreText.Text + @"\config.xml");
      saveShowTimeLoc();
    }

    /// <summary>
    /// Reads the grabber's config.xml into the controls one known element at a time; unknown
    /// elements are ignored and any element missing from the file leaves its control unchanged.
    /// </summary>
    private void loadShowTimeCFG()
    {
      // Setup parser on the grabbers configuration file
      XmlTextReader configReader;
      // The path recorded in PluginSettings wins; only when that file is missing does it fall back
      // to config.xml inside the file store folder.
      if (File.Exists(PluginSettings.grabberCfgXml))
      {
        configReader = new XmlTextReader(PluginSettings.grabberCfgXml);
      }
      else
      {
        configReader = new XmlTextReader(PluginSettings.grabberFiles + @"\config.xml");
      }
      // With no resolver, external resources such as a DTD referenced by the file are not fetched.
      configReader.XmlResolver = null;

      // Parse through the XML configuration setting values into labels and text boxes
      try
      {
        // Positions the reader on the root element so the loop starts inside
        // ConfigurationSettings.
        configReader.MoveToContent();

        // ReadElementString consumes an element and leaves the reader on the following node, which
        // the remaining checks in this pass then test before Read moves on; in the indented file
        // written by createShowTimeCfg that following node is whitespace.
        while (configReader.Read())
        {
          // Locations File
          if (configReader.Name.Equals("LocationFile") && configReader.NodeType == XmlNodeType.Element)
            showLocationTextBox.Text = configReader.ReadElementString("LocationFile");

          // Temp Folder
          if (configReader.Name.Equals("TempFolder") && configReader.NodeType == XmlNodeType.Element)
            showTempTextBox.Text = configReader.ReadElementString("TempFolder");

          // Log File
          if (configReader.Name.Equals("LogFile") && configReader.NodeType == XmlNodeType.Element)
            showLogTextBox.Text = configReader.ReadElementString("LogFile");

          // Number of Days for Showtime data
          if (configReader.Name.Equals("NumberOfDays") && configReader.NodeType == XmlNodeType.Element)
          {
            // The day count also caps updateTimeDays, so the interval can never exceed the days
            // fetched; Decimal.Parse throws on non-numeric text, which lands in the catch below.
            showNumDays.Text = configReader.ReadElementString("NumberOfDays");
            // set the update days to match the number of days of showtimes downloaded
            updateTimeDays.Maximum = Decimal.Parse(showNumDays.Text);
          }

          // Download Extra Details from IMDB Y/N
          if (configReader.Name.Equals("DownloadExtraDetails") && configReader.NodeType == XmlNodeType.Element)
          {
            // Booleans are compared to the exact text "True", matching what createShowTimeCfg
            // writes; any other text, including "true", clears the box.
            if (configReader.ReadElementString("DownloadExtraDetails") == "True")
              mpCheckBox1.Checked = true;
            else
              mpCheckBox1.Checked = false;
          }

          // Download FanArt from TMDB Y/N
          if (configReader.Name.Equals("DownloadFanArt") && configReader.NodeType == XmlNodeType.Element)
          {
            if (configReader.ReadElementString("DownloadFanArt") == "True")
              mpCheckBox5.Checked = true;
            else
              mpCheckBox5.Checked = false;
          }

          // Download Extra Details from TMDB Y/N
          if (configReader.Name.Equals("DownloadExtraDetailsTMDB") && configReader.NodeType == XmlNodeType.Element)
          {
            if (configReader.ReadElementString("DownloadExtraDetailsTMDB") == "True")
              mpCheckBox4.Checked = true;
            else
              mpCheckBox4.Checked = false;
          }

          // Remove old media (Orphaned)  Y/N
          if (configReader.Name.Equals("RemoveOldMedia") && configReader.NodeType == XmlNodeType.Element)
          {
            if (configReader.ReadElementString("RemoveOldMedia") == "True")
              removeMedia.Checked = true;
            else
              removeMedia.Checked = false;
          }

          // Prefer english Posters (Imp)) Y/N
          if (configReader.Name.Equals("PreferEnglishPosters") && configReader.NodeType == XmlNodeType.Element)
          {
            if (configReader.ReadElementString("PreferEnglishPosters") == "True")
              PreferEnglishPosters.Checked = true;
            else
              PreferEnglishPosters.Checked = false;
          }

          // Prefer english Trailers (Apple/MovieList) Y/N
          if (configReader.Name.Equals("PreferEnglishTrailers") && configReader.NodeType == XmlNodeType.Element)
          {
            if (configReader.ReadElementString("PreferEnglishTrailers") == "True")
              PreferEnglishTrailers.Checked = true;
            else
              PreferEnglishTrailers.Checked = false;
          }

          // Poster Folder
          if (configReader.Name.Equals("PosterFolder") && configReader.NodeType == XmlNodeType.Element)
            showPosterTextBox.Text = configReader.ReadElementString("PosterFolder");

          // Poster Quality
          if (configReader.Name.Equals("PosterQuality") && configReader.NodeType == XmlNodeType.Element)
            showPosterCombo.SelectedItem = configReader.ReadElementString("PosterQuality");

          // Trailer Folder
          if (configReader.Name.Equals("TrailerFolder") && configReader.NodeType == XmlNodeType.Element)
            showTrailersTextBox.Text = configReader.ReadElementString("TrailerFolder");
          // Trailer Download
          if (configReader.Name.Equals("TrailerDownload") && configReader.NodeType == XmlNodeType.Element)
          {
            if (configReader.ReadElementString("TrailerDownload") == "True")
              mpDownloadTrailers.Checked = true;
            else
              mpDownloadTrailers.Checked = false;
          }
          // Trailer Quality
          if (configReader.Name.Equals("TrailerQuality") && configReader.NodeType == XmlNodeType.Element)
          {
            // Older stream values are mapped onto the plain qualities and turn off trailer
            // downloading; for example " StreamHigh" trims and lowercases to "streamhigh", selects
            // "High" and clears mpDownloadTrailers. Any other value is passed to the combo
            // unchanged.
            string trailerValue = configReader.ReadElementString("TrailerQuality");
            
            switch (trailerValue.Trim().ToLower())
            {
              case "streamlow":
                trailerValue = "Low";
                mpDownloadTrailers.Checked = false;
                break;
              case "streammedium":
                trailerValue = "Medium";
                mpDownloadTrailers.Checked = false;
                break;
              case "streamhigh":
                trailerValue = "High";
                mpDownloadTrailers.Checked = false;
                break;
            }
            // If a TrailerDownload element comes after this one in the file, its value overrides
            // the checkbox state set in the switch above.
            showTrailerCombo.SelectedItem = trailerValue;
          }

          // Backdrop Folder
          if (configReader.Name.Equals("BackDropFolder") && configReader.NodeType == XmlNodeType.Element)
            showBackDropTextBox.Text = configReader.ReadElementString("BackDropFolder");

          // XML Data Folder Location
          if (configReader.Name.Equals("XmlDataFile") && configReader.NodeType == XmlNodeType.Element)
            showXMLFolder.Text = configReader.ReadElementString("XmlDataFile").Replace(@"\moviedata.xml", "");
        }

        // Closed on success and again in the catch, so the file handle is released on both paths.
        configReader.Close();
        configReader = null;
      }
      catch (Exception e)
      {
        // On any read or parse failure the error is logged and shown; controls filled before the
        // failure keep their new values.
        configReader.Close();
        Log.Info("Unable to load config.xml error: {0}", e.Message);
        MessageBox.Show("Unable to load config.xml \r\nError: " + e.Message);
      }
    }

    /// <summary>
    /// Rewrites the grabber config at the given path from the current control values, keeping one
    /// .bak copy of the previous file, then records the new locations in PluginSettings.
    /// </summary>
    private void createShowTimeCfg(string mtsacfgXMLPath)
    {
      // backup exisiting config
      if (File.Exists(mtsacfgXMLPath))
      {
        try
        {            
            // The old backup is removed first because File.Move fails when the destination already
            // exists; a failed delete is only logged, and the Move below reports the real failure.
            File.Delete(mtsacfgXMLPath + ".bak");
        }
        catch (Exception e)
        {
            Log.Info("Unable to delete config.xml error: {0}", e.Message);
        }

        try
        {
          // If the backup cannot be made the method returns before writing, so the existing
          // config.xml is left untouched.
          File.Move(mtsacfgXMLPath, mtsacfgXMLPath + ".bak");
        }
        catch (Exception e)
        {
          Log.Info("Unable to backup config.xml error: {0}", e.Message);
          MessageBox.Show("Unable to backup config.xml error: " + e.Message);
          return;
        }
      }

      // The folder of the running executable supplies defaults for any Advanced path left empty.
      string baseFolder = Path.GetDirectoryName(Application.ExecutablePath);

      // create XmlTextWriter object with file name
      XmlTextWriter mfCfgXMLFile = new XmlTextWriter(mtsacfgXMLPath, System.Text.Encoding.UTF8);
      // use indenting for readability
      mfCfgXMLFile.Formatting = Formatting.Indented;
      // start document
      mfCfgXMLFile.WriteStartDocument();
      // create root node
      mfCfgXMLFile.WriteStartElement("ConfigurationSettings"); // root

      // write mtsa.exe configuration node attributes as nodes of the XML

      if (mpAdvanceCfg.Checked)
      {
        // Location File
        if (string.IsNullOrEmpty(showLocationTextBox.Text))
          mfCfgXMLFile.WriteElementString("LocationFile", baseFolder + @"\locations.xml");
        else
          mfCfgXMLFile.WriteElementString("LocationFile", showLocationTextBox.Text);
        // Log file
        if (string.IsNullOrEmpty(showLogTextBox.Text))
          mfCfgXMLFile.WriteElementString("LogFile", baseFolder + @"\mtsa.log");
        else
          mfCfgXMLFile.WriteElementString("LogFile", showLogTextBox.Text);
        // Temp Folder
        if (string.IsNullOrEmpty(showTempTextBox.Text))
          mfCfgXMLFile.WriteElementString("TempFolder", baseFolder + @"\Temp");
        else
          mfCfgXMLFile.WriteElementString("TempFolder", showTempTextBox.Text);
        // Poster Folder
        if (string.IsNullOrEmpty(showPosterTextBox.Text))
          mfCfgXMLFile.WriteElementString("PosterFolder", baseFolder + @"\Posters");
        else
          mfCfgXMLFile.WriteElementString("PosterFolder", showPosterTextBox.Text);

        // Trailer Folder
        if (string.IsNullOrEmpty(showTrailersTextBox.Text))
          mfCfgXMLFile.WriteElementString("TrailerFolder", baseFolder + @"\Trailers");
        else
          mfCfgXMLFile.WriteElementString("TrailerFolder", showTrailersTextBox.Text);

        // Backdrop Folder
        if (string.IsNullOrEmpty(showBackDropTextBox.Text))
          mfCfgXMLFile.WriteElementString("BackDropFolder", baseFolder + @"\Backdrop");
        else
          mfCfgXMLFile.WriteElementString("BackDropFolder", showBackDropTextBox.Text);

        // XML Data Folder
        if (string.IsNullOrEmpty(showXMLFolder.Text))
        {
          // An empty XML folder puts the data and schema files next to the executable.
          mfCfgXMLFile.WriteElementString("XmlDataFile", baseFolder + @"\moviedata.xml");
          mfCfgXMLFile.WriteElementString("XmlSchemaDataFile", baseFolder + @"\moviedata.xsd");
        }
        else
        {
          // The text box holds a folder and the file names are appended, e.g. "D:\data" becomes
          // "D:\data\moviedata.xml" and "D:\data\moviedata.xsd"; loadShowTimeCFG strips
          // "\moviedata.xml" again so the folder round-trips.
          mfCfgXMLFile.WriteElementString("XmlDataFile", showXMLFolder.Text + @"\moviedata.xml");
          mfCfgXMLFile.WriteElementString("XmlSchemaDataFile", showXMLFolder.Text + @"\moviedata.xsd");
        }
      }
      else
      {
        // Without the advanced option, every file and folder sits under the file store folder,
        // whatever the Advanced text boxes contain.
        mfCfgXMLFile.WriteElementString("LocationFile", mtsaFileStoreText.Text + @"\locations.xml");
        mfCfgXMLFile.WriteElementString("LogFile", mtsaFileStoreText.Text + @"\mtsa.log");
        mfCfgXMLFile.WriteElementString("TempFolder", mtsaFileStoreText.Text + @"\Temp");
        mfCfgXMLFile.WriteElementString("PosterFolder", mtsaFileStoreText.Text + @"\Posters");
        mfCfgXMLFile.WriteElementString("TrailerFolder", mtsaFileStoreText.Text + @"\Trailers");
        mfCfgXMLFile.WriteElementString("BackDropFolder", mtsaFileStoreText.Text + @"\Backdrops");
        mfCfgXMLFile.WriteElementString("XmlDataFile", mtsaFileStoreText.Text + @"\moviedata.xml");
        mfCfgXMLFile.WriteElementString("XmlSchemaDataFile", mtsaFileStoreText.Text + @"\moviedata.xsd");
      }
        // Number of Days
        if (string.IsNullOrEmpty(showNumDays.Text))
          mfCfgXMLFile.WriteElementString("NumberOfDays", "1");
        else
          mfCfgXMLFile.WriteElementString("NumberOfDays", showNumDays.Text);

        // Download Extra Details from IMDB Y/N
        if (mpCheckBox1.Checked)
          mfCfgXMLFile.WriteElementString("DownloadExtraDetails", "True");
        else
          mfCfgXMLFile.WriteElementString("DownloadExtraDetails", "False");

        // Download Extra Details from TMDB Y/N
        if (mpCheckBox4.Checked)
          mfCfgXMLFile.WriteElementString("DownloadExtraDetailsTMDB", "True");
        else
          mfCfgXMLFile.WriteElementString("DownloadExtraDetailsTMDB", "False");

        // Download FanArt from TMDB Y/N
        if (mpCheckBox5.Checked)
          mfCfgXMLFile.WriteElementString("DownloadFanArt", "True");
        else
          mfCfgXMLFile.WriteElementString("DownloadFanArt", "False");

        // Poster Quality
        if (string.IsNullOrEmpty(showPosterCombo.Text))
          mfCfgXMLFile.WriteElementString("PosterQuality", "None");
        else
          mfCfgXMLFile.WriteElementString("PosterQuality", showPosterCombo.Text);

        // Trailer Quality
        if (string.IsNullOrEmpty(showTrailerCombo.Text))
          mfCfgXMLFile.WriteElementString("TrailerQuality", "None");
        else
          mfCfgXMLFile.WriteElementString("TrailerQuality", showTrailerCombo.Text);

        // Download trailers
        if (mpDownloadTrailers.Checked)
          mfCfgXMLFile.WriteElementString("TrailerDownload", "True");
        else
          mfCfgXMLFile.WriteElementString("TrailerDownload", "False");

        // Remove Old Media
        if (removeMedia.Checked)
          mfCfgXMLFile.WriteElementString("RemoveOldMedia", "True");
        else
          mfCfgXMLFile.WriteElementString("RemoveOldMedia", "False");

        // Prefer English Posters
        if (PreferEnglishPosters.Checked)
          mfCfgXMLFile.WriteElementString("PreferEnglishPosters", "True");
        else
          mfCfgXMLFile.WriteElementString("PreferEnglishPosters", "False");

        // Prefer English Trailers
        if (PreferEnglishTrailers.Checked)
          mfCfgXMLFile.WriteElementString("PreferEnglishTrailers", "True");
        else
          mfCfgXMLFile.WriteElementString("PreferEnglishTrailers", "False");

      // end node
      mfCfgXMLFile.WriteEndDocument();
      // close file
      mfCfgXMLFile.Close();

      // update PluginSettings 
      PluginSettings.grabberFiles = Path.GetDirectoryName(mtsacfgXMLPath);
      // grabberFiles is the folder of the file just written, which differs from the file store
      // text when the recorded grabberCfgXml lives elsewhere.
      PluginSettings.grabberLoc = mpGrabberLoc.Text;
      // Later loads prefer this path over the file store default.
      PluginSettings.grabberCfgXml = mtsacfgXMLPath;

    }

    /// <summary>
    /// Fills the country, city or postal code, and theater list from the locations file, appending
    /// theaters to whatever the list already holds, so callers clear it first when reloading.
    /// </summary>
    private void loadShowTimeLoc()
    {

      // The locations file named in the Advanced text box wins; otherwise locations.xml in
      // grabberFiles is used.
      string locationFilePath;
      string[] locFile;
      string[] activeTheaters = null;
      string[] inactiveTheaters = null;
      bool hasActiveTheaters = false;
      bool hasInactiveTheaters = false;
      bool lengthcheck = false;

      // Check for exisitnig locations file
      if (!string.IsNullOrEmpty(showLocationTextBox.Text))
        locationFilePath = showLocationTextBox.Text;
      else
        locationFilePath = PluginSettings.grabberFiles + @"\locations.xml";

      // Export the location file into an array
      locFile = ShowTimes.loadShowTimeLoc(locationFilePath);
      // Identify the country in the locations.xml file and set the form box
      showCountry.SelectedItem = locFile[0];
      // Identify the city/postal code in the locations.xml file and set the form box
      showCityPCTextBox.Text = locFile[1];

      // divide the above theater results into an array (activeTheaters) 
      // check for empty arrays
      lengthcheck = string.IsNullOrEmpty(locFile[2]);
      // Slot 2 of the array returned by ShowTimes.loadShowTimeLoc holds the active theaters joined
      // by '|', e.g. "A|B" gives two entries; an empty slot means none.
      if (lengthcheck == false)
      {
        activeTheaters = locFile[2].Split('|');
        hasActiveTheaters = true;
      }
      else
      {        
        hasActiveTheaters = false;        
      }

      lengthcheck = string.IsNullOrEmpty(locFile[3]);
      if (lengthcheck == false)
      {
        // Slot 3 holds the inactive theaters in the same '|' format.
        inactiveTheaters = locFile[3].Split('|');
        hasInactiveTheaters = true;
      }
      else
      {
        hasInactiveTheaters = false;        
      }
      // add each selected theater to the checked list box (showTheatersSelection)
      if (hasActiveTheaters)
      {
        for (int i = 0; i < activeTheaters.Length; i++)
        {
          // "N/A" entries are placeholders and never become list items.
          if (activeTheaters[i] != "N/A")
            showTheatersSelection.Items.Add(activeTheaters[i], true);
        }
      }

      if (hasInactiveTheaters)
      {
        // Inactive theaters are added unchecked after the active ones, so checked theaters come
        // first in the list.
        for (int i = 0; i < inactiveTheaters.Length; i++)
        {
          if (inactiveTheaters[i] != "N/A")
            showTheatersSelection.Items.Add(inactiveTheaters[i], false);
        }
      }

      // Shown only when both slots were empty.
      if (!hasActiveTheaters && !hasInactiveTheaters)
        MessageBox.Show("No theaters found for " + showCityPCTextBox.Text + '(' + showCityPostCode.Text + ')');

      // The list is revealed here because InitializeComponent leaves it hidden.
      showTheatersSelection.Visible = true;
    }

    /// <summary>
    /// Writes the locations file from the form, turning checked theaters into the active list and
    /// unchecked ones into the inactive list.
    /// </summary>
    private void saveShowTimeLoc()
    {

      string locationFilePath;
      string activeTheaters = "";
      string inactiveTheaters = "";

      // Check for exisitnig locations file
      if (showLocationTextBox.Text != "")
        locationFilePath = showLocationTextBox.Text;
      else
        locationFilePath = PluginSettings.grabberFiles + @"\locations.xml";

      // Prepare strings for saving activeTheaters and inactiveTheaters
      for (int i = 0; i < showTheatersSelection.Items.Count; i++)
      {
        // Each name is prefixed with '|'; e.g. A checked, B unchecked, C checked gives "|A|C" and
        // "|B" before trimming.
        if (showTheatersSelection.GetItemChecked(i))
          activeTheaters = activeTheaters + "|" + showTheatersSelection.Items[i].ToString();
        else
          inactiveTheaters = inactiveTheaters + "|" + showTheatersSelection.Items[i].ToString();
      }

      // Drops the leading separator, giving "A|C"; with no items of a kind the string stays empty.
      activeTheaters = activeTheaters.TrimStart(new Char[] { '|' });
      inactiveTheaters = inactiveTheaters.TrimStart(new Char[] { '|' });

      // Country and city or postal code are taken from the form text as they stand, even if empty.
      ShowTimes.createShowTimeLoc(locationFilePath, showCountry.Text, showCityPCTextBox.Text, activeTheaters, inactiveTheaters);
    }

    /// <summary>
    /// Lets the user pick or name the locations file; CheckFileExists is off so a new file name can
    /// be typed in.
    /// </summary>
    private void mpButton1_Click(object sender, System.EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (openLocationFileDialog = new System.Windows.Forms.OpenFileDialog())
      {
        try
        {
          // The working directory is saved and restored after the dialog, on top of
          // RestoreDirectory, so relative paths elsewhere keep resolving the same way.
          currentworking = Directory.GetCurrentDirectory();

          openLocationFileDialog.RestoreDirectory = true;
          openLocationFileDialog.AddExtension = true;
          openLocationFileDialog.CheckFileExists = false;
          openLocationFileDialog.Title = "Select XML file for theater locations or enter a file name to create one ....";
          openLocationFileDialog.Filter = "locations.xml|locations.xml|XML Files|*.xml|All files (*.*)|*.*";

          dialogResult = openLocationFileDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            showLocationTextBox.Text = openLocationFileDialog.FileName;
          }

          Directory.SetCurrentDirectory(currentworking);

        }
        finally
        {
        }
      }
    }

    private void mpButton2_Click(object sender, System.EventArgs e)
    {

      string currentworking;
      DialogResult dialogResult;
      // Same pattern as the locations picker, for the grabber log file path.
      using (openLogFileDialog = new System.Windows.Forms.OpenFileDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();

          openLogFileDialog.RestoreDirectory = true;
          openLogFileDialog.AddExtension = true;
          openLogFileDialog.CheckFileExists = false;
          openLogFileDialog.Title = "Enter filename for MTSA log file...";
          openLogFileDialog.Filter = "MTSA log|mtsa.log|log Files|*.log|All files (*.*)|*.*";

          dialogResult = openLogFileDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            showLogTextBox.Text = openLogFileDialog.FileName;
          }

          Directory.SetCurrentDirectory(currentworking);

        }
        finally
        {
        }
      }
    }

    /// <summary>
    /// Folder picker for the temporary folder; like the other folder pickers, it opens at the
    /// current working directory.
    /// </summary>
    private void mpButton3_Click(object sender, System.EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();
          folderBrowserDialog.SelectedPath = currentworking;
          folderBrowserDialog.Description = "Select directory where temp files are stored";
          folderBrowserDialog.ShowNewFolderButton = true;

          dialogResult = folderBrowserDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            showTempTextBox.Text = folderBrowserDialog.SelectedPath;
            // Unlike the other pickers, this one makes the chosen folder the working directory, so
            // later folder dialogs open there.
            Directory.SetCurrentDirectory(folderBrowserDialog.SelectedPath);
          }
        }
        finally
        {
        }
      }
    }

    /// <summary>
    /// Poster folder picker; the working directory is left unchanged.
    /// </summary>
    private void mpButton4_Click(object sender, System.EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();
          folderBrowserDialog.SelectedPath = currentworking;
          folderBrowserDialog.Description = "Select directory where poster images are stored";
          folderBrowserDialog.ShowNewFolderButton = true;

          dialogResult = folderBrowserDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            showPosterTextBox.Text = folderBrowserDialog.SelectedPath;
          }
        }
        finally
        {
        }
      }
    }

    /// <summary>
    /// Trailer folder picker; the working directory is left unchanged.
    /// </summary>
    private void mpButton5_Click(object sender, System.EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();
          folderBrowserDialog.SelectedPath = currentworking;
          folderBrowserDialog.Description = "Select directory where trailers are stored";
          folderBrowserDialog.ShowNewFolderButton = true;

          dialogResult = folderBrowserDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            showTrailersTextBox.Text = folderBrowserDialog.SelectedPath;
          }
        }
        finally
        {
        }
      }
    }

    /// <summary>
    /// Picks the folder for the XML data file; createShowTimeCfg appends the file names to it.
    /// </summary>
    private void mpButton11_Click(object sender, System.EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();
          folderBrowserDialog.SelectedPath = currentworking;
          folderBrowserDialog.Description = "Select directory where XML data file is stored";
          folderBrowserDialog.ShowNewFolderButton = true;

          dialogResult = folderBrowserDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            showXMLFolder.Text = folderBrowserDialog.SelectedPath;
          }
        }
        finally
        {
        }
      }
    }

    /// <summary>
    /// OK: rewrites config.xml and the locations file, stores every plugin setting, computes the
    /// next poll time, then kills any running mtsa process and closes. A missing file store folder
    /// stops it before anything is written.
    /// </summary>
    private void button1_Click(object sender, System.EventArgs e)
    {
      // General Settings
      if (!Directory.Exists(mtsaFileStoreText.Text))
      {
        MessageBox.Show("The mtsa.exe path doens't exist, plese enter a valid path");
        return;
      }

      // mtsa.exe config.xml
      if (File.Exists(PluginSettings.grabberCfgXml))
        createShowTimeCfg(PluginSettings.grabberCfgXml);
      else
        createShowTimeCfg(mtsaFileStoreText.Text + @"\config.xml");

      // config.xml has just been rewritten in place when the recorded path exists, otherwise
      // created in the file store folder; the locations file is written next.
      saveShowTimeLoc();

      // Save MP configuration on update
      PluginSettings.DebugMode = showDebugMode.Checked;
      // The decimal value is whole and between 1 and the current Maximum, so the cast loses
      // nothing.
      PluginSettings.UpdateDays = (int)updateTimeDays.Value;
      PluginSettings.TimeOfDay = dtnextpoll.Text;

      // Calculate the next download date and time
      DateTime thisdaynow = DateTime.Now;
      CultureInfo culture = new CultureInfo("en-US", true);
      // The poll date is today plus UpdateDays, formatted month-first and joined to the picker's
      // HH:mm text, then parsed with an en-US culture so the month is read first; e.g. 2 days
      // ahead at 06:30 gives that date at 06:30 local time.
      PluginSettings.NextPoll = DateTime.Parse(thisdaynow.AddDays((double)updateTimeDays.Value).ToString("MM/dd/yyyy") + " " + dtnextpoll.Text, culture);
        
      // Stored as the strings "true" and "false", which showtimesLoad compares against.
      if (chkMultiLine.Checked)
        PluginSettings.NextPollMultiLine = "true";
      else
        PluginSettings.NextPollMultiLine = "false";
      PluginSettings.NotifyOnCompletion = mpNotify.Checked;
      PluginSettings.ForceUpdate = mpForce.Checked;
      PluginSettings.grabberLoc = mpGrabberLoc.Text;
      // Taken from the text box, so this overrides the path that createShowTimeCfg just recorded.
      PluginSettings.grabberCfgXml = mtsaConfigLoc.Text;
      PluginSettings.grabberFiles = mtsaFileStoreText.Text;
      PluginSettings.ShowAdvancedCfg = mpAdvanceCfg.Checked;
      PluginSettings.guiPluginName = mpGUIPluginName.Text;
      PluginSettings.guiDefaultView = DefaultView.SelectedIndex;
      int i = 0;
      // Every process named mtsa is killed before closing, including a grabber run started from
      // this dialog.
      Process[] processes = Process.GetProcessesByName(@"mtsa");
      if (processes.Length > 0)
      {
        i = 0;
        while (i < processes.Length)
        {
          processes[i].Kill();
          i++;
        }
      }
      this.Close();
    }

    /// <summary>
    /// Cancel: nothing is saved here, but any running mtsa process is still killed before closing.
    /// </summary>
    private void button2_Click(object sender, System.EventArgs e)
    {
      int i = 0;
      Process[] processes = Process.GetProcessesByName(@"mtsa");
      if (processes.Length > 0)
      {
        i = 0;
        while (i < processes.Length)
        {
          processes[i].Kill();
          i++;
        }
      }


      this.Close();
    }


    /// <summary>
    /// Called when a grabber run started from this form finishes; hides the progress bar, then
    /// reloads theaters or reports the download result.
    /// </summary>
    void Showtime_AllFinished(object sender, System.EventArgs e)
    {

      ProgressBar.Enabled = false;
      ProgressBar.Visible = false;

      // After a theater-only run, the list is cleared and rebuilt from the locations file, since
      // loadShowTimeLoc appends.
      if (!updateOrFull)
      {
        showTheatersSelection.Items.Clear();
        loadShowTimeLoc();
      }
      else
      {
        // 99 stands above any day count the loop can record; after NumDownloadedShowDates reads
        // moviedata.xml from the file store, the loop keeps the smallest DaysDownloaded among
        // theaters short of UpdateDays. With UpdateDays 3 and theaters at 3, 1 and 2, dDay ends at
        // 1; with all at 3 or more it stays 99.
        int dDay = 99;
        string message;

        // Count the downloaded show dates per theater
        ShowTimes.NumDownloadedShowDates(PluginSettings.grabberFiles + @"\moviedata.xml");

        // check to see that there is complete data
        for (int i = 0; i < ShowTimes.Theaters.Length; i++)
        {
          if ((ShowTimes.Theaters[i].DaysDownloaded < PluginSettings.UpdateDays) && (dDay > ShowTimes.Theaters[i].DaysDownloaded))
          { dDay = ShowTimes.Theaters[i].DaysDownloaded; }
        }

        // Only in the complete case is the day count placed in the message; the incomplete message
        // has no {0}, so String.Format leaves it as is.
        if (dDay == 99) // all theaters updated
        {
          message = "Manually downloaded all {0} days of data for all theaters.";
          dDay = ShowTimes.DownloadDays();                
        }
        else
        {
          message = "At least one of the theaters did not provide a complete listing for the requested numbers of days";
        }

        message = String.Format(message, dDay);
        
        MessageBox.Show(message);    
      }
        
    }
    /// <summary>
    /// Receives the grabber's output lines and logs them only in debug mode; null or empty lines,
    /// such as the end-of-stream notice, are skipped.
    /// </summary>
    void Showtime_OutputReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
    {
      if (!string.IsNullOrEmpty(e.Data))
      {
        if (PluginSettings.DebugMode)
        {
          MediaPortal.GUI.Library.Log.Debug(e.Data);
        }
      }

    }
    /// <summary>
    /// Get Theaters: writes config.xml to the file store, writes the locations file with the
    /// current city or postal code, and starts the grabber in theater-only mode. SetupState becomes
    /// 2 as soon as the run starts, not when it ends.
    /// </summary>
    private void showTheaterList_Click_1(object sender, System.EventArgs e)
    {
      if (!string.IsNullOrEmpty(showCityPCTextBox.Text))
      {
        // General Settings

        if (!Directory.Exists(mtsaFileStoreText.Text))
        {
          MessageBox.Show("The mtsa.exe path doens't exist, plese enter a valid path");
          return;
        }

        ProgressBar.Visible = true;
        ProgressBar.Enabled = true;

        // mtsa.exe config.xml
        mtsaConfigLoc.Text = mtsaFileStoreText.Text + @"\config.xml";
        createShowTimeCfg(mtsaConfigLoc.Text);
        // Create location file for chosen city/postal code
        saveShowTimeLoc();

        updateOrFull = false;
        // Removing first keeps exactly one subscription across repeated clicks; removing a handler
        // that is not attached does nothing.
        myShowtimes.OutputReceived -= new System.Diagnostics.DataReceivedEventHandler(Showtime_OutputReceived);
        myShowtimes.OutputReceived += new System.Diagnostics.DataReceivedEventHandler(Showtime_OutputReceived);

        myShowtimes.AllFinished -= new System.EventHandler(Showtime_AllFinished);
        myShowtimes.AllFinished += new System.EventHandler(Showtime_AllFinished);
        // This argument limits the grabber to refreshing theaters; Showtime_AllFinished then
        // reloads the list.
        myShowtimes.runGrabber("/UpdateTheatersOnly");
        PluginSettings.SetupState = 2;
      }
      else MessageBox.Show("City/Postal Code can not be empty");
    }

    /// <summary>
    /// Manual Download: checks for a country, a city or postal code and at least one checked
    /// theater, switching to the Theater Locations tab when either is missing, then writes both
    /// files and starts a full grabber run.
    /// </summary>
    private void showtimesManLoad_Click_1(object sender, System.EventArgs e)
    {

      //Make sure all required fields are filled on Showtimes Cfg Tab

      // Making sure country and city/postal code have been entered before running grabber
      if (string.IsNullOrEmpty(showCountry.Text) || string.IsNullOrEmpty(showCityPCTextBox.Text))
      {
        mpTrailerCfgTab.SelectedTab = tabPage2;
        MessageBox.Show("Please select your Country and/or City/Postal Code and then press Get Theaters...");
        return;
      }

      // Making sure new theater has been selected before running grabber
      if (showTheatersSelection.CheckedItems.Count == 0)
      {
        mpTrailerCfgTab.SelectedTab = tabPage2;
        MessageBox.Show("Please select at least one theater before running manual download...");
        return;
      }

      if (!Directory.Exists(mtsaFileStoreText.Text))
      {
        MessageBox.Show("The mtsa.exe path doens't exist, plese enter a valid path");
        return;
      }


      // Create locations.xml and config.xml for mtsa.exe and run grabber
      ProgressBar.Visible = true;
      ProgressBar.Enabled = true;

      // Setup running mtsa.exe
      updateOrFull = true;
      // mtsa.exe config.xml
      mtsaConfigLoc.Text = mtsaFileStoreText.Text + @"\config.xml";

      // Save new locations.xml
      saveShowTimeLoc();
      // Create config.xml
      createShowTimeCfg(mtsaConfigLoc.Text);
      // Run grabber
      Log.Info("Running ShowTimes Manual update");
      // Logs UTC time, local time and the daylight saving flag at the start of the run.
      Log.Info("UTC time is {0}, local time is {1} (DST is {2})", DateTime.Now.ToUniversalTime(), DateTime.Now.ToLocalTime(), DateTime.Now.IsDaylightSavingTime());
      myShowtimes.OutputReceived -= new System.Diagnostics.DataReceivedEventHandler(Showtime_OutputReceived);
      myShowtimes.OutputReceived += new System.Diagnostics.DataReceivedEventHandler(Showtime_OutputReceived);
      myShowtimes.AllFinished -= new System.EventHandler(Showtime_AllFinished);
      myShowtimes.AllFinished += new System.EventHandler(Showtime_AllFinished);
      // An empty argument string starts a full run, which Showtime_AllFinished answers with the
      // day-count report.
      myShowtimes.runGrabber("");
    }

    /// <summary>
    /// Picks the mtsa config.xml path, reusing the log dialog field; a file name that does not
    /// exist yet is accepted.
    /// </summary>
    private void mtsaCfgLoc_Click(object sender, System.EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (openLogFileDialog = new System.Windows.Forms.OpenFileDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();

          openLogFileDialog.RestoreDirectory = true;
          openLogFileDialog.AddExtension = true;
          openLogFileDialog.Title = "Select MTSA config.xml file or enter file name to create one ...";
          openLogFileDialog.CheckFileExists = false;
          openLogFileDialog.Filter = "mtsa config XML|config.xml|All files (*.*)|*.*";


          dialogResult = openLogFileDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            mtsaConfigLoc.Text = openLogFileDialog.FileName;
          }

          Directory.SetCurrentDirectory(currentworking);

        }
        finally
        {
        }
      }
    }

    /// <summary>
    /// Picks the mtsa.exe path; the working directory is restored afterwards.
    /// </summary>
    private void mtsaLocSel_Click_1(object sender, System.EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (openLogFileDialog = new System.Windows.Forms.OpenFileDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();

          openLogFileDialog.RestoreDirectory = true;
          openLogFileDialog.AddExtension = true;
          openLogFileDialog.Filter = "mtsa executable|mtsa.exe|All files (*.*)|*.*";

          dialogResult = openLogFileDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            mpGrabberLoc.Text = openLogFileDialog.FileName;
          }

          Directory.SetCurrentDirectory(currentworking);

        }
        finally
        {
        }
      }

    }

    /// <summary>
    /// Create: needs both the mtsa.exe path and the file store folder, reveals the media options,
    /// writes config.xml on a first run, seeds a locations file, records the paths that exist and
    /// reloads the form when both files are present. Setup then sits at stage 1 with Next enabled.
    /// </summary>
    private void mpReloadCfg_Click(object sender, EventArgs e)
    {
      bool setupResult = false;

      if (string.IsNullOrEmpty(mpGrabberLoc.Text) || string.IsNullOrEmpty(mtsaFileStoreText.Text))
      {
        MessageBox.Show("Path of mtsa.exe or location of its files to store is empty, reenter");
        return;
      }
      // These controls are the ones hidden by the first-run branch of showtimesLoad.
      mpReloadCfg.Visible = false;
      btnOK.Enabled = true;
      btnOK.Visible = true;

      mpPosterLabel.Visible = true;
      showPosterCombo.Visible = true;
      mpTrailerLabel.Visible = true;
      showTrailerCombo.Visible = true;
      removeMedia.Visible = true;
      mpDownloadTrailers.Visible = true;
      PreferEnglishTrailers.Visible = true;
      PreferEnglishPosters.Visible = true;

      mpCheckBox1.Visible = true;
      mpCheckBox4.Visible = true;
      mpCheckBox5.Visible = true;

      mpNumDaysLabel.Visible = true;
      showNumDays.Visible = true;

        
    
      if (PluginSettings.FirstRun)
      {
          if (!Directory.Exists(mtsaFileStoreText.Text))
          {
              MessageBox.Show("The mtsa.exe path doens't exist, plese enter a valid path");
              // On a missing folder only the Create button is restored; the options revealed above
              // stay visible.
              mpReloadCfg.Visible = true;
              return;
          }
          else
          {
              createShowTimeCfg(mtsaFileStoreText.Text + @"\config.xml");
              // Clearing FirstRun here makes the showtimesLoad call below take the normal loading
              // branch.
              PluginSettings.FirstRun = false;
              mtsaConfigLoc.Text = mtsaFileStoreText.Text + @"\config.xml";
          }
       
      }

      // A fixed country and postal code give the locations file a starting value; the user
      // replaces both on the Theater Locations tab.
      showCountry.Text = "Canada";
      showCityPCTextBox.Text = "R3K 1N3";
      // Set before saveShowTimeLoc because that method builds its default locations path from
      // grabberFiles.
      PluginSettings.grabberFiles = mtsaFileStoreText.Text;
      saveShowTimeLoc();

      if (File.Exists(mpGrabberLoc.Text))
      {
        PluginSettings.grabberLoc = mpGrabberLoc.Text;
      }
      else
      {
        MessageBox.Show("mtsa.exe does not exist at: " + mpGrabberLoc.Text);
      }
      if (File.Exists(mtsaConfigLoc.Text))
      {
        PluginSettings.grabberCfgXml = mtsaConfigLoc.Text;
      }
      else
      {
        MessageBox.Show("config.xml does not exist at: " + mtsaConfigLoc.Text);
      }

      // Check that both mtsa.exe and its config.xml exist
      setupResult = File.Exists(mpGrabberLoc.Text) && File.Exists(mtsaConfigLoc.Text);

      // The reload only happens when both files exist, and the list is cleared first because
      // loadShowTimeLoc appends to it.
      if (setupResult)
      {
        showTheatersSelection.Items.Clear();
        showtimesLoad();
      }


      mpNext.Enabled = true;
      // Stage 1 means the grabber files exist but no theaters are chosen yet; mpNext_Click takes
      // it from here.
      PluginSettings.SetupState = 1;
    }

    /// <summary>
    /// Picks the file store folder that every non-advanced path is derived from.
    /// </summary>
    private void mtsaStoreSel_Click(object sender, EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();
          folderBrowserDialog.SelectedPath = currentworking;
          folderBrowserDialog.Description = "Select directory where files used and created by mtsa.exe are stored";
          folderBrowserDialog.ShowNewFolderButton = true;

          dialogResult = folderBrowserDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            mtsaFileStoreText.Text = folderBrowserDialog.SelectedPath;
          }
        }
        finally
        {
        }
      }

    }

    /// <summary>
    /// Advances setup one stage per condition met: stage 1 adds the Theater Locations tab and moves
    /// to stage 2 once the list has items; stage 2 adds the plugin tab when a theater is checked.
    /// Both checks run in the same click, so a loaded list with a checked theater goes straight
    /// from stage 1 to the plugin tab.
    /// </summary>
    private void mpNext_Click(object sender, EventArgs e)
    {

      if (PluginSettings.SetupState > 1)
      {
        // Caps the interval at the number of days downloaded; NumericUpDown lowers Value too if it
        // sits above the new Maximum.
        updateTimeDays.Maximum = showNumDays.Value;
      }

      if (PluginSettings.SetupState == 1)
      {
        mpTrailerCfgTab.Controls.Add(tabPage2);
        mpTrailerCfgTab.SelectedTab = tabPage2;
        showTheaterList.Enabled = true;

        // Until Get Theaters has filled the list, the stage stays at 1 and the user is told to
        // press it.
        if (showTheatersSelection.Items.Count > 0)
          PluginSettings.SetupState++;
        else
          MessageBox.Show("Press Get Theaters button to download theater list...");
      }

      if (PluginSettings.SetupState == 2)
      {
        if (showTheatersSelection.CheckedItems.Count > 0)
        {
          mpTrailerCfgTab.Controls.Add(tabGrabber);
          showtimesManLoad.Enabled = true;
          mpTrailerCfgTab.SelectedTab = tabGrabber;
          mpNext.Visible = false;
          // OK ends up enabled and visible, replacing the hidden Next button.
          btnOK.Enabled = false;
          btnOK.Enabled = true;
          btnOK.Visible = true;        
        }
        else
          MessageBox.Show("Please select at least one theater before pressing the Next button");
      }
    }

    /// <summary>
    /// Applies the same cap as Next each time the field gets focus, so a changed day count takes
    /// effect before editing; e.g. with 3 days and a value of 5, the value drops to 3.
    /// </summary>
    private void updateTimeDays_GotFocus(object sender, EventArgs e)
    {
      if (PluginSettings.SetupState > 1)
      {
        updateTimeDays.Maximum = showNumDays.Value;
      }
    }

    /// <summary>
    /// Picks the backdrop folder written as BackDropFolder when the advanced option is on.
    /// </summary>
    private void mpButton12_Click(object sender, EventArgs e)
    {
      string currentworking;
      DialogResult dialogResult;
      using (folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog())
      {
        try
        {
          currentworking = Directory.GetCurrentDirectory();
          folderBrowserDialog.SelectedPath = currentworking;
          folderBrowserDialog.Description = "Select directory where Backdrops data file is stored";
          folderBrowserDialog.ShowNewFolderButton = true;

          dialogResult = folderBrowserDialog.ShowDialog(this);

          if (dialogResult == DialogResult.OK)
          {
            showBackDropTextBox.Text = folderBrowserDialog.SelectedPath;
          }
        }
        finally
        {
        }
      }
    }

  }
}
