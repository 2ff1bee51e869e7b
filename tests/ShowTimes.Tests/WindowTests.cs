/*
 * Exercises the ShowTimes window through the host's console on grabbed data, one job per test:
 * opening, details, views, the theater and movie paths to show times, trailers, the context menu,
 * backing out and reloading. The grabbed folder is built once and shared through a static field.
 * The constructor resets the MediaPortal.xml settings and the GUI properties that the window
 * reads. Open starts the host and runs the given input, Act feeds more input to the running
 * window, and Dispose backs out so the next test opens the window again.
 */
using System;
using System.IO;
using MediaPortal;
using MediaPortal.GUI.Library;
using MediaPortal.GUI.ShowTimesGUI;
using MediaPortal.Player;
using Xunit;

namespace ShowTimes.Tests
{
  /// <summary>
  /// Each job of the window, run from the host program on data the grabber stand-in wrote.
  /// </summary>
  public class WindowTests : IDisposable
  {
    /// <summary>
    /// Built by the first test that runs and reused by all later ones; the reload test copies its
    /// moviedata.xml.
    /// </summary>
    static string grabbed;
    readonly MediaPortal.Profile.Settings settings = new MediaPortal.Profile.Settings("MediaPortal.xml");

    public WindowTests()
    {
      Harness.Load();
      if (grabbed == null) grabbed = Harness.Folder("Polo Park Cinemas|Grant Park Theatre", true);
      PluginSettings.grabberCfgXml = grabbed + "\\config.xml";
      // A poll a day ahead keeps the data current, so opening requests no update unless a test
      // moves it back.
      PluginSettings.NextPoll = DateTime.Now.AddDays(1);
      PluginSettings.UpdateDays = 5;
      settings.SetValue("ShowTimes Grabber", "pluginName", "ShowTimes");
      settings.SetValue("ShowTimes Grabber", "DefaultView", 2);
      settings.SetValue("ShowTimes Grabber", "NextPollMultiline", "true");
      GUIPropertyManager.SetProperty("#showtimes_grabber_running", "no");
      GUIPropertyManager.SetProperty("#showtimes_update", "");
    }

    /// <summary>
    /// Backs out of the window, as a user leaves it.
    /// </summary>
    public void Dispose()
    {
      // Stops once window 0 is active; the cap of ten keeps a window that ignores "back" from
      // looping forever.
      for (int i = 0; i < 10 && GUIWindowManager.ActiveWindow != 0; i++) Act("back\n");
    }

    static string Open(string actions)
    {
      // Start and Run share one console session, so the actions run only after the window has
      // opened.
      return Harness.Console(actions, delegate { Program.Start(); Program.Run(); });
    }

    static string Act(string actions)
    {
      return Harness.Console(actions, Program.Run);
    }

    static GUIControl Control(int id)
    {
      return Harness.Window.GetControl(id);
    }

    static GUIFacadeControl List
    {
      get { return (GUIFacadeControl)Control(50); }
    }

    static string[] Items()
    {
      return List.ListView.ListItems.ConvertAll(delegate(GUIListItem item) { return item.Label; }).ToArray();
    }

    [Fact]
    public void HomeEntryTakesTheGuiNameTheSetupSaved()
    {
      settings.SetValue("ShowTimes Grabber", "pluginName", "Movie Times");

      string shown = Open("");

      Assert.Contains("home: Movie Times (window 7111992)", shown);
      Assert.Equal("Movie Times", GUIPropertyManager.GetProperty("#currentmodule"));
    }

    [Fact]
    public void OpeningShowsTheMoviesWithPostersAndTheNextUpdateAsTheSetupChose()
    {
      settings.SetValue("ShowTimes Grabber", "NextPollMultiline", "false");
      GUIPropertyManager.SetProperty("#showtimes_nextupdate", "");

      Open("");

      // The movies are sorted by name. Only The King's Speech (index 3) has its own poster; Lost
      // Summit falls back to the default image.
      Assert.Equal(new[] { "Lost Summit", "Night Harbour", "Paper Planets", "The King's Speech" }, Items());
      Assert.EndsWith("kings_speech.jpg", List.ListView.ListItems[3].ThumbnailImage);
      Assert.EndsWith("defaultVideoBig.png", List.ListView.ListItems[0].ThumbnailImage);
      Assert.True(List.Visible && List.Focus);
      // DefaultView 2 from the constructor gives Big Icons, and NextPollMultiline "false" gives
      // the one-line text checked below.
      Assert.Equal("View: Big Icons", Control(2).Label);
      Assert.Equal("Theaters", Control(3).Label);
      Assert.Equal("Next update - " + PluginSettings.NextPoll.ToLongDateString() + " @" + PluginSettings.NextPoll.ToShortTimeString(), GUIPropertyManager.GetProperty("#showtimes_nextupdate"));
      Assert.Equal("", GUIPropertyManager.GetProperty("#showtimes_update"));
    }

