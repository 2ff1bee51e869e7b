/*
 * Stand-in for the media-center host's configuration folders, settings file, player and
 * utilities (MediaPortal.Configuration, MediaPortal.Profile, MediaPortal.Player,
 * MediaPortal.Util): only what the plug-ins and the stand-in host program call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml;
using MediaPortal.Configuration;
using MediaPortal.GUI.Library;

namespace MediaPortal.Configuration
{
  /// <summary>
  /// The host's folders, under the folder the program runs from.
  /// </summary>
  public static class Config
  {
    public enum Dir
    {
      Base,
      Config,
      Log,
      Language,
      Skin,
      Plugins
    }

    public static string GetFolder(Dir dir)
    {
      string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
      switch (dir)
      {
        case Dir.Language: return Path.Combine(baseFolder, "language");
        case Dir.Skin: return Path.Combine(baseFolder, "skin");
        case Dir.Plugins: return Path.Combine(baseFolder, "plugins");
        default: return baseFolder;
      }
    }

    public static string GetFile(Dir dir, params string[] names)
    {
      return Path.Combine(GetFolder(dir), Path.Combine(names));
    }
  }
}

namespace MediaPortal.Profile
{
  /// <summary>
  /// One settings XML file (&lt;profile&gt;&lt;section name&gt;&lt;entry name&gt;value), shared by every
  /// instance opened on the same file and written through on each Set.
  /// </summary>
  public class Settings : IDisposable
  {
    static readonly Dictionary<string, XmlDocument> documents = new Dictionary<string, XmlDocument>();

    readonly string fileName;
    readonly XmlDocument document;

    public Settings(string fileName) : this(fileName, true)
    {
    }

    /// <summary>
    /// isCached is not read: every instance on one path shares a single loaded document either way,
    /// whereas MediaPortal uses the flag to choose whether the file is cached.
    /// </summary>
    public Settings(string fileName, bool isCached)
    {
      this.fileName = Path.IsPathRooted(fileName) ? fileName : Config.GetFile(Config.Dir.Config, fileName);
      lock (documents)
      {
        if (!documents.TryGetValue(this.fileName, out document))
        {
          document = new XmlDocument();
          if (File.Exists(this.fileName))
            document.Load(this.fileName);
          else
            document.AppendChild(document.CreateElement("profile"));
          documents[this.fileName] = document;
        }
      }
    }

    XmlElement Entry(string section, string entry, bool create)
    {
      XmlElement sectionNode = (XmlElement)document.DocumentElement.SelectSingleNode("section[@name=" + Literal(section) + "]");
      if (sectionNode == null)
      {
        if (!create) return null;
        sectionNode = document.CreateElement("section");
        sectionNode.SetAttribute("name", section);
        document.DocumentElement.AppendChild(sectionNode);
      }
      XmlElement entryNode = (XmlElement)sectionNode.SelectSingleNode("entry[@name=" + Literal(entry) + "]");
      if (entryNode == null && create)
      {
        entryNode = document.CreateElement("entry");
        entryNode.SetAttribute("name", entry);
        sectionNode.AppendChild(entryNode);
      }
      return entryNode;
    }

    static string Literal(string value)
    {
      return value.Contains("\"") ? "'" + value + "'" : "\"" + value + "\"";
    }

    public string GetValueAsString(string section, string entry, string strDefault)
    {
      lock (document)
      {
        XmlElement node = Entry(section, entry, false);
        return node == null ? strDefault : node.InnerText;
      }
    }

    public int GetValueAsInt(string section, string entry, int iDefault)
    {
      int value;
      return int.TryParse(GetValueAsString(section, entry, string.Empty), out value) ? value : iDefault;
    }

    public bool GetValueAsBool(string section, string entry, bool bDefault)
    {
      string value = GetValueAsString(section, entry, string.Empty);
      return value == string.Empty ? bDefault : value == "yes";
    }

    public void SetValue(string section, string entry, object objValue)
    {
      lock (document)
      {
        Entry(section, entry, true).InnerText = Convert.ToString(objValue, CultureInfo.InvariantCulture);
        document.Save(fileName);
      }
    }

    public void SetValueAsBool(string section, string entry, bool bValue)
    {
      SetValue(section, entry, bValue ? "yes" : "no");
    }

    public void Dispose()
    {
    }
  }
}

namespace MediaPortal.Player
{
  /// <summary>
  /// Records and reports what it is asked to play; it decodes nothing.
  /// </summary>
  public static class g_Player
  {
    public enum MediaType
    {
      Video,
      Music
    }

    public static bool Playing { get; private set; }
    public static bool FullScreen { get; set; }
    public static string CurrentFile { get; private set; }
    public static string currentTitle = string.Empty;
    public static string currentFileName = string.Empty;
    public static string currentDescription = string.Empty;

    public static bool Play(string strFile, MediaType type)
    {
      return Start(strFile, type.ToString().ToLowerInvariant() + " file", File.Exists(strFile));
    }

    public static bool PlayVideoStream(string strURL, string streamName)
    {
      return Start(strURL, "video stream", true);
    }

    static bool Start(string source, string kind, bool found)
    {
      Playing = found;
      CurrentFile = found ? source : null;
      Log.Info("g_Player: {0} {1} {2}", found ? "playing" : "can't open", kind, source);
      Console.WriteLine("[player] " + (found ? "playing " : "can't open ") + kind + " " + source);
      return found;
    }

    public static void Stop()
    {
      Playing = false;
      CurrentFile = null;
      Console.WriteLine("[player] stopped");
    }
  }
}

namespace MediaPortal.Util
{
  public static class Utils
  {
    public static void SetDefaultIcons(GUIListItem item)
    {
      item.IconImage = item.IsFolder ? "defaultFolder.png" : "defaultVideo.png";
    }

    /// <summary>
    /// Items here have no file of their own, so there is no thumbnail beside one to take.
    /// </summary>
    public static void SetThumbnails(ref GUIListItem item)
    {
    }
  }

  public static class Win32API
  {
    /// <summary>
    /// True when a network interface other than the loopback one is up.
    /// </summary>
    public static bool IsConnectedToInternet()
    {
      return NetworkInterface.GetIsNetworkAvailable();
    }
  }
}
