/*
 * Starts the host with no console input and checks that both plugins load and the ShowTimes window
 * opens and runs its own code. The static xmlLoaded flag is reset by reflection and the grabber
 * config points into a folder that is never created, so opening hits the failed-load path. A final
 * "back" leaves the window.
 */
using System.IO;
using MediaPortal;
using MediaPortal.GUI.Library;
using MediaPortal.GUI.ShowTimesGUI;
using Xunit;

namespace ShowTimes.Tests
{
  public class HostTests
  {
    [Fact]
    public void HostLoadsBothPluginsAndOpensTheWindowThroughTheirCode()
    {
      Harness.Load();
      // This folder is never created, so the window cannot read its data and prints the load
      // message asserted below.
      PluginSettings.grabberCfgXml = Path.Combine(Path.GetTempPath(), "no-such-folder", "config.xml");
      new MediaPortal.Profile.Settings("MediaPortal.xml").SetValue("ShowTimes Grabber", "pluginName", "ShowTimes");
      // as in a host that has loaded no data yet
      typeof(ShowTimesGUI).GetField("xmlLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);

      string shown = Harness.Console("", Program.Start);

      Assert.NotNull(Harness.Plugin<ProcessPlugins.ShowTimesGrabber.ShowTimes>());
      Assert.Equal(Harness.WindowId, GUIWindowManager.ActiveWindow);
      Assert.Contains("home: ShowTimes (window 7111992)", shown);
      Assert.Contains("Unable to load some required XML files", shown);
      Assert.Equal("Play Trailer", Harness.Window.GetControl(41).Label);
      Assert.Equal("ShowTimes", GUIPropertyManager.GetProperty("#currentmodule"));
      // Backs out of the window so the next test starts from the host's home screen.
      Harness.Console("back\n", Program.Run);
    }
  }
}