    [Fact]
    public void OpeningStaleDataAsksForAnUpdate()
    {
      PluginSettings.NextPoll = DateTime.Now.AddDays(-10);

      Open("");

      Assert.Equal("true", GUIPropertyManager.GetProperty("#showtimes_update"));
    }

    [Fact]
    public void SelectingAMovieShowsItsDetailsAndNextPreviousCycle()
    {
      // Index 3 of the sorted list is The King's Speech; its details replace the hidden list.
      Open("select 3\n");

      Assert.EndsWith("kings_speech.jpg", ((GUIImage)Control(24)).FileName);
      Assert.Equal("The King's Speech", GUIPropertyManager.GetProperty("#st_title"));
      Assert.Equal("Colin Firth, Geoffrey Rush", GUIPropertyManager.GetProperty("#st_starring"));
      Assert.Equal("8.0/10", GUIPropertyManager.GetProperty("#st_userrating"));
      Assert.False(Control(41).Disabled);
      Assert.False(List.Visible);

      Act("click 42\n");
      // Button 42 moves forward and wraps: index 3 goes to index 0, Lost Summit.
      Assert.Equal("Lost Summit", GUIPropertyManager.GetProperty("#st_title"));

      Act("click 43\nclick 43\n");
      // Button 43 moves backward and wraps: 0 goes to 3, then to 2, Paper Planets, for which Play
      // Trailer is disabled.
      Assert.Equal("Paper Planets", GUIPropertyManager.GetProperty("#st_title"));
      Assert.True(Control(41).Disabled);
    }

    [Fact]
    public void ViewButtonCyclesFromTheDefaultView()
    {
      settings.SetValue("ShowTimes Grabber", "DefaultView", 0);

      Open("");
      Assert.Equal(GUIFacadeControl.ViewMode.List, List.View);
      Assert.Equal("View: List", Control(2).Label);

      Act("click 2\n");
      Assert.Equal(GUIFacadeControl.ViewMode.SmallIcons, List.View);
      Act("click 2\n");
      Assert.Equal(GUIFacadeControl.ViewMode.LargeIcons, List.View);
      Act("click 2\n");
      Assert.Equal(GUIFacadeControl.ViewMode.Filmstrip, List.View);
      Assert.Equal("View: Filmstrip", Control(2).Label);
      Act("click 2\n");
      // The views cycle List, SmallIcons, LargeIcons, Filmstrip, then back to List.
      Assert.Equal(GUIFacadeControl.ViewMode.List, List.View);
    }

    [Fact]
    public void TheatersLeadToDatesMoviesAndShowTimes()
    {
      Open("click 3\n");
      Assert.Equal(new[] { "Polo Park Cinemas", "Grant Park Theatre" }, Items());
      Assert.Equal("Movies", Control(3).Label);

      // Polo Park Cinemas lists four dates, starting today.
      Act("select 0\n");
      Assert.Equal(4, Items().Length);
      Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), Items()[0]);

