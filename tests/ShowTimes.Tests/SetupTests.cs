/*
 * Drives the grabber's setup dialog by calling Program.Configure, with two WinForms timers on the
 * UI thread. One waits for the showtimesSetup form, runs a test's steps against it, and then
 * closes it. The other notes and answers every other form that appears, so messages and pickers do
 * not stall the run. Steps reach the dialog's private controls by reflection through Field and
 * press buttons through Click. PluginSettings is static, so the constructor resets it for each
 * test, and tests that need a first run or another setup state set those values themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using MediaPortal;
using ProcessPlugins.ShowTimesGrabber;
using Xunit;

namespace ShowTimes.Tests
{
  /// <summary>
  /// The grabber's setup dialog, opened as the host's configuration opens it, under Xvfb.
  /// </summary>
  public class SetupTests
  {
    /// <summary>
    /// Set by the start timer once the setup form is visible, so Field and Click work only inside a
    /// Configure step.
    /// </summary>
    showtimesSetup setup;
    /// <summary>
    /// One "TypeName Title" entry for each answered form, in the order they appeared; tests use its
    /// count as the number of messages or pickers shown.
    /// </summary>
    readonly List<string> dialogs = new List<string>();
    /// <summary>
    /// Text typed into a picker's editable combo box; it stays empty unless a test sets it.
    /// </summary>
    string pickedFile = "";

    public SetupTests()
    {
      Harness.Load();
      PluginSettings.FirstRun = false;
      PluginSettings.SetupState = 2;
      PluginSettings.ShowAdvancedCfg = false;
      PluginSettings.UpdateDays = 4;
      PluginSettings.TimeOfDay = "04:00";
    }

    T Field<T>(string name)
    {
      // Finds both public and non-public instance fields; a mistyped name makes GetField return
      // null, so the call throws instead of returning a default.
      return (T)typeof(showtimesSetup).GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(setup);
    }

    /// <summary>
    /// Brings the button's tab to the front and clicks it.
    /// </summary>
    void Click(string button)
    {
      Button control = Field<Button>(button);
      // PerformClick does nothing on a control that cannot be selected, so every TabPage above the
      // button is brought to the front first.
      for (Control parent = control.Parent; parent != null; parent = parent.Parent)
      {
        if (parent is TabPage) Field<TabControl>("mpTrailerCfgTab").SelectedTab = (TabPage)parent;
      }
      control.PerformClick();
    }

    static void Wait(Func<bool> done)
    {
      // Pumps messages so the timers and queued BeginInvoke calls keep running, and gives up
      // silently after 300 rounds of 100 ms (about 30 s); the next assertion then reports the
      // failure.
      for (int i = 0; i < 300 && !done(); i++)
      {
        Application.DoEvents();
        Thread.Sleep(100);
      }
    }

    /// <summary>
    /// Starts the host's configuration of the grabber and runs the steps once its setup dialog is
    /// up, then closes it if the steps did not. Every other dialog that stands open meanwhile (a
    /// message or a picker) is noted and answered: a file picker gets pickedFile typed in, then
    /// OK or Open is pressed.
    /// </summary>
    void Configure(Action steps)
    {
      Configure("ShowTimes Grabber", steps);
    }

    void Configure(string plugin, Action steps)
    {
      Exception failure = null;
      List<Form> answered = new List<Form>();
      // Answers every form other than the setup form, each once, even though it ticks every 100
      // ms.
      System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer();
      answer.Interval = 100;
      answer.Tick += delegate
      {
        // Copies OpenForms first because the clicks can close forms and change the collection
        // during the loop.
        foreach (Form form in new ArrayList(Application.OpenForms))
        {
          if (form is showtimesSetup || !form.Visible || answered.Contains(form)) continue;
          answered.Add(form);
          dialogs.Add(form.GetType().Name + " " + form.Text);
          // The answer is queued on the form's thread, so this tick returns before the dialog's
          // buttons run.
          form.BeginInvoke((MethodInvoker)delegate
          {
            foreach (Control control in form.Controls)
            {
              ComboBox box = control as ComboBox;
              // The exact type check skips ComboBox subclasses, and only an editable drop-down
              // gets pickedFile.
              if (box != null && box.GetType() == typeof(ComboBox) && box.DropDownStyle == ComboBoxStyle.DropDown) box.Text = pickedFile;
            }
            foreach (Control control in form.Controls)
            {
              // "OK" answers message boxes and "Open" answers file pickers; a form with neither
              // button is recorded but left open.
              if (control is Button && (control.Text == "OK" || control.Text == "Open")) ((Button)control).PerformClick();
            }
          });
        }
      };
      System.Windows.Forms.Timer start = new System.Windows.Forms.Timer();
      start.Interval = 100;
      start.Tick += delegate
      {
        foreach (Form form in new ArrayList(Application.OpenForms))
        {
          if (!(form is showtimesSetup) || !form.Visible) continue;
          // Stops first, because steps pump messages through Wait; a running timer would fire this
          // tick again and start the steps a second time.
          start.Stop();
          setup = (showtimesSetup)form;
          // An exception thrown inside a timer tick would leave through the message loop, not this
          // test, so it is kept and rethrown after Program.Configure returns.
          try { steps(); } catch (Exception e) { failure = e; }
          // Skipped when the steps have already closed the dialog through OK or Cancel.
          if (!setup.IsDisposed && setup.Visible) setup.Close();
        }
      };
      answer.Start();
      start.Start();
      // Both timers must already be running, because every step and answer happens while this call
      // runs; they are disposed once it returns.
      Program.Configure("setup", plugin);
      answer.Dispose();
      start.Dispose();
      // Rethrowing through ExceptionDispatchInfo keeps the original stack trace of the failed
      // assertion.
      if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
    }

    [Fact]
    public void FirstRunCreatesConfigAndLocationsAndStoresThePaths()
    {
      // A fresh folder for each run, so no files from an earlier run can satisfy the asserts.
      string folder = Path.Combine(Path.GetTempPath(), "showtimes-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      string mtsa = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mtsa.exe");
      PluginSettings.FirstRun = true;
      PluginSettings.SetupState = 1;

      Configure(delegate
      {
        // On a first run one message is already up before any step, and Next is disabled until the
        // config is reloaded.
        Assert.Single(dialogs);
        Assert.False(Field<Button>("mpNext").Enabled);
        Field<TextBox>("mpGrabberLoc").Text = mtsa;
        Field<TextBox>("mtsaFileStoreText").Text = folder;
        Click("mpReloadCfg");
        Assert.True(Field<Button>("mpNext").Enabled);
      });

      // The config joins paths with a backslash, as in "<folder>\Posters", while the test reads
      // the file through a forward-slash path.
      Assert.Contains("<PosterFolder>" + folder + "\\Posters</PosterFolder>", File.ReadAllText(folder + "/config.xml"));
      Assert.Equal("Canada", ProcessPlugins.ShowTimesGrabber.ShowTimes.loadShowTimeLoc(folder + "/locations.xml")[0]);
      Assert.False(PluginSettings.FirstRun);
      Assert.Equal(mtsa, PluginSettings.grabberLoc);
      Assert.Equal(folder, PluginSettings.grabberFiles);
      Assert.Equal(folder + "\\config.xml", PluginSettings.grabberCfgXml);
    }

    [Fact]
    public void EmptyPathsCityOrTheaterChoiceAreRefusedWithAMessage()
    {
      string folder = Harness.Folder("", false);
      string locations = File.ReadAllText(folder + "\\locations.xml");

      Configure(delegate
      {
        Field<CheckedListBox>("showTheatersSelection").Items.Add("Polo Park Cinemas", false);
        Field<TextBox>("showCityPCTextBox").Text = "";
        // The city box is empty, so Get Theaters is refused with one message.
        Click("showTheaterList");
        Assert.Single(dialogs);
        Field<TextBox>("showCityPCTextBox").Text = "Winnipeg";
        // A city is now given, but the only theater is unchecked, so the manual download is
        // refused with a second message.
        Click("showtimesManLoad");
        Assert.Equal(2, dialogs.Count);
      });
      PluginSettings.FirstRun = true;
      Configure(delegate
      {
        Field<TextBox>("mpGrabberLoc").Text = "";
        Field<TextBox>("mtsaFileStoreText").Text = folder;
        Click("mpReloadCfg");
        // An empty grabber path adds two messages, taking the count from 2 to 4.
        Assert.Equal(4, dialogs.Count);
        Field<TextBox>("mpGrabberLoc").Text = PluginSettings.grabberLoc;
        Field<TextBox>("mtsaFileStoreText").Text = folder + "\\missing";
        Click("mpReloadCfg");
        // A missing file folder adds one more message (5). The reload button stays visible and
        // Next stays disabled.
        Assert.Equal(5, dialogs.Count);
        Assert.True(Field<Button>("mpReloadCfg").Visible);
        Assert.False(Field<Button>("mpNext").Enabled);
      });

      // The refusals leave locations.xml unchanged, write no movie data, keep FirstRun set and
      // leave the stored folder as it was.
      Assert.Equal(locations, File.ReadAllText(folder + "\\locations.xml"));
      Assert.False(File.Exists(folder + "\\moviedata.xml"));
      Assert.True(PluginSettings.FirstRun);
      Assert.Equal(folder, PluginSettings.grabberFiles);
    }

    [Fact]
    public void WindowPluginSetupOnlyPointsToTheGrabbersSetup()
    {
      // The steps are empty: no showtimesSetup form appears, so the start timer never runs them,
      // and only the answer timer acts, once.
      Configure("ShowTimes", delegate { });

      Assert.Single(dialogs);
    }

    [Fact]
    public void NextOpensTheaterLocationsAndGetTheatersFillsTheChecklist()
    {
      string folder = Harness.Folder("Polo Park Cinemas", false);
      PluginSettings.SetupState = 1;

      Configure(delegate
      {
        // Next shows the theater-location page and, as asserted after the dialog closes, moves
        // SetupState from 1 to 2.
        Click("mpNext");
        Assert.True(Field<TabControl>("mpTrailerCfgTab").TabPages.Contains(Field<TabPage>("tabPage2")));
        Field<ComboBox>("showCountry").Text = "Canada";
        Field<TextBox>("showCityPCTextBox").Text = "Winnipeg";
        Click("showTheaterList");
        CheckedListBox theaters = Field<CheckedListBox>("showTheatersSelection");
        Wait(delegate { return theaters.Items.Count == 3; });
        // The list can still change after it reaches three items, so the test pauses again before
        // reading which items are checked.
        Thread.Sleep(200);
        Assert.Equal(new object[] { "Polo Park Cinemas", "Grant Park Theatre", "St. Vital Screens" }, new ArrayList(theaters.Items).ToArray());
        Assert.Equal(new object[] { "Polo Park Cinemas" }, new ArrayList(theaters.CheckedItems).ToArray());
      });

      // Field 3 of the saved locations holds the two theaters left unchecked, joined by '|'.
      Assert.Equal("Grant Park Theatre|St. Vital Screens", ProcessPlugins.ShowTimesGrabber.ShowTimes.loadShowTimeLoc(folder + "\\locations.xml")[3]);
      Assert.Equal(2, PluginSettings.SetupState);
    }

    [Fact]
    public void ManualDownloadRunsTheGrabberForTheCheckedTheatersWithOneMessageARun()
    {
      string folder = Harness.Folder("Polo Park Cinemas|Grant Park Theatre", false);

      Configure(delegate
      {
        Click("showtimesManLoad");
        // Each click is followed by a wait for its message, so the two runs do not overlap.
        Wait(delegate { return dialogs.Count > 0; });
        Click("showtimesManLoad");
        Wait(delegate { return dialogs.Count > 1; });
        DateTime settled = DateTime.Now.AddSeconds(2);
        // A two-second pause lets any extra message appear, so the count of 2 below means exactly
        // one message for each run.
        Wait(delegate { return DateTime.Now > settled; });
      });

      Assert.Equal(2, dialogs.Count);
      string data = File.ReadAllText(folder + "\\moviedata.xml");
      Assert.Contains("<Name>Grant Park Theatre</Name>", data);
      // Only the two theaters passed to Harness.Folder reach the data; St. Vital Screens does not.
      Assert.DoesNotContain("St. Vital Screens", data);
    }

    [Fact]
    public void OkSavesTheSettingsTheDialogShowsAgainAndCancelSavesNothing()
    {
      string folder = Harness.Folder("Polo Park Cinemas", false);

      Configure(delegate
      {
        Field<TabControl>("mpTrailerCfgTab").SelectedTab = Field<TabPage>("tabGrabber");
        Field<NumericUpDown>("updateTimeDays").Value = 3;
        Field<CheckBox>("chkMultiLine").Checked = false;
        Field<CheckBox>("mpNotify").Checked = false;
        Field<CheckBox>("mpForce").Checked = false;
        Field<CheckBox>("mpAdvanceCfg").Checked = true;
        Field<TextBox>("mpGUIPluginName").Text = "Movie Times";
        Field<ComboBox>("DefaultView").SelectedIndex = 0;
        Click("btnOK");
      });

      Assert.Equal(3, PluginSettings.UpdateDays);
      // Three days from today at the 04:00 TimeOfDay set in the constructor.
      Assert.Equal(DateTime.Today.AddDays(3).AddHours(4), PluginSettings.NextPoll);
      Assert.Equal("false", PluginSettings.NextPollMultiLine);
      Assert.False(PluginSettings.NotifyOnCompletion || PluginSettings.ForceUpdate);
      Assert.True(PluginSettings.ShowAdvancedCfg);
      Assert.Equal(0, PluginSettings.guiDefaultView);
      Assert.Equal(folder + "\\config.xml", PluginSettings.grabberCfgXml);

      Configure(delegate
      {
        Assert.Equal(3, Field<NumericUpDown>("updateTimeDays").Value);
        Assert.False(Field<CheckBox>("chkMultiLine").Checked);
        Assert.Equal("Movie Times", Field<TextBox>("mpGUIPluginName").Text);
        Assert.Equal(0, Field<ComboBox>("DefaultView").SelectedIndex);
        // The advanced tab shows because the checkbox saved on the first OK is read back.
        Assert.True(Field<TabControl>("mpTrailerCfgTab").TabPages.Contains(Field<TabPage>("advancedCfg")));
        Field<TextBox>("mpGUIPluginName").Text = "Not Saved";
        // Cancel discards "Not Saved", so the name from the first OK stays, as the last assert
        // shows.
        Click("btnCancel");
      });

      Assert.Equal("Movie Times", PluginSettings.guiPluginName);
    }

    [Fact]
    public void EachAdvancedPickerFillsItsOwnBox()
    {
      Harness.Folder("Polo Park Cinemas", false);
      PluginSettings.ShowAdvancedCfg = true;
      // Each row gives a button, the text box it should fill, and whether it opens a file picker
      // or a folder picker.
      string[,] pickers =
      {
        { "mtsaCfgLoc", "mtsaConfigLoc", "file" }, { "mpButton1", "showLocationTextBox", "file" }, { "mpButton2", "showLogTextBox", "file" },
        { "mpButton3", "showTempTextBox", "folder" }, { "mpButton4", "showPosterTextBox", "folder" }, { "mpButton5", "showTrailersTextBox", "folder" },
        { "mpButton12", "showBackDropTextBox", "folder" }, { "mpButton11", "showXMLFolder", "folder" }
      };

      Configure(delegate
      {
        for (int i = 0; i < pickers.GetLength(0); i++)
        {
          // All boxes are cleared before each click, so the check below proves that exactly one
          // box changed.
          for (int j = 0; j < pickers.GetLength(0); j++) Field<TextBox>(pickers[j, 1]).Text = "";
          pickedFile = Path.Combine(Path.GetTempPath(), "picked" + i + ".xml");
          // A folder picker is confirmed without typing, and the test expects the current
          // directory in its box.
          string expected = pickers[i, 2] == "file" ? pickedFile : Directory.GetCurrentDirectory();

          Click(pickers[i, 0]);

          for (int j = 0; j < pickers.GetLength(0); j++) Assert.Equal(i == j ? expected : "", Field<TextBox>(pickers[j, 1]).Text);
        }
      });

      // Each of the eight pickers was answered exactly once.
      Assert.Equal(8, dialogs.Count);
    }

    [Fact]
    public void ConfigIsWrittenUnderTheFileFolderOrFromTheAdvancedBoxesAndReadBack()
    {
      string folder = Harness.Folder("Polo Park Cinemas", false);

      // The first OK writes a config whose paths are derived from the file folder; the second
      // dialog reads them back.
      Configure(delegate { Click("btnOK"); });
      Configure(delegate
      {
        Assert.Equal(folder + "\\locations.xml", Field<TextBox>("showLocationTextBox").Text);
        Assert.Equal(folder + "\\Backdrops", Field<TextBox>("showBackDropTextBox").Text);
        Assert.Equal(folder, Field<TextBox>("showXMLFolder").Text);
        Field<CheckBox>("mpAdvanceCfg").Checked = true;
        Field<TextBox>("showPosterTextBox").Text = folder + "\\Art";
        Field<TextBox>("showXMLFolder").Text = folder + "\\Data";
        // An empty log box is filled on the next open with mtsa.log beside the executable, as
        // checked below.
        Field<TextBox>("showLogTextBox").Text = "";
        Click("btnOK");
      });
      Configure(delegate
      {
        Assert.Equal(folder + "\\Art", Field<TextBox>("showPosterTextBox").Text);
        Assert.Equal(folder + "\\Data", Field<TextBox>("showXMLFolder").Text);
        Assert.Equal(Path.GetDirectoryName(Application.ExecutablePath) + "\\mtsa.log", Field<TextBox>("showLogTextBox").Text);
      });
    }
  }
}
