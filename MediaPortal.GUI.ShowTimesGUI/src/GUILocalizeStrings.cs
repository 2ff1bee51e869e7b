using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using MediaPortal.Configuration;

namespace MediaPortal.GUI.ShowTimesGUI
{
  /// <summary>
  /// The window's own strings, read from language\ShowTimesGUI\{language}.xml (English when the
  /// language has no file). Get loads the current language on first use.
  /// </summary>
  public static class GUILocalizeStrings
  {
    static Dictionary<int, string> strings;

    public static void Load(string language)
    {
      string file = Config.GetFile(Config.Dir.Language, "ShowTimesGUI", language + ".xml");
      if (!File.Exists(file))
      {
        file = Config.GetFile(Config.Dir.Language, "ShowTimesGUI", "English.xml");
      }

      XmlDocument xml = new XmlDocument();
      xml.Load(file);
      Dictionary<int, string> loaded = new Dictionary<int, string>();
      foreach (XmlNode node in xml.SelectNodes("/strings/string"))
      {
        loaded[Int32.Parse(node.Attributes["id"].Value)] = node.InnerText;
      }
      strings = loaded;
    }

    public static string Get(int id)
    {
      if (strings == null)
      {
        Load(MediaPortal.GUI.Library.GUILocalizeStrings.CurrentLanguage());
      }

      string text;
      return strings.TryGetValue(id, out text) ? text : String.Empty;
    }
  }
}