      Act("select 1\n");
      // Tomorrow's movies keep the order of the data; they are not sorted.
      Assert.Equal(new[] { "The King's Speech", "Night Harbour", "Paper Planets" }, Items());
      Assert.Equal(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), GUIPropertyManager.GetProperty("#st_moviedate"));

      Act("select 1\n");
      Assert.Equal("Night Harbour", GUIPropertyManager.GetProperty("#st_title"));
      // The times of one showing are joined with ", ".
      Assert.Equal("2:30 PM, 9:45 PM", GUIPropertyManager.GetProperty("#st_showtimes"));

      // Next moves within this theater's movie list for the chosen date, not the full movie list.
      Act("click 42\n");
      Assert.Equal("Paper Planets", GUIPropertyManager.GetProperty("#st_title"));
      Assert.Equal("11:00 AM, 1:15 PM", GUIPropertyManager.GetProperty("#st_showtimes"));
    }

    [Fact]
    public void ShowTimesOfAMovieGoThroughItsTheatersAndDates()
    {
      Open("select 3\nclick 40\n");
      Assert.Equal(new[] { "Grant Park Theatre", "Polo Park Cinemas" }, Items());

      // Picks the first theater and then its first date, which shows that showing's times in both
      // the property and control 46.
      Act("select 0\nselect 0\n");
      Assert.Equal("Grant Park Theatre", GUIPropertyManager.GetProperty("#st_theater"));
      Assert.Equal("6:50 PM, 9:30 PM", GUIPropertyManager.GetProperty("#st_showtimes"));
      Assert.Equal("6:50 PM, 9:30 PM", Control(46).Label);
    }

    [Fact]
    public void PlayTrailerPlaysTheLocalFileOrTheStream()
    {
      Open("select 3\nclick 41\n");
      Assert.True(g_Player.Playing);
      Assert.EndsWith("kings_speech.mov", g_Player.CurrentFile);
      Assert.Equal("The King's Speech (Trailer)", GUIPropertyManager.GetProperty("#Play.Current.Title"));
      Assert.Equal(2005, GUIWindowManager.ActiveWindow);

      // After returning from the player, two Nexts go from index 3 to 0 to 1, Night Harbour, whose
      // trailer is a stream URL.
      Act("back\nclick 42\nclick 42\nclick 41\n");
      Assert.Equal("http://localhost/trailers/night_harbour.mp4", g_Player.CurrentFile);
      Assert.Equal("Thriller", GUIPropertyManager.GetProperty("#Play.Current.Genre"));
    }

    [Fact]
    public void ContextMenuAsksThenRequestsAnUpdateOrSaysTheGrabberRuns()
    {
      // Answering "no" leaves the update request empty; "yes" sets it to "true".
      Open("menu\nno\n");
      Assert.Equal("", GUIPropertyManager.GetProperty("#showtimes_update"));

      Act("menu\nyes\n");
      Assert.Equal("true", GUIPropertyManager.GetProperty("#showtimes_update"));

      GUIPropertyManager.SetProperty("#showtimes_grabber_running", "yes");
      string shown = Act("menu\n");
      // While the grabber is running, the menu shows this message instead of asking.
      Assert.Contains("The grabber is downloading show times...", shown);
    }

    [Fact]
    public void BackWalksBackThroughTheStatesToThePreviousWindow()
    {
      // Theater, date and movie are chosen, so the details view hides the list.
      Open("click 3\nselect 0\nselect 0\nselect 0\n");
      Assert.False(List.Visible);

      // Each "back" goes up one level: details to movies, movies to dates, and then out of the
      // window.
      Act("back\n");
      Assert.True(List.Visible);
      Assert.Equal(new[] { "The King's Speech", "Night Harbour", "Paper Planets" }, Items());

      Act("back\n");
      Assert.True(List.Visible && !List.Disabled);
      Assert.Equal(4, Items().Length);
      Assert.Equal("Theaters", Control(3).Label);

      Act("back\n");
      Assert.Equal(0, GUIWindowManager.ActiveWindow);
    }

    [Fact]
    public void WindowReloadsTheDataWhenTheGrabberHasFinished()
    {
      // The window now reads a new folder whose data holds only Paper Planets.
      string folder = Harness.Folder("St. Vital Screens", true);
      Open("");
      Assert.Equal(new[] { "Paper Planets" }, Items());

      File.Copy(grabbed + "\\moviedata.xml", folder + "\\moviedata.xml", true);
      GUIPropertyManager.SetProperty("#showtimes_nextupdate", "Next update");
      // "select 0" picks Paper Planets from the old list. After the data is reloaded, Next moves
      // on in the full sorted list, where The King's Speech follows Paper Planets.
      Act("select 0\nclick 42\n");

      Assert.Equal("The King's Speech", GUIPropertyManager.GetProperty("#st_title"));
    }
  }
}
