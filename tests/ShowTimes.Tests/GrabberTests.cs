using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using MediaPortal.GUI.Library;
using ProcessPlugins.ShowTimesGrabber;
using Xunit;

namespace ShowTimes.Tests
{
  public class GrabberTests : IDisposable
  {
    /// <summary>
    /// Holds the grabbers made by Start so Dispose can stop them; a test that stops one itself
    /// removes it here so it is not stopped a second time.
    /// </summary>
    readonly List<ProcessPlugins.ShowTimesGrabber.ShowTimes> running = new List<ProcessPlugins.ShowTimesGrabber.ShowTimes>();
    /// <summary>
    /// xUnit makes a new instance of the class for each test, so this event starts unset in every
    /// test; any grabber's AllFinished sets it.
    /// </summary>
    readonly ManualResetEvent finished = new ManualResetEvent(false);

    ProcessPlugins.ShowTimesGrabber.ShowTimes Start(bool forceUpdate)
    {
      // These are static settings, so each call overwrites them for every grabber in the process,
      // and the tests below rely on these values.
      PluginSettings.ForceUpdate = forceUpdate;
      PluginSettings.NextPoll = DateTime.Now.AddDays(3);
      PluginSettings.UpdateDays = 5;
      PluginSettings.TimeOfDay = "04:00";
      PluginSettings.NextPollMultiLine = "true";
      PluginSettings.NotifyOnCompletion = true;
      ProcessPlugins.ShowTimesGrabber.ShowTimes grabber = new ProcessPlugins.ShowTimesGrabber.ShowTimes();
      // The handler is attached before Start, so a run that finishes quickly still sets the event.
      grabber.AllFinished += delegate { finished.Set(); };
      ((IPlugin)grabber).Start();
      running.Add(grabber);
      return grabber;
    }

    /// <summary>
    /// Stops what a test left running.
    /// </summary>
    public void Dispose()
    {
      foreach (ProcessPlugins.ShowTimesGrabber.ShowTimes grabber in running)
      {
        ((IPlugin)grabber).Stop();
      }
    }

    static int Grabbers()
    {
      // Polls up to 50 times at 100 ms, about five seconds, for mtsa processes to exit, then
      // returns how many are still running.
      for (int i = 0; i < 50 && Process.GetProcessesByName("mtsa").Length > 0; i++) Thread.Sleep(100);
      return Process.GetProcessesByName("mtsa").Length;
    }

    [Fact]
    public void StartRunsTheGrabber15SecondsLaterAndSchedulesFromTheDaysItGot()
    {
      Harness.Folder("Polo Park Cinemas|Grant Park Theatre", false);
      List<string> states = new List<string>();
      // Records each value of the running flag in order, so the assertion can check the sequence
      // yes then no.
      GUIPropertyManager.OnPropertyChangedHandler watch = delegate(string tag, string value) { if (tag == "#showtimes_grabber_running") states.Add(value); };
      GUIPropertyManager.OnPropertyChanged += watch;
      DateTime started = DateTime.Now;

      string shown = Harness.Console("", delegate
      {
        Start(true);
        Assert.True(finished.WaitOne(60000));
      });
      GUIPropertyManager.OnPropertyChanged -= watch;

      // With ForceUpdate set, the test expects the grabber to run only after 15 seconds.
      Assert.True(DateTime.Now - started >= TimeSpan.FromSeconds(15));
      Assert.Equal(new[] { "yes", "no" }, states);
      // config.xml asks for 4 days and UpdateDays is 5, so the next poll is today plus the smaller
      // count, 4 days, at the 04:00 TimeOfDay.
      DateTime next = DateTime.Today.AddDays(4).AddHours(4);
      Assert.Equal(next, PluginSettings.NextPoll);
      // With NextPollMultiLine "true", the expected text has three lines: the heading, the long
      // date, and "@" followed by the short time.
      Assert.Equal("Next update\n" + next.ToLongDateString() + "\n@" + next.ToShortTimeString(), GUIPropertyManager.GetProperty("#showtimes_nextupdate"));
      Assert.Contains("Showtimes updated 4 days of data", shown);
    }

