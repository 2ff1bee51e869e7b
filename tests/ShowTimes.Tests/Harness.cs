using System;
using System.IO;
using MediaPortal;
using MediaPortal.GUI.Library;
using ProcessPlugins.ShowTimesGrabber;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShowTimes.Tests
{
  /// <summary>
  /// Joins the plug-ins as the host program does and gives each test its own grabber folder.
  /// </summary>
  static class Harness
  {
    public const int WindowId = 7111992;
    static bool loaded;

    public static MediaPortal.GUI.ShowTimesGUI.ShowTimesGUI Window
    {
      get { return (MediaPortal.GUI.ShowTimesGUI.ShowTimesGUI)GUIWindowManager.GetWindow(WindowId); }
    }

    public static T Plugin<T>()
    {
      return (T)Program.Plugins.Find(delegate(object plugin) { return plugin is T; });
    }

    /// <summary>
    /// Loads both plug-in assemblies by type, once, with the grabber disabled.
    /// </summary>
    public static void Load()
    {
      if (loaded) return;
      loaded = true;
      new MediaPortal.Profile.Settings("MediaPortal.xml").SetValueAsBool("plugins", "ShowTimes Grabber", false);
      Program.Load(new[] { typeof(MediaPortal.GUI.ShowTimesGUI.ShowTimesGUI).Assembly, typeof(ProcessPlugins.ShowTimesGrabber.ShowTimes).Assembly });
    }

    /// <summary>
    /// A new folder holding config.xml and locations.xml (Winnipeg, Canada, with these active
    /// theaters), set as the grabber's files; with grab, the stand-in grabber has written
    /// moviedata.xml there.
    /// </summary>
    public static string Folder(string active, bool grab)
    {
      string folder = Path.Combine(Path.GetTempPath(), "showtimes-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(folder);
      File.WriteAllText(Path.Combine(folder, "config.xml"),
        "<ConfigurationSettings><LocationFile>" + folder + "\\locations.xml</LocationFile><LogFile>" + folder + "\\mtsa.log</LogFile>"
        + "<TempFolder>" + folder + "\\Temp</TempFolder><PosterFolder>" + folder + "\\Posters</PosterFolder><TrailerFolder>" + folder + "\\Trailers</TrailerFolder>"
        + "<BackDropFolder>" + folder + "\\Backdrops</BackDropFolder><XmlDataFile>" + folder + "\\moviedata.xml</XmlDataFile><NumberOfDays>4</NumberOfDays>"
        + "<DownloadExtraDetails>True</DownloadExtraDetails></ConfigurationSettings>");
      ProcessPlugins.ShowTimesGrabber.ShowTimes.createShowTimeLoc(folder + "\\locations.xml", "Canada", "Winnipeg", active, "");
      PluginSettings.grabberFiles = folder;
      PluginSettings.grabberCfgXml = folder + "\\config.xml";
      PluginSettings.grabberLoc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mtsa.exe");
      if (grab)
      {
        using (System.Diagnostics.Process mtsa = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(PluginSettings.grabberLoc, "\"" + PluginSettings.grabberCfgXml + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
        {
          mtsa.StandardOutput.ReadToEnd();
          mtsa.WaitForExit();
        }
      }
      return folder;
    }

    /// <summary>
    /// Feeds the lines to the console as the user's input, runs what reads it and returns what
    /// was printed.
    /// </summary>
    public static string Console(string input, System.Action run)
    {
      TextReader oldIn = System.Console.In;
      TextWriter oldOut = System.Console.Out;
      StringWriter output = new StringWriter();
      System.Console.SetIn(new StringReader(input));
      System.Console.SetOut(TextWriter.Synchronized(output));
      try
      {
        run();
      }
      finally
      {
        System.Console.SetIn(oldIn);
        System.Console.SetOut(oldOut);
      }
      return output.ToString();
    }
  }
}