    [Fact]
    public void UpdateRequestRunsTheGrabberOrSaysItAlreadyRuns()
    {
      string folder = Harness.Folder("Polo Park Cinemas", false);

      string shown = Harness.Console("", delegate
      {
        Start(false);
        // Setting this property to "true" is an update request; the first one is expected to start
        // exactly one mtsa process.
        GUIPropertyManager.SetProperty("#showtimes_update", "true");
        Assert.Single(Process.GetProcessesByName("mtsa"));
        // This second request comes while mtsa still runs and is expected to print the
        // already-running message instead of starting another process.
        GUIPropertyManager.SetProperty("#showtimes_update", "true");
        Assert.True(finished.WaitOne(30000));
      });

      Assert.Contains("Unable to start process mtsa.exe is already running", shown);
      Assert.Contains("<Name>Polo Park Cinemas</Name>", File.ReadAllText(folder + "\\moviedata.xml"));
      Assert.Equal("no", GUIPropertyManager.GetProperty("#showtimes_grabber_running"));
    }

    [Fact]
    public void StopKillsTheRunningGrabber()
    {
      Harness.Folder("Polo Park Cinemas|Grant Park Theatre", false);

      Harness.Console("", delegate
      {
        ProcessPlugins.ShowTimesGrabber.ShowTimes grabber = Start(false);
        // Runs the grabber directly, without waiting for the timer, so Stop has a live process to
        // kill.
        grabber.runGrabber("");
        Assert.Single(Process.GetProcessesByName("mtsa"));
        ((IPlugin)grabber).Stop();
        running.Remove(grabber);
        Assert.Equal(0, Grabbers());
      });
    }

    [Fact]
    public void TimerRunWhileAnotherGrabberRunsRetriesInAnHourOnTheSameThread()
    {
      Harness.Folder("Polo Park Cinemas", false);
      MethodInfo refresh = typeof(ProcessPlugins.ShowTimesGrabber.ShowTimes).GetMethod("RefreshShowtimes", BindingFlags.Instance | BindingFlags.NonPublic);
      Exception failure = null;

      Harness.Console("", delegate
      {
        ProcessPlugins.ShowTimesGrabber.ShowTimes grabber = Start(false);
        // Starts mtsa outside the plug-in, so RefreshShowtimes finds a grabber already running;
        // the output is read to its end before WaitForExit so a full pipe cannot block the child.
        using (Process other = Process.Start(new ProcessStartInfo(PluginSettings.grabberLoc, "\"" + PluginSettings.grabberCfgXml + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
        {
          // Both calls run on one new thread with a null state, as a timer callback would; an
          // exception there would not fail the test, so it is stored in failure and checked
          // afterwards.
          Thread pool = new Thread(delegate() { try { refresh.Invoke(grabber, new object[] { null }); refresh.Invoke(grabber, new object[] { null }); } catch (Exception e) { failure = e; } });
          pool.Start();
          pool.Join();
          other.StandardOutput.ReadToEnd();
          other.WaitForExit();
        }
      });

      Assert.Null(failure);
      // A retry an hour from now is expected, allowing one minute either way.
      Assert.InRange(PluginSettings.NextPoll, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
    }

    [Fact]
    public void DaysAreCountedForATheaterWithMoreThan200Showings()
    {
      string folder = Harness.Folder("Polo Park Cinemas", false);
      // Five days of 50 showings give 250 Locations records for the single theater, more than 200.
      string data = "<MediaLibrary>";
      for (int day = 0; day < 5; day++)
      {
        for (int movie = 0; movie < 50; movie++) data += "<Locations><Name>Polo Park Cinemas</Name><MediaName>Feature " + movie + "</MediaName><Date>" + DateTime.Today.AddDays(day).ToString("yyyy-MM-dd") + "</Date><Times>7:00 PM</Times></Locations>";
      }
      File.WriteAllText(folder + "\\moviedata.xml", data + "</MediaLibrary>");

      ProcessPlugins.ShowTimesGrabber.ShowTimes.NumDownloadedShowDates(folder + "\\moviedata.xml");

      // The count is expected to be the 5 distinct dates, not the number of records.
      Assert.Equal(5, ProcessPlugins.ShowTimesGrabber.ShowTimes.Theaters[0].DaysDownloaded);
    }

    [Theory]
    [InlineData(0, 5)]
    [InlineData(2, 5)]
    [InlineData(4, 3)]
    public void NextPollComesFromTheSmallestDayCount(int days, int updateDays)
    {
      string folder = Harness.Folder("Polo Park Cinemas|Grant Park Theatre", false);
      string data = "<MediaLibrary>";
      for (int day = 0; day < days + 2; day++)
      {
        string date = DateTime.Today.AddDays(day).ToString("yyyy-MM-dd");
        data += "<Locations><Name>Grant Park Theatre</Name><MediaName>Lost Summit</MediaName><Date>" + date + "</Date><Times>7:00 PM</Times></Locations>";
        // Polo Park gets days dates and Grant Park gets days plus 2, so Polo Park always has the
        // smaller count.
        if (day < days) data += "<Locations><Name>Polo Park Cinemas</Name><MediaName>Lost Summit</MediaName><Date>" + date + "</Date><Times>7:00 PM</Times></Locations>";
      }
      File.WriteAllText(folder + "\\moviedata.xml", data + "</MediaLibrary>");
      PluginSettings.UpdateDays = updateDays;
      // The time is written with a dot, and the expected next poll reads it as 4.5 hours.
      PluginSettings.TimeOfDay = "04.30";

      // Calls the exit handler on a fresh instance with a null sender, as if the grabber process
      // had just ended.
      typeof(ProcessPlugins.ShowTimesGrabber.ShowTimes).GetMethod("ProcessDone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new ProcessPlugins.ShowTimesGrabber.ShowTimes(), new object[] { null, EventArgs.Empty });

      // For days 0, Polo Park has no data, so a retry in an hour is expected; for 2 and 5 the next
      // poll is today plus 2 days at 04:30, and for 4 and 3 it is today plus 3 days at 04:30.
      if (days == 0)
        Assert.InRange(PluginSettings.NextPoll, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
      else
        Assert.Equal(DateTime.Today.AddDays(Math.Min(days, updateDays)).AddHours(4.5), PluginSettings.NextPoll);
    }

    [Fact]
    public void DownloadDaysIs99WhenConfigIsMissingOrUnreadable()
    {
      string folder = Harness.Folder("Polo Park Cinemas", false);
      // Harness.Folder writes NumberOfDays 4.
      Assert.Equal(4, ProcessPlugins.ShowTimesGrabber.ShowTimes.DownloadDays());

      // The file is cut short, so it cannot be read as XML.
      File.WriteAllText(folder + "\\config.xml", "<ConfigurationSettings><NumberOfDays>four");
      Assert.Equal(99, ProcessPlugins.ShowTimesGrabber.ShowTimes.DownloadDays());

      File.Delete(folder + "\\config.xml");
      Assert.Equal(99, ProcessPlugins.ShowTimesGrabber.ShowTimes.DownloadDays());
    }

    [Fact]
    public void LocationsAreWrittenWithNAForEmptyListsReadBackAndBackedUp()
    {
      string file = Harness.Folder("Old Theater", false) + "\\locations.xml";

      // The empty Locations and the null Inactive are expected to be stored as N/A; the file that
      // Harness.Folder wrote for Old Theater is expected to be kept as .bak.
      ProcessPlugins.ShowTimesGrabber.ShowTimes.createShowTimeLoc(file, "Canada", "", "Polo Park Cinemas|Grant Park Theatre", null);

      Assert.Equal(new[] { "Canada", "N/A", "Polo Park Cinemas|Grant Park Theatre", "N/A" }, ProcessPlugins.ShowTimesGrabber.ShowTimes.loadShowTimeLoc(file));
      Assert.Equal("Old Theater", ProcessPlugins.ShowTimesGrabber.ShowTimes.loadShowTimeLoc(file + ".bak")[2]);
    }

    [Fact]
    public void RemoveDupsTrimsAndDropsRepeatsSortedOrInOrder()
    {
      // After trimming, " b" and "b " are equal, so sorting gives a, b and keeping order gives b,
      // a, with the first occurrence kept.
      string[] items = { " b", "a", "b ", "a" };

      Assert.Equal(new[] { "a", "b" }, ProcessPlugins.ShowTimesGrabber.ShowTimes.RemoveDups(items, true));
      Assert.Equal(new[] { "b", "a" }, ProcessPlugins.ShowTimesGrabber.ShowTimes.RemoveDups(items, false));
    }
  }
}
